/*
 * Collects the Buttons on the btnimg child of each of _parent's children and enables or disables
 * them according to _number, hiding _t1 and _t2. The list is first built two seconds after Start
 * and is rebuilt each time the interaction runs. RemoBox also edits btns and calls SwitchButton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MainApp.Script.Interact;
namespace MAINAPP
{
    public class GetBox : InteractBase
    {
        [SerializeField]
        private Transform _parent;
        public List<UnityEngine.UI.Button> btns;
        public GameObject _t1;
        public GameObject _t2;
        public int _number;
        protected override IEnumerator DoMyInteractLogic()
        { 
            yield return base.DoMyInteractLogic();
            // Waits for the next fixed update before scanning _parent's children.
            yield return new WaitForFixedUpdate();

            btns.Clear();
            for (int i = 0; i < _parent.childCount;i++)
            { 
                // Every child of _parent must have a btnimg child; only those whose btnimg carries
                // a Button are added.
                if (_parent.GetChild(i).Find("btnimg").GetComponent<UnityEngine.UI.Button>())
                {
                    btns.Add(_parent.GetChild(i).Find("btnimg").GetComponent<UnityEngine.UI.Button>());
                } 
            }
            _t1.SetActive(false);
            _t2.SetActive(false);
            SwitchButton();
        }
         
        /// <summary>
        /// _number selects the rule. 1 enables every button, then disables the first when there are
        /// at least two and the second when there are at least four; 2 disables all but the last;
        /// other values change nothing. Example with three buttons and _number 1: button 0 is off,
        /// buttons 1 and 2 are on.
        /// </summary>
        public void SwitchButton()
        {
            if (btns.Count == 0)
            {
                return;
            }
            switch (_number)
            {
                case 1:
                    for (int i = 0; i < btns.Count; i++)
                    {
                        btns[i].interactable = true;
                    }
                    if (btns.Count >1)
                    {
                        btns[0].interactable = false;
                    }
                    if (btns.Count>3)
                    {
                        btns[1].interactable = false;
                    }
                        
                
                    break;
                case 2:
                    for (int i = 0; i < btns.Count; i++)
                    {
                        btns[i].interactable = false;
                    }
                    btns[btns.Count - 1].interactable = true;
                    break;
                case 3:
                    break;

                default:
                    break;
            }

        }

        protected override void Start()
        {
            base.Start();
            // The initial list is built after a two-second delay, and Invoke finds DelayTime by
            // its name string.
            Invoke("DelayTime", 2);
        }
        private void DelayTime()
        {
            if (_parent.childCount>0)
            {
                for (int i = 0; i < _parent.childCount; i++)
                {
                    // Appends to the existing list without clearing it, and requires each child's
                    // btnimg to carry a Button.
                    btns.Add(_parent.GetChild(i).Find("btnimg").GetComponent<UnityEngine.UI.Button>());
                }
                SwitchButton();
                _t1.SetActive(false);
                _t2.SetActive(false);
            }
           
        }
    }
}
