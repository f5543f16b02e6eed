/*
 * Turns button clicks in one scene into scene changes by matching a click code in OnCSCall and
 * editing objects found by name near the clicked button. Many cases flip a child's active state,
 * play or stop a sound, and store the new state with SQLite under the parent object's name. Timed
 * cases disable the clicked Button and turn it back on in a DOTween OnComplete callback, so the
 * tween's length sets how long repeat clicks are blocked. Some cases move a dragged item out of a
 * "room" container into the scroll content found in Awake. CaptureByUI is a separate coroutine
 * that copies a screen region into a RawImage.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
using XDPaint;
using System.Collections;
using SQLiteExtension;

/// <summary>
/// Works as a ClickEvent subclass: the click code and the clicked object come in through the
/// OnCSCall override, and uiController.AppId is used as the storage key prefix.
/// </summary>
public class ClickEventLevel34 : ClickEvent
{
    /// <summary>
    /// Holds the scroll-view Content transform. Cases 46, 72 and 91 move released items under it,
    /// so Awake must run before those clicks.
    /// </summary>
    Transform cont;
    /// <summary>
    /// Looks the object up by its full hierarchy path. If any name on that path changes, Find
    /// returns null and the later reparenting fails.
    /// </summary>
    void Awake()
    {
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }

    /// <summary>
    /// Each of these five fields holds the ID returned by Util.PlayMusic for one case: 3, 36, 55,
    /// 60 and 82 in that order. With separate fields, stopping one case's sound leaves sounds
    /// started by the other cases playing.
    /// </summary>
    public string currentSound;
    public string currentSound1;
    public string currentSound2;
    public string currentSound3;
    public string currentSound4;
    /// <summary>
    /// Selects a case by exact string match on num, except for the "10_" prefix family. Most
    /// lookups are relative to obj's parent, so the button must sit beside the named siblings. An
    /// unmatched code does nothing.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        // Toggles "zhuzhu" under the sibling "open". isActive is read before the flip, so
        // !isActive is the new state, and that is what gets stored at the end.
        if (num == "3")
        {
            bool isActive = obj.transform.parent.Find("open").Find("zhuzhu").gameObject.activeSelf;
            obj.transform.parent.Find("open").Find("zhuzhu").gameObject.SetActive(!isActive);
            if (obj.transform.parent.Find("open").Find("zhuzhu").gameObject.activeSelf)
            {

                // The callback hands back the playing sound's ID. The ID is kept so the off branch
                // can pass it to StopMusicByGUID.
                Util.PlayMusic("water faucet", (str) =>
                {
                    currentSound = str;
                });
                // Blocks clicks for the one-second tween. The re-enable happens only in its
                // OnComplete.
                obj.GetComponent<Button>().enabled = false;
                obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
                {
                    obj.GetComponent<Button>().enabled = true;
                });
                // "blue" is shown first and then faded to alpha 1 over one second. Its fade-out
                // happens later in the off branch.
                obj.transform.parent.Find("open").Find("blue").gameObject.SetActive(true);
                obj.transform.parent.Find("open").Find("blue").GetComponent<Image>().DOFade(1, 1);
            }
            else
            {
                // Stops the sound only if an ID was recorded. The field is then cleared, so a
                // second stop is never sent with an old ID.
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }

                // Waits three seconds before fading "blue" out.
                obj.transform.DOLocalRotate(new Vector3(0, 0, 0), 3).OnComplete(() =>
                {
                    // Checks again because the user may have switched "zhuzhu" back on during the
                    // wait. In that case the fade-out is skipped and "blue" stays visible.
                    if (!obj.transform.parent.Find("open").Find("zhuzhu").gameObject.activeSelf)
                    {
                        obj.transform.parent.Find("open").Find("blue").GetComponent<Image>().DOFade(0, 1);
                        obj.GetComponent<Button>().enabled = false;
                        obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
                        {
                            obj.GetComponent<Button>().enabled = true;
                            obj.transform.parent.Find("open").Find("blue").gameObject.SetActive(false);
                        });
                    }
                });
            }

            // Stores the new on/off state under the parent's name, keyed by the app ID.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num.Length >= 3 && num.Substring(0, 3) == "10_")
        {
            // Handles codes like "10_7" or "10_12": the part after the prefix names a slot under
            // the grandparent's "SharkRoom".
            Util.PlaySoundName("1 - botton click (UI按键音）", 1, 0);

            // Length 4 gives a one-digit slot, so "10_7" becomes "7". Length 5 gives two digits,
            // so "10_12" becomes "12". Any other length keeps the single digit taken first.
            string Index = num.Substring(3, 1);
            if (num.Length == 4)
            {
                Index = num.Substring(3, 1);
            }
            else if (num.Length == 5)
            {
                Index = num.Substring(3, 2);
            }
            // Only a slot whose "open" child is hidden reacts, so clicking an opened slot again
            // does nothing.
            if (!obj.transform.parent.parent.Find("SharkRoom").Find(Index).Find("open").gameObject.activeSelf)
            {
                // Lowers the slot by 20 local units over 0.1 s, then shows its "open" child.
                obj.transform.parent.parent.Find("SharkRoom").Find(Index).DOLocalMoveY(obj.transform.parent.parent.Find("SharkRoom").Find(Index).localPosition.y - 20, 0.1f).OnComplete(() =>
                {
                    obj.transform.parent.parent.Find("SharkRoom").Find(Index).Find("open").gameObject.SetActive(true);
                    // Compares the slot name with the Shark component's number on the grandparent.
                    // For example, a number of 5 matches only the code "10_5". A non-matching slot
                    // stays lowered and open.
                    if (Index == obj.transform.parent.parent.GetComponent<Shark>().number.ToString())
                    {
                        Util.PlaySoundName("Clay falls", 1, 0);
                        obj.transform.parent.parent.Find("close").gameObject.SetActive(true);
                        obj.transform.parent.parent.Find("1").gameObject.SetActive(false);
                        // Walks slots "1" to "16", which must all exist under SharkRoom. Every
                        // opened slot, including the one just clicked, is raised by 20 and closed
                        // again, so the board resets after a match.
                        for (int i = 1; i <= 16; i++)
                        {
                            if (obj.transform.parent.parent.Find("SharkRoom").Find(i.ToString()).Find("open").gameObject.activeSelf)
                            {
                                obj.transform.parent.parent.Find("SharkRoom").Find(i.ToString()).DOLocalMoveY(obj.transform.parent.parent.Find("SharkRoom").Find(i.ToString()).localPosition.y + 20, 0.1f);
                                obj.transform.parent.parent.Find("SharkRoom").Find(i.ToString()).Find("open").gameObject.SetActive(false);
                            }
                        }
                        // Keeps "close" shown and "1" hidden for three seconds, then swaps them
                        // back. The button stays enabled during this time.
                        obj.transform.DOLocalRotate(new Vector3(0, 0, 0), 3).OnComplete(() =>
                        {
                            obj.transform.parent.parent.Find("close").gameObject.SetActive(false);
                            obj.transform.parent.parent.Find("1").gameObject.SetActive(true);
                        });
                    }
                });
            }
        }
        else if (num == "25")
        {
            // Steps through the first three children of "room" in a cycle: 0 to 1, 1 to 2, 2 back
            // to 0. If none of the three is active, nothing changes. Codes 35 and 42 below follow
            // the same cycle.
            Util.PlaySoundName("bottom_Save button", 1, 0);
            if (obj.transform.parent.Find("room").GetChild(0).gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").GetChild(0).gameObject.SetActive(false);
                obj.transform.parent.Find("room").GetChild(1).gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("room").GetChild(1).gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").GetChild(1).gameObject.SetActive(false);
                obj.transform.parent.Find("room").GetChild(2).gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("room").GetChild(2).gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").GetChild(2).gameObject.SetActive(false);
                obj.transform.parent.Find("room").GetChild(0).gameObject.SetActive(true);
            }
        }
        else if (num == "26")
        {
            // Plays a sound only and changes nothing in the scene.
            Util.PlaySoundName("keyboard", 1, 0);
        }
        else if (num == "34")
        {
            // Flips "1_1". The sound is chosen from the state before the flip: turning off plays
            // the light-off clip, and turning on plays "light switch".
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            Util.PlaySoundName(isActive ? "13 - light_off（关灯）" : "light switch", 1, 0);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "35")
        {
            Util.PlaySoundName("bottom_Save button", 1, 0);
            if (obj.transform.parent.Find("room").GetChild(0).gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").GetChild(0).gameObject.SetActive(false);
                obj.transform.parent.Find("room").GetChild(1).gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("room").GetChild(1).gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").GetChild(1).gameObject.SetActive(false);
                obj.transform.parent.Find("room").GetChild(2).gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("room").GetChild(2).gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").GetChild(2).gameObject.SetActive(false);
                obj.transform.parent.Find("room").GetChild(0).gameObject.SetActive(true);
            }
        }
        else if (num == "36")
        {
            // Keeps the sound's ID so the shake's completion can stop it.
            Util.PlayMusic("ring", (str) =>
                {
                    currentSound1 = str;
                });
            // Button stays disabled for the two-second shake.
            obj.GetComponent<Button>().enabled = false;
            // Shakes the parent for 2 s with strength 10, vibrato 10 and randomness 90, without
            // snapping, fading out toward the end. Completion turns the button back on and stops
            // the ring.
            obj.transform.parent.DOShakePosition(2, 10, 10, 90, false, true).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
                if (!string.IsNullOrEmpty(currentSound1))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound1);
                    currentSound1 = null;
                }
            });
        }
        else if (num == "42")
        {
            Util.PlaySoundName("bottom_Save button", 1, 0);
            if (obj.transform.parent.Find("room").GetChild(0).gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").GetChild(0).gameObject.SetActive(false);
                obj.transform.parent.Find("room").GetChild(1).gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("room").GetChild(1).gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").GetChild(1).gameObject.SetActive(false);
                obj.transform.parent.Find("room").GetChild(2).gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("room").GetChild(2).gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").GetChild(2).gameObject.SetActive(false);
                obj.transform.parent.Find("room").GetChild(0).gameObject.SetActive(true);
            }
        }
        else if (num == "46")
        {
            // The tween only times the effect. After one second the button returns and "lizi" is
            // hidden again.
            Util.PlaySoundName("Magic effect", 1, 0);
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("lizi").gameObject.SetActive(false);
            });
            // Because of the break, this handles at most the first child of "room". An empty room
            // skips the loop, so "lizi" is never shown. Each click takes the next remaining child,
            // because moving one child out removes it from room.
            for (int i = 0; i < obj.transform.parent.Find("room").childCount; i++)
            {
                if (obj.transform.parent.Find("room").childCount != 0)
                {
                    obj.transform.parent.Find("lizi").gameObject.SetActive(true);
                    GameObject child = obj.transform.parent.Find("room").GetChild(i).gameObject;
                    DragTool dragTool = child.GetComponent<DragTool>();
                    dragTool.transform.GetChild(0).gameObject.SetActive(true);
                    dragTool.image.raycastTarget = true;
                    dragTool.col.enabled = true;
                    dragTool.rb.constraints = RigidbodyConstraints2D.None;
                    dragTool.rb.simulated = true;
                    dragTool.transform.localScale = Vector3.one;
                    // Reparenting to cont takes the item out of "room" and into the scroll
                    // content. Physics, collider and raycasting were turned on just before, so the
                    // item can be dragged and fall there.
                    dragTool.transform.SetParent(cont);
                    // Places the item 0.3 world units below the button, on the "DragLayer" layer.
                    dragTool.transform.position = obj.transform.position + new Vector3(0, -0.3f, 0);
                    dragTool.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    dragTool.gameObject.SetActive(true);
                    break;
                }
            }
        }
        else if (num == "55")
        {
            // Plays the faucet sound for a fixed three-second pour; it is stopped in the rotation
            // callback below.
            Util.PlayMusic("water faucet", (str) =>
            {
                currentSound2 = str;
            });
            obj.transform.parent.Find("zhuzhu").gameObject.SetActive(true);
            // Fills only the first cup in "CupRoom", and only if its water child is still hidden.
            // During the 3 s fade-in the cup's raycasts are off, so it can't be grabbed mid-fill.
            if (obj.transform.parent.Find("CupRoom").childCount != 0)
            {
                if (obj.transform.parent.Find("CupRoom").GetChild(0).Find("water").GetChild(0).gameObject.activeSelf == false)
                {
                    obj.transform.parent.Find("CupRoom").GetChild(0).GetComponent<Image>().raycastTarget = false;
                    obj.transform.parent.Find("CupRoom").GetChild(0).Find("water").GetChild(0).gameObject.SetActive(true);
                    obj.transform.parent.Find("CupRoom").GetChild(0).Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 3);
                }
            }
            obj.GetComponent<Button>().enabled = false;

            // The parent's three-second tween to zero rotation times the pour. Completion stops
            // the sound, restores the button, hides "zhuzhu" and makes the first cup clickable
            // again.
            obj.transform.parent.DOLocalRotate(Vector3.zero, 3).OnComplete(() =>
            {
                if (!string.IsNullOrEmpty(currentSound2))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound2);
                    currentSound2 = null;
                }
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("zhuzhu").gameObject.SetActive(false);
                if (obj.transform.parent.Find("CupRoom").childCount != 0)
                {
                    obj.transform.parent.Find("CupRoom").GetChild(0).GetComponent<Image>().raycastTarget = true;
                }
            });
        }
        else if (num == "60")
        {
            // Flips "zhuzhu" and stores the new state before handling sound. On turns the faucet
            // sound on, and off stops it by its stored ID.
            bool isActive = obj.transform.parent.Find("zhuzhu").gameObject.activeSelf;
            obj.transform.parent.Find("zhuzhu").gameObject.SetActive(!isActive);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            if (obj.transform.parent.Find("zhuzhu").gameObject.activeSelf)
            {
                Util.PlayMusic("water faucet", (str) =>
                {
                    currentSound3 = str;
                });
            }
            else
            {
                if (!string.IsNullOrEmpty(currentSound3))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound3);
                    currentSound3 = null;
                }
            }
        }
        else if (num == "72")
        {
            Util.PlaySoundName("tissue out2", 1, 0);
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });
            // Expects "room" to hold at least one child, because GetChild(0) is read before any
            // count check.
            GameObject tissueBox = obj.transform.parent.Find("room").GetChild(0).gameObject;

            // Clones the first item into its DragToolLevel34.preParent before releasing the
            // original, so the dispenser always keeps a copy.
            UnityEngine.GameObject.Instantiate(tissueBox, tissueBox.GetComponent<DragToolLevel34>().preParent);
            // Releases the original the same way as case 46, again limited to the first child by
            // the break.
            for (int i = 0; i < obj.transform.parent.Find("room").childCount; i++)
            {
                if (obj.transform.parent.Find("room").childCount != 0)
                {
                    GameObject child = obj.transform.parent.Find("room").GetChild(i).gameObject;
                    DragTool dragTool = child.GetComponent<DragTool>();
                    dragTool.transform.GetChild(0).gameObject.SetActive(true);
                    dragTool.image.raycastTarget = true;
                    dragTool.col.enabled = true;
                    dragTool.rb.constraints = RigidbodyConstraints2D.None;
                    dragTool.rb.simulated = true;
                    dragTool.transform.localScale = Vector3.one;
                    dragTool.transform.SetParent(cont);
                    dragTool.transform.position = obj.transform.position + new Vector3(0, -0.3f, 0);
                    dragTool.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    dragTool.gameObject.SetActive(true);
                    break;
                }
            }
        }
        else if (num == "82")
        {
            // Flips "1_1" and starts or stops the "Ballet" music to match, then stores the new
            // state.
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            if (obj.transform.parent.Find("1_1").gameObject.activeSelf)
            {
                Util.PlayMusic("Ballet", (str) =>
                {
                    currentSound4 = str;
                });
            }
            else
            {
                if (!string.IsNullOrEmpty(currentSound4))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound4);
                    currentSound4 = null;
                }
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "85")
        {
            // "open" and "open_1" follow the new state, and "close" shows the opposite, so one of
            // the two views is visible after each click.
            bool isActive = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("open_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("close").gameObject.SetActive(isActive);
            Util.PlaySoundName(isActive ? "Open box" : "Open box", 1, 0);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "86")
        {
            Util.PlaySoundName("opening lid", 1, 0);
            // Switches between two lid states through a 0.2 s "open1" frame. The button's position
            // and size change with each state, so its hit area covers the current lid. This state
            // is not stored.
            if (obj.transform.parent.Find("open2").gameObject.activeSelf)
            {
                obj.transform.parent.Find("GameObject_1").Find("bgcollider_5").gameObject.SetActive(false);
                obj.transform.parent.Find("open2").gameObject.SetActive(false);
                obj.transform.parent.Find("open1").gameObject.SetActive(true);
                obj.GetComponent<Button>().enabled = false;
                obj.transform.DOLocalRotate(Vector3.zero, 0.2f).OnComplete(() =>
                {
                    obj.GetComponent<Button>().enabled = true;
                    obj.transform.parent.Find("open1").gameObject.SetActive(false);
                    obj.transform.parent.Find("close").gameObject.SetActive(true);
                    // In the closed state the button covers a 300×200 area at local (3, -16).
                    obj.transform.localPosition = new Vector3(3, -16, 0);
                    obj.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 200);
                });
            }
            else if (!obj.transform.parent.Find("open2").gameObject.activeSelf)
            {
                // Opening turns on "bgcollider_5" under "GameObject_1"; closing turns it off in
                // the branch above.
                obj.transform.parent.Find("GameObject_1").Find("bgcollider_5").gameObject.SetActive(true);
                obj.transform.parent.Find("close").gameObject.SetActive(false);
                obj.transform.parent.Find("open1").gameObject.SetActive(true);
                obj.GetComponent<Button>().enabled = false;
                obj.transform.DOLocalRotate(Vector3.zero, 0.2f).OnComplete(() =>
                {
                    obj.GetComponent<Button>().enabled = true;
                    obj.transform.parent.Find("open1").gameObject.SetActive(false);
                    obj.transform.parent.Find("open2").gameObject.SetActive(true);
                    // In the open state the button covers a 150×200 area at local (-198, -35).
                    obj.transform.localPosition = new Vector3(-198, -35, 0);
                    obj.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 200);
                });
            }
        }
        else if (num == "91")
        {
            // Repeats case 46 for another item container: it releases the first child of "room"
            // and shows "lizi" for one second.
            Util.PlaySoundName("Magic effect", 1, 0);
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("lizi").gameObject.SetActive(false);
            });
            for (int i = 0; i < obj.transform.parent.Find("room").childCount; i++)
            {
                if (obj.transform.parent.Find("room").childCount != 0)
                {
                    obj.transform.parent.Find("lizi").gameObject.SetActive(true);
                    GameObject child = obj.transform.parent.Find("room").GetChild(i).gameObject;
                    DragTool dragTool = child.GetComponent<DragTool>();
                    dragTool.transform.GetChild(0).gameObject.SetActive(true);
                    dragTool.image.raycastTarget = true;
                    dragTool.col.enabled = true;
                    dragTool.rb.constraints = RigidbodyConstraints2D.None;
                    dragTool.rb.simulated = true;
                    dragTool.transform.localScale = Vector3.one;
                    dragTool.transform.SetParent(cont);
                    dragTool.transform.position = obj.transform.position + new Vector3(0, -0.3f, 0);
                    dragTool.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    dragTool.gameObject.SetActive(true);
                    break;
                }
            }
        }
        else if (num == "93")
        {
            // Flips "Peng" and stores the new state. The same clip plays in both directions.
            bool isActive = obj.transform.parent.Find("Peng").gameObject.activeSelf;
            obj.transform.parent.Find("Peng").gameObject.SetActive(!isActive);
            Util.PlaySoundName(isActive ? "Wind blowing2" : "Wind blowing2", 1, 0);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "99")
        {
            // Flips "light" and picks the off or on click sound from the state before the flip.
            bool isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);
            Util.PlaySoundName(isActive ? "13 - light_off（关灯）" : "light switch", 1, 0);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "117")
        {
            // Same light toggle as code 99, for a different button.
            bool isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);
            Util.PlaySoundName(isActive ? "13 - light_off（关灯）" : "light switch", 1, 0);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "131")
        {
            // "open" and "close" always show opposite states, and the new "open" state is what
            // gets stored.
            bool isActive = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("close").gameObject.SetActive(isActive);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "142")
        {
            // Wobbles the parent: -10° over 0.2 s, then +10° over 0.4 s, then back to 0° over 0.2
            // s. The button stays disabled for the full 0.8 s chain.
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.DOLocalRotate(new Vector3(0, 0, -10), 0.2f).OnComplete(() =>
            {
                obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 10), 0.4f).OnComplete(() =>
                {
                    obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.2f).OnComplete(() =>
                    {
                        obj.GetComponent<Button>().enabled = true;
                    });
                });
            });
        }
    }

    /// <summary>
    /// Coroutine that copies the screen pixels under UIRect into a new texture and shows it in
    /// rawImage. It must be started with StartCoroutine, and Camera.main must be the camera
    /// rendering the UI.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        // ReadPixels reads the current render target, so waiting for the end of the frame makes
        // sure the UI has been drawn first.
        yield return new WaitForEndOfFrame();
        int width = (int)UIRect.rect.width;
        int height = (int)UIRect.rect.height;
        // Gets the screen position of the rect's pivot, which is then moved back to the
        // bottom-left corner using the pivot fractions.
        Vector2 postion = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
        Texture2D tx2D = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Example: a 200×100 rect with pivot (0.5, 0.5) at screen point (400, 300) gives x = 300
        // and y = 250.
        float x = postion.x - width * UIRect.pivot.x;
        float y = postion.y - height * UIRect.pivot.y;
        // Copies the region into the texture's origin; the rect size, truncated to whole pixels,
        // sets both the texture size and the read size.
        tx2D.ReadPixels(new Rect(x, y, width, height), 0, 0);
        // Apply uploads the copied pixels to the GPU so the RawImage can show them.
        tx2D.Apply();
        rawImage.texture = tx2D;

    }
}
