/*
 * Positions and rewires a draggable character, through the DragToolPlayer on the same object, when
 * it touches named trigger zones, and keeps its look in step every frame. OnTriggerEnter2D handles
 * three colliders: "bgcollider_1" lowers the object while it sits in "Content", an empty "lieroom"
 * slot takes the object as a frozen child, and "machineRoom" takes it in and uses part1 to part4
 * to pick which children of four "Show" groups are active. Update reads which spine component is
 * on the "Anim" child and rewrites scale, particle offsets and head and hand collider geometry to
 * match. It also marks the player as sleeping while it is parented under "sleeproom".
 */
using DG.Tweening;
using UnityEngine;

public class DragToolPlayer_Level33 : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.name == "bgcollider_1" && this.transform.parent.name == "Content")
		{
			this.transform.SetLocalPosY(-300f);
		}
		// A childCount of zero means the slot is empty, so a second object cannot be placed into a
		// room that already holds one.
		if (collision.name == "lieroom" && collision.transform.childCount == 0)
		{
			base.transform.GetComponent<DragToolPlayer>().DropItem();
			base.transform.GetComponent<Rigidbody2D>().simulated = false;
			base.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
			base.transform.SetParent(collision.transform);
			// The object is snapped to the slot's origin before SavePosition, so the stored
			// position is the slot's centre rather than the spot where it entered.
			this.transform.localPosition = new Vector3(0f, 0f, 0f);
			base.transform.GetComponent<DragToolPlayer>().modelSpine.PlayAnim(18, false);
			base.transform.GetComponent<DragToolPlayer>().SavePosition();
		}
		if (collision.name == "machineRoom")
		{
			// Leaves early when an "Anim" child exists without an AdultSpine, so only adult
			// figures are taken. An object with no "Anim" child at all still goes through.
			if (this.transform.Find("Anim") && !this.transform.Find("Anim").GetComponent<AdultSpine>())
			{
				return;
			}
			base.transform.GetComponent<DragToolPlayer>().DropItem();
			base.transform.GetComponent<DragToolPlayer>().PlayEmoji(0, true);
			base.transform.GetComponent<Rigidbody2D>().simulated = true;
			base.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
			// Turning off this object's BoxCollider2D stops it from picking up further contacts
			// through that collider while it sits in the machine.
			base.transform.GetComponent<BoxCollider2D>().enabled = false;
			base.transform.SetParent(collision.transform);
			this.transform.localPosition = new Vector3(0f, 0f, 0f);
			base.transform.GetComponent<DragToolPlayer>().SavePosition();
			// part1 of zero is the default look. Child "7" is shown, and the loop hides indices 0
			// to 5, stopping at index 6 so that child stays untouched.
			if (this.part1 == 0)
			{
				collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("1").Find("7").gameObject.SetActive(true);
				for (int i = 0; i < collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("1").childCount; i++)
				{
					if (i == 6)
					{
						break;
					}
					collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("1").GetChild(i).gameObject.SetActive(false);
				}
			}
			// Same default rule for group 2, but it shows child "8" and hides indices 0 to 6.
			if (this.part2 == 0)
			{
				collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("2").Find("8").gameObject.SetActive(true);
				for (int j = 0; j < collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("2").childCount; j++)
				{
					if (j == 7)
					{
						break;
					}
					collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("2").GetChild(j).gameObject.SetActive(false);
				}
			}
			// Group 3 has no default child, so a zero hides every child in it.
			if (this.part3 == 0)
			{
				for (int k = 0; k < collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("3").childCount; k++)
				{
					collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("3").GetChild(k).gameObject.SetActive(false);
				}
			}
			if (this.part4 == 0)
			{
				collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("4").Find("7").gameObject.SetActive(true);
				for (int l = 0; l < collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("4").childCount; l++)
				{
					if (l == 6)
					{
						break;
					}
					collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("4").GetChild(l).gameObject.SetActive(false);
				}
			}
			// A nonzero part1 shows the child named by that number and hides only the children
			// before it. For example, part1 = 3 shows "3", hides indices 0 and 1, and breaks at m
			// = 2. Children after it keep their state. A child with that name is expected to
			// exist.
			if (this.part1 != 0)
			{
				collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("1").Find(this.part1.ToString()).gameObject.SetActive(true);
				for (int m = 0; m < collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("1").childCount; m++)
				{
					if (m + 1 == this.part1)
					{
						break;
					}
					collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("1").GetChild(m).gameObject.SetActive(false);
				}
			}
			if (this.part2 != 0)
			{
				collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("2").Find(this.part2.ToString()).gameObject.SetActive(true);
				for (int n = 0; n < collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("2").childCount; n++)
				{
					if (n + 1 == this.part2)
					{
						break;
					}
					collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("2").GetChild(n).gameObject.SetActive(false);
				}
			}
			if (this.part3 != 0)
			{
				collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("3").Find(this.part3.ToString()).gameObject.SetActive(true);
				for (int num = 0; num < collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("3").childCount; num++)
				{
					if (num + 1 == this.part3)
					{
						break;
					}
					collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("3").GetChild(num).gameObject.SetActive(false);
				}
			}
			if (this.part4 != 0)
			{
				collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("4").Find(this.part4.ToString()).gameObject.SetActive(true);
				for (int num2 = 0; num2 < collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("4").childCount; num2++)
				{
					if (num2 + 1 == this.part4)
					{
						break;
					}
					collision.transform.parent.parent.parent.Find("37").Find("39").Find("Show").Find("4").GetChild(num2).gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Runs every frame and reapplies fixed values, so any other code that changes these transforms
	/// or colliders is overwritten on the next frame.
	/// </summary>
	private void Update()
	{
		if (this.transform.Find("Anim") && this.transform.Find("Anim").GetComponent<BabySpine>())
		{
			this.transform.Find("particle_logo").localPosition = new Vector3(0f, -160f, 0f);
			this.transform.Find("particle_eat").localPosition = new Vector3(0f, -113f, 0f);
		}
		if (this.transform.Find("Anim") && this.transform.Find("Anim").GetComponent<KidSpine>())
		{
			this.transform.Find("particle_eat").localPosition = new Vector3(0f, -80f, 0f);
		}
		// Scale is forced back to 0.9 unless the parent is "Content1", which is the one container
		// where a different scale survives.
		if (this.transform.localScale != new Vector3(0.9f, 0.9f, 0.9f) && this.transform.parent.name != "Content1")
		{
			this.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		}
		// For adults, a hand holding a child gets a zero collider offset. An empty hand's collider
		// is shifted to (±15, -107).
		if (this.transform.Find("Anim") && this.transform.Find("Anim").GetComponent<AdultSpine>())
		{
			if (this.transform.Find("HandL").childCount != 0)
			{
				this.transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0f);
			}
			if (this.transform.Find("HandR").childCount != 0)
			{
				this.transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0f);
			}
			if (this.transform.Find("HandL").childCount == 0)
			{
				this.transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(15f, -107f);
			}
			if (this.transform.Find("HandR").childCount == 0)
			{
				this.transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(-15f, -107f);
			}
		}
		// Kid figures get their head and hand collider sizes and hand positions rewritten. The
		// hand offsets then depend on whether each hand is holding something.
		if (this.transform.Find("Anim") && this.transform.Find("Anim").GetComponent<KidSpine>())
		{
			this.transform.Find("Head").GetComponent<BoxCollider2D>().size = new Vector2(70f, 130f);
			this.transform.Find("Head").GetComponent<BoxCollider2D>().offset = new Vector2(0f, 30f);
			this.transform.Find("HandL").GetComponent<BoxCollider2D>().size = new Vector2(80f, 80f);
			this.transform.Find("HandR").GetComponent<BoxCollider2D>().size = new Vector2(80f, 80f);
			this.transform.Find("HandL").localPosition = new Vector3(-50f, -90f);
			this.transform.Find("HandR").localPosition = new Vector3(50f, -90f);
			if (this.transform.Find("HandL").childCount != 0)
			{
				this.transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(20f, 5f);
			}
			if (this.transform.Find("HandR").childCount != 0)
			{
				this.transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(20f, 5f);
			}
			if (this.transform.Find("HandL").childCount == 0)
			{
				this.transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(-20f, -33f);
			}
			if (this.transform.Find("HandR").childCount == 0)
			{
				this.transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(20f, -33f);
			}
		}
		// Under "sleeproom", the object's height depends on its type: 115 for a kid and 146 for a
		// baby. The player's state is set to "sleep" on every frame it stays there.
		if (this.transform.parent.name == "sleeproom")
		{
			if (this.transform.Find("Anim") && this.transform.Find("Anim").GetComponent<KidSpine>())
			{
				this.transform.localPosition = new Vector3(0f, 115f, 0f);
			}
			if (this.transform.Find("Anim") && this.transform.Find("Anim").GetComponent<BabySpine>())
			{
				this.transform.localPosition = new Vector3(0f, 146f, 0f);
			}
			base.transform.GetComponent<DragToolPlayer>().state = "sleep";
			return;
		}
	}

	public bool IsChange;

	/// <summary>
	/// part1 to part4 are read only in the machineRoom branch. Zero selects a group's default look,
	/// and a positive value names the child of the matching "Show" group to display.
	/// </summary>
	public int part1;

	public int part2;

	public int part3;

	public int part4;

	public string currentSound;
}
