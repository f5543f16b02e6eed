/*
 * Every frame, pins each child after the first to one fixed local position, leaving only the first
 * child free to sit elsewhere.
 */
using DG.Tweening;
using MainApp;
using UnityEngine;

namespace MainApp
{
    public class Moving : MonoBehaviour
    {
        void Start()
        {
        }
        void Update()
        {
            if (this.transform.childCount!=1)
            {
                for (int i=1;i<this.transform.childCount;i++)
                {
                    this.transform.GetChild(i).localPosition = new Vector3(-513f,70f,0f);
                }
            }
        }
    }
}
