/*
 * Darkens each image's RGB by a step on each interaction, down to the target colour's channels.
 */
using System.Collections;
using UnityEngine;
using MainApp.Script.Interact;
using UnityEngine.UI;

namespace MAINAPP
{
    public class DoColor : InteractBase
    {
        public Image[] _img;
        public Color _color;
        float color_r, color_g, color_b;
        public float _speed;
       
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            for (int i = 0; i < _img.Length; i++)
            {
                // Each channel drops by frame time times _speed, for example 0.02 × 1.5 = 0.03 per
                // call.
                color_r = _img[i].color.r - Time.deltaTime * _speed;
                color_g = _img[i].color.g - Time.deltaTime * _speed;
                color_b = _img[i].color.b - Time.deltaTime * _speed;
                // The floor is tested against the colour from before this call's step. A channel
                // may therefore land slightly under the target once, and it is set to the target
                // on the next call.
                if (_img[i].color.r<=_color.r)
                {
                    color_r = _color.r;                 
                }
                if (_img[i].color.g <= _color.g)
                {                   
                    color_g = _color.g;
                }
                if (_img[i].color.b <= _color.b)
                {                   
                    color_b = _color.b;
                }
                // The three-argument Color constructor sets alpha to 1, so any transparency on the
                // image is replaced.
                _img[i].color = new Color(color_r, color_g, color_b);
            }          
        }
    }
}
