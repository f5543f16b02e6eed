/*
 * Watches this transform for an item placed into it. On the first frame it holds one, it calls
 * DropItem on that child's DragToolPlayer. If a "060_lamp" object exists two levels up, it also
 * swings that object's first two children upright and fades their images in. When the slot is
 * emptied, the lamp halves snap to -45 and 45 degrees, their images fade out, and the trigger
 * re-arms for the next drop.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp
{
    public class Drop : MonoBehaviour
    {
        /// <summary>
        /// Set once the current item has been handled, so DropItem and the opening tweens start
        /// only once per placement; cleared when the slot empties.
        /// </summary>
        bool IsTri;
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (transform.childCount!=0&& IsTri==false)
            {
                IsTri = true;
                transform.GetChild(0).GetComponent<DragToolPlayer>().DropItem();
                if (transform.parent.parent.Find("060_lamp"))
                {
                    transform.parent.parent.Find("060_lamp").GetChild(0).DOLocalRotate(new Vector3(0f, 0, 0),0.5f);
                    transform.parent.parent.Find("060_lamp").GetChild(1).DOLocalRotate(new Vector3(0f, 0, 0), 0.5f);
                    transform.parent.parent.Find("060_lamp").GetChild(0).GetChild(0).GetComponent<Image>().DOFade(1, 2f);
                    transform.parent.parent.Find("060_lamp").GetChild(1).GetChild(0).GetComponent<Image>().DOFade(1, 2f);
                }
            }
            // This branch runs on every empty frame, so the closing rotations and fades are
            // restarted each frame while nothing is held.
            if (transform.childCount==0)
            {
                IsTri = false;
                if (transform.parent.parent.Find("060_lamp"))
                {
                    transform.parent.parent.Find("060_lamp").GetChild(0).DOLocalRotate(new Vector3(0f, 0, -45f), 0.01f);
                    transform.parent.parent.Find("060_lamp").GetChild(1).DOLocalRotate(new Vector3(0f, 0, 45f), 0.01f);
                    transform.parent.parent.Find("060_lamp").GetChild(0).GetChild(0).GetComponent<Image>().DOFade(0, 1f);
                    transform.parent.parent.Find("060_lamp").GetChild(1).GetChild(0).GetComponent<Image>().DOFade(0, 1f);
                }
            }
        }
    }
}
