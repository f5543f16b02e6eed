/*
 * When an item lands in this transform, plays the "ball jump2" sound and bounces three different,
 * randomly chosen children of the sibling "BallRoom". Each one rises 200 units over 0.5 s and
 * drops back over 0.3 s. The trigger fires once per arrival and re-arms only after this transform
 * is empty again.
 */
using DG.Tweening;
using UnityEngine;

namespace MainApp
{
    public class BallJump_1 : MonoBehaviour
    {
        bool IsTri;
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // IsTri is set before the size check, so if BallRoom has three or fewer children
            // nothing plays and nothing retries until this slot empties.
            if (transform.childCount!=0&&IsTri==false)
            {
                IsTri = true;
                // The rejection loops below need at least three children to terminate, and this
                // check guarantees more than that.
                if (transform.parent.Find("BallRoom").childCount > 3)
                {
                    Util.PlaySoundName("ball jump2", 1);
                    int childCount = transform.parent.Find("BallRoom").childCount;
                    // Integer Random.Range excludes its upper bound, so indices fall in
                    // 0..childCount-1. Each loop redraws until its index differs from the earlier
                    // picks; with 5 balls, draws of 2, 2 (redrawn), 4 and then 0 give 2, 4 and 0.
                    int number = Random.Range(0, childCount);
                    int number1 = 0;
                    do
                    {
                        number1 = Random.Range(0, childCount);
                    } while (number1 == number);
                    int number2 = 0;
                    do
                    {
                        number2 = Random.Range(0, childCount);
                    } while (number2 == number1 || number2 == number);

                    // The moves are relative, so each ball returns to its starting height unless
                    // something else moves it during the bounce.
                    transform.parent.Find("BallRoom").GetChild(number).DOLocalMoveY(200, 0.5f).SetRelative().OnComplete(() => {

                        transform.parent.Find("BallRoom").GetChild(number).DOLocalMoveY(-200, 0.3f).SetRelative().OnComplete(() => {

                        });
                    });

                    transform.parent.Find("BallRoom").GetChild(number1).DOLocalMoveY(200, 0.5f).SetRelative().OnComplete(() => {

                        transform.parent.Find("BallRoom").GetChild(number1).DOLocalMoveY(-200, 0.3f).SetRelative().OnComplete(() => {

                        });
                    });
                    transform.parent.Find("BallRoom").GetChild(number2).DOLocalMoveY(200, 0.5f).SetRelative().OnComplete(() => {

                        transform.parent.Find("BallRoom").GetChild(number2).DOLocalMoveY(-200, 0.3f).SetRelative().OnComplete(() => {

                        });
                    });
                    int ints = 0;
                    do
                    {
                        ints = Random.Range(0, 10);
                    } while (ints > 5 && ints <= 9);
                    return;
                }
            }
            else if (transform.childCount == 0)
            {
                IsTri = false;
            }           

        }
    }
}
