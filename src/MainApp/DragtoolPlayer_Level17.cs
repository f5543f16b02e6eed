/*
 * Keeps a draggable character's parts in shape each frame and snaps it to a fixed height when it
 * hits the background collider. Update picks its changes by which of BabySpine, KidSpine or
 * AdultSpine is on the "Anim" child. It moves particle children, fixes the scale at 0.9, and sets
 * hand and head BoxCollider2D sizes, offsets and positions, choosing each hand's offset by whether
 * that hand holds a child.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace MAINAPP
{
    public class DragtoolPlayer_Level17 : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
            // The first test guards against a missing "Anim" child before GetComponent is called
            // on it.
            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<BabySpine>() != null)
            {
                transform.Find("particle_logo").localPosition = new Vector3(0, -160);
                transform.Find("particle_eat").localPosition = new Vector3(0, -113);
            }

            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<KidSpine>() != null)
            {
                transform.Find("particle_eat").localPosition = new Vector3(0, -80);
            }

            // Reset every frame, so scaling applied elsewhere lasts only until the next Update.
            if (transform.localScale != new Vector3(0.9f, 0.9f, 0.9f))
            {
                transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            }

            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<AdultSpine>() != null)
            {
                // An adult hand gets offset (0,0) while holding a child and (15,-107) or
                // (-15,-107) when empty. The two tests for each hand exclude each other, so one
                // value is written each frame.
                if (transform.Find("HandL").childCount != 0)
                {
                    transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);
                }

                if (transform.Find("HandR").childCount != 0)
                {
                    transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);
                }

                if (transform.Find("HandL").childCount == 0)
                {
                    transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(15, -107);
                }

                if (transform.Find("HandR").childCount == 0)
                {
                    transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(-15, -107);
                }
            }

            // A kid's hands are moved to (±50,-90) every frame, then offset by (20,5) when
            // holding, or by (-20,-33) and (20,-33) when empty.
            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<KidSpine>() != null)
            {
                transform.Find("Head").GetComponent<BoxCollider2D>().size = new Vector2(70, 130);
                transform.Find("Head").GetComponent<BoxCollider2D>().offset = new Vector2(0, 30);
                transform.Find("HandL").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
                transform.Find("HandR").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
                transform.Find("HandL").localPosition = new Vector3(-50, -90);
                transform.Find("HandR").localPosition = new Vector3(50, -90);
                if (transform.Find("HandL").childCount != 0)
                {
                    transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(20, 5);
                }

                if (transform.Find("HandR").childCount != 0)
                {
                    transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(20, 5);
                }

                if (transform.Find("HandL").childCount == 0)
                {
                    transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(-20, -33);
                }

                if (transform.Find("HandR").childCount == 0)
                {
                    transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(20, -33);
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Only applies while the parent is named "Content"; touching "bgcollider" puts the
            // character at local y -300.
            if (collision.name == "bgcollider" && transform.parent.name == "Content")
            {
                transform.SetLocalPosY(-300);
            }
        }
    }
}
