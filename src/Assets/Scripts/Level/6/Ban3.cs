/*
 * Shakes the parent when this transform gains a second child, using four chained relative x moves
 * of +30, -30, +30 and -30 at 0.5 s each, which end where they started. When the count returns to
 * one, the shake is killed and parents named "36" or "36_1" snap back to fixed positions.
 */
using UnityEngine;
using DG.Tweening;

namespace MainApp
{
    public class Ban3 : MonoBehaviour
    {
        bool isTri;
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // One child is the resting state. A count above one starts the shake once, and it does
            // not start again until the count drops back to one.
            if (transform.childCount>1&&isTri==false)
            {
                isTri = true;
                transform.parent.DOLocalMoveX(30, 0.5f).SetRelative().OnComplete(() => {
                    transform.parent.DOLocalMoveX(-30, 0.5f).SetRelative().OnComplete(() => {
                        transform.parent.DOLocalMoveX(30, 0.5f).SetRelative().OnComplete(() => {
                            transform.parent.DOLocalMoveX(-30, 0.5f).SetRelative().OnComplete(() => {

                            });
                        });
                    });
                });
            }
            else if (transform.childCount==1)
            {

                isTri = false;
                // Killing mid-shake leaves the parent offset, so the two named parents are reset
                // explicitly; any other parent stays wherever the kill left it.
                transform.parent.DOKill();
                if (transform.parent.name=="36")
                {
                    transform.parent.localPosition = new Vector3(-44, -248, 0);
                }
                if (transform.parent.name == "36_1")
                {
                    transform.parent.localPosition = new Vector3(62, -172, 0);
                }
            }
        }
    }
}
