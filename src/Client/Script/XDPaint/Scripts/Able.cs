/*
 * Turns off the PaintManager on this object's second child while anything sits under
 * "GameUI/DragParent", so painting is disabled during a drag.
 */
using DG.Tweening;
using MAINAPP;
using UnityEngine;
using Util = global::Util;

namespace XDPaint
{
    public class Able : MonoBehaviour
    {
        private Transform dp;
        void Start()
        {
            // Looked up once in Start; Update relies on it being found.
            dp = GameObject.Find("GameUI/DragParent").transform;
        }
        void Update()
        {
            if (dp.childCount!=0)
            {
                transform.GetChild(1).GetComponent<PaintManager>().enabled = false;
            }
            else
            {
               transform.GetChild(1).GetComponent<PaintManager>().enabled = true;
            }

        }
    }
}
