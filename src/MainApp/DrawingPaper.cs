/*
 * Hands out paper sheets at two points and limits how many sheets are kept. Update refills either
 * point with a new instance of zhi whenever it is empty. Each new sheet passes through OnClick,
 * which plays a sound and, once ten are tracked, destroys an old one. Each button detaches the
 * sheet at its point, moves it three levels up the hierarchy and lets it fall. That empties the
 * point, so the next Update spawns a replacement.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MainApp.Script.Drag2D;
using HotFix.Common;
using DG.Tweening;
using MainApp.Script.Interact;
using MainApp.Script;
using UnityEngine.Events;

namespace MAINAPP
{
    public class DrawingPaper : MonoBehaviour
    {

        public Button btn1;
        public Button btn2;
        public GameObject zhi;
        public Transform _point1;
        public Transform _point2;
        /// <summary>
        /// Tracks AllObj.Count; Awake counts sheets already placed at the points.
        /// </summary>
        public int Allnumber;
        public List<GameObject> AllObj;
        void Awake()
        {
            btn1.onClick.AddListener(ClickLeft);
            btn2.onClick.AddListener(CLickRight);
            if (_point1.childCount > 0)
            {
                AllObj.Add(_point1.GetChild(0).gameObject);
                Allnumber++;

            }
            if (_point2.childCount > 0)
            {
                AllObj.Add(_point2.GetChild(0).gameObject);
                Allnumber++;
            }

        }
        private void ClickLeft()
        {
            if (_point1.childCount > 0)
            {
                DragItem2D tramsform = _point1.GetChild(0).GetComponent<DragItem2D>();
                tramsform.transform.SetParent(tramsform.transform.parent.parent.parent);
                tramsform.TriggerFallDownEffect(false);
            }
        }
        private void CLickRight()
        {
            if (_point2.childCount > 0)
            {

                DragItem2D tramsform = _point2.GetChild(0).GetComponent<DragItem2D>();
                tramsform.transform.SetParent(tramsform.transform.parent.parent.parent);
                tramsform.TriggerFallDownEffect(false);

            }
        }
        void Update()
        {

            if (_point1.childCount < 1)
            {
                GameObject Fpaper = Instantiate(zhi, _point1);
                Fpaper.transform.localPosition = Vector3.zero;
                // A new sheet starts at the point's origin and slides down 181.5 local units over
                // half a second.
                Fpaper.transform.DOLocalMoveY(-181.5F, 0.5f);

                OnClick(Fpaper);
            }
            if (_point2.childCount < 1)
            {
                GameObject Fpaper = Instantiate(zhi, _point2);
                Fpaper.transform.localPosition = Vector3.zero;
                Fpaper.transform.DOLocalMoveY(-181.5F, 0.5f);

                OnClick(Fpaper);

            }

        }
        public void OnClick(GameObject obj)
        {
            Util.PlaySoundName("tissue out2");
            // With ten tracked, index 0 is destroyed unless it still hangs under a point, in which
            // case index 1 goes instead. The count drops to nine before the new sheet brings it
            // back to ten.
            if (Allnumber >= 10)
            {
               if (AllObj[0].transform.parent == _point1 || AllObj[0].transform.parent == _point2)
                {
                    Destroy(AllObj[1]);
                    AllObj.Remove(AllObj[1]);
                    Allnumber--;
                }
                else
                {
                    Destroy(AllObj[0]);
                    AllObj.Remove(AllObj[0]);
                    Allnumber--;

                }
            }
            Allnumber++;
            AllObj.Add(obj);
        }

    }
}
