/*
 * Tints every child particle system to one color, then scales and plays the main system. It
 * destroys the whole object after the main system's duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace MAINAPP 
{
    /// <summary>
    /// 播放完粒子后销毁自身
    /// </summary>

    public class WaterWaveEffect : MonoBehaviour 
    {
        [SerializeField] private ParticleSystem _waterWaveEffect;
        public void PlayWaterWaveEffect(Color color,float size)
        {
            
            foreach (var item in GetComponentsInChildren<ParticleSystem>())
            {
                var main=item.main;
                main.startColor = color;
            }
            _waterWaveEffect.transform.localScale = new Vector3(size, size,size);
            _waterWaveEffect.Play();
            StartCoroutine(WaitForEffectEnd());
        }

        IEnumerator WaitForEffectEnd()
        {
            // Waits only for main.duration, not particle lifetimes, so particles still alive at
            // that moment go away with the object.
            yield return new WaitForSeconds(_waterWaveEffect.main.duration);
            // 播放完毕后销毁自己
            Destroy(gameObject);
        }
    }
}
