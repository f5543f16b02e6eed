/*
 * Makes three random balls hop each time something arrives as a child of this object. When this
 * object gains a child, it plays a sound and picks three different random children of the sibling
 * "BallRoom". Each of them rises 200 units over 0.5 s and then drops 200 units over 0.3 s. IsTri
 * latches so this happens once per arrival, and the latch clears only after the object is empty
 * again.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System;
using UnityEngine;

namespace MainApp
{
    public class BallJump : MonoBehaviour
    {
        /// <summary>
        /// Set on the first frame with a child, even when BallRoom is too small to animate, and
        /// cleared only when childCount returns to 0.
        /// </summary>
        private bool IsTri;
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            int i;
            int j;
            int k;
            if (transform.childCount != 0 && !IsTri)
            {

                IsTri = true;
                // More than three children guarantees the loops below can find three distinct
                // indices; with count 4 the k loop still has two free values.
                if (transform.parent.Find("BallRoom").childCount > 3)
                {
                   Util.PlaySoundName("ball jump2");
                    int count = transform.parent.Find("BallRoom").childCount;
                    i = UnityEngine.Random.Range(0, count);
                    j = 0;
                    do
                    {
                        j = UnityEngine.Random.Range(0, count);
                    } while (j == i);
                    k = 0;
                    do
                    {
                        k = UnityEngine.Random.Range(0, count);
                    } while (k == j || k == i);
                    // Moves are relative, so +200 then -200 returns each ball to its start. The
                    // callback looks the child up by index again when the rise ends.
                    transform.parent.Find("BallRoom").GetChild(i).DOLocalMoveY(200, 0.5f).SetRelative().OnComplete(() =>
                    {
                        transform.parent.Find("BallRoom").GetChild(i).DOLocalMoveY(-200, 0.3f).SetRelative().OnComplete(() =>
                        {
                          
                        });
                    });
                    transform.parent.Find("BallRoom").GetChild(j).DOLocalMoveY(200, 0.5f).SetRelative().OnComplete(() =>
                    {
                        transform.parent.Find("BallRoom").GetChild(j).DOLocalMoveY(-200, 0.3f).SetRelative().OnComplete(() =>
                        {
                       
                        });
                    });
                    transform.parent.Find("BallRoom").GetChild(k).DOLocalMoveY(200, 0.5f).SetRelative().OnComplete(() =>
                    {
                        transform.parent.Find("BallRoom").GetChild(k).DOLocalMoveY(-200, 0.3f).SetRelative().OnComplete(() =>
                        {
                           
                        });
                    });
                    int value = 0;
                    do
                    {
                        value = UnityEngine.Random.Range(0, 10);
                        if (value < 6)
                        {
                            break;
                        }
                    } while (value <= 9);
                  
                }

            }
            else if (transform.childCount == 0)
            {
                IsTri = false;
            }
        }
    }
}
