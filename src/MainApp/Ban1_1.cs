/*
 * Acts as a seesaw whose first two children are seats that hold placed items. Every frame it
 * zeroes each seated item's local rotation. The first time any seat fills, it plays a sound and
 * rocks toward -35 degrees and back. It then settles at an angle that depends on which seats are
 * filled and by which Spine type. It snaps flat or to a side angle and kills its tweens when the
 * seats empty or when only one side stays filled after settling.
 */
using DG.Tweening;
using UnityEngine;

namespace MainApp
{
    public class Ban1_1 : MonoBehaviour
    {
        /// <summary>
        /// Set when a rocking sequence starts. It blocks a restart until one of the reset branches
        /// at the end of Update clears it.
        /// </summary>
        bool IsTri;
        /// <summary>
        /// True while a rocking or settling tween runs. The one-sided resets below wait until a
        /// settling tween's callback clears it.
        /// </summary>
        bool IsRotate;
        void Start()
        {

        }
        // Update is called once per frame
        void Update()
        {
            // Forcing each seated item's local angles to zero keeps it aligned with the bar,
            // whatever rotation it had when it was placed.
            if (transform.GetChild(0).childCount != 0)
            {
                for (int i = 0; i < transform.GetChild(0).childCount; i++)
                {
                    transform.GetChild(0).GetChild(i).localEulerAngles = new Vector3(0, 0, 0);
                }
            }
            if (transform.GetChild(1).childCount != 0)
            {
                for (int i = 0; i < transform.GetChild(1).childCount; i++)
                {
                    transform.GetChild(1).GetChild(i).localEulerAngles = new Vector3(0, 0, 0);
                }
            }
            if (transform.GetChild(0).childCount != 0 || transform.GetChild(1).childCount != 0)
            {
                if (!IsTri)
                {
                    IsTri = true;
                    IsRotate = true;
                    Util.PlaySoundName("spring lever tighten", 1, 0, null);
                    // Four Yoyo loops of one second each go to -35 and back twice. The transform
                    // ends at its starting angle before the callback picks the final angle.
                    transform.DOLocalRotate(new Vector3(0, 0, -35), 1).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
                    {
                        if (transform.GetChild(0).childCount != 0 && transform.GetChild(1).childCount != 0)
                        {
                            // When both seats hold the same Spine type on the Anim child of their
                            // first item (KidSpine, BabySpine or AdultSpine), the bar settles at
                            // -12 degrees.
                            if (transform.GetChild(0).GetChild(0).Find("Anim").GetComponent<KidSpine>() && transform.GetChild(1).GetChild(0).Find("Anim").GetComponent<KidSpine>() || transform.GetChild(0).GetChild(0).Find("Anim").GetComponent<BabySpine>() && transform.GetChild(1).GetChild(0).Find("Anim").GetComponent<BabySpine>() || transform.GetChild(0).GetChild(0).Find("Anim").GetComponent<AdultSpine>() && transform.GetChild(1).GetChild(0).Find("Anim").GetComponent<AdultSpine>())
                            {
                                transform.DOLocalRotate(new Vector3(0, 0, -12), 0.5f).SetEase(Ease.Linear).SetLoops(0, LoopType.Yoyo).OnComplete(() =>
                                 {
                                     IsRotate = false;
                                 });

                            }
                            else if (transform.GetChild(0).GetChild(0).Find("Anim").GetComponent<AdultSpine>())
                            {
                                // Otherwise an adult on seat 0 settles the bar at 0 degrees, and
                                // an adult on seat 1 settles it at -35.
                                transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear).SetLoops(0, LoopType.Yoyo).OnComplete(() =>
                                {
                                    IsRotate = false;
                                });
                            }
                            else if (transform.GetChild(1).GetChild(0).Find("Anim").GetComponent<AdultSpine>())
                            {
                                transform.DOLocalRotate(new Vector3(0, 0, -35), 1).SetEase(Ease.Linear).SetLoops(0, LoopType.Yoyo).OnComplete(() =>
                                {
                                    IsRotate = false;
                                });
                            }
                        }
                        else
                        {
                            // A single occupant tips the bar toward its own side: 0 degrees when
                            // only seat 0 is filled, and -35 degrees when only seat 1 is filled.
                            if (transform.GetChild(0).childCount != 0 && transform.GetChild(1).childCount == 0)
                            {
                                transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear).SetLoops(0, LoopType.Yoyo).OnComplete(() =>
                                {
                                    IsRotate = false;
                                });
                            }
                            else if (transform.GetChild(0).childCount == 0 && transform.GetChild(1).childCount != 0)
                            {
                                transform.DOLocalRotate(new Vector3(0, 0, -35), 1).SetEase(Ease.Linear).SetLoops(0, LoopType.Yoyo).OnComplete(() =>
                                {
                                    IsRotate = false;
                                });
                            }
                        }
                    });

                }
            }
            // When both seats are empty, the bar goes level straight away, even in mid-tween, and
            // IsTri is cleared.
            if (transform.GetChild(0).childCount == 0 && transform.GetChild(1).childCount == 0 && IsTri)
            {
                IsTri = false;
                transform.eulerAngles = Vector3.zero;
                DOTween.Kill(transform);
            }
            else if (transform.GetChild(0).childCount != 0 && transform.GetChild(1).childCount == 0 && IsTri && !IsRotate)
            {
                IsTri = false;
                transform.eulerAngles = Vector3.zero;
                DOTween.Kill(transform);
            }
            else if (transform.GetChild(0).childCount == 0 && transform.GetChild(1).childCount != 0 && IsTri && !IsRotate)
            {
                IsTri = false;
                transform.eulerAngles = new Vector3(0, 0, -35);
                DOTween.Kill(transform);
            }
        }
    }
}
