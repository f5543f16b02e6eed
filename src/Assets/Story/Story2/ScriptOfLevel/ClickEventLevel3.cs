/*
 * Responds to taps in one level's interactive scene. OnCSCall receives a string code and the
 * tapped GameObject, and each switch case reaches the objects it needs by walking up that object's
 * transform parents and finding children by name. Most cases flip a pair of child objects, play a
 * sound and write the new on/off state to SQLite under the parent's name. Timed effects are
 * DOTween tweens whose OnComplete callbacks re-enable buttons that were disabled at the start, so
 * repeat taps are ignored mid-animation. Looping sounds are tracked by GUID strings held in
 * fields, so a later tap can stop them. CaptureByUI is a separate coroutine that copies the screen
 * pixels under a RectTransform into a RawImage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using XDPaint.Controllers;

/// <summary>
/// Overrides OnCSCall from ClickEvent; the only state prepared before any tap is cont, looked up
/// once in Awake.
/// </summary>
public class ClickEventLevel3 : ClickEvent
{
	/// <summary>
	/// Scroll content container; tools dragged into it are searched for here and sent back to their
	/// stored parent by cases "2_1" and "3".
	/// </summary>
	Transform cont;

	/// <summary>
	/// GUID of the "Tools slide in and out" loop, shared by the coroutines of cases "2_2"/"2_3" and
	/// "2_4"/"2_5"; null or empty means no slide sound is recorded, which is what lets a new one
	/// start.
	/// </summary>
	private string currentSound;
	/// <summary>
	/// GUID of the "Butter spray" sound from case "115", cleared when that case's 0.5 s tween
	/// completes.
	/// </summary>
	private string currentSound1;
	/// <summary>
	/// GUID of the "guitar" loop from case "72"; it is stopped and nulled on the tap that turns
	/// "1_1" off.
	/// </summary>
	private string currentSound2;
	/// <summary>
	/// GUID of the showerhead sound from case "41", stopped and nulled when "Pen" is switched off.
	/// </summary>
	private string showerSound;

	/// <summary>
	/// Looks up the content container by its full hierarchy path; if that path does not exist when
	/// Awake runs, GameObject.Find returns null and reading .transform throws.
	/// </summary>
	void Awake()
	{
		cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
	}
	private void pricessworld()
	{
		int level = 111;


		if (level == 1 || level == 2 ||
			level == 2 || level == 2 ||
			level == 2 || level == 2 ||
			level == 2 || level == 2 ||
			level == 2 || level == 2 ||
			level == 2 || level == 2 ||
			level == 2 || level == 2 ||
			level == 2 || level == 2 ||
			level == 2 || level == 2 ||
			level == 2 || level == 2 ||
			level == 2 || level == 2 ||
			level == 2 || level == 2 ||
			level == 2 || level == 2 ||
			level == 2 || level == 2 ||
			level == 2 || level == 2 ||
			level == 2 || level == 2)
		{

		}
	}






	/// <summary>
	/// Dispatches a tap by code string; obj is the tapped object, and every case locates its
	/// targets relative to obj (parent, grandparent or great-grandparent), so each code only works
	/// with the hierarchy layout its case expects. A code with no matching case does nothing.
	/// </summary>
	public override void OnCSCall(string num, GameObject obj)
	{
		// The toggle cases share one pattern: read activeSelf of a marker child, set it to the
		// opposite, set a partner child (where there is one) to the old value, pick a sound from
		// the old value, then persist the new value.
		switch (num)
		{
			// Case "2_1" raises the panel and sends any tools found beside it back to where they
			// came from, while locking the "up" and "close" buttons for the 3 s the move takes.
			case "2_1":
				// SetRelative(true) makes 800 an offset: a panel at local y = -800 ends at y = 0
				// after 3 s with an InOutSine ease.
				obj.transform.parent.parent.DOLocalMoveY(800, 3f).SetRelative(true)
					.SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
				// Each tool ca..ca3 is checked separately because any of them may or may not be a
				// sibling of the panel; Find returns null when absent and the if skips it.
				if (obj.transform.parent.parent.parent.Find("ca"))
				{
					// DragToolLevel3 records preParent and preLocalPositon, so reparenting and
					// then resetting localPosition puts the tool back exactly where it sat in its
					// original parent.
					obj.transform.parent.parent.parent.Find("ca").SetParent(obj.transform.parent.parent.parent.Find("ca").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca").localPosition = obj.transform.parent.parent.parent.Find("ca").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				if (obj.transform.parent.parent.parent.Find("ca1"))
				{
					obj.transform.parent.parent.parent.Find("ca1").SetParent(obj.transform.parent.parent.parent.Find("ca1").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca1").localPosition = obj.transform.parent.parent.parent.Find("ca1").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				if (obj.transform.parent.parent.parent.Find("ca2"))
				{
					obj.transform.parent.parent.parent.Find("ca2").SetParent(obj.transform.parent.parent.parent.Find("ca2").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca2").localPosition = obj.transform.parent.parent.parent.Find("ca2").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				if (obj.transform.parent.parent.parent.Find("ca3"))
				{
					obj.transform.parent.parent.parent.Find("ca3").SetParent(obj.transform.parent.parent.parent.Find("ca3").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca3").localPosition = obj.transform.parent.parent.parent.Find("ca3").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				// The rotate-to-zero tween is used as a 3 s timer for the button lock; if the
				// child already has zero rotation nothing visibly turns, and OnComplete still
				// fires after the duration.
				obj.transform.parent.parent.Find("up").GetChild(0).GetComponent<Button>().enabled = false;
				obj.transform.parent.parent.Find("up").GetChild(0).DOLocalRotate(Vector3.zero, 3f).OnComplete(() =>
						{
							obj.transform.parent.parent.Find("up").GetChild(0).GetComponent<Button>().enabled = true;
						});
				obj.transform.parent.parent.Find("close").GetChild(0).GetComponent<Button>().enabled = false;
				obj.transform.parent.parent.Find("close").GetChild(0).DOLocalRotate(Vector3.zero, 3f)
					.OnComplete(() =>
					{
						obj.transform.parent.parent.Find("close").GetChild(0).GetComponent<Button>().enabled = true;
					});
				// Tools can also sit under the scroll content, so cont is searched for the same
				// four names.
				if (cont.Find("ca"))
				{
					cont.Find("ca").SetParent(cont.Find("ca").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca").localPosition = obj.transform.parent.parent.parent.Find("ca").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				if (cont.Find("ca1"))
				{
					cont.Find("ca1").SetParent(cont.Find("ca1").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca1").localPosition = obj.transform.parent.parent.parent.Find("ca1").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				if (cont.Find("ca2"))
				{
					cont.Find("ca2").SetParent(cont.Find("ca2").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca2").localPosition = obj.transform.parent.parent.parent.Find("ca2").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				if (cont.Find("ca3"))
				{
					cont.Find("ca3").SetParent(cont.Find("ca3").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca3").localPosition = obj.transform.parent.parent.parent.Find("ca3").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				break;
			// Cases "2_2" and "2_3" share one body: the four-button menu is hidden, the "Hand"
			// view is shown and tool ca2 slides 500 units down over 2 s.
			case "2_2":
			case "2_3":
				obj.transform.parent.parent.parent.Find("4_button").gameObject.SetActive(false);
				obj.transform.parent.parent.parent.Find("Hand").gameObject.SetActive(true);
				obj.transform.parent.parent.parent.parent.Find("ca2").DOLocalMoveY(-500, 2f).SetRelative(true)
					.SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
				// StartCoroutine runs _Wait up to its first yield right away, so dragging of ca2
				// is disabled and the sound is requested before the lines after this call run.
				StartCoroutine(_Wait());
				// Local iterator function; it captures obj, so it acts on the same ca2 that the
				// tween above moves.
				IEnumerator _Wait()
				{
					obj.transform.parent.parent.parent.parent.Find("ca2").GetComponent<UGUIDrag>().enabled = false;
					// The guard avoids starting a second slide loop while one is still recorded;
					// the GUID only arrives through the callback, so the stop below works once the
					// callback has set it.
					if (string.IsNullOrEmpty(currentSound))
					{
						Util.PlayMusic("Tools slide in and out", (str) => { currentSound = str; }, 1, true);
					}
					// The slide sound plays for 0.6 s, then is stopped by GUID and the field
					// cleared so the next slide can start a fresh one.
					yield return new WaitForSeconds(0.6f);
					if (!string.IsNullOrEmpty(currentSound))
					{
						AudioManager.Instance.StopMusicByGUID(currentSound);
						currentSound = null;
					}
					// Dragging comes back after 0.6 + 1 = 1.6 s in total, while the 2 s slide
					// tween is still finishing.
					yield return new WaitForSeconds(1f);
					obj.transform.parent.parent.parent.parent.Find("ca2").GetComponent<UGUIDrag>().enabled = true;
				}
				// "main" is shown and, together with "up" and "close", locked for the 2 s
				// rotate-to-zero timer, matching the length of the tool slide.
				obj.transform.parent.parent.parent.Find("main").gameObject.SetActive(true);
				obj.transform.parent.parent.parent.Find("main").GetChild(0).GetComponent<Button>().enabled = false;
				obj.transform.parent.parent.parent.Find("up").GetChild(0).GetComponent<Button>().enabled = false;
				obj.transform.parent.parent.parent.Find("close").GetChild(0).GetComponent<Button>().enabled = false;
				obj.transform.parent.parent.parent.Find("main").GetChild(0).DOLocalRotate(Vector3.zero, 2f)
					.OnComplete(() =>
					{
						obj.transform.parent.parent.parent.Find("main").GetChild(0).GetComponent<Button>().enabled = true;
						obj.transform.parent.parent.parent.Find("up").GetChild(0).GetComponent<Button>().enabled = true;
						obj.transform.parent.parent.parent.Find("close").GetChild(0).GetComponent<Button>().enabled = true;
					});
				break;
			// Same flow as "2_2"/"2_3", but it shows "Feet" and slides tool ca instead of ca2;
			// both coroutines share currentSound.
			case "2_4":
			case "2_5":
				obj.transform.parent.parent.parent.Find("4_button").gameObject.SetActive(false);
				obj.transform.parent.parent.parent.Find("Feet").gameObject.SetActive(true);
				obj.transform.parent.parent.parent.parent.Find("ca").DOLocalMoveY(-500, 2f).SetRelative(true)
					.SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
				StartCoroutine(_Wait1());
				IEnumerator _Wait1()
				{
					obj.transform.parent.parent.parent.parent.Find("ca").GetComponent<UGUIDrag>().enabled = false;
					if (string.IsNullOrEmpty(currentSound))
					{
						Util.PlayMusic("Tools slide in and out", (str) => { currentSound = str; }, 1, true);
					}
					yield return new WaitForSeconds(0.6f);
					if (!string.IsNullOrEmpty(currentSound))
					{
						AudioManager.Instance.StopMusicByGUID(currentSound);
						currentSound = null;
					}
					yield return new WaitForSeconds(1f);
					obj.transform.parent.parent.parent.parent.Find("ca").GetComponent<UGUIDrag>().enabled = true;
				}
				obj.transform.parent.parent.parent.Find("main").gameObject.SetActive(true);
				obj.transform.parent.parent.parent.Find("main").GetChild(0).GetComponent<Button>().enabled = false;
				obj.transform.parent.parent.parent.Find("up").GetChild(0).GetComponent<Button>().enabled = false;
				obj.transform.parent.parent.parent.Find("close").GetChild(0).GetComponent<Button>().enabled = false;
				obj.transform.parent.parent.parent.Find("main").GetChild(0).DOLocalRotate(Vector3.zero, 2f)
					.OnComplete(() =>
					{
						obj.transform.parent.parent.parent.Find("main").GetChild(0).GetComponent<Button>().enabled = true;
						obj.transform.parent.parent.parent.Find("up").GetChild(0).GetComponent<Button>().enabled = true;
						obj.transform.parent.parent.parent.Find("close").GetChild(0).GetComponent<Button>().enabled = true;
					});
				break;
			// Case "3" goes back to the four-button menu: it shows "4_button", hides the Feet,
			// Feet1, Hand and Hand1 views, returns every tool it can find and finally hides obj's
			// parent.
			case "3":
				obj.transform.parent.parent.Find("4_button").gameObject.SetActive(true);
				obj.transform.parent.parent.Find("Feet").gameObject.SetActive(false);
				obj.transform.parent.parent.Find("Feet1").gameObject.SetActive(false);
				obj.transform.parent.parent.Find("Hand").gameObject.SetActive(false);
				obj.transform.parent.parent.Find("Hand1").gameObject.SetActive(false);
				if (obj.transform.parent.parent.parent.Find("ca"))
				{
					obj.transform.parent.parent.parent.Find("ca").SetParent(obj.transform.parent.parent.parent.Find("ca").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca").localPosition = obj.transform.parent.parent.parent.Find("ca").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				if (obj.transform.parent.parent.parent.Find("ca1"))
				{
					obj.transform.parent.parent.parent.Find("ca1").SetParent(obj.transform.parent.parent.parent.Find("ca1").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca1").localPosition = obj.transform.parent.parent.parent.Find("ca1").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				if (obj.transform.parent.parent.parent.Find("ca2"))
				{
					obj.transform.parent.parent.parent.Find("ca2").SetParent(obj.transform.parent.parent.parent.Find("ca2").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca2").localPosition = obj.transform.parent.parent.parent.Find("ca2").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				if (obj.transform.parent.parent.parent.Find("ca3"))
				{
					obj.transform.parent.parent.parent.Find("ca3").SetParent(obj.transform.parent.parent.parent.Find("ca3").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca3").localPosition = obj.transform.parent.parent.parent.Find("ca3").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				// Tools left inside the scroll content are also reparented to their stored
				// preParent.
				if (cont.Find("ca"))
				{
					cont.Find("ca").SetParent(cont.Find("ca").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca").localPosition = obj.transform.parent.parent.parent.Find("ca").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				if (cont.Find("ca1"))
				{
					cont.Find("ca1").SetParent(cont.Find("ca1").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca1").localPosition = obj.transform.parent.parent.parent.Find("ca1").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				if (cont.Find("ca2"))
				{
					cont.Find("ca2").SetParent(cont.Find("ca2").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca2").localPosition = obj.transform.parent.parent.parent.Find("ca2").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				if (cont.Find("ca3"))
				{
					cont.Find("ca3").SetParent(cont.Find("ca3").GetComponent<DragToolLevel3>().preParent);
					obj.transform.parent.parent.parent.Find("ca3").localPosition = obj.transform.parent.parent.parent.Find("ca3").GetComponent<DragToolLevel3>().preLocalPositon;
				}
				// Deactivating the parent hides the panel that holds obj itself; this is done
				// last, after all lookups through obj's ancestors are finished.
				obj.transform.parent.gameObject.SetActive(false);
				break;
			// Light switch: if "1_1" was active (true) it becomes inactive and the light-off sound
			// plays; if it was inactive it turns on with "light switch".
			case "5":
				bool _activeIn5 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
				obj.transform.parent.Find("1_1").gameObject.SetActive(!_activeIn5);
				if (_activeIn5)
				{
					Util.PlaySoundName("13 - light_off（关灯）", 1f);
				}
				else
				{
					Util.PlaySoundName("light switch", 1f);
				}
				// The stored value is the new state (!old) keyed by the app id and the parent's
				// name, so two toggles whose parents share a name write the same entry.
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn5);
				break;
			// Same light-switch toggle as "5", on this object's own "1_1".
			case "8":
				bool _activeIn8 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
				obj.transform.parent.Find("1_1").gameObject.SetActive(!_activeIn8);
				if (_activeIn8)
				{
					Util.PlaySoundName("13 - light_off（关灯）", 1f);
				}
				else
				{
					Util.PlaySoundName("light switch", 1f);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn8);
				break;
			// Book: "1_1" and "1" are kept opposite; for example, with "1_1" active the tap shows
			// "1", hides "1_1" and stores false.
			case "9":
				bool _activeIn9 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
				obj.transform.parent.Find("1_1").gameObject.SetActive(!_activeIn9);
				obj.transform.parent.Find("1").gameObject.SetActive(_activeIn9);
				if (_activeIn9)
				{
					Util.PlaySoundName("Book_Close1", 1f);
				}
				else
				{
					Util.PlaySoundName("Book_Close1", 1f);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn9);
				break;
			// Case "11" rings: "1_1" and "1_2" are shown and the button stays disabled for the
			// whole swing sequence.
			case "11":
				Util.PlaySoundName("Ring07", 1f);
				obj.transform.parent.Find("1_1").gameObject.SetActive(true);
				obj.transform.parent.Find("1_2").gameObject.SetActive(true);
				obj.GetComponent<Button>().enabled = false;
				// Six chained rotations swing the parent to -15°, +15°, then 0°, twice: 0.3 + 0.6
				// + 0.3 = 1.2 s per swing, 2.4 s in total, before the button and extras are reset
				// in the last callback.
				obj.transform.parent.DOLocalRotate(new Vector3(0f, 0f, -15f), .3f).
					OnComplete(() =>
					{
						obj.transform.parent.DOLocalRotate(new Vector3(0f, 0f, 15f), .6f).
						OnComplete(() =>
						{
							obj.transform.parent.DOLocalRotate(new Vector3(0f, 0f, 0f), .3f).
							OnComplete(() =>
							{
								obj.transform.parent.DOLocalRotate(new Vector3(0f, 0f, -15f), .3f).OnComplete(() =>
								{
									obj.transform.parent.DOLocalRotate(new Vector3(0f, 0f, 15f), .6f).
									OnComplete(() =>
									{
										obj.transform.parent.DOLocalRotate(new Vector3(0f, 0f, 0f), .3f).OnComplete(() =>
										{
											obj.GetComponent<Button>().enabled = true;
											obj.transform.parent.Find("1_1").gameObject.SetActive(false);
											obj.transform.parent.Find("1_2").gameObject.SetActive(false);
										});
									});
								});

							});

						});
					});
				break;
			// Candle: "1_1" and "1" are kept opposite; the blow-out sound plays when "1_1" was
			// active, the lighting sound otherwise.
			case "12":
				bool _activeIn12 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
				obj.transform.parent.Find("1_1").gameObject.SetActive(!_activeIn12);
				obj.transform.parent.Find("1").gameObject.SetActive(_activeIn12);
				if (_activeIn12)
				{
					Util.PlaySoundName("Blowing candles", 1f);
				}
				else
				{
					Util.PlaySoundName("lighting candle", 1f);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn12);
				break;
			// Bottle: "1_4" and "1_3" swap; the open sound plays only when "1_4" becomes active,
			// so closing is silent.
			case "15":
				bool _activeIn15 = obj.transform.parent.Find("1_4").gameObject.activeSelf;
				obj.transform.parent.Find("1_4").gameObject.SetActive(!_activeIn15);
				obj.transform.parent.Find("1_3").gameObject.SetActive(_activeIn15);
				if (!_activeIn15)
				{
					Util.PlaySoundName("Bottle open", 1f);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn15);
				break;
			// Same light-switch toggle as "5".
			case "27":
				bool _activeIn27 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
				obj.transform.parent.Find("1_1").gameObject.SetActive(!_activeIn27);
				if (_activeIn27)
				{
					Util.PlaySoundName("13 - light_off（关灯）", 1f);
				}
				else
				{
					Util.PlaySoundName("light switch", 1f);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn27);
				break;
			// Faucet: the "zhuzhu" and "Hot" effects show during a 3 s timer with the button
			// disabled; afterwards "blue" appears and the effects are hidden. This is not
			// persisted.
			case "29":
				Util.PlaySoundName("water faucet", 1f);
				obj.transform.parent.Find("zhuzhu").gameObject.SetActive(true);
				obj.transform.parent.Find("Hot").gameObject.SetActive(true);
				obj.GetComponent<Button>().enabled = false;
				obj.transform.DOLocalRotate(Vector3.zero, 3).OnComplete(() =>
				{
					obj.GetComponent<Button>().enabled = true;
					obj.transform.parent.Find("blue").gameObject.SetActive(true);
					// DOFade tweens the Image alpha from its current value to 1 over 2 s; if the
					// alpha is already 1, nothing visibly changes.
					obj.transform.parent.Find("blue").GetComponent<Image>().DOFade(1, 2);
					obj.transform.parent.Find("zhuzhu").gameObject.SetActive(false);
					obj.transform.parent.Find("Hot").gameObject.SetActive(false);
				});
				break;
			// Lid: "1_2" and "1_1" are kept opposite, and the same lid sound plays either way.
			case "30":
				bool _activeIn30 = obj.transform.parent.Find("1_2").gameObject.activeSelf;
				obj.transform.parent.Find("1_2").gameObject.SetActive(!_activeIn30);
				obj.transform.parent.Find("1_1").gameObject.SetActive(_activeIn30);
				if (_activeIn30)
				{
					Util.PlaySoundName("toilet lid close", 1f);
				}
				else
				{
					Util.PlaySoundName("toilet lid close", 1f);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn30);
				break;
			// Shower: turning "Pen" on starts the showerhead sound and stores its GUID; turning it
			// off stops that GUID if one is held.
			case "41":
				bool _activeIn41 = obj.transform.parent.Find("Pen").gameObject.activeSelf;
				obj.transform.parent.Find("Pen").gameObject.SetActive(!_activeIn41);
				if (_activeIn41)
				{
					if (!string.IsNullOrEmpty(showerSound))
					{
						AudioManager.Instance.StopMusicByGUID(showerSound);
						showerSound = null;
					}
				}
				else
				{
					Util.PlayMusic("16 - showerhead (花洒音效）", (str) => { showerSound = str; }, 1, true);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn41);
				break;
			// Door: "1_2" and "1_1" swap. When "1_2" becomes active the tapped object moves to x =
			// 153 and bgcollider_5/6 are enabled; when it becomes inactive the object returns to x
			// = 0 and both colliders are disabled.
			case "46":
				bool _activeIn46 = obj.transform.parent.Find("1_2").gameObject.activeSelf;
				obj.transform.parent.Find("1_2").gameObject.SetActive(!_activeIn46);
				obj.transform.parent.Find("1_1").gameObject.SetActive(_activeIn46);
				if (_activeIn46)
				{
					Util.PlaySoundName("Open and close door", 1f);
					obj.transform.localPosition = new Vector3(0, 0, 0);
					obj.transform.parent.Find("GameObject").Find("bgcollider_5").gameObject.SetActive(false);
					obj.transform.parent.Find("GameObject").Find("bgcollider_6").gameObject.SetActive(false);
				}
				else
				{
					Util.PlaySoundName("Open and close door", 1f);
					obj.transform.localPosition = new Vector3(153, 0, 0);
					obj.transform.parent.Find("GameObject").Find("bgcollider_5").gameObject.SetActive(true);
					obj.transform.parent.Find("GameObject").Find("bgcollider_6").gameObject.SetActive(true);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn46);
				break;
			// Jar: "up_1" and "Jam" go on and off together, with "up" as their opposite; the open
			// sound plays only when "up_1" turns on.
			case "54":
				bool _activeIn54 = obj.transform.parent.Find("up_1").gameObject.activeSelf;
				obj.transform.parent.Find("up_1").gameObject.SetActive(!_activeIn54);
				obj.transform.parent.Find("Jam").gameObject.SetActive(!_activeIn54);
				obj.transform.parent.Find("up").gameObject.SetActive(_activeIn54);
				if (!_activeIn54)
				{
					Util.PlaySoundName("Bottle open", 1f);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn54);
				break;
			// Same as "54" with "Milk" in place of "Jam".
			case "56":
				bool _activeIn56 = obj.transform.parent.Find("up_1").gameObject.activeSelf;
				obj.transform.parent.Find("up_1").gameObject.SetActive(!_activeIn56);
				obj.transform.parent.Find("Milk").gameObject.SetActive(!_activeIn56);
				obj.transform.parent.Find("up").gameObject.SetActive(_activeIn56);
				if (!_activeIn56)
				{
					Util.PlaySoundName("Bottle open", 1f);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn56);
				break;
			// Tap water into a cup: "zhuzhu2" shows during a 3 s timer with the button locked,
			// then the first cup under "CupRoom" gets its water image shown and faded in.
			case "58":
				Util.PlaySoundName("water faucet", 1f);
				obj.transform.parent.Find("zhuzhu2").gameObject.SetActive(true);
				obj.GetComponent<Button>().enabled = false;
				obj.transform.DOLocalRotate(Vector3.zero, 3f).OnComplete(() =>
				{
					obj.GetComponent<Button>().enabled = true;
					obj.transform.parent.Find("zhuzhu2").gameObject.SetActive(false);
					// The childCount check keeps GetChild(0) from throwing when no cup has been
					// placed in CupRoom; in that case only the effect is hidden.
					if (obj.transform.parent.Find("CupRoom").childCount != 0)
					{
						obj.transform.parent.Find("CupRoom").GetChild(0).Find("water").GetChild(0).gameObject.SetActive(true);
						obj.transform.parent.Find("CupRoom").GetChild(0).Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2);
					}
				});
				break;
			// Lid: "1_1" and "1" are kept opposite, and sibling "69" moves to index 0 or 1 to
			// change its draw order.
			case "68":
				bool _activeIn68 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
				obj.transform.parent.Find("1_1").gameObject.SetActive(!_activeIn68);
				obj.transform.parent.Find("1").gameObject.SetActive(_activeIn68);
				if (_activeIn68)
				{
					Util.PlaySoundName("opening lid", 1f);
					// In uGUI, later siblings draw on top, so index 0 places "69" behind all of
					// its siblings; the else branch puts it at index 1, just above the first.
					obj.transform.parent.Find("69").SetSiblingIndex(0);
				}
				else
				{
					Util.PlaySoundName("opening lid", 1f);
					obj.transform.parent.Find("69").SetSiblingIndex(1);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn68);
				break;
			// Same light-switch toggle as "5", with "1" kept opposite to "1_1".
			case "71":
				bool _activeIn71 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
				obj.transform.parent.Find("1_1").gameObject.SetActive(!_activeIn71);
				obj.transform.parent.Find("1").gameObject.SetActive(_activeIn71);
				if (_activeIn71)
				{
					Util.PlaySoundName("13 - light_off（关灯）", 1f);
				}
				else
				{
					Util.PlaySoundName("light switch", 1f);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn71);
				break;
			// Guitar: turning "1_1" on starts the guitar sound and stores its GUID in
			// currentSound2; turning it off stops and clears it.
			case "72":
				bool _activeIn72 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
				obj.transform.parent.Find("1_1").gameObject.SetActive(!_activeIn72);
				if (_activeIn72)
				{
					if (!string.IsNullOrEmpty(currentSound2))
					{
						AudioManager.Instance.StopMusicByGUID(currentSound2);
						currentSound2 = null;
					}
				}
				else
				{
					Util.PlayMusic("guitar", (str) => { currentSound2 = str; }, 1, true);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn72);
				break;
			// Same candle toggle as "12".
			case "75":
				bool _activeIn75 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
				obj.transform.parent.Find("1_1").gameObject.SetActive(!_activeIn75);
				obj.transform.parent.Find("1").gameObject.SetActive(_activeIn75);
				if (_activeIn75)
				{
					Util.PlaySoundName("Blowing candles", 1f);
				}
				else
				{
					Util.PlaySoundName("lighting candle", 1f);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn75);
				break;
			// Door: "1_2" and "1_1" swap, the tapped object moves among its siblings and
			// "GameObject" is hidden when "1_2" turns off and shown when it turns on.
			case "85":
				bool _activeIn85 = obj.transform.parent.Find("1_2").gameObject.activeSelf;
				obj.transform.parent.Find("1_2").gameObject.SetActive(!_activeIn85);
				obj.transform.parent.Find("1_1").gameObject.SetActive(_activeIn85);
				if (_activeIn85)
				{
					Util.PlaySoundName("Open and close door", 1f);
					// Moving obj to sibling index 2 or 1 changes what it draws in front of inside
					// its parent.
					obj.transform.SetSiblingIndex(2);
					obj.transform.parent.Find("GameObject").gameObject.SetActive(false);
				}
				else
				{
					Util.PlaySoundName("Open and close door", 1f);
					obj.transform.SetSiblingIndex(1);
					obj.transform.parent.Find("GameObject").gameObject.SetActive(true);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn85);
				break;
			// Cycles the three children of "Mu": 0 → 1 → 2 → 0, one step per tap. If none of the
			// first three is active, nothing changes. This state is not persisted.
			case "86":
				Util.PlaySoundName("bottom_Save button", 1f);
				if (obj.transform.parent.Find("Mu").GetChild(0).gameObject.activeSelf)
				{
					obj.transform.parent.Find("Mu").GetChild(1).gameObject.SetActive(true);
					obj.transform.parent.Find("Mu").GetChild(0).gameObject.SetActive(false);
				}
				else if (obj.transform.parent.Find("Mu").GetChild(1).gameObject.activeSelf)
				{
					obj.transform.parent.Find("Mu").GetChild(2).gameObject.SetActive(true);
					obj.transform.parent.Find("Mu").GetChild(1).gameObject.SetActive(false);
				}
				else if (obj.transform.parent.Find("Mu").GetChild(2).gameObject.activeSelf)
				{
					obj.transform.parent.Find("Mu").GetChild(0).gameObject.SetActive(true);
					obj.transform.parent.Find("Mu").GetChild(2).gameObject.SetActive(false);
				}
				break;
			// Camera: "1_1" shows for a 1.5 s timer with the button locked, then hides again.
			case "93":
				Util.PlaySoundName("camera", 1f);
				obj.transform.parent.Find("1_1").gameObject.SetActive(true);
				obj.GetComponent<Button>().enabled = false;
				obj.transform.DOLocalRotate(Vector3.zero, 1.5f).OnComplete(() =>
				{
					obj.GetComponent<Button>().enabled = true;
					obj.transform.parent.Find("1_1").gameObject.SetActive(false);
				});
				break;
			// Two-state version of "86": "Mu/2" and "Mu/1" are kept opposite, and the new state of
			// "2" is stored.
			case "103":
				Util.PlaySoundName("bottom_Save button", 1f);
				bool _activeIn103 = obj.transform.parent.Find("Mu").Find("2").gameObject.activeSelf;
				obj.transform.parent.Find("Mu").Find("2").gameObject.SetActive(!_activeIn103);
				obj.transform.parent.Find("Mu").Find("1").gameObject.SetActive(_activeIn103);
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn103);
				break;
			// Same light-switch toggle as "5".
			case "112":
				bool _activeIn112 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
				obj.transform.parent.Find("1_1").gameObject.SetActive(!_activeIn112);
				if (_activeIn112)
				{
					Util.PlaySoundName("13 - light_off（关灯）", 1f);
				}
				else
				{
					Util.PlaySoundName("light switch", 1f);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn112);
				break;
			// Butter spray: the sound starts, "Pen" shows, and after a 0.5 s timer the button is
			// re-enabled, "Pen" is hidden and the sound is stopped by its GUID.
			case "115":
				Util.PlayMusic("Butter spray", (str) => { currentSound1 = str; }, 1, true);
				obj.transform.parent.Find("Pen").gameObject.SetActive(true);
				obj.GetComponent<Button>().enabled = false;
				obj.transform.DOLocalRotate(Vector3.zero, .5f).OnComplete(() =>
				{
					obj.GetComponent<Button>().enabled = true;
					obj.transform.parent.Find("Pen").gameObject.SetActive(false);
					if (!string.IsNullOrEmpty(currentSound1))
					{
						AudioManager.Instance.StopMusicByGUID(currentSound1);
						currentSound1 = null;
					}
				});
				break;
			// Sliding door: "1_2" and "1" are kept opposite, and each direction has its own sound
			// and moves the tapped object to sibling index 2 or 1.
			case "114":
				bool _activeIn114 = obj.transform.parent.Find("1_2").gameObject.activeSelf;
				obj.transform.parent.Find("1_2").gameObject.SetActive(!_activeIn114);
				obj.transform.parent.Find("1").gameObject.SetActive(_activeIn114);
				if (_activeIn114)
				{
					Util.PlaySoundName("sliding door2", 1f);
					obj.transform.SetSiblingIndex(2);
				}
				else
				{
					Util.PlaySoundName("sliding door", 1f);
					obj.transform.SetSiblingIndex(1);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn114);
				break;
			// Elevator door: the tapped button and the "btn" children of "154", "154_1" and
			// "154_2" are locked for 0.5 s, then "open" toggles and the two mask panels slide.
			case "153":
				obj.GetComponent<Button>().enabled = false;
				obj.transform.DOLocalRotate(Vector3.zero, .5f).OnComplete(() =>
				{
					obj.GetComponent<Button>().enabled = true;
				});
				// Each rotate-to-zero tween on the grandparent is used as a 0.5 s timer that
				// re-enables one of the sibling buttons.
				obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = false;
				obj.transform.parent.parent.DOLocalRotate(Vector3.zero, .5f).OnComplete(() =>
				{
					obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = true;
				});
				obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = false;
				obj.transform.parent.parent.DOLocalRotate(Vector3.zero, .5f).OnComplete(() =>
				{
					obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = true;
				});
				obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = false;
				obj.transform.parent.parent.DOLocalRotate(Vector3.zero, .5f).OnComplete(() =>
				{
					obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = true;
				});
				// "open" records whether the doors are apart; the panel moves below are relative,
				// so keeping this flag in step with the panels is what stops them drifting.
				bool _activeIn153 = obj.transform.parent.Find("open").gameObject.activeSelf;
				obj.transform.parent.Find("open").gameObject.SetActive(!_activeIn153);
				if (_activeIn153)
				{
					Util.PlaySoundName("elevator door close", 1f);
					// Closing: left moves +150 and right −150, so each panel travels 150 units
					// toward the other over 0.5 s.
					obj.transform.parent.Find("mask").Find("left").DOLocalMoveX(150, 0.5f).SetRelative(true)
							.SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
					obj.transform.parent.Find("mask").Find("right").DOLocalMoveX(-150, 0.5f).SetRelative(true)
							.SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
					// "GameObject" is hidden only after the 0.5 s close finishes, while on opening
					// it is shown at once.
					obj.transform.DOLocalRotate(Vector3.zero, .5f).OnComplete(() =>
					{
						obj.transform.parent.Find("GameObject").gameObject.SetActive(false);
					});
				}
				else
				{
					Util.PlaySoundName("elevator door close", 1f);
					obj.transform.parent.Find("mask").Find("left").DOLocalMoveX(-150, 0.5f).SetRelative(true)
							.SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
					obj.transform.parent.Find("mask").Find("right").DOLocalMoveX(150, 0.5f).SetRelative(true)
							.SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
					// Opening reverses the offsets (left −150, right +150) and shows "GameObject"
					// immediately.
					obj.transform.parent.Find("GameObject").gameObject.SetActive(true);
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn153);
				break;
			// Call button for the "153" elevator: it locks all four buttons for 0.5 s, toggles its
			// own "1_1" light and opens or closes the doors of "153" to match.
			case "154":
				obj.transform.parent.parent.Find("153").Find("btn").GetComponent<Button>().enabled = false;
				obj.transform.parent.parent.DOLocalRotate(Vector3.zero, .5f).OnComplete(() =>
				{
					obj.transform.parent.parent.Find("153").Find("btn").GetComponent<Button>().enabled = true;
				});
				obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = false;
				obj.transform.parent.parent.DOLocalRotate(Vector3.zero, .5f).OnComplete(() =>
				{
					obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = true;
				});
				obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = false;
				obj.transform.parent.parent.DOLocalRotate(Vector3.zero, .5f).OnComplete(() =>
				{
					obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = true;
				});
				obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = false;
				obj.transform.parent.parent.DOLocalRotate(Vector3.zero, .5f).OnComplete(() =>
				{
					obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = true;
				});
				bool _activeIn154 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
				obj.transform.parent.Find("1_1").gameObject.SetActive(!_activeIn154);
				if (_activeIn154)
				{
					Util.PlaySoundName("button switch", 1f);
					// Doors move only if "153" is currently open, so pressing when they are
					// already closed does not push the panels a further 150 units.
					if (obj.transform.parent.parent.Find("153").Find("open").gameObject.activeSelf)
					{
						obj.transform.parent.parent.Find("153").Find("open").gameObject.SetActive(false);
						obj.transform.parent.parent.Find("153").Find("mask").Find("left").DOLocalMoveX(150, 0.5f).SetRelative(true)
							.SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
						obj.transform.parent.parent.Find("153").Find("mask").Find("right").DOLocalMoveX(-150, 0.5f).SetRelative(true)
							.SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
						obj.transform.DOLocalRotate(Vector3.zero, .5f).OnComplete(() =>
						{
							obj.transform.parent.parent.Find("153").Find("GameObject").gameObject.SetActive(false);
						});
					}
				}
				else
				{
					Util.PlaySoundName("button switch", 1f);
					// Likewise, opening happens only if "153" is closed; the panel offsets and
					// "GameObject" handling match case "153".
					if (!obj.transform.parent.parent.Find("153").Find("open").gameObject.activeSelf)
					{
						obj.transform.parent.parent.Find("153").Find("open").gameObject.SetActive(true);
						obj.transform.parent.parent.Find("153").Find("mask").Find("left").DOLocalMoveX(-150, 0.5f).SetRelative(true)
							.SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
						obj.transform.parent.parent.Find("153").Find("mask").Find("right").DOLocalMoveX(150, 0.5f).SetRelative(true)
						.SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
						obj.transform.parent.parent.Find("153").Find("GameObject").gameObject.SetActive(true); ;
					}
				}
				SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !_activeIn154);
				break;
		}
	}


	/// <summary>
	/// Coroutine that must be started with StartCoroutine: it copies the screen area covered by
	/// UIRect into a new RGB24 texture without mipmaps and assigns it to rawImage.
	/// </summary>
	public IEnumerator CaptureByUI(RectTransform UIRect/*在哪个UI的范围内进行截图区域位于哪个UI之内*/, RawImage
	rawImage)
	{
		// Waiting for the end of the frame lets rendering finish, so ReadPixels copies the
		// finished frame rather than a partial one.
		yield return new WaitForEndOfFrame();
		// Rect sizes are cast to int, so fractions are dropped; a 200.7-wide rect gives a
		// 200-pixel-wide texture.
		int TexWidth = (int)UIRect.rect.width;
		int TexHeight = (int)UIRect.rect.height;
												 //获取UIRect相对于屏幕的坐标
		Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
		Texture2D screenShot = new Texture2D(TexWidth, TexHeight, TextureFormat.RGB24, false);
		// The pivot offset turns the rect's screen position into its lower-left corner: with
		// screenPos (400, 300), size 200×100 and pivot (0.5, 0.5), X = 400 − 100 = 300 and Y = 300
		// − 50 = 250.
		float X = screenPos.x - TexWidth * UIRect.pivot.x;
		float Y = screenPos.y - TexHeight * UIRect.pivot.y;
		// ReadPixels copies from the active render target into the texture starting at (0, 0); the
		// rect is in screen pixels with the origin at the bottom left.
		screenShot.ReadPixels(new Rect(X, Y, TexWidth, TexHeight), 0, 0);
		// Apply uploads the copied pixels to the GPU; without it the RawImage would show the
		// texture's earlier contents.
		screenShot.Apply();
		rawImage.texture = screenShot;
	}
}
