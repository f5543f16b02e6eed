/*
 * When the "GameObject" child gains a second child, places the Liang marker at y -95 if that child
 * is named "baby" and at y 85 otherwise, plays a sound and pulses the scale. IsLiang limits this
 * to once until the count drops back to one.
 */
using DG.Tweening;
using UnityEngine;

namespace MainApp
{
    public class Liang : MonoBehaviour
    {
        private bool IsLiang;
        void Start()
        {
        }

        void Update()
        {
            if (transform.Find("GameObject").childCount == 2 && !IsLiang) //抓物体
            {
                IsLiang = true;
                if (transform.Find("GameObject").GetChild(1).gameObject.name == "baby")
                {
                    transform.Find("Liang").localPosition = new Vector3(15, -95, 0);
                }
                else
                {
                    transform.Find("Liang").localPosition = new Vector3(15, 85, 0);
                }
                Util.PlaySoundName("Credit Card Insert In Machine");
                // Both zero-rotation tweens work as timers. At 0.5 s a one-second scale to 1.2
                // starts, and at 1 s a scale back to 1 starts while the first is still running.
                transform.DOLocalRotate(new Vector3(0,0,0),0.5f).OnComplete(()=>
                {
                    transform.DOScale(1.2f, 1);
                });
                transform.DOLocalRotate(new Vector3(0,0,0),1).OnComplete(()=>
                {
                    transform.DOScale(1, 1);
                });
            }

            if (transform.Find("GameObject").childCount == 1)
            {
                IsLiang = false;
            }
        }
    }
}
