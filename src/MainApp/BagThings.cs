/*
 * Each frame, turns off Rigidbody2D simulation on every direct child, so items parented here stop
 * moving under physics.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using XDPaint;
using Random = UnityEngine.Random;

namespace MAINAPP
{
    public class BagThings : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
            if (transform.childCount != 0)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    // Repeated every frame, so a child added later is frozen on the next one.
                    transform.GetChild(i).GetComponent<Rigidbody2D>().simulated = false;
                }
            }
        }
    }
}
