/*
 * Lays out up to five direct children in a horizontal row each frame, centred on the parent, using
 * fixed local x positions chosen by the child count; y and z are reset to zero. With no children,
 * or six or more, no position is changed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace MAINAPP
{
    public class ClothShouNa : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
            if (transform.childCount == 1)
            {
                transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
            }

            // Two children sit at -7.5 and 7.5, a gap of 15 units; three and five children use the
            // same 15-unit step.
            if (transform.childCount == 2)
            {
                transform.GetChild(0).localPosition = new Vector3(-7.5f, 0, 0);
                transform.GetChild(1).localPosition = new Vector3(7.5f, 0, 0);
            }

            if (transform.childCount == 3)
            {
                transform.GetChild(0).localPosition = new Vector3(-15, 0, 0);
                transform.GetChild(1).localPosition = new Vector3(0, 0, 0);
                transform.GetChild(2).localPosition = new Vector3(15, 0, 0);
            }

            // Four children use -23, -8, 8 and 23, so the middle gap is 16 and the outer gaps are
            // 15.
            if (transform.childCount == 4)
            {
                transform.GetChild(0).localPosition = new Vector3(-23, 0, 0);
                transform.GetChild(1).localPosition = new Vector3(-8, 0, 0);
                transform.GetChild(2).localPosition = new Vector3(8, 0, 0);
                transform.GetChild(3).localPosition = new Vector3(23, 0, 0);
            }

            if (transform.childCount == 5)
            {
                transform.GetChild(0).localPosition = new Vector3(-30, 0, 0);
                transform.GetChild(1).localPosition = new Vector3(-15, 0, 0);
                transform.GetChild(2).localPosition = new Vector3(0, 0, 0);
                transform.GetChild(3).localPosition = new Vector3(15, 0, 0);
                transform.GetChild(4).localPosition = new Vector3(30, 0, 0);
            }
        }
    }
}
