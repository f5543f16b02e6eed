/*
 * Moves a UI item step by step along a production line and swaps its child visuals at each
 * station, driven only by Update polling its parent name, local x position, a set of flags and
 * timers. While it sits under "CakeRoom" and the "Open" object is active, it is tweened right
 * toward x=1440 in bursts, and during each pause its x window picks a station whose active
 * "Change" child (on the Machine objects beside "CakeRoom1") decides which numbered child of
 * "make", "bag1" or "bag2" to show. At x=1440 it is reparented to "CakeRoom1" and tweened to
 * (1514,-200); arriving there runs azi and then sends it to a slot chosen by its name prefix.
 * Istri1, Istri2 and Istri3 mark these three phases in turn, and Istri5 keeps station sounds to
 * once per pause. Apart from this, timer4 counts while "Open" is active and the item is not under
 * "CakeRoom", and about 49 seconds later it puts the item back under preParent with its visuals
 * cleared.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp
{
	public class CakeMake : MonoBehaviour
	{
		/// <summary>
		/// Seconds of movement in the current burst; once it passes 2.44 the item pauses, and it is
		/// set back to 0 after a one second pause so movement resumes. While "Open" is inactive it
		/// drains by 0.0005 per frame instead.
		/// </summary>
		public float timer;

		/// <summary>
		/// Length of the current pause at a station; passing 1 second ends the pause.
		/// </summary>
		public float timer1;

		public float timer2;

		public float timer3;

		/// <summary>
		/// Counts up while "Open" is active and the item is not under "CakeRoom"; 48 to 49 shows
		/// GiftSmoke and 49 to 50 runs the full reset.
		/// </summary>
		public float timer4;

		/// <summary>
		/// Starts true so the line phase can begin; cleared when the move to x=1440 completes, and
		/// set again by the reset.
		/// </summary>
		public bool Istri1 = true;

		/// <summary>
		/// Set when the tween to x=1440 completes; together with x==1440 it triggers the handoff to
		/// "CakeRoom1".
		/// </summary>
		public bool Istri2;

		/// <summary>
		/// Set when the tween to (1514,-200) completes; needed for the final slot placement to
		/// start.
		/// </summary>
		public bool Istri3;

		public bool Istri4;

		/// <summary>
		/// Lets each station's sound or shake fire once per pause; cleared when timer1 ends the
		/// pause.
		/// </summary>
		public bool Istri5;

		public bool Istri6;

		public int number;

		public int count;

		/// <summary>
		/// Handle returned by Util.PlayMusic for the "oil drop" sound; null means none is playing,
		/// so a second copy is not started, and it is stopped and cleared when movement resumes.
		/// </summary>
		public string currentSound;

		/// <summary>
		/// The "CakeRoom1" transform; its parent holds Machine1 to Machine6 and "Middle", which
		/// every station reads.
		/// </summary>
		private Transform final;

		private void Start()
		{
			// Unity runs Start before the first Update, so final is set before any station logic
			// reads it.
			final = base.transform.GetComponent<DragToolLevel48>().preParent.parent.parent.Find("CakeRoom1");
		}

		private void Update()
		{
			// Timeout path: runs while the item is outside "CakeRoom" and "Open" is shown.
			if (base.transform.GetComponent<DragToolLevel48>().preParent.parent.Find("Open").gameObject.activeSelf && base.transform.parent.name != "CakeRoom")
			{
				base.transform.GetComponent<CakeMake>().timer4 += Time.deltaTime;
				// Both bounds are exclusive, so each branch covers about one second of frames; at
				// 60 fps the reset below runs about 60 times, and a frame landing exactly on 49
				// does neither.
				if (base.transform.GetComponent<CakeMake>().timer4 > 48f && base.transform.GetComponent<CakeMake>().timer4 < 49f)
				{
					base.transform.Find("GiftSmoke").gameObject.SetActive(value: true);
				}
				else if (base.transform.GetComponent<CakeMake>().timer4 > 49f && base.transform.GetComponent<CakeMake>().timer4 < 50f)
				{
					base.transform.Find("GiftSmoke").gameObject.SetActive(value: false);
					// Stops physics and freezes the body so the item stays where it is reparented
					// below.
					base.transform.GetComponent<Rigidbody2D>().simulated = false;
					base.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
					base.transform.GetComponent<CakeMake>().timer = 0f;
					base.transform.GetComponent<CakeMake>().timer1 = 0f;
					base.transform.GetComponent<CakeMake>().timer2 = 0f;
					base.transform.GetComponent<CakeMake>().timer3 = 0f;
					base.transform.GetComponent<CakeMake>().Istri1 = true;
					base.transform.GetComponent<CakeMake>().Istri2 = false;
					base.transform.GetComponent<CakeMake>().Istri3 = false;
					base.transform.GetComponent<CakeMake>().Istri4 = false;
					base.transform.GetComponent<CakeMake>().Istri5 = false;
					base.transform.Find("1").GetComponent<Image>().enabled = false;
					base.transform.Find("bag1").Find("1").gameObject.SetActive(value: false);
					base.transform.Find("bag1").Find("2").gameObject.SetActive(value: false);
					base.transform.Find("bag1").Find("3").gameObject.SetActive(value: false);
					base.transform.Find("bag2").Find("1").gameObject.SetActive(value: false);
					base.transform.Find("bag2").Find("2").gameObject.SetActive(value: false);
					base.transform.Find("bag2").Find("3").gameObject.SetActive(value: false);
					base.transform.Find("Up").Find("1").gameObject.SetActive(value: false);
					base.transform.Find("Up").Find("2").gameObject.SetActive(value: false);
					base.transform.Find("Up").Find("3").gameObject.SetActive(value: false);
					base.transform.Find("make").Find("1").Find("1")
						.gameObject.SetActive(value: false);
					base.transform.Find("make").Find("1").Find("2")
						.gameObject.SetActive(value: false);
					base.transform.Find("make").Find("1").Find("3")
						.gameObject.SetActive(value: false);
					base.transform.Find("make").Find("2").Find("1")
						.gameObject.SetActive(value: false);
					base.transform.Find("make").Find("2").Find("2")
						.gameObject.SetActive(value: false);
					base.transform.Find("make").Find("2").Find("3")
						.gameObject.SetActive(value: false);
					base.transform.Find("make").Find("3").gameObject.SetActive(value: true);
					base.transform.Find("make").Find("4").gameObject.SetActive(value: true);
					base.transform.Find("make").Find("3").Find("1")
						.gameObject.SetActive(value: false);
					base.transform.Find("make").Find("3").Find("2")
						.gameObject.SetActive(value: false);
					base.transform.Find("make").Find("3").Find("3")
						.gameObject.SetActive(value: false);
					base.transform.Find("make").Find("4").Find("1")
						.gameObject.SetActive(value: false);
					base.transform.Find("make").Find("4").Find("2")
						.gameObject.SetActive(value: false);
					base.transform.Find("make").Find("4").Find("3")
						.gameObject.SetActive(value: false);
					// Returns the item to preParent at its local origin, unscaled and not
					// clickable until it is used again.
					base.transform.SetParent(base.transform.GetComponent<DragToolLevel48>().preParent);
					base.transform.localPosition = new Vector3(0f, 0f, 0f);
					base.transform.GetComponent<Image>().raycastTarget = false;
					base.transform.Find("btn").GetComponent<Button>().enabled = false;
					base.transform.localScale = new Vector3(1f, 1f, 1f);
				}
				// This block is entered only when the parent is not "CakeRoom", so this test can
				// pass only in the same frame that the reset just reparented the item, and only if
				// preParent is named "CakeRoom".
				if (base.transform.localPosition == new Vector3(0f, 0f, 0f) && base.transform.parent.name == "CakeRoom")
				{
					timer4 = 0f;
				}
			}
			// With "Open" hidden the line stops: the movement tween is paused and timer decays
			// slowly, about 0.03 per second at 60 fps.
			if (!base.transform.GetComponent<DragToolLevel48>().preParent.parent.Find("Open").gameObject.activeSelf && base.transform.parent.name == "CakeRoom")
			{
				base.transform.DOPause();
				if (timer > 0.01f)
				{
					timer -= 0.0005f;
				}
			}
			// The image on child "1" appears once the item has moved right of its start point.
			if (base.transform.parent.name == "CakeRoom" && base.transform.localPosition.x > 0f)
			{
				base.transform.Find("1").GetComponent<Image>().enabled = true;
			}
			// Line phase: runs only under "CakeRoom", with "Open" shown, before the handoff clears
			// Istri1.
			if (base.transform.parent.name == "CakeRoom" && base.transform.GetComponent<DragToolLevel48>().preParent.parent.Find("Open").gameObject.activeSelf && Istri1)
			{
				base.transform.GetComponent<Image>().raycastTarget = true;
				if (timer < 2.44f)
				{
					Istri6 = false;
					// A new tween is issued every frame from the current x, with a duration of
					// 0.02 s per remaining unit, so the speed stays near 50 units per second; from
					// x=0 it would be 28.8 s, from x=720 it would be 14.4 s.
					base.transform.DOLocalMove(new Vector3(1440f, 0f, 0f), 0.02f * (1440f - base.transform.localPosition.x)).SetEase(Ease.Linear).OnComplete(delegate
					{
						Istri2 = true;
						Istri1 = false;
						Istri3 = false;
						Istri5 = false;
					});
					// About 2.44 s of movement at 50 units/s covers roughly 122 units per burst,
					// so the item stops about every 122 units and one of those stops lands inside
					// each station window.
					timer += Time.deltaTime;
					if (!string.IsNullOrEmpty(currentSound))
					{
						AudioManager.Instance.StopMusicByGUID(currentSound);
						currentSound = null;
					}
				}
				// Pause phase: stop movement and let the x window decide which station acts; the
				// windows do not overlap, so at most one station applies per frame.
				if (timer > 2.44f)
				{
					base.transform.DOPause();
					// Station 1 (200 to 300): the first active "Change" child of Machine1, checked
					// in order 1, 2, 3, picks make/1/n with the same n and hides the other two.
					if (base.transform.localPosition.x > 200f && base.transform.localPosition.x < 300f)
					{
						base.transform.GetComponent<CakeMake>().Istri4 = false;
						if (final.parent.Find("Machine1").Find("Change").Find("1")
							.gameObject.activeSelf)
						{
							final.parent.Find("Machine1").Find("Change").Find("1")
								.GetChild(0)
								.gameObject.SetActive(value: true);
							base.transform.Find("make").Find("1").Find("1")
								.gameObject.SetActive(value: true);
							base.transform.Find("make").Find("1").Find("2")
								.gameObject.SetActive(value: false);
							base.transform.Find("make").Find("1").Find("3")
								.gameObject.SetActive(value: false);
							if (!base.transform.GetComponent<CakeMake>().Istri4)
							{
								base.transform.GetComponent<CakeMake>().Istri4 = true;
								// Only one "oil drop" sound at a time; the callback stores its
								// handle so movement can stop it.
								if (currentSound == null)
								{
									Util.PlayMusic("oil drop", delegate(string str)
									{
										currentSound = str;
									});
								}
								// Drops the machine's first child down for 0.2 s, then snaps it
								// back to its start position and hides it, ready for the next
								// item.
								final.parent.Find("Machine1").Find("Change").Find("1")
									.GetChild(0)
									.DOLocalMove(new Vector3(-10f, -1026f, 0f), 0.2f)
									.OnComplete(delegate
									{
										final.parent.Find("Machine1").Find("Change").Find("1")
											.GetChild(0)
											.localPosition = new Vector3(-3f, -715f, 0f);
										final.parent.Find("Machine1").Find("Change").Find("1")
											.GetChild(0)
											.gameObject.SetActive(value: false);
									});
							}
						}
						else if (final.parent.Find("Machine1").Find("Change").Find("2")
							.gameObject.activeSelf)
						{
							final.parent.Find("Machine1").Find("Change").Find("2")
								.GetChild(0)
								.gameObject.SetActive(value: true);
							base.transform.Find("make").Find("1").Find("2")
								.gameObject.SetActive(value: true);
							base.transform.Find("make").Find("1").Find("1")
								.gameObject.SetActive(value: false);
							base.transform.Find("make").Find("1").Find("3")
								.gameObject.SetActive(value: false);
							if (!base.transform.GetComponent<CakeMake>().Istri4)
							{
								base.transform.GetComponent<CakeMake>().Istri4 = true;
								if (currentSound == null)
								{
									Util.PlayMusic("oil drop", delegate(string str)
									{
										currentSound = str;
									});
								}
								final.parent.Find("Machine1").Find("Change").Find("2")
									.GetChild(0)
									.DOLocalMove(new Vector3(-10f, -894f, 0f), 0.2f)
									.OnComplete(delegate
									{
										final.parent.Find("Machine1").Find("Change").Find("2")
											.GetChild(0)
											.localPosition = new Vector3(-3f, -579f, 0f);
										final.parent.Find("Machine1").Find("Change").Find("2")
											.GetChild(0)
											.gameObject.SetActive(value: false);
									});
							}
						}
						else if (final.parent.Find("Machine1").Find("Change").Find("3")
							.gameObject.activeSelf)
						{
							final.parent.Find("Machine1").Find("Change").Find("3")
								.GetChild(0)
								.gameObject.SetActive(value: true);
							base.transform.Find("make").Find("1").Find("3")
								.gameObject.SetActive(value: true);
							base.transform.Find("make").Find("1").Find("1")
								.gameObject.SetActive(value: false);
							base.transform.Find("make").Find("1").Find("2")
								.gameObject.SetActive(value: false);
							if (!base.transform.GetComponent<CakeMake>().Istri4)
							{
								base.transform.GetComponent<CakeMake>().Istri4 = true;
								if (currentSound == null)
								{
									Util.PlayMusic("oil drop", delegate(string str)
									{
										currentSound = str;
									});
								}
								final.parent.Find("Machine1").Find("Change").Find("3")
									.GetChild(0)
									.DOLocalMove(new Vector3(-10f, -756f, 0f), 0.2f)
									.OnComplete(delegate
									{
										final.parent.Find("Machine1").Find("Change").Find("3")
											.GetChild(0)
											.localPosition = new Vector3(-3f, -444f, 0f);
										final.parent.Find("Machine1").Find("Change").Find("3")
											.GetChild(0)
											.gameObject.SetActive(value: false);
									});
							}
						}
					}
					// Station 2 (400 to 600): plays the sound once, lights Middle/red, and turns
					// the active make/1/n into make/2/n with the same n.
					if (base.transform.localPosition.x > 400f && base.transform.localPosition.x < 600f)
					{
						if (!Istri5)
						{
							Istri5 = true;
							Istri6 = false;
							Util.PlaySoundName("microwave oven2");
						}
						final.parent.Find("Middle").Find("red").gameObject.SetActive(value: true);
						if (base.transform.Find("make").Find("1").Find("1")
							.gameObject.activeSelf)
						{
							base.transform.Find("make").Find("1").Find("1")
								.gameObject.SetActive(value: false);
							base.transform.Find("make").Find("2").Find("1")
								.gameObject.SetActive(value: true);
						}
						else if (base.transform.Find("make").Find("1").Find("2")
							.gameObject.activeSelf)
						{
							base.transform.Find("make").Find("1").Find("2")
								.gameObject.SetActive(value: false);
							base.transform.Find("make").Find("2").Find("2")
								.gameObject.SetActive(value: true);
						}
						else if (base.transform.Find("make").Find("1").Find("3")
							.gameObject.activeSelf)
						{
							base.transform.Find("make").Find("1").Find("3")
								.gameObject.SetActive(value: false);
							base.transform.Find("make").Find("2").Find("3")
								.gameObject.SetActive(value: true);
						}
					}
					// Station 3 (620 to 800): clears every make/2 child, then shows make/3/n
					// chosen by Machine3's first active "Change" child.
					if (base.transform.localPosition.x > 620f && base.transform.localPosition.x < 800f)
					{
						base.transform.Find("make").Find("2").Find("1")
							.gameObject.SetActive(value: false);
						base.transform.Find("make").Find("2").Find("2")
							.gameObject.SetActive(value: false);
						base.transform.Find("make").Find("2").Find("3")
							.gameObject.SetActive(value: false);
						if (final.parent.Find("Machine3").Find("Change").Find("1")
							.gameObject.activeSelf)
						{
							base.transform.Find("make").Find("3").Find("1")
								.gameObject.SetActive(value: true);
							base.transform.Find("make").Find("3").Find("2")
								.gameObject.SetActive(value: false);
							base.transform.Find("make").Find("3").Find("3")
								.gameObject.SetActive(value: false);
						}
						else if (final.parent.Find("Machine3").Find("Change").Find("2")
							.gameObject.activeSelf)
						{
							base.transform.Find("make").Find("3").Find("2")
								.gameObject.SetActive(value: true);
							base.transform.Find("make").Find("3").Find("1")
								.gameObject.SetActive(value: false);
							base.transform.Find("make").Find("3").Find("3")
								.gameObject.SetActive(value: false);
						}
						else if (final.parent.Find("Machine3").Find("Change").Find("3")
							.gameObject.activeSelf)
						{
							base.transform.Find("make").Find("3").Find("3")
								.gameObject.SetActive(value: true);
							base.transform.Find("make").Find("3").Find("1")
								.gameObject.SetActive(value: false);
							base.transform.Find("make").Find("3").Find("2")
								.gameObject.SetActive(value: false);
						}
					}
					// Station 4 (850 to 1050): shakes Machine4 once per pause and plays "Ding"
					// when the shake ends; make/4/n follows Machine4's active "Change" child.
					if (base.transform.localPosition.x > 850f && base.transform.localPosition.x < 1050f)
					{
						if (!Istri5)
						{
							Istri5 = true;
							Util.PlaySoundName("Shake candy 2");
							final.parent.Find("Machine4").DOShakePosition(0.5f, 10f, 10, 90f, fadeOut: true).OnComplete(delegate
							{
								Util.PlaySoundName("Ding");
							});
						}
						if (final.parent.Find("Machine4").Find("Change").Find("1")
							.gameObject.activeSelf)
						{
							base.transform.Find("make").Find("4").Find("1")
								.gameObject.SetActive(value: true);
							base.transform.Find("make").Find("4").Find("2")
								.gameObject.SetActive(value: false);
							base.transform.Find("make").Find("4").Find("3")
								.gameObject.SetActive(value: false);
						}
						else if (final.parent.Find("Machine4").Find("Change").Find("2")
							.gameObject.activeSelf)
						{
							base.transform.Find("make").Find("4").Find("2")
								.gameObject.SetActive(value: true);
							base.transform.Find("make").Find("4").Find("1")
								.gameObject.SetActive(value: false);
							base.transform.Find("make").Find("4").Find("3")
								.gameObject.SetActive(value: false);
						}
						else if (final.parent.Find("Machine4").Find("Change").Find("3")
							.gameObject.activeSelf)
						{
							base.transform.Find("make").Find("4").Find("3")
								.gameObject.SetActive(value: true);
							base.transform.Find("make").Find("4").Find("1")
								.gameObject.SetActive(value: false);
							base.transform.Find("make").Find("4").Find("2")
								.gameObject.SetActive(value: false);
						}
					}
					if (base.transform.localPosition.x > 1100f && base.transform.localPosition.x < 1400f)
					{
						// Hides children in order and stops at the first one named GiftSmoke or
						// btn, so only the children placed before them in the hierarchy are
						// hidden.
						for (int i = 0; i < base.transform.childCount; i++)
						{
							if (base.transform.GetChild(i).name == "GiftSmoke" || base.transform.GetChild(i).name == "btn")
							{
								break;
							}
							base.transform.GetChild(i).gameObject.SetActive(value: false);
						}
						if (!Istri5)
						{
							Istri5 = true;
							Util.PlaySoundName("paper 3");
						}
						// Both bag1 and bag2 show the same index n, taken from Machine5's first
						// active "Change" child.
						if (final.parent.Find("Machine5").Find("Change").Find("1")
							.gameObject.activeSelf)
						{
							base.transform.Find("bag1").Find("1")
								.gameObject.SetActive(value: true);
							base.transform.Find("bag1").Find("2")
								.gameObject.SetActive(value: false);
							base.transform.Find("bag1").Find("3")
								.gameObject.SetActive(value: false);
							base.transform.Find("bag2").Find("1")
								.gameObject.SetActive(value: true);
							base.transform.Find("bag2").Find("2")
								.gameObject.SetActive(value: false);
							base.transform.Find("bag2").Find("3")
								.gameObject.SetActive(value: false);
						}
						else if (final.parent.Find("Machine5").Find("Change").Find("2")
							.gameObject.activeSelf)
						{
							base.transform.Find("bag1").Find("2")
								.gameObject.SetActive(value: true);
							base.transform.Find("bag1").Find("1")
								.gameObject.SetActive(value: false);
							base.transform.Find("bag1").Find("3")
								.gameObject.SetActive(value: false);
							base.transform.Find("bag2").Find("2")
								.gameObject.SetActive(value: true);
							base.transform.Find("bag2").Find("1")
								.gameObject.SetActive(value: false);
							base.transform.Find("bag2").Find("3")
								.gameObject.SetActive(value: false);
						}
						else if (final.parent.Find("Machine5").Find("Change").Find("3")
							.gameObject.activeSelf)
						{
							base.transform.Find("bag1").Find("3")
								.gameObject.SetActive(value: true);
							base.transform.Find("bag1").Find("1")
								.gameObject.SetActive(value: false);
							base.transform.Find("bag1").Find("2")
								.gameObject.SetActive(value: false);
							base.transform.Find("bag2").Find("3")
								.gameObject.SetActive(value: true);
							base.transform.Find("bag2").Find("1")
								.gameObject.SetActive(value: false);
							base.transform.Find("bag2").Find("2")
								.gameObject.SetActive(value: false);
						}
					}
					// After 1 s of pause the burst ends: Istri5 re-arms the next station, the red
					// light goes off and timer restarts movement on the next frame.
					timer1 += Time.deltaTime;
					if (timer1 > 1f)
					{
						Istri5 = false;
						final.parent.Find("Middle").Find("red").gameObject.SetActive(value: false);
						timer = 0f;
						timer1 = 0f;
					}
				}
			}
			// Exact equality works because the finished tween leaves x at exactly 1440; Istri2
			// confirms that the tween actually completed.
			if (base.transform.parent.name == "CakeRoom" && base.transform.localPosition.x == 1440f && Istri2)
			{
				// Reactivates the children before GiftSmoke, undoing the hiding done at the last
				// station, including btn if it comes earlier.
				for (int j = 0; j < base.transform.childCount; j++)
				{
					if (base.transform.GetChild(j).name == "GiftSmoke")
					{
						break;
					}
					base.transform.GetChild(j).gameObject.SetActive(value: true);
				}
				// After reparenting, localPosition is measured in CakeRoom1's space, so the
				// duration below uses the new x at 0.02 s per unit.
				base.transform.SetParent(base.transform.GetComponent<DragToolLevel48>().preParent.parent.parent.Find("CakeRoom1"));
				base.transform.DOLocalMove(new Vector3(1514f, -200f, 0f), 0.02f * (1514f - base.transform.localPosition.x)).SetEase(Ease.Linear).OnComplete(delegate
				{
					Istri3 = true;
					Istri1 = false;
					Istri2 = false;
				});
				// Machine6 swaps its UD children, moves down for 1.5 s, then swaps them back and
				// returns for 1.5 s.
				final.transform.parent.Find("Machine6").Find("UD").Find("2")
					.gameObject.SetActive(value: true);
				final.transform.parent.Find("Machine6").Find("UD").Find("1")
					.gameObject.SetActive(value: false);
				final.transform.parent.Find("Machine6").DOLocalMove(new Vector3(0f, -520f, 0f), 1.5f).OnComplete(delegate
				{
					final.transform.parent.Find("Machine6").Find("UD").Find("1")
						.gameObject.SetActive(value: true);
					final.transform.parent.Find("Machine6").Find("UD").Find("2")
						.gameObject.SetActive(value: false);
					final.transform.parent.Find("Machine6").DOLocalMove(new Vector3(0f, 0f, 0f), 1.5f).OnComplete(delegate
					{
					});
				});
			}
			// Final placement runs only while the item rests exactly at (1514,-200) under
			// "CakeRoom1" after its tween has completed.
			if (!(base.transform.parent.name == "CakeRoom1") || !(base.transform.localPosition.y == -200f) || !(base.transform.localPosition.x == 1514f) || !Istri3)
			{
				return;
			}
			// StartCoroutine runs azi up to its first yield at once, so its DOKill happens before
			// the slot tween below starts and does not cancel it; once that tween moves x off
			// 1514, this block stops repeating.
			StartCoroutine(azi());
			// The length check keeps Substring from throwing on names shorter than two characters.
			if (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "53")
			{
				if (base.transform.name == "53_1" || base.transform.name == "53_2")
				{
					// Duration is 0.01 s per unit of (x - 1000); from x=1514 that is 5.14 s.
					// Clicks are re-enabled only when the item reaches its slot.
					base.transform.DOLocalMove(new Vector3(850f, -200f, 0f), 0.01f * (base.transform.localPosition.x - 1000f)).SetEase(Ease.Linear).OnComplete(delegate
					{
						base.transform.GetComponent<Image>().raycastTarget = true;
						base.transform.Find("btn").GetComponent<Button>().enabled = true;
					});
				}
				else
				{
					base.transform.DOLocalMove(new Vector3(950f, -200f, 0f), 0.01f * (base.transform.localPosition.x - 1000f)).SetEase(Ease.Linear).OnComplete(delegate
					{
						base.transform.GetComponent<Image>().raycastTarget = true;
						base.transform.Find("btn").GetComponent<Button>().enabled = true;
					});
				}
			}
			if (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "54")
			{
				if (base.transform.name == "54_1" || base.transform.name == "54_2")
				{
					base.transform.DOLocalMove(new Vector3(1000f, -200f, 0f), 0.01f * (base.transform.localPosition.x - 1000f)).SetEase(Ease.Linear).OnComplete(delegate
					{
						base.transform.GetComponent<Image>().raycastTarget = true;
						base.transform.Find("btn").GetComponent<Button>().enabled = true;
					});
				}
				else
				{
					base.transform.DOLocalMove(new Vector3(1100f, -200f, 0f), 0.01f * (base.transform.localPosition.x - 1000f)).SetEase(Ease.Linear).OnComplete(delegate
					{
						base.transform.GetComponent<Image>().raycastTarget = true;
						base.transform.Find("btn").GetComponent<Button>().enabled = true;
					});
				}
			}
			// Names without the "55" prefix stop here, after any "53" or "54" placement above.
			if (!(base.transform.name.Length >= 2) || !(base.transform.name.Substring(0, 2) == "55"))
			{
				return;
			}
			if (base.transform.name == "55_1" || base.transform.name == "55_2")
			{
				// This prefix uses 0.005 s per unit, so from x=1514 the move takes 2.57 s.
				base.transform.DOLocalMove(new Vector3(1250f, -200f, 0f), 0.005f * (base.transform.localPosition.x - 1000f)).SetEase(Ease.Linear).OnComplete(delegate
				{
					base.transform.GetComponent<Image>().raycastTarget = true;
					base.transform.Find("btn").GetComponent<Button>().enabled = true;
				});
			}
			else
			{
				base.transform.DOLocalMove(new Vector3(1350f, -200f, 0f), 0.005f * (base.transform.localPosition.x - 1000f)).SetEase(Ease.Linear).OnComplete(delegate
				{
					base.transform.GetComponent<Image>().raycastTarget = true;
					base.transform.Find("btn").GetComponent<Button>().enabled = true;
				});
			}
		}

		/// <summary>
		/// Stops any running tween on the item, snaps it onto its final spot, and after a 0.01 s
		/// wait hides make/3 and make/4, shows Up/n matching the first active bag1 child, and
		/// enables btn.
		/// </summary>
		private IEnumerator azi()
		{
			base.transform.DOKill();
			base.transform.localPosition = new Vector3(1514f, -200f, 0f);
			yield return new WaitForSeconds(0.01f);
			base.transform.Find("make").Find("3").gameObject.SetActive(value: false);
			base.transform.Find("make").Find("4").gameObject.SetActive(value: false);
			if (base.transform.Find("bag1").Find("1").gameObject.activeSelf)
			{
				base.transform.Find("Up").Find("1").gameObject.SetActive(value: true);
			}
			else if (base.transform.Find("bag1").Find("2").gameObject.activeSelf)
			{
				base.transform.Find("Up").Find("2").gameObject.SetActive(value: true);
			}
			else if (base.transform.Find("bag1").Find("3").gameObject.activeSelf)
			{
				base.transform.Find("Up").Find("3").gameObject.SetActive(value: true);
			}
			base.transform.Find("btn").GetComponent<Button>().enabled = true;
		}
	}
}
