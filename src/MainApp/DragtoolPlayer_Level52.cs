/*
 * Keeps a draggable character's hands, head colliders and particle children in place every frame,
 * and snaps it out of blocked areas when it touches "bgcollider" while parented under "Content".
 * Update chooses its layout from the spine component on the "Anim" child. Hand collider offsets
 * and positions depend only on whether each hand holds a child, with no separate "sitroom" layout
 * and no placement of the held item.
 */
using UnityEngine;
namespace MAINAPP
{
	public class DragtoolPlayer_Level52 : MonoBehaviour
	{
		private void Start()
		{
		}
		private void OnTriggerEnter2D(Collider2D collision)
		{
			if (collision.name == "bgcollider" && transform.parent.name == "Content")
			{
				transform.SetLocalPosY(-300);
			}
			// For example, x = 1400 becomes 1320 and x = 1600 becomes 1740. A value of exactly
			// 1320 is not above 1320, so it stays, and 1320 never falls into the next range.
			if (collision.name == "bgcollider" && transform.parent.name == "Content" && transform.localPosition.x > 1320 && transform.localPosition.x <= 1490)
			{
				transform.SetLocalPosX(1320);
			}
			if (collision.name == "bgcollider" && transform.parent.name == "Content" && transform.localPosition.x > 1490 && transform.localPosition.x <= 1734)
			{
				transform.SetLocalPosX(1740);
			}
		}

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
			// The scale is restored to 0.9 every frame, which undoes any other scaling within one
			// frame.
			if (transform.localScale != new Vector3(0.9f, 0.9f, 0.9f))
			{
				transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			}
			// Holding adult hands get a zero collider offset, and empty ones get mirrored offsets
			// of ±15, -107.
			if (transform.Find("Anim") && transform.Find("Anim").GetComponent<AdultSpine>())
			{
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
				// If exactly one hand holds something, only that hand moves, to x ±100. In every
				// other case both hands rest at -112 and 114, whatever the parent is named.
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
			// Kid collider sizes are reset every frame. A lone holding hand sits at y -88, and
			// otherwise both hands sit at y -92.
			if (transform.Find("Anim") && transform.Find("Anim").GetComponent<KidSpine>())
			{
				transform.Find("Head").GetComponent<BoxCollider2D>().size = new Vector2(70, 130);
				transform.Find("Head").GetComponent<BoxCollider2D>().offset = new Vector2(0, 30);
				transform.Find("HandL").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
				transform.Find("HandR").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
				if (transform.Find("HandL").childCount != 0 && transform.Find("HandR").childCount == 0)
				{
					transform.Find("HandL").localPosition = new Vector3(-40, -88, 0);
				}
				else if (transform.Find("HandR").childCount != 0 && transform.Find("HandL").childCount == 0)
				{
					transform.Find("HandR").localPosition = new Vector3(40, -88, 0);
				}
				else
				{
					transform.Find("HandL").localPosition = new Vector3(-50, -92, 0);
					transform.Find("HandR").localPosition = new Vector3(50, -92, 0);
				}
				// Both holding hands use the same offset (20, 5), while empty hands use (-20, -33)
				// and (20, -33).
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
	}
}
