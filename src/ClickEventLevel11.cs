/*
 * Handles clicks on one level's scene objects, choosing the behaviour from a string code. Most
 * codes flip a "1_1" child under the clicked object's parent, play a sound chosen by the old
 * state, and save the new state through SQLite under the app id and the parent's name. Other codes
 * step through a ring of pictures, drop a draggable item out of a "room" container into the scroll
 * content, or run timed local coroutines that capture the clicked object. CaptureByUI is separate:
 * it copies the screen area under a RectTransform into a new texture shown by a RawImage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using XDPaint.Core;
public class ClickEventLevel11 : ClickEvent
{
    /// <summary>
    /// Scroll view content that released drag items are moved into. It is found by its full
    /// hierarchy path in Awake, so that path must exist by then or reading .transform throws.
    /// </summary>
    Transform cont;
    /// <summary>
    /// GUID of the looping alarm started by code "20". The PlayMusic callback sets it, and
    /// switching the alarm off clears it. Null or empty means there is nothing to stop.
    /// </summary>
    public string currentSound;
    private void Awake()
    {
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }
    /// <summary>
    /// The codes are distinct string literals, so each call enters at most one branch. Several
    /// branches return early from inside. The branches act on obj's parent and its named children,
    /// not on obj itself, and a missing child name throws when Find returns null.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        // Toggle pattern shared by most codes: a1 is the state before the click, "1_1" is set to
        // the opposite, and the saved value is the new state. For example, if "1_1" is hidden then
        // a1 is false, "1_1" becomes visible, "light switch" plays, and true is stored.
        if (num == "3")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            if (a1)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // Same toggle, but a sound plays only when "1_1" is being turned on.
        if (num == "4")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            if (a1)
            {
            }
            else
            {
                Util.PlaySoundName("heater warmup");

            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        if (num == "5")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            if (a1)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        if (num == "10")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            if (a1)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // The one-second rotation tween to zero also serves as a click cooldown, because the
        // button stays disabled until its OnComplete runs.
        if (num == "12")
        {
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1f).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });
            // Only the first child of "room" is released, since the return ends the method after
            // it. If "room" is empty the loop body never runs, so no sound plays.
            for (int a1 = 0; a1 < obj.transform.parent.Find("room").childCount; a1++)
            {
                if (obj.transform.parent.Find("room").childCount != 0)
                {
                    Util.PlaySoundName("tissue out2");
                    // These steps turn the stored item back into a free physics object: its first
                    // child is shown, it receives raycasts again, its collider is enabled, its
                    // Rigidbody2D is unconstrained and simulated, and it is rescaled to one. It is
                    // then moved into the scroll content 0.3 world units below the button and put
                    // on "DragLayer".
                    DragTool drag = obj.transform.parent.Find("room").GetChild(a1).GetComponent<DragTool>();
                    drag.transform.GetChild(0).gameObject.SetActive(true);
                    drag.image.raycastTarget = true;
                    drag.col.enabled = true;
                    drag.rb.constraints = RigidbodyConstraints2D.None;
                    drag.rb.simulated = true;
                    drag.transform.localScale = Vector3.one;
                    drag.transform.SetParent(cont);
                    drag.transform.position = obj.transform.position + new Vector3(0, -0.3f, 0);
                    drag.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    drag.gameObject.SetActive(true);
                    return;
                }
            }
        }
        // Alarm toggle. Turning it on starts looping music, whose GUID arrives through the
        // callback, and shakes the parent: a 0.1 s rotation to -5 degrees repeats forever. Turning
        // it off stops the music only if a GUID has been received.
        if (num == "20")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            if (a1)
            {
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
                // DOKill(false) stops the shake without jumping to the tween's end, so the
                // rotation is then reset to zero by hand.
                obj.transform.parent.DOKill(false);
                obj.transform.parent.eulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                Util.PlayMusic("clock alarm", (string str) =>
                {
                    currentSound = str;
                });
                obj.transform.parent.DOLocalRotate(new Vector3(0, 0, -5f), 0.1f).SetLoops(-1);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // Two-state swap: "1_1" gets the new state and "1" gets the old one, so exactly one of
        // them is visible afterwards. The same sound plays both ways.
        if (num == "31")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            obj.transform.parent.Find("1").gameObject.SetActive(a1);
            if (a1)
            {
                Util.PlaySoundName("Book_Close1");
            }
            else
            {
                Util.PlaySoundName("Book_Close1");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // Same swap as code "31", with a door sound.
        if (num == "43")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            obj.transform.parent.Find("1").gameObject.SetActive(a1);
            if (a1)
            {
                Util.PlaySoundName("Open and close door");
            }
            else
            {
                Util.PlaySoundName("Open and close door");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // Steps through the five children of "pic" in the ring 0→1→2→3→4→0. The checks run in
        // order and return at the first active child, so each click advances one step. Both sounds
        // play before the checks, so they play even when no child is active and nothing changes.
        if (num == "44")
        {
            Util.PlaySoundName("button_pop2");
            Util.PlaySoundName("curtain");
            if (obj.transform.parent.Find("pic").GetChild(0).gameObject.activeSelf)
            {
                obj.transform.parent.Find("pic").GetChild(0).gameObject.SetActive(false);
                obj.transform.parent.Find("pic").GetChild(1).gameObject.SetActive(true);
                return;
            }
            if (obj.transform.parent.Find("pic").GetChild(1).gameObject.activeSelf)
            {
                obj.transform.parent.Find("pic").GetChild(1).gameObject.SetActive(false);
                obj.transform.parent.Find("pic").GetChild(2).gameObject.SetActive(true);
                return;
            }
            if (obj.transform.parent.Find("pic").GetChild(2).gameObject.activeSelf)
            {
                obj.transform.parent.Find("pic").GetChild(2).gameObject.SetActive(false);
                obj.transform.parent.Find("pic").GetChild(3).gameObject.SetActive(true);
                return;
            }
            if (obj.transform.parent.Find("pic").GetChild(3).gameObject.activeSelf)
            {
                obj.transform.parent.Find("pic").GetChild(3).gameObject.SetActive(false);
                obj.transform.parent.Find("pic").GetChild(4).gameObject.SetActive(true);
                return;
            }
            if (obj.transform.parent.Find("pic").GetChild(4).gameObject.activeSelf)
            {
                obj.transform.parent.Find("pic").GetChild(4).gameObject.SetActive(false);
                obj.transform.parent.Find("pic").GetChild(0).gameObject.SetActive(true);
                return;
            }
        }
        // Plain toggle that plays the same sound in both directions.
        if (num == "50")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            if (a1)
            {
                Util.PlaySoundName("bake start");
            }
            else
            {
                Util.PlaySoundName("bake start");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // Light-style toggle with the off and on sounds, like codes "3", "5", "10", "77" and
        // "104".
        if (num=="56")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            if (a1)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // Camera flash. "1_1" is shown for two seconds and nothing is saved. The camera sound
        // plays only if "1_1" was hidden at the time of the click. Each click starts its own
        // coroutine, so an earlier one can hide "1_1" before a later one's two seconds are up.
        if (num == "58")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            StartCoroutine(Flash());
            if (!a1)
            {
                Util.PlaySoundName("camera");
            }
        }
        // Local coroutine. It is declared here but runs only when code "58" starts it, and it uses
        // the obj that the call captured.
        IEnumerator Flash()
        {
            obj.transform.parent.Find("1_1").gameObject.SetActive(true);
            yield return new WaitForSeconds(2.0f);
            obj.transform.parent.Find("1_1").gameObject.SetActive(false);
        }
        // Silent toggle that still saves the new state.
        if (num == "59")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // Two-state swap like code "31", with a curtain sound.
        if (num=="60")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            obj.transform.parent.Find("1").gameObject.SetActive(a1);
            if (a1)
            {
                Util.PlaySoundName("curtain-open");
            }
            else
            {
                Util.PlaySoundName("curtain-open");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // Toggle that plays the same box sound both ways.
        if (num=="64")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            if (a1)
            {
                Util.PlaySoundName("Open box");
            }
            else
            {
                Util.PlaySoundName("Open box");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // Seven-state ring: "1" → "picture" → "picture_1" … "picture_5" → back to "1". The first
        // active state found is replaced by the next one, and then the method returns. The click
        // sound plays even when none of the states is active.
        if (num=="65")
        {
            Util.PlaySoundName("bottom_Save button");
            if (obj.transform.parent.Find("1").gameObject.activeSelf)
            {
                obj.transform.parent.Find("1").gameObject.SetActive(false);
                obj.transform.parent.Find("picture").gameObject.SetActive(true);
                return;
            }
            if (obj.transform.parent.Find("picture").gameObject.activeSelf)
            {
                obj.transform.parent.Find("picture").gameObject.SetActive(false);
                obj.transform.parent.Find("picture_1").gameObject.SetActive(true);
                return;
            }
            if (obj.transform.parent.Find("picture_1").gameObject.activeSelf)
            {
                obj.transform.parent.Find("picture_1").gameObject.SetActive(false);
                obj.transform.parent.Find("picture_2").gameObject.SetActive(true);
                return;
            }
            if (obj.transform.parent.Find("picture_2").gameObject.activeSelf)
            {
                obj.transform.parent.Find("picture_2").gameObject.SetActive(false);
                obj.transform.parent.Find("picture_3").gameObject.SetActive(true);
                return;
            }
            if (obj.transform.parent.Find("picture_3").gameObject.activeSelf)
            {
                obj.transform.parent.Find("picture_3").gameObject.SetActive(false);
                obj.transform.parent.Find("picture_4").gameObject.SetActive(true);
                return;
            }
            if (obj.transform.parent.Find("picture_4").gameObject.activeSelf)
            {
                obj.transform.parent.Find("picture_4").gameObject.SetActive(false);
                obj.transform.parent.Find("picture_5").gameObject.SetActive(true);
                return;
            }
            if (obj.transform.parent.Find("picture_5").gameObject.activeSelf)
            {
                obj.transform.parent.Find("picture_5").gameObject.SetActive(false);
                obj.transform.parent.Find("1").gameObject.SetActive(true);
                return;
            }
        }
        // Same release behaviour as code "12": a one-second button cooldown, then the first child
        // of "room" is dropped into the scroll content.
        if (num == "70")
        {
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1f).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });
            for (int a1 = 0; a1 < obj.transform.parent.Find("room").childCount; a1++)
            {
                if (obj.transform.parent.Find("room").childCount != 0)
                {
                    Util.PlaySoundName("tissue out2");
                    DragTool drag = obj.transform.parent.Find("room").GetChild(a1).GetComponent<DragTool>();
                    drag.transform.GetChild(0).gameObject.SetActive(true);
                    drag.image.raycastTarget = true;
                    drag.col.enabled = true;
                    drag.rb.constraints = RigidbodyConstraints2D.None;
                    drag.rb.simulated = true;
                    drag.transform.localScale = Vector3.one;
                    drag.transform.SetParent(cont);
                    drag.transform.position = obj.transform.position + new Vector3(0, -0.3f, 0);
                    drag.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    drag.gameObject.SetActive(true);
                    return;
                }
            }
        }
        if (num == "77")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            if (a1)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // The button stays disabled for 3 s, which matches the 3 s wait inside Hua, so watering
        // cannot be restarted while it runs.
        if (num == "84")
        {
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 3f).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });
            StartCoroutine(Hua());
        }
        if (num == "89")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            if (a1)
            {
                Util.PlaySoundName("bottom_Save button");
            }
            else
            {
                Util.PlaySoundName("bottom_Save button");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        if (num == "94")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            obj.transform.parent.Find("1").gameObject.SetActive(a1);
            if (a1)
            {
                Util.PlaySoundName("Book_Close1");
            }
            else
            {
                Util.PlaySoundName("Book_Close1");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // Swap like code "31", with a curtain sound.
        if (num=="98")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            obj.transform.parent.Find("1").gameObject.SetActive(a1);
            if (a1)
            {
                Util.PlaySoundName("curtain-open");
            }
            else
            {
                Util.PlaySoundName("curtain-open");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // Works only while "1_1" is hidden. Wink shows "1_1" after 0.5 s, so clicks during that
        // half second still start another Wink.
        if (num == "100")
        {
            if (obj.transform.parent.Find("1_1").gameObject.activeSelf)
            {
                return;
            }
            StartCoroutine(Wink());
        }
        if (num == "104")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            if (a1)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // Candle toggle: it plays the blowing-out sound when turning off and the lighting sound
        // when turning on.
        if (num == "112")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            if (a1)
            {
                Util.PlaySoundName("Blowing candles");
            }
            else
            {
                Util.PlaySoundName("lighting candle");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // Like the swap codes, but "Inside" follows "1_1", so the inside view appears together
        // with the open state.
        if (num == "116")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            obj.transform.parent.Find("Inside").gameObject.SetActive(!a1);
            obj.transform.parent.Find("1").gameObject.SetActive(a1);
            if (a1)
            {
                Util.PlaySoundName("refrigerator door");
            }
            else
            {
                Util.PlaySoundName("refrigerator door");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // Swap like code "31", with a clapperboard sound.
        if (num=="119")
        {
            bool a1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a1);
            obj.transform.parent.Find("1").gameObject.SetActive(a1);
            if (a1)
            {
                Util.PlaySoundName("movie_clapperboard");
            }
            else
            {
                Util.PlaySoundName("movie_clapperboard");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a1);
        }
        // Watering sequence. While the cup under "cupRoom" is being filled, its UGUIDrag is turned
        // off, "zhu" is shown and the watering sound loops for 3 s. Then the sound stops, "zhu"
        // hides, and if a cup is still present its water image is shown and faded to full alpha
        // over 2 s, and dragging is re-enabled.
        IEnumerator Hua()
        {
            if (obj.transform.parent.Find("cupRoom").childCount != 0)
            {
                obj.transform.parent.Find("cupRoom").GetChild(0).GetComponent<UGUIDrag>().enabled = false;
            }
            obj.transform.parent.Find("zhu").gameObject.SetActive(true);
            // The callback sets this local, so the sound is stopped only if its GUID has arrived
            // before the 3 s wait ends.
            string wateringSound = null;
            Util.PlayMusic("watering plant", (string str) =>
            {
                wateringSound = str;
            });
            yield return new WaitForSeconds(3.0f);
            if (!string.IsNullOrEmpty(wateringSound))
            {
                AudioManager.Instance.StopMusicByGUID(wateringSound);
                wateringSound = null;

            }
            obj.transform.parent.Find("zhu").gameObject.SetActive(false);
            // "cupRoom" is checked again after the wait rather than relying on the earlier check.
            if (obj.transform.parent.Find("cupRoom").childCount != 0)
            {
                obj.transform.parent.Find("cupRoom").GetChild(0).Find("water").GetChild(0).gameObject.SetActive(true);
                obj.transform.parent.Find("cupRoom").GetChild(0).Find("water").GetChild(0).GetComponent<Image>().DOFade(1f, 2);
                obj.transform.parent.Find("cupRoom").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
            }
        }
        // Blink sequence: "light" is shown, the "1" image fades to alpha 0 over 2 s, and "1_1"
        // appears after 0.5 s, which also blocks further code "100" clicks.
        IEnumerator Wink()
        {
            obj.transform.parent.Find("light").gameObject.SetActive(true);
            Util.PlaySoundName("eye wink");
            obj.transform.parent.Find("1").GetComponent<Image>().DOFade(0, 2);
            yield return new WaitForSeconds(0.5f);
            obj.transform.parent.Find("1_1").gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Must be started as a coroutine. Waiting for the end of the frame lets ReadPixels read a
    /// fully rendered frame from the current render target.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect ,RawImage rawImage)
    {
        yield return new WaitForEndOfFrame();
        // The rect's size is cut down to whole pixels and used directly as the capture size.
        int width = (int)(UIRect.rect.width);
        int heigth = (int)(UIRect.rect.height);
        Vector2 UILocalPos = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
        Texture2D t = new Texture2D(width, heigth, TextureFormat.RGB24, false);
        // Converts the pivot's screen point to the bottom-left corner. For example, a 200×100 rect
        // with pivot (0.5, 0.5) centred at (400, 300) is read from (300, 250).
        float xPos = UILocalPos.x - width * UIRect.pivot.x;
        float yPos = UILocalPos.y - heigth * UIRect.pivot.y;
        t.ReadPixels(new Rect(xPos, yPos, width, heigth), 0, 0);
        // Apply uploads the pixels just read to the GPU so the RawImage shows them. A new texture
        // is made on each call.
        t.Apply();
        rawImage.texture = t;
    }
}
