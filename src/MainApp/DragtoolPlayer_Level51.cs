/*
 * Keeps a draggable character's hands, head colliders and particle children in place every frame,
 * and pushes it out of blocked areas when it touches background colliders. OnTriggerEnter2D acts
 * only while the parent is "Content": it passes -300 to SetLocalPosY and, for "bgcollider", snaps
 * x out of fixed ranges. Update chooses its layout from whichever of BabySpine, KidSpine or
 * AdultSpine is on the "Anim" child. Hand collider offsets and hand positions depend on whether
 * each hand holds a child and whether the parent is "sitroom".
 */
using UnityEngine;

namespace MAINAPP
{
	public class DragtoolPlayer_Level51 : MonoBehaviour
	{
		private void Start()
		{
		}

		private void OnTriggerEnter2D(Collider2D collision)
		{
			// Any of the three background colliders triggers the y call, but only under "Content".
			// Under any other parent the whole method changes nothing.
			if (collision.name == "bgcollider" || collision.name == "bgcollider_1" || collision.name == "bgcollider_2")
			{
				if (transform.parent.name == "Content")
				{
					transform.SetLocalPosY(-300);
				}
			}
			// The x snaps apply only to "bgcollider", not the _1 or _2 variants. For example, x =
			// 0 lies in (-310, 28) and becomes 115. Values between these ranges, such as x = 500,
			// stay where they are.
			if (collision.name == "bgcollider" && transform.parent.name == "Content" && transform.localPosition.x > -310 && transform.localPosition.x < 28)
            {
				transform.SetLocalPosX(115);
			}
			// The upper bound here is inclusive, so x = 1255 goes to 800 and x = 1256 goes to
			// 1722. A snapped value never falls into a later range, so at most one snap happens
			// per trigger.
			if (collision.name == "bgcollider" && transform.parent.name == "Content" && transform.localPosition.x > 862 && transform.localPosition.x <= 1255)
			{
				transform.SetLocalPosX(800);
			}
			if (collision.name == "bgcollider" && transform.parent.name == "Content" && transform.localPosition.x > 1255 && transform.localPosition.x < 1668)
			{
				transform.SetLocalPosX(1722);
			}
		}

