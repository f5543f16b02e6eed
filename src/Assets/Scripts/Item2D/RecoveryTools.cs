/*
 * Fades an image by one step per interaction. On the call where it becomes fully transparent, it
 * swaps two pairs of objects one second apart.
 */
using System.Collections;
using UnityEngine;
using MainApp.Script.Interact;
using UnityEngine.UI;

namespace MAINAPP
{
    public class RecoveryTools : InteractBase
    {
        public Image _img;
        public float _speed;
        public GameObject _yuan1;
        public GameObject _yuan2;
        public GameObject _hui1;
        public GameObject _hui2;     
        bool ison;
       
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            if (_img.color.a > 0)
            {
                // The step is frame time times _speed. With _speed 1 and 0.02 s frames, an opaque
                // image fades out in 50 calls.
                float _color_a = _img.color.a - Time.deltaTime * _speed;
                _img.color = new Color(_img.color.r, _img.color.g, _img.color.b, _color_a);//将黑字颜色变淡
                if (_img.color.a<=0)
                {
                    ison = true;                    
                }                    
            }
            // ison is set only on the call that crosses zero and is cleared at once, so the swap
            // sequence runs once. Later calls see alpha at or below zero and do nothing.
            if (ison)
            {
                ison = false;
                // After 1 s the first pair swaps; after another 1 s the second pair swaps.
                yield return new WaitForSeconds(1);
                _yuan1.SetActive(false);
                _hui1.SetActive(true);
                yield return new WaitForSeconds(1);
                _yuan2.SetActive(false);
                _hui2.SetActive(true);
            }         
        }
    }
}
