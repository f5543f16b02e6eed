/*
 * Changes the alpha of every non-null Image in _targets once the base interaction logic has
 * finished, either adding to it or setting it, as _changeWay chooses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp.Script.Interact
{
    public class ChangeAlphaInteract:InteractBase
    {
        [SerializeField]
        private float _desireAlpha = 1f;
        
        [SerializeField]
        private List<Image> _targets;
        
        [SerializeField]
        private ChangeWay _changeWay;
        
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            foreach (var image in _targets)
            {
                if (image != null)
                {
                    switch (_changeWay)
                    {
                        case ChangeWay.Addtive:
                            // Adds one frame's share of _desireAlpha per run: with _desireAlpha 1
                            // and a 0.02 s frame, alpha rises by 0.02 each time the interaction
                            // starts.
                            image.color +=new Color(0,0, 0, _desireAlpha * Time.deltaTime);
                            break;
                        case ChangeWay.Assign:
                            // Keeps red, green and blue, replacing only alpha.
                            image.color = new Color(image.color.r, image.color.g, image.color.b, _desireAlpha);
                            break;
                    }
                }
            }
        }

        public enum ChangeWay
        {
            /// <summary>
            /// 增加该数值
            /// </summary>
            Addtive,
            
            /// <summary>
            /// 赋值该数值
            /// </summary>
            Assign
        }
    }
}