		/// <summary>
		/// Each branch expects children named "particle_logo", "particle_eat", "HandL", "HandR" and
		/// "Head" to exist whenever the matching spine component is present. The Find calls resolve
		/// them by name every frame.
		/// </summary>
		private void Update()
		{
			if (transform.Find("Anim") && transform.Find("Anim").GetComponent<BabySpine>())
			{
				transform.Find("particle_logo").localPosition = new Vector3(0, -160, 0);
				transform.Find("particle_eat").localPosition = new Vector3(0, -113, 0);
			}
			if (transform.Find("Anim") && transform.Find("Anim").GetComponent<KidSpine>())
			{
				transform.Find("particle_logo").localPosition = new Vector3(0, -120, 0);
				transform.Find("particle_eat").localPosition = new Vector3(0, -80, 0);
			}
			// The scale is forced back to 0.9 every frame, so any other scale change to this
			// object lasts at most one frame.
			if (transform.localScale != new Vector3(0.9f, 0.9f, 0.9f))
			{
				transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			}
			// For an adult, a holding hand gets a zero collider offset. Only its first child is
			// checked against "17_3" and "83_1", and "83_1" is placed at x -60 in HandL and x +60
			// in HandR.
			if (transform.Find("Anim") && transform.Find("Anim").GetComponent<AdultSpine>())
			{

				if (transform.Find("HandL").childCount != 0)
				{

					transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);
					if (transform.Find("HandL").GetChild(0).name == "17_3")
					{
						transform.Find("HandL").GetChild(0).localPosition = new Vector3(0, 16, 0);
					}
					if (transform.Find("HandL").GetChild(0).name == "83_1")
					{
						transform.Find("HandL").GetChild(0).localPosition = new Vector3(-60, 73, 0);
					}
				}
				if (transform.Find("HandR").childCount != 0)
				{

					transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);
					if (transform.Find("HandR").GetChild(0).name == "17_3")
					{
						transform.Find("HandR").GetChild(0).localPosition = new Vector3(0, 16, 0);
					}
					if (transform.Find("HandR").GetChild(0).name == "83_1")
					{
						transform.Find("HandR").GetChild(0).localPosition = new Vector3(60, 73, 0);
					}
				}
				// Empty hands get mirrored offsets, (15, -107) for the left hand and (-15, -107)
				// for the right.
				if (transform.Find("HandL").childCount == 0)
				{
					transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(15, -107);
				}
				if (transform.Find("HandR").childCount == 0)
				{
					transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(-15, -107);
				}
				// If exactly one hand holds something, only that hand moves, to x ±100, and the
				// other keeps its last position. If both or neither hold something, both return to
				// -112 and 114. Under "sitroom" the same x values are used with lower y: 26
				// becomes 15 and 18 becomes 11.
				if (transform.parent.name != "sitroom")
				{
					if (transform.Find("HandL").childCount != 0 && transform.Find("HandR").childCount == 0)
					{
						transform.Find("HandL").localPosition = new Vector3(-100, 26, 0);
					}
					else if (transform.Find("HandR").childCount != 0 && transform.Find("HandL").childCount == 0)
					{
						transform.Find("HandR").localPosition = new Vector3(100, 26, 0);
					}
					else
					{
						transform.Find("HandL").localPosition = new Vector3(-112, 18, 0);
						transform.Find("HandR").localPosition = new Vector3(114, 18, 0);
					}
				}
				else
				{
					if (transform.Find("HandL").childCount != 0 && transform.Find("HandR").childCount == 0)
					{
						transform.Find("HandL").localPosition = new Vector3(-100, 15, 0);
					}
					else if (transform.Find("HandR").childCount != 0 && transform.Find("HandL").childCount == 0)
					{
						transform.Find("HandR").localPosition = new Vector3(100, 15, 0);
					}
					else
					{
						transform.Find("HandL").localPosition = new Vector3(-112, 11, 0);
						transform.Find("HandR").localPosition = new Vector3(114, 11, 0);
					}
				}
			}
			// For a kid, the head and hand collider sizes are reset every frame. Holding hands
			// both get offset (20, 5), unmirrored, while empty hands get (-20, -33) and (20, -33).
			if (transform.Find("Anim") && transform.Find("Anim").GetComponent<KidSpine>())
			{
				transform.Find("Head").GetComponent<BoxCollider2D>().size = new Vector2(70, 130);
				transform.Find("Head").GetComponent<BoxCollider2D>().offset = new Vector2(0, 30);
				transform.Find("HandL").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
				transform.Find("HandR").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
				// Under "sitroom" the hands sit lower: -80 becomes -92 and -95 becomes -98.
				if (transform.parent.name != "sitroom")
				{
					if (transform.Find("HandL").childCount != 0 && transform.Find("HandR").childCount == 0)
					{
						transform.Find("HandL").localPosition = new Vector3(-40, -80, 0);
					}
					else if (transform.Find("HandR").childCount != 0 && transform.Find("HandL").childCount == 0)
					{
						transform.Find("HandR").localPosition = new Vector3(40, -80, 0);
					}
					else
					{
						transform.Find("HandL").localPosition = new Vector3(-50, -95, 0);
						transform.Find("HandR").localPosition = new Vector3(50, -95, 0);
					}
				}
				else
				{
					if (transform.Find("HandL").childCount != 0 && transform.Find("HandR").childCount == 0)
					{
						transform.Find("HandL").localPosition = new Vector3(-40, -92, 0);
					}
					else if (transform.Find("HandR").childCount != 0 && transform.Find("HandL").childCount == 0)
					{
						transform.Find("HandR").localPosition = new Vector3(40, -92, 0);
					}
					else
					{
						transform.Find("HandL").localPosition = new Vector3(-50, -98, 0);
						transform.Find("HandR").localPosition = new Vector3(50, -98, 0);
					}
				}
				if (transform.Find("HandL").childCount != 0)
				{
					transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(20, 5);
					if (transform.Find("HandL").GetChild(0).name == "17_3")
					{
						transform.Find("HandL").GetChild(0).localPosition = new Vector3(0, 16, 0);
					}
					if (transform.Find("HandL").GetChild(0).name == "83_1")
					{
						transform.Find("HandL").GetChild(0).localPosition = new Vector3(-60, 73, 0);
					}
				}
				if (transform.Find("HandR").childCount != 0)
				{
					transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(20, 5);
					if (transform.Find("HandR").GetChild(0).name == "17_3")
					{
						transform.Find("HandR").GetChild(0).localPosition = new Vector3(0, 16, 0);
					}
					if (transform.Find("HandR").GetChild(0).name == "83_1")
					{
						transform.Find("HandR").GetChild(0).localPosition = new Vector3(60, 73, 0);
					}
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
	}
}
