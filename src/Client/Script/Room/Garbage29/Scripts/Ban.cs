/*
 * Shakes the parent sideways while this object holds more than one child, then snaps the parent
 * back once only one child remains. The shake is four relative 0.5 s moves of +30, -30, +30, -30
 * on local X, which nets zero after 2 s. isTri keeps the shake from restarting every frame.
 */
using UnityEngine;
using DG.Tweening;
using MAINAPP;
namespace MainApp
{
    public class Ban : MonoBehaviour
    {
        private bool isTri;
        // Start is called before the first frame update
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
                // This branch runs every frame while exactly one child remains, so the parent is
                // killed and re-placed each frame. With zero children nothing happens.
                isTri = false;
                transform.parent.DOKill();
                // Only parents named "36" and "36_1" get a fixed home position; other parents are
                // left wherever the kill stopped them.
                if (transform.parent.name == "36")
                {
                    transform.parent.localPosition = new Vector3(-128, -291, 0);
                }
                else if (transform.parent.name == "36_1")
                {
                    transform.parent.localPosition = new Vector3(144, -245, 0);
                }

            }
        }
    }
}
