/*
 * Fades a set of UI images a little on each interaction and hides each image once it is fully
 * transparent.
 */
using System.Collections;
using UnityEngine;
using MainApp.Script.Interact;
using UnityEngine.UI;

namespace MAINAPP
{
    public class ClearImage : InteractBase
    {
        public Image[] _img;
        public float _speed;
      
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            for (int i = 0; i < _img.Length; i++)
            {
                if (_img[i].color.a > 0)
                {
                    // Each call lowers alpha by frame time times _speed. For example, 0.02 s × 2
                    // gives 0.04, so an opaque image needs 25 calls. Alpha can dip below zero; the
                    // image is then hidden on the following call.
                    float _color_a = _img[i].color.a - Time.deltaTime * _speed;
                    _img[i].color = new Color(_img[i].color.r, _img[i].color.g, _img[i].color.b, _color_a);//将黑字颜色变淡
                }
                else
                {
                    _img[i].gameObject.SetActive(false);
                }
            }          
        }
    }
}
