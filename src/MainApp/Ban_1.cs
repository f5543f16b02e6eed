/*
 * Shakes this object's parent sideways when a second child arrives. With more than one child, it
 * runs four relative moves once: 30 units right, left, right, left, half a second each. When it is
 * back to one child, it stops the shake and snaps parents named 36 or 36_1 to fixed positions.
 */
using UnityEngine;
using DG.Tweening;

namespace MainApp
{
    public class Ban_1 : MonoBehaviour
    {
        bool isTri;
        // Use this for initialization
        void Start()
        {

        }
        // Update is called once per frame
        void Update()
        {

            if (transform.childCount > 1)
            {
                if (!isTri)
                {
                    isTri = true;
                    // SetRelative makes each move an offset from where the previous one ended. The
                    // four steps therefore net to zero over two seconds.
                    transform.parent.DOLocalMoveX(30, 0.5f).SetRelative().OnComplete(() =>
                    {
                        transform.parent.DOLocalMoveX(-30, 0.5f).SetRelative().OnComplete(() =>
                        {
                            transform.parent.DOLocalMoveX(30, 0.5f).SetRelative().OnComplete(() =>
                            {
                                transform.parent.DOLocalMoveX(-30, 0.5f).SetRelative().OnComplete(() =>
                                {
                                });
                            });
                        });
                    });
                }
            }

            else if (transform.childCount == 1)
            {
                // Clearing isTri re-arms the shake for the next added child. With no children,
                // neither branch runs and the flag keeps its value.
                isTri = false;
                transform.parent.DOKill();
                if (transform.parent.name == "36")
                {
                    transform.parent.localPosition = new Vector3(-128f, -291, 0);
                }
                if (transform.parent.name == "36_1")
                {
                    transform.parent.localPosition = new Vector3(144f, -245, 0);
                }
            }
        }
    }
}
