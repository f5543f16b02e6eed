/*
 * Handles clicks on the interactive props of one level: OnCSCall receives a string key and the
 * clicked object, then toggles, animates or spawns the clicked object's siblings, plays sounds,
 * and mostly saves the new state through SQLite under the parent object's name. Awake must run
 * first, because it caches the scroll view content transform that released or cloned draggable
 * items are moved into. The currentSound field links the two clicks of the clock case, so the
 * looping tick sound is started once and can later be stopped by its id. Timed sequences use
 * DOTween completion callbacks or local coroutines. CaptureByUI is a separate coroutine that
 * copies the screen area under a RectTransform into a RawImage.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Spine.Unity;
using UnityEngine.EventSystems;
using XDPaint.Core;
using SQLiteExtension;

/// <summary>
/// Subclass of ClickEvent that overrides OnCSCall; every behaviour works through child names under
/// the clicked object's parent, so the scene hierarchy must match those names.
/// </summary>
public class ClickEventLevel47 : ClickEvent
{
    /// <summary>
    /// Content transform of the level's scroll view; items taken out of containers are reparented
    /// here so they scroll with the level and can be dragged freely.
    /// </summary>
    Transform cont;
    /// <summary>
    /// Id returned by Util.PlayMusic for the looping clock sound; null or empty means no clock loop
    /// is playing.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// Looks the content up by its absolute path, so the GameUI object must already exist when this
    /// component wakes; if the path is missing, Find returns null and reading .transform throws.
    /// </summary>
    private void Awake()
    {
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }
    /// <summary>
    /// Each key is a distinct literal, so at most one block runs per call even though the blocks
    /// are separate ifs. Saved values are keyed by obj.transform.parent.name under
    /// uiController.AppId, so two props with the same parent name share one stored value.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        // Light toggle: the current activeSelf of 1_1 decides both the new state and the sound.
        // Example: 1_1 hidden, so isActive is false; 1_1 is shown, the light-on sound plays and
        // true is stored.
        if (num == "1")
        {
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            Util.PlaySoundName(isActive ? "13 - light_off（关灯）" : "12 - light_on（开灯）", 1, 0);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);

        }
        // Same light toggle as key 1, applied to this prop's own 1_1.
        if (num == "4")
        {
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            Util.PlaySoundName(isActive ? "13 - light_off（关灯）" : "12 - light_on（开灯）", 1, 0);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);

        }
        // Flips 1_1 and 1 in opposite directions, so if they start in opposite states exactly one
        // of them stays visible. The same sound plays whichever way it goes.
        if (num == "20")
        {
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);
            Util.PlaySoundName(!isActive ? "crave" : "crave",1,0);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        // Cycles through the first three children of the parent. Random.Range with ints excludes
        // the upper bound, so rnd is 1 or 2 and one of the two zoom sounds plays.
        if (num == "21")
        {
            int rnd = UnityEngine.Random.Range(1, 3);
            if (rnd == 1)
            {
                Util.PlaySoundName("Zoom 1",1f, 0f);
            }
            if (rnd == 2)
            {
                Util.PlaySoundName("Zoom 2", 1f, 0f);
            }

            // Finds the first active child among indices 0 to 2, hides it and shows the next one,
            // wrapping 2 back to 0, then stores the index now shown. Example: child 1 active, so
            // child 2 is shown and 2 is stored; child 2 active, so child 0 is shown and 0 is
            // stored. If none of the three is active, nothing changes and nothing is saved. The
            // parent needs at least three children.
            Transform parent = obj.transform.parent;
            for (int i = 0; i < 3; i++)
            {
                if (parent.GetChild(i).gameObject.activeSelf)
                {
                    if (i + 1 < 3)
                    {
                        parent.GetChild(i).gameObject.SetActive(false);
                        parent.GetChild(i + 1).gameObject.SetActive(true);
                        SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, i + 1);
                        break;
                    }
                    else
                    {
                        parent.GetChild(i).gameObject.SetActive(false);
                        parent.GetChild(0).gameObject.SetActive(true);
                        SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, 0);
                        break;
                    }
                }
            }
        }
        // Same light toggle as key 1.
        if (num == "22")
        {
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            Util.PlaySoundName(isActive ? "13 - light_off（关灯）" : "12 - light_on（开灯）", 1, 0);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);

        }
        // Same light toggle as key 1.
        if (num == "24")
        {
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            Util.PlaySoundName(isActive ? "13 - light_off（关灯）" : "12 - light_on（开灯）", 1, 0);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);

        }
        // Shows or hides 1_1 and 1_2 together. The Text on 1_2 gets a new random number from 0 to
        // 99 on every click, including when it is being hidden. Only the bool is stored, not the
        // number.
        if (num == "31")
        {
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1_2").gameObject.SetActive(!isActive);
            int rndNum = UnityEngine.Random.Range(0, 100);
            obj.transform.parent.Find("1_2").gameObject.GetComponent<Text>().text = rndNum.ToString();
            // The old state picks the sound: Cashier when the pair becomes visible, Slide when it
            // is hidden.
            if (isActive)
            {
                Util.PlaySoundName("Slide", 1f, 0f);
            }
            else
            {
                Util.PlaySoundName("Cashier", 1f, 0f);
            }
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);

        }
        // Disables the button and tweens the local rotation to zero over one second purely as a
        // timer; the tween lasts one second even when the rotation is already zero, so the button
        // works as a one second cooldown.
        if (num == "36")
        {
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });
            // Releases one item per click from room. The return ends OnCSCall on the first pass
            // whenever room has children, so only child 0 is handled. Because SetParent moves that
            // child out of room, the next click reaches the item that was behind it. An empty room
            // skips the loop, leaving only the cooldown.
            for (int i = 0; i < obj.transform.parent.Find("room").childCount; i++)
            {
                if (obj.transform.parent.Find("room").childCount != 0)
                {
                    Util.PlaySoundName("crave", 1, 0);
                    // Turns the stored item back into a live draggable: its first child shown,
                    // raycasts and collider on, constraints cleared and physics simulated, scale
                    // reset, parent set to cont and layer set to DragLayer.
                    DragTool drag = obj.transform.parent.Find("room").GetChild(i).GetComponent<DragTool>();
                    drag.transform.GetChild(0).gameObject.SetActive(true);
                    drag.image.raycastTarget = true;
                    drag.col.enabled = true;
                    drag.rb.constraints = RigidbodyConstraints2D.None;
                    drag.rb.simulated = true;
                    drag.transform.localScale = Vector3.one;
                    drag.transform.SetParent(cont);
                    drag.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    drag.gameObject.SetActive(true);
                    return;
                }
            }
        }
        // Open/close toggle. Opening shows open, CashRoom and mu and hides close; closing does the
        // reverse.
        if (num == "53")
        {
            bool isActive = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("close").gameObject.SetActive(isActive);
            obj.transform.parent.Find("CashRoom").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("mu").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("Slide", 1f, 0f);
            }
            else
            {
                Util.PlaySoundName("Small Box Open", 1f, 0f);
            }
            // On each opening, a fresh copy of the template 54 inside CashRoom is created under
            // the DragToolLevel47 preParent. The template itself stays in CashRoom, so every
            // opening produces another draggable copy.
            if (!isActive)
            {
                GameObject objChild = obj.transform.parent.Find("CashRoom").Find("54").gameObject;
                GameObject New = Instantiate(objChild, objChild.GetComponent<DragToolLevel47>().preParent);
                // The coroutine below waits 0.01 seconds, so the clone is set up at least one
                // frame after it was instantiated, after its own Start has run.
                StartCoroutine(ITT());

                IEnumerator ITT()
                {
                    yield return new WaitForSeconds(0.01f);
                    DragTool drag = New.GetComponent<DragTool>();
                    drag.transform.GetChild(0).gameObject.SetActive(true);
                    drag.image.raycastTarget = true;
                    drag.col.enabled = true;
                    drag.rb.constraints = RigidbodyConstraints2D.None;
                    drag.rb.simulated = true;
                    drag.transform.localScale = Vector3.one;
                    // Local position is zeroed before SetParent. SetParent keeps the world
                    // position by default, so the clone lands at preParent's origin, now expressed
                    // under cont.
                    drag.transform.localPosition = Vector3.zero;
                    drag.transform.SetParent(cont);
                    drag.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                }
            }
            // Stores the new open state; the spawned clones are not part of this value.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        // Clock: the first click shows open and starts two endless linear yoyo rotations, 1_1 over
        // 5 seconds per leg and 1_2 over 25 seconds per leg, each toward its current z angle minus
        // 180. Example: 1_1 at z 0 swings to -180 and back, a full cycle of 10 seconds.
        if (num == "55")
        {
            if (!obj.transform.parent.Find("open").gameObject.activeSelf)
            {
                obj.transform.parent.Find("open").gameObject.SetActive(true);
                obj.transform.parent.Find("1_1").DOLocalRotate(new Vector3(0, 0, obj.transform.parent.Find("1_1").eulerAngles.z - 180), 5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                obj.transform.parent.Find("1_2").DOLocalRotate(new Vector3(0, 0, obj.transform.parent.Find("1_2").eulerAngles.z - 180), 25f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                // The tick loop starts only when no id is held, so repeated openings do not stack
                // loops. The id arrives through the PlayMusic callback.
                if (string.IsNullOrEmpty(currentSound))
                {
                    Util.PlayMusic("clock ticking", str =>
                    {
                        currentSound = str;
                    });

                }
            }
            else if (obj.transform.parent.Find("open").gameObject.activeSelf)
            {
                obj.transform.parent.Find("open").gameObject.SetActive(false);
                obj.transform.parent.Find("1_1").DOKill();
                obj.transform.parent.Find("1_2").DOKill();
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
            }
        }
        // Same light toggle as key 1.
        if (num == "56")
        {
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);

            Util.PlaySoundName(isActive ? "13 - light_off（关灯）" : "12 - light_on（开灯）", 1, 0);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);

        }
        // Shows 1_1 and disables the button while the shake sound loops. The two-second rotation
        // to zero serves as the timer; on completion the loop is stopped by the id captured in
        // treeSound, and the button and 1_1 are restored. Nothing is saved.
        if (num == "82")
        {
            obj.transform.parent.Find("1_1").gameObject.SetActive(true);
            obj.GetComponent<Button>().enabled = false;
            string treeSound = null;
            Util.PlayMusic("Shake tree", str =>
            {
                treeSound = str;
            });
            obj.transform.DOLocalRotate(Vector3.zero, 2).OnComplete(() =>
            {
                // The stop call is made only if PlayMusic has delivered an id by the time the
                // tween completes.
                if (!string.IsNullOrEmpty(treeSound))
                {
                    AudioManager.Instance.StopMusicByGUID(treeSound);
                    treeSound = null;
                }
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
            });

        }
        // Door toggle between open and close; the same door sound plays in both directions.
        if (num == "83")
        {
            bool isActive = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("close").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("Door Open",1f, 0f);
            }
            else
            {
                Util.PlaySoundName("Door Open", 1f, 0f);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);

        }
        // Fridge toggle. The first six children of GameObject follow the door, so GameObject needs
        // at least six children.
        if (num == "84")
        {
            bool isActive = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("close").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("refrigerator door", 1f, 0f);
            }
            else
            {
                Util.PlaySoundName("refrigerator door", 1f, 0f);
            }
            // Closing (isActive true) hides the six children and moves the button to sibling index
            // 3; opening shows them and moves it to index 0. In UI, lower sibling indices are
            // drawn first, so when the door is open the button sits behind the contents.
            if (isActive)
            {
                obj.transform.parent.Find("GameObject").GetChild(0).gameObject.SetActive(false);
                obj.transform.parent.Find("GameObject").GetChild(1).gameObject.SetActive(false);
                obj.transform.parent.Find("GameObject").GetChild(2).gameObject.SetActive(false);
                obj.transform.parent.Find("GameObject").GetChild(3).gameObject.SetActive(false);
                obj.transform.parent.Find("GameObject").GetChild(4).gameObject.SetActive(false);
                obj.transform.parent.Find("GameObject").GetChild(5).gameObject.SetActive(false);
                obj.transform.SetSiblingIndex(3);
            }
            else
            {
                obj.transform.parent.Find("GameObject").GetChild(0).gameObject.SetActive(true);
                obj.transform.parent.Find("GameObject").GetChild(1).gameObject.SetActive(true);
                obj.transform.parent.Find("GameObject").GetChild(2).gameObject.SetActive(true);
                obj.transform.parent.Find("GameObject").GetChild(3).gameObject.SetActive(true);
                obj.transform.parent.Find("GameObject").GetChild(4).gameObject.SetActive(true);
                obj.transform.parent.Find("GameObject").GetChild(5).gameObject.SetActive(true);
                obj.transform.SetSiblingIndex(0);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        // Same light toggle as key 1.
        if (num == "99")
        {
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);

            Util.PlaySoundName(isActive ? "13 - light_off（关灯）" : "12 - light_on（开灯）", 1, 0);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);

        }
        // Like key 20: 1_1 and 1 swap visibility. Here the old state picks between the two slide
        // sounds.
        if (num == "100")
        {
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);

            Util.PlaySoundName(isActive ? "4 - slide backward（向左滑动低栏）" : "3 - slide forward（向右滑动低栏）", 1, 0);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);

        }
        // Pouring: starts a looping pour sound, disables the button, swaps 1_1 for 1_2, shows
        // zhuzhu, and shows and fades in blue under the grandparent's 104. The three-second
        // rotation to zero is the timer; at its end the loop is stopped, Rusty Twist Open plays
        // and the swapped objects are restored. The blue overlay stays visible, and nothing is
        // saved.
        if (num == "103")
        {
            string waterSound = null;
            Util.PlayMusic("Pouring water", str =>
            {
                waterSound = str;
            });
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.Find("1_2").gameObject.SetActive(true);
            obj.transform.parent.Find("1_1").gameObject.SetActive(false);
            obj.transform.parent.Find("zhuzhu").gameObject.SetActive(true);
            obj.transform.parent.parent.Find("104").Find("blue").gameObject.SetActive(true);
            // DOFade tweens the Image alpha from its current value to 1 over 3 seconds, so a
            // second pour on an already opaque overlay changes nothing visibly.
            obj.transform.parent.parent.Find("104").Find("blue").GetComponent<Image>().DOFade(1, 3);
            obj.transform.DOLocalRotate(Vector3.zero, 3).OnComplete(() =>
            {
                if (!string.IsNullOrEmpty(waterSound))
                {
                    AudioManager.Instance.StopMusicByGUID(waterSound);
                    waterSound = null;
                }
                Util.PlaySoundName("Rusty Twist Open", 1f, 0f);
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("1_2").gameObject.SetActive(false);
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                obj.transform.parent.Find("zhuzhu").gameObject.SetActive(false);
            });
        }
        // Toggles open/close and swaps the button sets: closing (isActive true) shows btn_2 and
        // hides btn and btn_1, and opening does the opposite.
        if (num == "105")
        {
            bool isActive = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("close").gameObject.SetActive(isActive);
            if (isActive)
            {
                obj.transform.parent.Find("btn_2").gameObject.SetActive(true);
                obj.transform.parent.Find("btn").gameObject.SetActive(false);
                obj.transform.parent.Find("btn_1").gameObject.SetActive(false);
            }
            else
            {
                obj.transform.parent.Find("btn_2").gameObject.SetActive(false);
                obj.transform.parent.Find("btn").gameObject.SetActive(true);
                obj.transform.parent.Find("btn_1").gameObject.SetActive(true);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        // Oven-like door with a bake step. On closing, the WaveRoom BoxCollider2D is disabled, and
        // if WaveRoom holds an item, a timed bake runs instead of a plain close.
        if (num == "106")
        {
            bool isActive = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("close").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("Open and close door", 1f, 0f);
            }
            else
            {
                Util.PlaySoundName("Open and close door", 1f, 0f);
            }
            if (isActive)
            {
                obj.transform.parent.Find("WaveRoom").GetComponent<BoxCollider2D>().enabled = false;
                // The early return after starting the bake skips the SetValue at the end of this
                // block, so the closed state is never saved on this path; the bake reopens the
                // door itself when it finishes.
                if (obj.transform.parent.Find("WaveRoom").childCount != 0)
                {
                    obj.transform.parent.Find("WaveRoom").GetChild(0).GetComponent<Image>().raycastTarget = false;
                    // The bake lasts 2 seconds: four waits of 0.5 seconds, blinking red on and off
                    // twice, with the button disabled. Afterwards the loop sound is stopped, the
                    // door forced open, and the item's raycast and the WaveRoom collider
                    // re-enabled.
                    IEnumerator IET1()
                    {
                        string bakeSound = null;
                        Util.PlayMusic("bake machine", str =>
                        {
                            bakeSound = str;
                        }); //bake machine 烘焙机1_1-6
                        obj.transform.GetComponent<Button>().enabled = false;
                        obj.transform.parent.Find("red").gameObject.SetActive(true);
                        yield return new WaitForSeconds(0.5f);
                        obj.transform.parent.Find("red").gameObject.SetActive(false);
                        yield return new WaitForSeconds(0.5f);
                        obj.transform.parent.Find("red").gameObject.SetActive(true);
                        yield return new WaitForSeconds(0.5f);
                        obj.transform.parent.Find("red").gameObject.SetActive(false);
                        yield return new WaitForSeconds(0.5f);

                        if (!string.IsNullOrEmpty(bakeSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(bakeSound);
                            bakeSound = null;
                        }
                        obj.transform.GetComponent<Button>().enabled = true;
                        obj.transform.parent.Find("open").gameObject.SetActive(true);
                        obj.transform.parent.Find("close").gameObject.SetActive(false);
                        obj.transform.parent.Find("WaveRoom").GetChild(0).GetComponent<Image>().raycastTarget = true;
                        obj.transform.parent.Find("WaveRoom").GetComponent<BoxCollider2D>().enabled = true;
                        // Find returns null for a missing child, and the Transform's implicit bool
                        // conversion makes this test true only when Jiao exists.
                        if (obj.transform.parent.Find("WaveRoom").GetChild(0).Find("Jiao"))
                        {
                            obj.transform.parent.Find("WaveRoom").GetChild(0).Find("Jiao").gameObject.SetActive(true);
                        }
                        // Each bake advances the item one stage. From State1, a random child of
                        // Change with index 0 to 13 is shown (Range excludes 14, so Change needs
                        // at least 14 children), State2 replaces State1 and the item's first child
                        // is hidden. From State2, every active Change child shows its own first
                        // child and State3 replaces State2. State3 stays as it is. Example: State1
                        // and a roll of 5 shows Change child 5 and switches to State2.
                        if (obj.transform.parent.Find("WaveRoom").GetChild(0).Find("Change"))
                        {
                            if (obj.transform.parent.Find("WaveRoom").GetChild(0).Find("State1").gameObject.activeSelf)
                            {
                                int rndChange1 = UnityEngine.Random.Range(0, 14);
                                obj.transform.parent.Find("WaveRoom").GetChild(0).Find("Change").GetChild(rndChange1).gameObject.SetActive(true);
                                obj.transform.parent.Find("WaveRoom").GetChild(0).Find("State1").gameObject.SetActive(false);
                                obj.transform.parent.Find("WaveRoom").GetChild(0).Find("State2").gameObject.SetActive(true);
                                obj.transform.parent.Find("WaveRoom").GetChild(0).GetChild(0).gameObject.SetActive(false);
                            }
                            else if (obj.transform.parent.Find("WaveRoom").GetChild(0).Find("State2").gameObject.activeSelf)
                            {
                                for (int i = 0; i < obj.transform.parent.Find("WaveRoom").GetChild(0).Find("Change").childCount; i++)
                                {
                                    if (obj.transform.parent.Find("WaveRoom").GetChild(0).Find("Change").GetChild(i).gameObject.activeSelf)
                                    {
                                        obj.transform.parent.Find("WaveRoom").GetChild(0).Find("Change").GetChild(i).GetChild(0).gameObject.SetActive(true);
                                    }
                                }
                                obj.transform.parent.Find("WaveRoom").GetChild(0).Find("State2").gameObject.SetActive(false);
                                obj.transform.parent.Find("WaveRoom").GetChild(0).Find("State3").gameObject.SetActive(true);
                            }
                            else if (obj.transform.parent.Find("WaveRoom").GetChild(0).Find("State3").gameObject.activeSelf)
                            {

                            }

                        }

                    }
                    StartCoroutine(IET1());
                    return;
                }
            }
            else
            {
                // Opening only re-enables the WaveRoom collider.
                obj.transform.parent.Find("WaveRoom").GetComponent<BoxCollider2D>().enabled = true;
            }
            // Reached on opening, or on closing an empty WaveRoom.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        // Two door variants share this logic. This block saves nothing, so its open state is never
        // persisted.
        if (num == "120_1" || num == "120_2")
        {
            bool isActive = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("close").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("Open and close door", 1f, 0f);
            }
            else
            {
                Util.PlaySoundName("Open and close door", 1f, 0f);
            }
            // Closing moves the button to sibling index 3, hides bgcollider_5 and bgcollider_6,
            // and disables the MianRoom and FenRoom colliders of whichever of 121 and 121_1 exist.
            if (isActive)
            {
                obj.transform.SetSiblingIndex(3);
                obj.transform.parent.Find("GameObject").Find("bgcollider_5").gameObject.SetActive(false);
                obj.transform.parent.Find("GameObject").Find("bgcollider_6").gameObject.SetActive(false);

                if (obj.transform.parent.Find("GameObject").Find("121"))
                {
                    obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetComponent<BoxCollider2D>().enabled = false;
                    obj.transform.parent.Find("GameObject").Find("121").Find("FenRoom").GetComponent<BoxCollider2D>().enabled = false;
                }
                if (obj.transform.parent.Find("GameObject").Find("121_1"))
                {
                    obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetComponent<BoxCollider2D>().enabled = false;
                    obj.transform.parent.Find("GameObject").Find("121_1").Find("FenRoom").GetComponent<BoxCollider2D>().enabled = false;
                }

                // A bake starts for 121 if its MianRoom holds an item, and separately for 121_1
                // below. If both qualify, two coroutines run at once, each with its own sound, and
                // both blink the same red and toggle the same button.
                if (obj.transform.parent.Find("GameObject").Find("121") && obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").childCount != 0)
                {
                    IEnumerator IET1()
                    {
                        string bakeSound = null;
                        Util.PlayMusic("bake machine", str =>
                        {
                            bakeSound = str;
                        }); //bake machine 烘焙机1_1-6
                        obj.transform.GetComponent<Button>().enabled = false;
                        obj.transform.parent.Find("red").gameObject.SetActive(true);
                        yield return new WaitForSeconds(0.5f);
                        obj.transform.parent.Find("red").gameObject.SetActive(false);
                        yield return new WaitForSeconds(0.5f);
                        obj.transform.parent.Find("red").gameObject.SetActive(true);
                        yield return new WaitForSeconds(0.5f);
                        obj.transform.parent.Find("red").gameObject.SetActive(false);
                        yield return new WaitForSeconds(0.5f);
                        // Unlike key 106, the button is re-enabled before the sound is stopped;
                        // both happen at the same moment after the 2 seconds.
                        obj.transform.GetComponent<Button>().enabled = true;
                        if (!string.IsNullOrEmpty(bakeSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(bakeSound);
                            bakeSound = null;
                        }
                        // Reopening restores the button to sibling index 0 and shows the
                        // background colliders. Only MianRoom's collider is re-enabled here;
                        // FenRoom's is turned back on only by the opening branch of a later click.
                        obj.transform.SetSiblingIndex(0);
                        obj.transform.parent.Find("open").gameObject.SetActive(true);
                        obj.transform.parent.Find("close").gameObject.SetActive(false);
                        obj.transform.parent.Find("GameObject").Find("bgcollider_5").gameObject.SetActive(true);
                        obj.transform.parent.Find("GameObject").Find("bgcollider_6").gameObject.SetActive(true);
                        if (obj.transform.parent.Find("GameObject").Find("121"))
                        {
                            obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetComponent<BoxCollider2D>().enabled = true;
                        }
                        // Same staged change as key 106, applied to the first item in 121's
                        // MianRoom; the childCount check comes first, so GetChild(0) is reached
                        // only when an item is present.
                        if (obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").childCount != 0 && obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetChild(0).Find("Jiao"))
                        {
                            obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetChild(0).Find("Jiao").gameObject.SetActive(true);
                        }
                        if (obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").childCount != 0 && obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetChild(0).Find("Change"))
                        {
                            if (obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetChild(0).Find("State1").gameObject.activeSelf)
                            {
                                int rndChange1 = UnityEngine.Random.Range(0, 14);
                                obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetChild(0).Find("Change").GetChild(rndChange1).gameObject.SetActive(true);
                                obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetChild(0).Find("State1").gameObject.SetActive(false);
                                obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetChild(0).Find("State2").gameObject.SetActive(true);
                                obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetChild(0).GetChild(0).gameObject.SetActive(false);
                            }
                            else if (obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetChild(0).Find("State2").gameObject.activeSelf)
                            {
                                for (int i = 0; i < obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetChild(0).Find("Change").childCount; i++)
                                {
                                    if (obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetChild(0).Find("Change").GetChild(i).gameObject.activeSelf)
                                    {
                                        obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetChild(0).Find("Change").GetChild(i).GetChild(0).gameObject.SetActive(true);
                                    }
                                }
                                obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetChild(0).Find("State2").gameObject.SetActive(false);
                                obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetChild(0).Find("State3").gameObject.SetActive(true);
                            }
                            else if (obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetChild(0).Find("State3").gameObject.activeSelf)
                            {

                            }

                        }

                    }
                    StartCoroutine(IET1());
                }




                // Same bake sequence as for 121, targeting 121_1's MianRoom.
                if (obj.transform.parent.Find("GameObject").Find("121_1") && obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").childCount != 0)
                {
                    IEnumerator IET1()
                    {
                        string bakeSound = null;
                        Util.PlayMusic("bake machine", str =>
                        {
                            bakeSound = str;
                        }); //bake machine 烘焙机1_1-6
                        obj.transform.GetComponent<Button>().enabled = false;
                        obj.transform.parent.Find("red").gameObject.SetActive(true);
                        yield return new WaitForSeconds(0.5f);
                        obj.transform.parent.Find("red").gameObject.SetActive(false);
                        yield return new WaitForSeconds(0.5f);
                        obj.transform.parent.Find("red").gameObject.SetActive(true);
                        yield return new WaitForSeconds(0.5f);
                        obj.transform.parent.Find("red").gameObject.SetActive(false);
                        yield return new WaitForSeconds(0.5f);
                        obj.transform.GetComponent<Button>().enabled = true;
                        if (!string.IsNullOrEmpty(bakeSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(bakeSound);
                            bakeSound = null;
                        }
                        obj.transform.SetSiblingIndex(0);
                        obj.transform.parent.Find("open").gameObject.SetActive(true);
                        obj.transform.parent.Find("close").gameObject.SetActive(false);
                        obj.transform.parent.Find("GameObject").Find("bgcollider_5").gameObject.SetActive(true);
                        obj.transform.parent.Find("GameObject").Find("bgcollider_6").gameObject.SetActive(true);
                        if (obj.transform.parent.Find("GameObject").Find("121_1"))
                        {
                            obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetComponent<BoxCollider2D>().enabled = true;
                        }
                        // Same Jiao and stage progression as above, for the item in 121_1's
                        // MianRoom.
                        if (obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").childCount != 0 && obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetChild(0).Find("Jiao"))
                        {
                            obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetChild(0).Find("Jiao").gameObject.SetActive(true);
                        }
                        if (obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").childCount != 0 && obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetChild(0).Find("Change"))
                        {
                            if (obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetChild(0).Find("State1").gameObject.activeSelf)
                            {
                                int rndChange1 = UnityEngine.Random.Range(0, 14);
                                obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetChild(0).Find("Change").GetChild(rndChange1).gameObject.SetActive(true);
                                obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetChild(0).Find("State1").gameObject.SetActive(false);
                                obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetChild(0).Find("State2").gameObject.SetActive(true);
                                obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetChild(0).GetChild(0).gameObject.SetActive(false);
                            }
                            else if (obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetChild(0).Find("State2").gameObject.activeSelf)
                            {
                                for (int i = 0; i < obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetChild(0).Find("Change").childCount; i++)
                                {
                                    if (obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetChild(0).Find("Change").GetChild(i).gameObject.activeSelf)
                                    {
                                        obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetChild(0).Find("Change").GetChild(i).GetChild(0).gameObject.SetActive(true);
                                    }
                                }
                                obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetChild(0).Find("State2").gameObject.SetActive(false);
                                obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetChild(0).Find("State3").gameObject.SetActive(true);
                            }
                            else if (obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetChild(0).Find("State3").gameObject.activeSelf)
                            {

                            }

                        }

                    }


                    StartCoroutine(IET1());
                }
            }
            else
            {
                // Opening restores sibling index 0, shows the background colliders and re-enables
                // both room colliders in each variant that exists.
                obj.transform.SetSiblingIndex(0);
                obj.transform.parent.Find("GameObject").Find("bgcollider_5").gameObject.SetActive(true);
                obj.transform.parent.Find("GameObject").Find("bgcollider_6").gameObject.SetActive(true);
                if (obj.transform.parent.Find("GameObject").Find("121"))
                {
                    obj.transform.parent.Find("GameObject").Find("121").Find("MianRoom").GetComponent<BoxCollider2D>().enabled = true;
                    obj.transform.parent.Find("GameObject").Find("121").Find("FenRoom").GetComponent<BoxCollider2D>().enabled = true;
                }
                if (obj.transform.parent.Find("GameObject").Find("121_1"))
                {
                    obj.transform.parent.Find("GameObject").Find("121_1").Find("MianRoom").GetComponent<BoxCollider2D>().enabled = true;
                    obj.transform.parent.Find("GameObject").Find("121_1").Find("FenRoom").GetComponent<BoxCollider2D>().enabled = true;
                }
            }
        }
        // Mixer: crave plays on every click, and 1 and 1_1 swap visibility. Mixing starts only
        // when 1 becomes active and the first bottle in BottleRoom has any of the first four
        // children of its room active.
        if (num == "129")
        {
            Util.PlaySoundName("crave", 1, 0);
            bool isActive = obj.transform.parent.Find("1").gameObject.activeSelf;
            obj.transform.parent.Find("1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1_1").gameObject.SetActive(isActive);
            if (!isActive)
            {
                if (obj.transform.parent.Find("BottleRoom").childCount != 0
                    && (obj.transform.parent.Find("BottleRoom").GetChild(0).Find("room").GetChild(0).gameObject.activeSelf
                    || obj.transform.parent.Find("BottleRoom").GetChild(0).Find("room").GetChild(1).gameObject.activeSelf
                    || obj.transform.parent.Find("BottleRoom").GetChild(0).Find("room").GetChild(2).gameObject.activeSelf
                    || obj.transform.parent.Find("BottleRoom").GetChild(0).Find("room").GetChild(3).gameObject.activeSelf))
                {
                    obj.GetComponent<Button>().enabled = false;
                    obj.transform.parent.Find("smoke").gameObject.SetActive(true);
                    string mixerSound = null;
                    Util.PlayMusic("Food mixer 1", str =>
                    {
                        mixerSound = str;
                    });
                    // A two-second shake of the parent (strength 5, vibrato 10) with smoke and a
                    // looping mixer sound. On completion the loop stops, the button and smoke
                    // reset, and a result may be spawned.
                    obj.transform.parent.DOShakePosition(2, 5f, 10).OnComplete(() =>
                    {
                        if (!string.IsNullOrEmpty(mixerSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(mixerSound);
                            mixerSound = null;
                        }
                        obj.GetComponent<Button>().enabled = true;
                        obj.transform.parent.Find("smoke").gameObject.SetActive(false);
                        // Only room children 0 and 1 produce a result, cloned from 114 and 114_1
                        // respectively; if only child 2 or 3 was active, the shake runs but
                        // nothing is spawned.
                        if (obj.transform.parent.Find("BottleRoom").GetChild(0).Find("room").GetChild(0).gameObject.activeSelf)
                        {
                            GameObject childObj = obj.transform.parent.Find("BottleRoom").GetChild(0).Find("room").Find("114").gameObject;
                            // Instantiate with a parent appends the clone as the last child, so
                            // GetChild(0) inside the coroutine still refers to the original slot
                            // object that gets hidden.
                            GameObject New = Instantiate(childObj, obj.transform.parent.Find("BottleRoom").GetChild(0).Find("room"));
                            StartCoroutine(ITT1());
                            IEnumerator ITT1()
                            {
                                // After one frame the clone is shown, centred in room and made a
                                // fixed UI element: raycasts on, UI layer, physics not simulated
                                // and fully frozen.
                                yield return new WaitForSeconds(0.01f);
                                New.transform.gameObject.SetActive(true);

                                New.transform.localPosition = new Vector3(0, 0, 0);
                                New.transform.GetComponent<Image>().raycastTarget = true;
                                New.transform.gameObject.layer = LayerMask.NameToLayer("UI");
                                New.transform.GetComponent<Rigidbody2D>().simulated = false;
                                New.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                                obj.transform.parent.Find("BottleRoom").GetChild(0).Find("room").GetChild(0).gameObject.SetActive(false);
                            }
                        }
                        else if (obj.transform.parent.Find("BottleRoom").GetChild(0).Find("room").GetChild(1).gameObject.activeSelf)
                        {
                            // Same spawning as the 114 branch, using 114_1 and hiding room child
                            // 1.
                            GameObject childObj = obj.transform.parent.Find("BottleRoom").GetChild(0).Find("room").Find("114_1").gameObject;
                            GameObject New = Instantiate(childObj, obj.transform.parent.Find("BottleRoom").GetChild(0).Find("room"));
                            StartCoroutine(ITT1());
                            IEnumerator ITT1()
                            {
                                yield return new WaitForSeconds(0.01f);
                                New.transform.gameObject.SetActive(true);

                                New.transform.localPosition = new Vector3(0, 0, 0);
                                New.transform.GetComponent<Image>().raycastTarget = true;
                                New.transform.gameObject.layer = LayerMask.NameToLayer("UI");
                                New.transform.GetComponent<Rigidbody2D>().simulated = false;
                                New.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                                obj.transform.parent.Find("BottleRoom").GetChild(0).Find("room").GetChild(1).gameObject.SetActive(false);
                            }
                        }
                    });

                }
            }
            // Saves the new visibility of 1, whether or not mixing ran.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);

        }
    }
    /// <summary>
    /// Copies the on-screen pixels covered by UIRect into a new RGB24 texture without mipmaps and
    /// assigns it to rawImage. Waiting for the end of the frame lets ReadPixels read the finished
    /// frame.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        yield return new WaitForEndOfFrame();
        // Width and height are the rect's local size truncated to ints, so the captured area
        // matches the element only when one local unit equals one screen pixel.
        int width = (int)UIRect.rect.width;
        int height = (int)UIRect.rect.height;

        Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);

        // The pivot offset turns the pivot's screen position into the lower-left corner. Example:
        // 200x100 rect, pivot (0.5, 0.5), screen position (400, 300) gives x = 300, y = 250, so
        // pixels from (300, 250) to (500, 350) are read.
        float x = pos.x - width * UIRect.pivot.x;
        float y = pos.y - height * UIRect.pivot.y;
        texture.ReadPixels(new Rect(x, y, width, height), 0, 0);
        // Apply uploads the pixels read into CPU memory to the GPU; without it the RawImage would
        // not show the captured content.
        texture.Apply();

        rawImage.texture = texture;

    }
}
