/*
 * Watches a slot transform. When something is placed into it, the "chufa" panel slides down 800
 * units over three seconds and its up and close buttons are disabled for that time. Each "ca"
 * panel whose matching Feet or Hand object is active also slides down. isTri limits this to once
 * per fill. The held child's UGUIDrag stays off unless the panel is at local y 997.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp
{
    public class FeetHand : MonoBehaviour
    {
        private bool isTri;

        Transform fh;
        /// <summary>
        /// The panel is found by an absolute scene path, so that object must exist when this
        /// component wakes; Update reads fh every frame.
        /// </summary>
        void Awake()
        {
            fh = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/FeetHand/chufa").transform;
            

        }

        void Start()
        {

        }

        void Update()
        {
            if (transform.childCount != 0 && !isTri)//抓取物体
            {
                isTri = true;
                // SetRelative makes -800 an offset from the current y rather than a target y.
                fh.DOLocalMoveY(-800, 3).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                fh.Find("up").GetChild(0).GetComponent<Button>().enabled = false;
                // The rotation to zero runs three seconds, the same length as the slide, so its
                // OnComplete re-enables the button when the slide ends.
                fh.Find("up").GetChild(0).DOLocalRotate(Vector3.zero, 3).OnComplete(() => { fh.Find("up").GetChild(0).GetComponent<Button>().enabled = true; });
                fh.Find("close").GetChild(0).GetComponent<Button>().enabled = false;
                fh.Find("close").GetChild(0).DOLocalRotate(Vector3.zero, 3).OnComplete(() => { fh.Find("close").GetChild(0).GetComponent<Button>().enabled = true; });
                if (fh.Find("Feet").gameObject.activeSelf)
                {
                    fh.parent.Find("ca").DOLocalMoveY(-500, 2).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                }

                if (fh.Find("Feet1").gameObject.activeSelf)
                {
                    fh.parent.Find("ca1").DOLocalMoveY(-500, 2).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                }
                if (fh.Find("Hand").gameObject.activeSelf)
                {
                    fh.parent.Find("ca2").DOLocalMoveY(-500, 2).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                }
                if (fh.Find("Hand1").gameObject.activeSelf)
                {
                    fh.parent.Find("ca3").DOLocalMoveY(-500, 2).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                }
            }
            if (transform.childCount == 0)
            {
                isTri = false;
            }
            // This is an exact float comparison: at any y other than exactly 997, including
            // throughout the slide, dragging the child is disabled.
            if (fh.localPosition.y != 997 && transform.childCount != 0)
            {
                transform.GetChild(0).GetComponent<UGUIDrag>().enabled = false;
            }
            else if (transform.childCount != 0)
            {
                transform.GetChild(0).GetComponent<UGUIDrag>().enabled = true;
            }
        }
    }
}
