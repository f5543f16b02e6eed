/*
 * Handles clicks on the interactive props of one event room. OnCSCall receives a case string and
 * the clicked object, then shows or hides child objects found by name under that object's parent,
 * plays a sound, starts or stops looping music, runs DOTween motions, and stores the new on/off
 * state in SQLite keyed by the app id and the parent's name. Looping music is tracked through
 * string handles kept in the currentSound fields: the PlayMusic callback writes a handle, and
 * StopMusicByGUID followed by a reset to null clears it, so a later click stops the track an
 * earlier click started. CaptureByUI is a separate coroutine that copies the screen pixels under a
 * RectTransform into a new texture shown by a RawImage.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps no per-prop on/off flags; each prop's state is read back from whether a named child is
/// active, so the scene hierarchy is the single source of truth and SQLite only mirrors it.
/// </summary>
public class ClickEventLevel9 : ClickEvent
{
    /// <summary>
    /// Music handles, one per independently playable loop: currentSound serves case 15 for parents
    /// not named 46 and currentSound1 serves 46, fields 2 to 8 and 17 serve the case 20
    /// instruments, 9 and 10 serve case 35, 11 serves case 45, and 12 to 16 serve cases 50, 50_1,
    /// 46, 48 and 49. A null or empty value means there is nothing to stop.
    /// </summary>
    private string currentSound;
    private string currentSound1;
    private string currentSound2;
    private string currentSound3;
    private string currentSound4;
    private string currentSound5;
    private string currentSound6;
    private string currentSound7;
    private string currentSound8;
    private string currentSound9;
    private string currentSound10;
    private string currentSound11;
    private string currentSound12;
    private string currentSound13;
    private string currentSound14;
    private string currentSound15;
    private string currentSound16;
    private string currentSound17;

    /// <summary>
    /// Each case is a separate if on num, so a value not listed does nothing. Every lookup by name
    /// assumes the child exists; Transform.Find returns null otherwise, and the following
    /// .gameObject then throws.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        if (num == "1")
        {
            // The current active state is read first, and the child is set to its inverse. Flag a
            // therefore means the prop was on before this click.
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            if (a)
            {
                Util.PlaySoundName("zing", 1);
            }
            else
            {
                Util.PlaySoundName("zing", 1);
            }

            // The stored value is the new state, keyed by the parent's name, so two props whose
            // parents share a name would overwrite each other's saved state.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "7")
        {
            // Child 1 is the closed image and 1_1 the open one, so they are always set to opposite
            // states.
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            obj.transform.parent.Find("1").gameObject.SetActive(a);
            if (a)
            {
                Util.PlaySoundName("2 - menu open （菜单展开音）", 1);
            }
            else
            {
                Util.PlaySoundName("2 - menu open （菜单展开音）", 1);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "12")
        {
            // Besides swapping images, this case reshapes the clicked button itself so its hit
            // area follows the visible image.
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            obj.transform.parent.Find("1").gameObject.SetActive(a);
            obj.transform.parent.Find("GameObject").gameObject.SetActive(a);
            if (a)
            {
                Util.PlaySoundName("10 - towel（毛巾音效）", 1);
                // Closing shrinks the button to 150 by 600 and moves it to x -11.87; opening
                // widens it to 600 by 600 at x 191.
                obj.transform.GetComponent<RectTransform>().sizeDelta=new Vector2(150,600);
                obj.transform.localPosition=new Vector3(-11.87f,0,0);
            }
            else
            {
                Util.PlaySoundName("10 - towel（毛巾音效）", 1);
                obj.transform.GetComponent<RectTransform>().sizeDelta=new Vector2(600,600);
                obj.transform.localPosition=new Vector3(191,0,0);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "12_1")
        {
            // Hides the clicked object's parent and shows the child named 1 of the grandparent;
            // nothing is written to SQLite for this step.
            obj.transform.parent.gameObject.SetActive(false);
            obj.transform.parent.parent.Find("1").gameObject.SetActive(true);
        }

        if (num == "13")
        {
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            if (a)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1);
            }
            else
            {
                Util.PlaySoundName("light switch", 1);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "14")
        {
            // Flag a is captured before the coroutine starts, because StartCoroutine runs the body
            // up to its first yield at once, which would already have set 1_1 active.
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            StartCoroutine(loopPlaySoundDeathPeopleBgM());

            // Shows 1_1 for two seconds and then hides it, whatever happened in between.
            IEnumerator loopPlaySoundDeathPeopleBgM()
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                yield return new WaitForSeconds(2f);
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
            }
          
            // The camera sound plays only when 1_1 was hidden at the time of the click, so clicks
            // inside the two-second window stay silent. This case saves no state.
            if (!a)
            {
                Util.PlaySoundName("Camera", 1);
            }
        }

        if (num == "15")
        {
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            if (a)
            {
                // A parent named 46 gets its own track and handle; all other parents using this
                // case share currentSound.
                if (obj.transform.parent.name != "46")
                {
                    // The stop happens only when a handle was stored, and the field is then
                    // cleared so a repeated stop is skipped.
                    if (!string.IsNullOrEmpty(currentSound))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound);
                        currentSound = null;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(currentSound1))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound1);
                        currentSound1 = null;
                    }
                }
            }
            else
            {
                if (obj.transform.parent.name != "46")
                {
                    // The looping track's handle arrives through the callback and is stored for
                    // the stop branch above.
                    Util.PlayMusic("Happy Jazz 4 short", (str) => { this.currentSound = str; }, 1, true);
                }
                else
                {
                    Util.PlayMusic("drums", (str) => { this.currentSound1 = str; }, 1, true);
                }
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "16")
        {
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            if (a)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1);
            }
            else
            {
                Util.PlaySoundName("light switch", 1);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "17")
        {
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            if (a)
            {
                Util.PlaySoundName("12 - box switch", 1);
            }
            else
            {
                Util.PlaySoundName("12 - box switch", 1);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "20")
        {
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            if (a)
            {
                // The parent's name picks the instrument and its handle field; note that 20_3 maps
                // to currentSound6 and 20_2 to currentSound8. A parent name not listed here still
                // toggles and saves its state but plays no music.
                if (obj.transform.parent.name == "20")
                {
                    if (!string.IsNullOrEmpty(currentSound2))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound2);
                        currentSound2 = null;
                    }
                }

                if (obj.transform.parent.name == "20_1")
                {
                    if (!string.IsNullOrEmpty(currentSound3))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound3);
                        currentSound3 = null;
                    }
                }

                if (obj.transform.parent.name == "20_4")
                {
                    if (!string.IsNullOrEmpty(currentSound4))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound4);
                        currentSound4 = null;
                    }
                }

                if (obj.transform.parent.name == "20_5")
                {
                    if (!string.IsNullOrEmpty(currentSound5))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound5);
                        currentSound5 = null;
                    }
                }

                if (obj.transform.parent.name == "20_3")
                {
                    if (!string.IsNullOrEmpty(currentSound6))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound6);
                        currentSound6 = null;
                    }
                }

                if (obj.transform.parent.name == "20_6")
                {
                    if (!string.IsNullOrEmpty(currentSound7))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound7);
                        currentSound7 = null;
                    }
                }

                if (obj.transform.parent.name == "20_2")
                {
                    if (!string.IsNullOrEmpty(currentSound8))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound8);
                        currentSound8 = null;
                    }
                }

                if (obj.transform.parent.name == "20_8")
                {
                    if (!string.IsNullOrEmpty(currentSound17))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound17);
                        currentSound17 = null;
                    }
                }
            }
            else
            {
                if (obj.transform.parent.name == "20")
                {
                    Util.PlayMusic("Jazz piano", (str) => { this.currentSound2 = str; }, 1, true);
                }

                if (obj.transform.parent.name == "20_1")
                {
                    Util.PlayMusic("kroshe__african", (str) => { this.currentSound3 = str; }, 1, true);
                }

                if (obj.transform.parent.name == "20_4")
                {
                    Util.PlayMusic("Rock Guitar (5 sec)", (str) => { this.currentSound4 = str; }, 1, true);
                }

                if (obj.transform.parent.name == "20_5")
                {
                    Util.PlayMusic("rock-seq-170", (str) => { this.currentSound5 = str; }, 1, true);
                }

                if (obj.transform.parent.name == "20_3")
                {
                    Util.PlayMusic("guitar", (str) => { this.currentSound6 = str; }, 1, true);
                }

                if (obj.transform.parent.name == "20_6")
                {
                    Util.PlayMusic("rattle drum", (str) => { this.currentSound7 = str; }, 1, true);
                }

                if (obj.transform.parent.name == "20_2")
                {
                    Util.PlayMusic("violin", (str) => { this.currentSound8 = str; }, 1, true);
                }

                if (obj.transform.parent.name == "20_8")
                {
                    Util.PlayMusic("maraca", (str) => { this.currentSound17 = str; }, 1, true);
                }
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "23")
        {
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            // 1_2 is set to the same state as 1_1, so both appear and disappear together.
            obj.transform.parent.Find("1_2").gameObject.SetActive(!a);
            if (a)
            {
                Util.PlaySoundName("Open box", 1);
            }
            else
            {
                Util.PlaySoundName("Open box", 1);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "32")
        {
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            obj.transform.parent.Find("1").gameObject.SetActive(a);
            if (a)
            {
                Util.PlaySoundName("10 - towel（毛巾音效）", 1);
            }
            else
            {
                Util.PlaySoundName("10 - towel（毛巾音效）", 1);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "33")
        {
            // Unlike the other cases, the 1_1 looked up here is a child of the clicked object
            // itself, while the SQLite key is still the parent's name.
            bool a = obj.transform.Find("1_1").gameObject.activeSelf;
            obj.transform.Find("1_1").gameObject.SetActive(!a);
            if (a)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1);
            }
            else
            {
                Util.PlaySoundName("light switch", 1);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "35")
        {
            // Flag a comes from the anim child rather than 1_1, and Star follows anim.
            bool a = obj.transform.parent.Find("anim").gameObject.activeSelf;
            obj.transform.parent.Find("anim").gameObject.SetActive(!a);
            obj.transform.parent.Find("Star").gameObject.SetActive(!a);
            if (a)
            {
                if (!string.IsNullOrEmpty(currentSound9))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound9);
                    currentSound9 = null;
                }
            }
            else
            {
                Util.PlayMusic("Pop Rock Party", (str) => { this.currentSound9 = str; }, 1, true);
            }

            // Each sibling prop (36, 39, 40) is flipped from its own current state, not from a. If
            // they start out of step with this prop, they stay out of step.
            bool b = obj.transform.parent.parent.Find("36").Find("anim").gameObject.activeSelf;
            obj.transform.parent.parent.Find("36").Find("anim").gameObject.SetActive(!b);
            // Under 36, anim and 1 are kept opposite.
            obj.transform.parent.parent.Find("36").Find("1").gameObject.SetActive(b);
            if (b)
            {
                Util.PlaySoundName("casino game 2correct", 1);
            }
            else
            {
                Util.PlaySoundName("casino game 2correct", 1);
            }

            bool c = obj.transform.parent.parent.Find("39").Find("1_1").gameObject.activeSelf;
            // 39_1 copies the new state of 39 rather than flipping its own state, which brings the
            // two back into agreement.
            obj.transform.parent.parent.Find("39").Find("1_1").gameObject.SetActive(!c);
            obj.transform.parent.parent.Find("39_1").Find("1_1").gameObject.SetActive(!c);
            if (c)
            {
                if (!string.IsNullOrEmpty(currentSound10))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound10);
                    currentSound10 = null;
                }
            }
            else
            {
                Util.PlayMusic("Pop Guitar Short", (str) => { this.currentSound10 = str; }, 1, true);
            }

            // Under 40, the three anim children and Music follow the new state, while left and
            // right take the opposite one.
            bool d = obj.transform.parent.parent.Find("40").Find("anim").gameObject.activeSelf;
            obj.transform.parent.parent.Find("40").Find("anim").gameObject.SetActive(!d);
            obj.transform.parent.parent.Find("40").Find("anim_1").gameObject.SetActive(!d);
            obj.transform.parent.parent.Find("40").Find("left").gameObject.SetActive(d);
            obj.transform.parent.parent.Find("40").Find("right").gameObject.SetActive(d);
            obj.transform.parent.parent.Find("40").Find("Music").gameObject.SetActive(!d);
            obj.transform.parent.parent.Find("40").Find("anim_2").gameObject.SetActive(!d);
            // Only this prop's new state is saved; the flips applied to 36, 39, 39_1 and 40 are
            // not written here.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "41")
        {
            // Flag a is the Color child's state at the time of the click, and its inverse is what
            // gets saved below.
            bool a = obj.transform.parent.Find("Color").gameObject.activeSelf;
            // The button stays disabled for the whole five-second tween and is re-enabled in
            // OnComplete, so it cannot be clicked again while Color is showing.
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 5f).OnComplete(() => { obj.GetComponent<Button>().enabled = true; }
            );
            StartCoroutine(loop());

            IEnumerator loop()
            {
                Util.PlaySoundName("Firework 3", 1);
                // The grandparent is shaken left by 30 over 0.2 seconds and then right by 30 over
                // 0.15 seconds, both relative, so it ends at its starting x.
                obj.transform.parent.parent.DOLocalMoveX(-30, 0.2f).SetRelative().OnComplete(() =>
                {
                    obj.transform.parent.parent.DOLocalMoveX(30, 0.15f).SetRelative().OnComplete(() => { });
                });
                obj.transform.parent.Find("Color").gameObject.SetActive(true);
                // The five-second wait matches the rotation tween, so Color hides at about the
                // time the button becomes clickable again.
                yield return new WaitForSeconds(5f);
                obj.transform.parent.Find("Color").gameObject.SetActive(false);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "43")
        {
            bool a = obj.transform.parent.Find("anim").gameObject.activeSelf;
            obj.transform.parent.Find("anim").gameObject.SetActive(!a);
            // 1_1 is set to the old anim state, so it is visible exactly when anim is hidden.
            obj.transform.parent.Find("1_1").gameObject.SetActive(a);
            if (a)
            {
                Util.PlaySoundName("casino game 2correct", 1);
            }
            else
            {
                Util.PlaySoundName("casino game 2correct", 1);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "45")
        {
            // Flag a is the state of the open child; opening starts the music and an endless
            // vertical bob of the horse.
            bool a = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!a);
            if (a)
            {
                if (!string.IsNullOrEmpty(currentSound11))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound11);
                    currentSound11 = null;
                }

                // DOKill is needed because the bob loops forever (-1 loops); without it, the
                // running loop would keep moving the horse against the move to -90.
                obj.transform.parent.Find("horse").DOKill();
                obj.transform.parent.Find("horse").DOLocalMoveY(-90, 1.5f);
            }
            else
            {
                Util.PlayMusic("Fairytale Love", (str) => { this.currentSound11 = str; }, 1, true);
                // The horse moves 100 up relative to where it is, then back, every 1.5 seconds
                // with a sine ease, until the branch above kills it.
                obj.transform.parent.Find("horse").DOLocalMoveY(100, 1.5f).SetRelative().SetEase(Ease.InOutSine)
                    .SetLoops(-1, LoopType.Yoyo);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "47")
        {
            bool a = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!a);
            // When open is being hidden, mask children 0 and 1 slide to y 0, up moves to y 210,
            // the first item under GameObject is shown, and each other item can be dragged again
            // and plays spine animation 1.
            if (a)
            {
                Util.PlaySoundName("machine", 1);
                obj.transform.parent.Find("mask").GetChild(0).DOLocalMoveY(0, 3);
                obj.transform.parent.Find("mask").GetChild(1).DOLocalMoveY(0, 3);
                obj.transform.parent.Find("up").DOLocalMoveY(210, 3);
                obj.transform.parent.Find("mask").Find("GameObject").GetChild(0).gameObject.SetActive(true);
                // Only child 0 exists when the count is 1, so the loop from index 1 would have
                // nothing to visit.
                if (obj.transform.parent.Find("mask").Find("GameObject").childCount != 1)
                {
                    for (int i = 1; i < obj.transform.parent.Find("mask").Find("GameObject").childCount; i++)
                    {
                        obj.transform.parent.Find("mask").Find("GameObject").GetChild(i).GetComponent<UGUIDrag>()
                            .enabled = true;
                        obj.transform.parent.Find("mask").Find("GameObject").GetChild(i).GetComponent<DragToolPlayer>()
                            .modelSpine.PlayAnim(1);
                    }
                }
            }
            else
            {
                // When open is being shown, the mask children slide down to y -700 and up goes to
                // y -105, each over three seconds. The first item is hidden, and the others stop
                // responding to drag and play spine animation 19.
                Util.PlaySoundName("machine", 1);
                obj.transform.parent.Find("mask").GetChild(0).DOLocalMoveY(-700, 3);
                obj.transform.parent.Find("mask").GetChild(1).DOLocalMoveY(-700, 3);
                obj.transform.parent.Find("up").DOLocalMoveY(-105, 3);
                obj.transform.parent.Find("mask").Find("GameObject").GetChild(0).gameObject.SetActive(false);
                if (obj.transform.parent.Find("mask").Find("GameObject").childCount != 1)
                {
                    for (int i = 1; i < obj.transform.parent.Find("mask").Find("GameObject").childCount; i++)
                    {
                        obj.transform.parent.Find("mask").Find("GameObject").GetChild(i).GetComponent<UGUIDrag>()
                            .enabled = false;
                        obj.transform.parent.Find("mask").Find("GameObject").GetChild(i).GetComponent<DragToolPlayer>()
                            .modelSpine.PlayAnim(19);
                    }
                }
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "57")
        {
            // A plain toggle with no sound or music; only the visual and the saved state change.
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "50")
        {
            // Cases 50, 50_1, 46, 48 and 49 play the same track, but each stores its handle in its
            // own field, so stopping one leaves the others playing.
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            if (a)
            {
                if (!string.IsNullOrEmpty(currentSound12))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound12);
                    currentSound12 = null;
                }
            }
            else
            {
                Util.PlayMusic("Happy Jazz 4 short", (str) => { this.currentSound12 = str; }, 1, true);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "50_1")
        {
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            if (a)
            {
                if (!string.IsNullOrEmpty(currentSound13))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound13);
                    currentSound13 = null;
                }
            }
            else
            {
                Util.PlayMusic("Happy Jazz 4 short", (str) => { this.currentSound13 = str; }, 1, true);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "46")
        {
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            if (a)
            {
                if (!string.IsNullOrEmpty(currentSound14))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound14);
                    currentSound14 = null;
                }
            }
            else
            {
                Util.PlayMusic("Happy Jazz 4 short", (str) => { this.currentSound14 = str; }, 1, true);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "48")
        {
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            if (a)
            {
                if (!string.IsNullOrEmpty(currentSound15))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound15);
                    currentSound15 = null;
                }
            }
            else
            {
                Util.PlayMusic("Happy Jazz 4 short", (str) => { this.currentSound15 = str; }, 1, true);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }

        if (num == "49")
        {
            bool a = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!a);
            if (a)
            {
                if (!string.IsNullOrEmpty(currentSound16))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound16);
                    currentSound16 = null;
                }
            }
            else
            {
                Util.PlayMusic("Happy Jazz 4 short", (str) => { this.currentSound16 = str; }, 1, true);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !a);
        }
    }

    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        // Waiting for the end of the frame ensures rendering is finished, so ReadPixels copies the
        // completed frame from the screen.
        yield return new WaitForEndOfFrame();
        // The rect's local size is cast to int and used as the pixel size of the capture; a width
        // of 200.7 becomes 200.
        int width = (int) UIRect.rect.width;
        int height = (int) UIRect.rect.height;
        // Converts the rect's world position, which is its pivot, into screen coordinates through
        // the main camera.
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
        // RGB24 with no mipmaps; a new texture is created on each call.
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Moves from the pivot back to the lower-left corner that ReadPixels expects. For example,
        // screen x 500, width 200 and pivot x 0.5 give a left edge at 400.
        float x = screenPos.x - width * UIRect.pivot.x;
        float y = screenPos.y - height * UIRect.pivot.y;
        texture.ReadPixels(new Rect(x, y, width, height), 0, 0);
        // Apply uploads the read pixels to the GPU; without it, the RawImage would show the
        // texture's initial contents.
        texture.Apply();
        rawImage.texture = texture;
    }
}
