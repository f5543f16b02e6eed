/*
 * Tracks whether the "necklace" node deep in this object's skeleton hierarchy has any children.
 * The full named path is checked first, so a missing node skips the frame instead of throwing.
 * When the necklace goes from holding something to empty, this transform's DOTween tweens are
 * killed and its rotation is reset to zero.
 */
using DG.Tweening;
using UnityEngine;

namespace MainApp
{
    public class Stand : MonoBehaviour
    {
        /// <summary>
        /// True while the necklace holds a child. The reset fires only on the transition from
        /// holding to empty, not on every empty frame.
        /// </summary>
        bool Istri;
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (transform.Find("Anim")&& transform.Find("Anim").Find("SkeletonUtility-SkeletonRoot") && transform.Find("Anim").Find("SkeletonUtility-SkeletonRoot").Find("root") && transform.Find("Anim").Find("SkeletonUtility-SkeletonRoot").Find("root").Find("ren") && transform.Find("Anim").Find("SkeletonUtility-SkeletonRoot").Find("root").Find("ren").Find("body_1") && transform.Find("Anim").Find("SkeletonUtility-SkeletonRoot").Find("root").Find("ren").Find("body_1").Find("necklace"))
            {
                // These lookups use GetChild(0) in place of "root" and "body_1", so they rely on
                // those being the first children along the path checked above.
                if (transform.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").childCount != 0 && Istri == false)
                {
                    Istri = true;
                }
                if (Istri == true && transform.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").childCount == 0)
                {
                    Istri = false;
                    transform.DOKill();
                    transform.eulerAngles = new Vector3(0, 0, 0);
                }
            }
        }
    }
}
