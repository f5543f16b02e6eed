/*
 * Handles clicks on the level's interactive props. OnCSCall receives a string code and the clicked
 * button, then toggles child objects, plays sounds and runs DOTween animations. For on/off props
 * it records the new state through SQLite under the parent object's name. Every target is found by
 * child name or index relative to the button's parent or grandparent, so the scene hierarchy is a
 * fixed contract. Tweens that rotate the button to zero serve as timers: the button is disabled
 * first, and the tween's OnComplete re-enables it, so repeat clicks are blocked while an animation
 * runs. CaptureByUI is a separate coroutine that copies a screen region into a RawImage.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Overrides the base ClickEvent dispatch for this level and reads uiController.AppId from the base
/// class as the key scope for saved states.
/// </summary>
public class ClickEventLevel6 : ClickEvent {
    /// <summary>
    /// Transform of the scroll view's Content, looked up once by its full hierarchy path when the
    /// component wakes.
    /// </summary>
    Transform cont;
    /// <summary>
    /// GUID returned by Util.PlayMusic for the looping machine sound started in case "22". The
    /// tween callback in that case reads it to stop that sound, then clears it to null.
    /// </summary>
    public string currentSound;
    void Awake() {
        // GameObject.Find returns null when the path does not exist, so this line throws unless
        // that exact hierarchy is present and active at Awake.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }




    /// <summary>
    /// Runs one branch per click, chosen by num. The branches are independent if blocks, and for
    /// these distinct codes at most one matches. obj is the clicked button. Most branches treat
    /// obj.transform.parent as the prop root; "21_1", "153" and "154" also reach the grandparent to
    /// touch sibling props. An unknown code does nothing.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj) {

        // Two-state prop: "1_1" and "1" are shown alternately, so exactly one of them is visible
        // after each click if they started opposite.
        if (num == "8") {
            // The current state is read before toggling. The saved value below is therefore the
            // new state, !value.
            var value = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!value);
            obj.transform.parent.Find("1").gameObject.SetActive(value);
            if (value) {
                Util.PlaySoundName("10 - towel（毛巾音效）",1,0, null);
            } else {
                Util.PlaySoundName("10 - towel（毛巾音效）",1,0, null);
            }
            // Stores the new visibility of "1_1" under the prop root's name, so a true entry means
            // "1_1" is showing.
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !value);
        }

        // Toggles "1_1" as the fire indicator. Only when it turns on does the block check the two
        // cooking slots FireRoom_2 and FireRoom_3 for a pot to heat.
        if (num == "17") {
            var value = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!value);
            // value is the state before the click, so !value means the fire has just been switched
            // on. Switching it off only flips "1_1" and saves the state.
            if (!value) {
                Util.PlaySoundName("Fire torch(short)",1,0, null);
                // Each slot holds at most the one pot the code looks at, which is its first child.
                // An empty slot is skipped.
                if (obj.transform.parent.Find("FireRoom_2").childCount != 0) {
                    // The pot heats only if its "blue" child is active. The pot's "Hot" child is
                    // then shown and a boiling sound plays.
                    if (obj.transform.parent.Find("FireRoom_2").GetChild(0).Find("blue").gameObject.activeSelf) {
                        obj.transform.parent.Find("FireRoom_2").GetChild(0).Find("Hot").gameObject.SetActive(true);
                        Util.PlaySoundName("boiling-water-2(3s)",1,0, null);
                        // The pot's nested "blue/blue" container holds the food items. When it has
                        // any, the pot, its items and the fire button are locked for the 5-second
                        // cook.
                        if (obj.transform.parent.Find("FireRoom_2").GetChild(0).Find("blue").Find("blue").childCount != 0) {
                            // Disables UGUIDrag on every item so nothing can be pulled out of the
                            // pot while it cooks. The loop re-reads childCount each pass, so it
                            // follows the container's current size.
                            for (int i = 0; i < obj.transform.parent.Find("FireRoom_2").GetChild(0).Find("blue").Find("blue").childCount; i++) {
                                obj.transform.parent.Find("FireRoom_2").GetChild(0).Find("blue").Find("blue").GetChild(i).GetComponent<UGUIDrag>().enabled = false;
                            }       
                            obj.transform.parent.Find("FireRoom_2").GetChild(0).GetComponent<UGUIDrag>().enabled = false;

                            // Disabling the Button blocks further clicks until the timer below
                            // finishes, so a second cook cannot start on top of this one.
                            obj.GetComponent<UnityEngine.UI.Button>().enabled = false;
                            // Rotating to Vector3.zero over 5 seconds serves here as the cook
                            // timer. Its OnComplete unlocks the button, the pot and every item.
                            obj.transform.DOLocalRotate(Vector3.zero, 5f).OnComplete(() => {
                                obj.GetComponent<UnityEngine.UI.Button>().enabled = true;
                                obj.transform.parent.Find("FireRoom_2").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                                for (int i = 0; i < obj.transform.parent.Find("FireRoom_2").GetChild(0).Find("blue").Find("blue").childCount; i++) {
                                    obj.transform.parent.Find("FireRoom_2").GetChild(0).Find("blue").Find("blue").GetChild(i).GetComponent<UGUIDrag>().enabled = true;

                                    // Each item's first child's first child is shown as part of
                                    // the cooked look.
                                    obj.transform.parent.Find("FireRoom_2").GetChild(0).Find("blue").Find("blue").GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(true);
                                    // Items whose child 1 has children show that child's first
                                    // child. Otherwise the first child under each of children 2 to
                                    // 5 is shown. Every item must therefore have at least six
                                    // children for the else path to succeed.
                                    if (obj.transform.parent.Find("FireRoom_2").GetChild(0).Find("blue").Find("blue").GetChild(i).GetChild(1).childCount != 0) {
                                        obj.transform.parent.Find("FireRoom_2").GetChild(0).Find("blue").Find("blue").GetChild(i).GetChild(1).GetChild(0).gameObject.SetActive(true);
                                    } else {
                                        obj.transform.parent.Find("FireRoom_2").GetChild(0).Find("blue").Find("blue").GetChild(i).GetChild(2).GetChild(0).gameObject.SetActive(true);
                                    obj.transform.parent.Find("FireRoom_2").GetChild(0).Find("blue").Find("blue").GetChild(i).GetChild(3).GetChild(0).gameObject.SetActive(true);
                                    obj.transform.parent.Find("FireRoom_2").GetChild(0).Find("blue").Find("blue").GetChild(i).GetChild(4).GetChild(0).gameObject.SetActive(true);
                                    obj.transform.parent.Find("FireRoom_2").GetChild(0).Find("blue").Find("blue").GetChild(i).GetChild(5).GetChild(0).gameObject.SetActive(true);
                                }
                                }  
                            });
                        }
                    }
                }
                // Same sequence as FireRoom_2 for the second slot. With pots in both slots, both
                // get the same 5-second lock, each with its own tween on the same button.
                if (obj.transform.parent.Find("FireRoom_3").childCount != 0) {
                    if (obj.transform.parent.Find("FireRoom_3").GetChild(0).Find("blue").gameObject.activeSelf) {
                        obj.transform.parent.Find("FireRoom_3").GetChild(0).Find("Hot").gameObject.SetActive(true);
                        Util.PlaySoundName("boiling-water-2(3s)",1,0, null);
                        if (obj.transform.parent.Find("FireRoom_3").GetChild(0).Find("blue").Find("blue").childCount != 0) {
                            for (int i = 0; i < obj.transform.parent.Find("FireRoom_3").GetChild(0).Find("blue").Find("blue").childCount; i++) {
                                obj.transform.parent.Find("FireRoom_3").GetChild(0).Find("blue").Find("blue").GetChild(i).GetComponent<UGUIDrag>().enabled = false;
                            }
                            obj.transform.parent.Find("FireRoom_3").GetChild(0).GetComponent<UGUIDrag>().enabled = false;

                            obj.GetComponent<UnityEngine.UI.Button>().enabled = false;
                            obj.transform.DOLocalRotate(Vector3.zero, 5f).OnComplete(() => {
                                obj.GetComponent<UnityEngine.UI.Button>().enabled = true;
                                obj.transform.parent.Find("FireRoom_3").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                                for (int i = 0; i < obj.transform.parent.Find("FireRoom_3").GetChild(0).Find("blue").Find("blue").childCount; i++) {
                                    obj.transform.parent.Find("FireRoom_3").GetChild(0).Find("blue").Find("blue").GetChild(i).GetComponent<UGUIDrag>().enabled = true;

                                    obj.transform.parent.Find("FireRoom_3").GetChild(0).Find("blue").Find("blue").GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(true);
                                    if (obj.transform.parent.Find("FireRoom_3").GetChild(0).Find("blue").Find("blue").GetChild(i).GetChild(1).childCount != 0) {
                                        obj.transform.parent.Find("FireRoom_3").GetChild(0).Find("blue").Find("blue").GetChild(i).GetChild(1).GetChild(0).gameObject.SetActive(true);
                                    } else {
                                        obj.transform.parent.Find("FireRoom_3").GetChild(0).Find("blue").Find("blue").GetChild(i).GetChild(2).GetChild(0).gameObject.SetActive(true);
                                    obj.transform.parent.Find("FireRoom_3").GetChild(0).Find("blue").Find("blue").GetChild(i).GetChild(3).GetChild(0).gameObject.SetActive(true);
                                    obj.transform.parent.Find("FireRoom_3").GetChild(0).Find("blue").Find("blue").GetChild(i).GetChild(4).GetChild(0).gameObject.SetActive(true);
                                    obj.transform.parent.Find("FireRoom_3").GetChild(0).Find("blue").Find("blue").GetChild(i).GetChild(5).GetChild(0).gameObject.SetActive(true);
                                }
                                }
                            });
                        }
                    }
                }
            }
            // Saves the new on/off state of "1_1" for this prop, whether or not any pot was
            // heated.
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !value);
        }

        // Swaps "open" and "1_1", so the prop shows either the open or the closed sprite, and
        // saves whether it is now open.
        if (num == "21") {
            var value = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!value);
            obj.transform.parent.Find("1_1").gameObject.SetActive(value);
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !value);
        }
        // Button nested one level below the stove root, so targets are looked up on the
        // grandparent. "Fire" is toggled, and only turning it on triggers heating.
        if (num == "21_1") {
            var value = obj.transform.parent.parent.Find("Fire").gameObject.activeSelf;
            obj.transform.parent.parent.Find("Fire").gameObject.SetActive(!value);
            if (!value) {
                // Heats a pot in FireRoom when its "blue1" child is active, by showing "Hot" and
                // playing the boiling sound. It has no timer or locking, unlike case "17".
                if (obj.transform.parent.parent.Find("FireRoom").childCount != 0) {
                    if (obj.transform.parent.parent.Find("FireRoom").GetChild(0).Find("blue1").gameObject.activeSelf) {
                        obj.transform.parent.parent.Find("FireRoom").GetChild(0).Find("Hot").gameObject.SetActive(true);
                        Util.PlaySoundName("boiling-water-2(3s)",1,0, null);
                    }
                }
                // Same check for the second burner slot FireRoom_1.
                if (obj.transform.parent.parent.Find("FireRoom_1").childCount != 0) {
                    if (obj.transform.parent.parent.Find("FireRoom_1").GetChild(0).Find("blue1").gameObject.activeSelf) {
                        obj.transform.parent.parent.Find("FireRoom_1").GetChild(0).Find("Hot").gameObject.SetActive(true);
                        Util.PlaySoundName("boiling-water-2(3s)",1,0, null);
                    }
                }
                // In "Kao", child 0 is an indicator and the food items start at index 1. So
                // childCount > 1 means at least one item is present. Example: 3 children means
                // items at indices 1 and 2.
                if (obj.transform.parent.parent.Find("Kao").childCount > 1) {

                    // Items are locked against dragging for the 5-second roast. The loop starts at
                    // 1 so the indicator is skipped.
                    for (int i = 1; i < obj.transform.parent.parent.Find("Kao").childCount; i++) {
                        obj.transform.parent.parent.Find("Kao").GetChild(i).GetComponent<UGUIDrag>().enabled = false;
                    }
                    // The indicator stays visible for the roast and is hidden again in the
                    // callback.
                    obj.transform.parent.parent.Find("Kao").GetChild(0).gameObject.SetActive(true);
                    obj.GetComponent<Button>().enabled = false;
                    // A 5-second rotate-to-zero tween acts as the roast timer. On completion it
                    // restores the button and dragging, then applies the same cooked-child pattern
                    // as case "17".
                    obj.transform.DOLocalRotate(Vector3.zero, 5f).OnComplete(() => {
                        obj.GetComponent<Button>().enabled = true;
                        obj.transform.parent.parent.Find("Kao").GetChild(0).gameObject.SetActive(false);
                        for (int i = 1; i < obj.transform.parent.parent.Find("Kao").childCount; i++) {
                            obj.transform.parent.parent.Find("Kao").GetChild(i).GetComponent<UGUIDrag>().enabled = true;

                            obj.transform.parent.parent.Find("Kao").GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(true);
                            if (obj.transform.parent.parent.Find("Kao").GetChild(i).GetChild(1).childCount != 0) {
                                obj.transform.parent.parent.Find("Kao").GetChild(i).GetChild(1).GetChild(0).gameObject.SetActive(true);
                            } else {
                                obj.transform.parent.parent.Find("Kao").GetChild(i).GetChild(2).GetChild(0).gameObject.SetActive(true);
                                obj.transform.parent.parent.Find("Kao").GetChild(i).GetChild(3).GetChild(0).gameObject.SetActive(true);
                                obj.transform.parent.parent.Find("Kao").GetChild(i).GetChild(4).GetChild(0).gameObject.SetActive(true);
                                obj.transform.parent.parent.Find("Kao").GetChild(i).GetChild(5).GetChild(0).gameObject.SetActive(true);
                            }
                        }
                    });
                }
            }
            // Saves under the immediate parent's name, while the toggled "Fire" lives on the
            // grandparent.
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !value);
        }



        // Flips the "up" child and saves its new visibility. Case "22" checks this same "up" flag
        // on a pot named "20" before filling it.
        if (num == "20") {
            var value = obj.transform.parent.Find("up").gameObject.activeSelf;
            obj.transform.parent.Find("up").gameObject.SetActive(!value);
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !value);
        }

        // Dispenser: fills the pot in WaterRoom, shows the stream "zhu" for 3 seconds and plays a
        // looping machine sound for that time.
        if (num == "22") {
            if (obj.transform.parent.Find("WaterRoom").childCount != 0) {
                // Pots named "18" or "19" fill through their "blue" child. It is activated and
                // faded to full alpha over 2 seconds, only if it is not already showing.
                if (obj.transform.parent.Find("WaterRoom").GetChild(0).name == "18" || obj.transform.parent.Find("WaterRoom").GetChild(0).name == "19") {
                    if (!obj.transform.parent.Find("WaterRoom").GetChild(0).Find("blue").gameObject.activeSelf) {
                        obj.transform.parent.Find("WaterRoom").GetChild(0).Find("blue").gameObject.SetActive(true);
                        obj.transform.parent.Find("WaterRoom").GetChild(0).Find("blue").GetComponent<Image>().DOFade(1, 2f);
                    }
                }
                if (obj.transform.parent.Find("WaterRoom").GetChild(0).name == "20") {
                    // Pot "20" fills only when both "blue1" and "up" are inactive, so an "up"
                    // state set by case "20" blocks filling.
                    if (!obj.transform.parent.Find("WaterRoom").GetChild(0).Find("blue1").gameObject.activeSelf && !obj.transform.parent.Find("WaterRoom").GetChild(0).Find("up").gameObject.activeSelf) {
                        obj.transform.parent.Find("WaterRoom").GetChild(0).Find("blue1").gameObject.SetActive(true);
                        obj.transform.parent.Find("WaterRoom").GetChild(0).Find("blue1").GetComponent<Image>().DOFade(1, 2f);
                    }
                }
            }
            // The callback stores the GUID of the started sound in currentSound, so the completion
            // handler can stop this specific loop.
            Util.PlayMusic("machine1",(str)=> { currentSound = str; },1,true);
            obj.transform.parent.Find("zhu").gameObject.SetActive(true);
            obj.GetComponent<Button>().enabled = false;
            // The 3-second tween is the pour timer, and the button stays disabled until it ends.
            obj.transform.DOLocalRotate(Vector3.zero, 3f).OnComplete(() => {
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("zhu").gameObject.SetActive(false);
                // Guarded so a missing GUID is never passed to StopMusicByGUID. Clearing the field
                // afterwards keeps a later callback from stopping it twice.
                if (!string.IsNullOrEmpty(currentSound)) {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
            });
        }

        // Vending machine: each click drops one random drink from "drinks" into "out", up to five
        // slots.
        if (num == "83") {
            // With no drinks left the click does nothing: no sound, no shake, no button lock.
            if (obj.transform.parent.Find("drinks").childCount == 0) {
                return;
            }
            Util.PlaySoundName("Shake candy 1", 1, 0, null);

            // Shrinks the machine to 0.9 for half a second. The 0.5-second timer below scales it
            // back to 1 and re-enables the button.
            obj.transform.parent.DOScale(.9f, .5f);
            obj.GetComponent<UnityEngine.UI.Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() => {
                obj.GetComponent<UnityEngine.UI.Button>().enabled = true;
                obj.transform.parent.DOScale(1, .5f);
            });
            // The number already in "out" picks the next slot. Counts 0 to 4 place the new drink
            // at x = -60, -30, 0, 30, 60, so a full tray holds five drinks 30 units apart.
            if (obj.transform.parent.Find("out").childCount == 0) {

                // Only the first drink of a batch also moves "up" 40 units relative to its current
                // position and plays the button sound.
                obj.transform.parent.Find("up").DOLocalMoveY(40, .5f).SetRelative(true).SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                Util.PlaySoundName("Lock On Button", 1, 0, null);
                int count1 = obj.transform.parent.Find("drinks").childCount;
                // Random.Range with integers excludes the upper bound, so any current drink index
                // from 0 to count1-1 can be chosen. Example: 4 drinks give an index of 0, 1, 2 or
                // 3.
                int num1 = Random.Range(0, count1);
                // SetParent appends the drink as the last child of "out", so the index set just
                // below is the drink that just arrived.
                obj.transform.parent.Find("drinks").GetChild(num1).SetParent(obj.transform.parent.Find("out"));
                // localPosition is set after reparenting, so the drink's old position inside
                // "drinks" does not carry over.
                obj.transform.parent.Find("out").GetChild(0).localPosition = new Vector3(-60, 0, 0);
                Util.PlaySoundName("Cube falling8", 1, 0, null);
            } else if (obj.transform.parent.Find("out").childCount == 1) {
                int count1 = obj.transform.parent.Find("drinks").childCount;
                int num1 = Random.Range(0, count1);
                obj.transform.parent.Find("drinks").GetChild(num1).SetParent(obj.transform.parent.Find("out"));
                obj.transform.parent.Find("out").GetChild(1).localPosition = new Vector3(-30, 0, 0);
                Util.PlaySoundName("Cube falling8", 1, 0, null);
            } else if (obj.transform.parent.Find("out").childCount == 2) {
                int count1 = obj.transform.parent.Find("drinks").childCount;
                int num1 = Random.Range(0, count1);
                obj.transform.parent.Find("drinks").GetChild(num1).SetParent(obj.transform.parent.Find("out"));
                obj.transform.parent.Find("out").GetChild(2).localPosition = new Vector3(0, 0, 0);
                Util.PlaySoundName("Cube falling8", 1, 0, null);
            } else if (obj.transform.parent.Find("out").childCount == 3) {
                int count1 = obj.transform.parent.Find("drinks").childCount;
                int num1 = Random.Range(0, count1);
                obj.transform.parent.Find("drinks").GetChild(num1).SetParent(obj.transform.parent.Find("out"));
                obj.transform.parent.Find("out").GetChild(3).localPosition = new Vector3(30, 0, 0);
                Util.PlaySoundName("Cube falling8", 1, 0, null);
            } else if (obj.transform.parent.Find("out").childCount == 4) {
                int count1 = obj.transform.parent.Find("drinks").childCount;
                int num1 = Random.Range(0, count1);
                obj.transform.parent.Find("drinks").GetChild(num1).SetParent(obj.transform.parent.Find("out"));
                obj.transform.parent.Find("out").GetChild(4).localPosition = new Vector3(60, 0, 0);
                Util.PlaySoundName("Cube falling8", 1, 0, null);
            } else if (obj.transform.parent.Find("out").childCount == 5) {
                // A full tray of five plays the error sound, and the drink count stays the same.
                Util.PlaySoundName("wrong_mu", 1, 0, null);
            }
        }



        // Ice dispenser: tilts "up" by 45 degrees, fades in one random ice or water sprite, and
        // after 2 seconds tilts back and resets the default sprites.
        if (num == "93") {
            obj.transform.parent.Find("up").DOLocalRotate(new Vector3(0, 0, 45), 0.2f);
            Util.PlaySoundName("eye wink",1,0, null);
            if (obj.transform.parent.Find("IceRoom").childCount != 0) {
                // Cups named "93_1" or "93_2" get one of their children 1 to 3, because
                // Random.Range(1, 4) never returns 4.
                if (obj.transform.parent.Find("IceRoom").GetChild(0).name == "93_1" || obj.transform.parent.Find("IceRoom").GetChild(0).name == "93_2") {
                    int num1 = Random.Range(1, 4);
                    obj.transform.parent.Find("IceRoom").GetChild(0).GetChild(num1).gameObject.SetActive(true);
                    obj.transform.parent.Find("IceRoom").GetChild(0).GetChild(num1).GetComponent<Image>().DOFade(1, 2f);
                }
                else if ((obj.transform.parent.Find("IceRoom").GetChild(0).name.Length >= 2 && obj.transform.parent.Find("IceRoom").GetChild(0).name.Substring(0, 2) == "98")
                     || (obj.transform.parent.Find("IceRoom").GetChild(0).name.Length >= 2 && obj.transform.parent.Find("IceRoom").GetChild(0).name.Substring(0, 2) == "99")
                     || (obj.transform.parent.Find("IceRoom").GetChild(0).name.Length >= 3 && obj.transform.parent.Find("IceRoom").GetChild(0).name.Substring(0, 3) == "100")) {
                    // Cups whose names start with "98", "99" or "100" fill a child of their
                    // "water" node chosen from indices 2 to 4. The length checks before Substring
                    // keep short names from throwing.
                    int num1 = Random.Range(2, 5);
                    obj.transform.parent.Find("IceRoom").GetChild(0).Find("water").GetChild(num1).gameObject.SetActive(true);
                    obj.transform.parent.Find("IceRoom").GetChild(0).Find("water").GetChild(num1).GetComponent<Image>().DOFade(1, 2f);
                }
            } else {
                // With no cup placed, one of the machine's own three "1" children (index 0 to 2)
                // is shown instead.
                int num1 = Random.Range(0, 3);
                obj.transform.parent.Find("1").GetChild(num1).gameObject.SetActive(true);
                obj.transform.parent.Find("1").GetChild(num1).GetComponent<Image>().DOFade(1, 2f);
            }
            obj.GetComponent<UnityEngine.UI.Button>().enabled = false;
            // After the 2-second timer, all three "1" children are hidden and faded to alpha 0.
            // The next DOFade(1) then starts from transparent. Sprites shown inside the cup are
            // left as they are.
            obj.transform.DOLocalRotate(Vector3.zero, 2f).OnComplete(() => {
                obj.GetComponent<UnityEngine.UI.Button>().enabled = true;
                obj.transform.parent.Find("up").DOLocalRotate(new Vector3(0, 0, 0), 0.2f);
                obj.transform.parent.Find("1").GetChild(0).gameObject.SetActive(false);
                obj.transform.parent.Find("1").GetChild(1).gameObject.SetActive(false);
                obj.transform.parent.Find("1").GetChild(2).gameObject.SetActive(false);
                obj.transform.parent.Find("1").GetChild(0).GetComponent<Image>().DOFade(0, 2f);
                obj.transform.parent.Find("1").GetChild(1).GetComponent<Image>().DOFade(0, 2f);
                obj.transform.parent.Find("1").GetChild(2).GetComponent<Image>().DOFade(0, 2f);
            });
        }



        // Coffee machine: shows "Hot" and starts the machine sound, then runs two timed stages
        // while the button is disabled.
        if (num == "94") {
            obj.transform.parent.Find("Hot").gameObject.SetActive(true);
            Util.PlaySoundName("coffee machine",1,0, null);
            // Cups whose names start with "98", "99" or "100" get their first "water" child faded
            // in over 2 seconds. Other cups and an empty slot get only the effects.
            if (obj.transform.parent.Find("CoffeeRoom").childCount != 0) {
                if ((obj.transform.parent.Find("CoffeeRoom").GetChild(0).name.Length >= 2 && obj.transform.parent.Find("CoffeeRoom").GetChild(0).name.Substring(0, 2) == "98")
                || (obj.transform.parent.Find("CoffeeRoom").GetChild(0).name.Length >= 2 && obj.transform.parent.Find("CoffeeRoom").GetChild(0).name.Substring(0, 2) == "99")
                || (obj.transform.parent.Find("CoffeeRoom").GetChild(0).name.Length >= 3 && obj.transform.parent.Find("CoffeeRoom").GetChild(0).name.Substring(0, 3) == "100")) {
                    obj.transform.parent.Find("CoffeeRoom").GetChild(0).Find("water").GetChild(0).gameObject.SetActive(true);
                    obj.transform.parent.Find("CoffeeRoom").GetChild(0).Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2f);
                }
            }
            obj.GetComponent<UnityEngine.UI.Button>().enabled = false;
            // First stage of 2.5 seconds, after which the stream "zhu" appears.
            obj.transform.DOLocalRotate(Vector3.zero, 2.5f).OnComplete(() => {
                obj.transform.parent.Find("zhu").gameObject.SetActive(true);
                // A second 3-second stage. It hides "Hot" and "zhu" and re-enables the button, so
                // one click locks the machine for 5.5 seconds in all.
                obj.transform.DOLocalRotate(Vector3.zero, 3f).OnComplete(() => {
                    obj.GetComponent<UnityEngine.UI.Button>().enabled = true;
                    obj.transform.parent.Find("Hot").gameObject.SetActive(false);
                    obj.transform.parent.Find("zhu").gameObject.SetActive(false);

                });
            });
        }

        // Toaster: acts only when both bread slots hold something.
        if (num == "96") {
            if (obj.transform.parent.Find("breadRoom").childCount != 0 && obj.transform.parent.Find("breadRoom_1").childCount != 0) {
                // Each slot's "Up" child takes one item: the slot's first child is moved into "Up"
                // and centred, and the ding plays only when "Up" was empty.
                if (obj.transform.parent.Find("breadRoom").Find("Up").childCount == 0) {
                    Util.PlaySoundName("bake ding",1,0, null);
                    obj.transform.parent.Find("breadRoom").GetChild(0).SetParent(obj.transform.parent.Find("breadRoom").Find("Up"));
                    obj.transform.parent.Find("breadRoom").Find("Up").GetChild(0).localPosition = new Vector3(0, 0, 0);
                }
                if (obj.transform.parent.Find("breadRoom_1").Find("Up").childCount == 0) {
                    Util.PlaySoundName("bake ding",1,0, null);
                    obj.transform.parent.Find("breadRoom_1").GetChild(0).SetParent(obj.transform.parent.Find("breadRoom_1").Find("Up"));
                    obj.transform.parent.Find("breadRoom_1").Find("Up").GetChild(0).localPosition = new Vector3(0, 0, 0);
                }
            }
        }

        // Candy machine: wobbles the machine -10, +10, then back to 0 degrees over 0.8 seconds,
        // then reveals one random candy.
        if (num == "112") {
            if (obj.transform.parent.Find("candyRoom").childCount != 0) {
                Util.PlaySoundName("Shake candy 1",1,0, null);
                // The chained OnComplete calls make the three rotations run in order rather than
                // overlapping.
                obj.transform.parent.DOLocalRotate(new Vector3(0, 0, -10), 0.2f).OnComplete(() => {
                    obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 10), 0.4f).OnComplete(() => {
                        obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.2f).OnComplete(() => {
                            obj.GetComponent<UnityEngine.UI.Button>().enabled = true;
                            Util.PlaySoundName("Ding",1,0, null);
                            // Picks any index below childCount of "candyRoom", so a candy that is
                            // already visible can be picked again.
                            int num1 = Random.Range(0, obj.transform.parent.Find("candyRoom").childCount);
                            obj.transform.parent.Find("candyRoom").GetChild(num1).gameObject.SetActive(true);
                        });
                    });
                });
            }
        }

        // Piggy bank: wobbles -15, +15, then back to 0 degrees over 1.2 seconds, then drops the
        // coin and resets it.
        if (num == "142") {
            obj.transform.parent.DOLocalRotate(new Vector3(0, 0, -15), 0.3f).OnComplete(() => {
                obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 15), 0.6f).OnComplete(() => {
                    obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.3f).OnComplete(() => {
                        Util.PlaySoundName("Cash register",1,0, null);
                        obj.transform.parent.Find("coin").gameObject.SetActive(true);
                        // The coin moves down 100 units relative to where it is. The reset below
                        // puts it back at (-41, 115), so each drop starts from the same point.
                        obj.transform.parent.Find("coin").DOLocalMoveY(-100, 0.5f).SetRelative(true).SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                        obj.GetComponent<UnityEngine.UI.Button>().enabled = false;
                        // The button is locked only for this last 0.5-second coin stage, not
                        // during the wobble.
                        obj.transform.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() => {
                            obj.GetComponent<UnityEngine.UI.Button>().enabled = true;
                            Util.PlaySoundName("Coin toss into piggy bank",1,0, null);

                            // Restoring the position before hiding keeps the next relative drop
                            // from starting 100 units lower each time.
                            obj.transform.parent.Find("coin").localPosition = new Vector3(-41, 115, 0);
                            obj.transform.parent.Find("coin").gameObject.SetActive(false);
                        });
                    });
                });
            });
        }

        // Light switch: flips "1_1". A different sound plays for off (was on) and on, and the new
        // state is saved.
        if (num == "151") {
            var value = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!value);
            if (value) {
                Util.PlaySoundName("13 - light_off（关灯）",1,0, null);
            } else {
                Util.PlaySoundName("light switch",1,0, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !value);
        }

        // Sliding door: swaps "1" and "1_2". The sound depends on which way it moves, and the new
        // visibility of "1" is saved.
        if (num == "149") {
            var value = obj.transform.parent.Find("1").gameObject.activeSelf;
            obj.transform.parent.Find("1").gameObject.SetActive(!value);
            obj.transform.parent.Find("1_2").gameObject.SetActive(value);
            if (value) {
                Util.PlaySoundName("sliding door2",1,0, null);
            } else {
                Util.PlaySoundName("sliding door",1,0, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !value);
        }

        // Elevator door: opens or closes the mask panels and briefly locks its own button and the
        // three call buttons so the door and buttons cannot be clicked mid-move.
        if (num == "153") {
            obj.GetComponent<UnityEngine.UI.Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() => {
                obj.GetComponent<UnityEngine.UI.Button>().enabled = true;
            });

            // Each call button's lock is released by its own 0.5-second tween on the shared
            // grandparent. Several tweens on that transform are started in the same click.
            obj.transform.parent.parent.Find("154").Find("btn").GetComponent<UnityEngine.UI.Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() => {
                obj.transform.parent.parent.Find("154").Find("btn").GetComponent<UnityEngine.UI.Button>().enabled = true;
            });

            obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<UnityEngine.UI.Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() => {
                obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<UnityEngine.UI.Button>().enabled = true;
            });

            obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<UnityEngine.UI.Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() => {
                obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<UnityEngine.UI.Button>().enabled = true;
            });

            // "open" marks whether the door is open, and the relative panel moves below depend on
            // it. Closing moves left +150 and right -150, opening does the reverse. This keeps the
            // panels paired as long as only this flag decides the direction.
            var value = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!value);
            if (value) {
                Util.PlaySoundName("elevator door close",1,0, null);
                // Closing slides the panels together over 0.5 seconds. "GameObject" behind them is
                // hidden only after that delay, so it stays visible while the door closes.
                obj.transform.parent.Find("mask").Find("left").DOLocalMoveX(150, 0.5f).SetRelative(true).SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                obj.transform.parent.Find("mask").Find("right").DOLocalMoveX(-150, 0.5f).SetRelative(true).SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                obj.transform.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() => {
                    obj.transform.parent.Find("GameObject").gameObject.SetActive(false);
                });
            } else {
                // Opening slides the panels apart and shows "GameObject" at once.
                Util.PlaySoundName("elevator door close",1,0, null);
                obj.transform.parent.Find("mask").Find("left").DOLocalMoveX(-150, 0.5f).SetRelative(true).SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                obj.transform.parent.Find("mask").Find("right").DOLocalMoveX(150, 0.5f).SetRelative(true).SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                obj.transform.parent.Find("GameObject").gameObject.SetActive(true);
            }
            // Saves whether the door is now open, under this prop's name.
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !value);
        }

        // Call button: locks the door button and all three call buttons for 0.5 seconds, flips its
        // own "1_1" light, and drives door "153".
        if (num == "154") {
            obj.transform.parent.parent.Find("153").Find("btn").GetComponent<UnityEngine.UI.Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() => {
                obj.transform.parent.parent.Find("153").Find("btn").GetComponent<UnityEngine.UI.Button>().enabled = true;
            });
            obj.transform.parent.parent.Find("154").Find("btn").GetComponent<UnityEngine.UI.Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() => {
                obj.transform.parent.parent.Find("154").Find("btn").GetComponent<UnityEngine.UI.Button>().enabled = true;
            });

            obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<UnityEngine.UI.Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() => {
                obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<UnityEngine.UI.Button>().enabled = true;
            });

            obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<UnityEngine.UI.Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() => {
                obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<UnityEngine.UI.Button>().enabled = true;
            });

            // value is this button's light state before the click. If it was on, the door is
            // closed, and if it was off, the door is opened.
            var value = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!value);
            if (value) {
                Util.PlaySoundName("button switch",1,0, null);
                // The door moves only when its "open" flag disagrees with the request. This guard
                // keeps the relative 150-unit moves from being applied twice in one direction.
                if (obj.transform.parent.parent.Find("153").Find("open").gameObject.activeSelf) {
                    obj.transform.parent.parent.Find("153").Find("open").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("left").DOLocalMoveX(150, 0.5f).SetRelative(true).SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("right").DOLocalMoveX(-150, 0.5f).SetRelative(true).SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                    obj.transform.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() => {
                        obj.transform.parent.parent.Find("153").Find("GameObject").gameObject.SetActive(false);
                    });
                }
            } else {
                Util.PlaySoundName("button switch",1,0, null);
                // Mirrors the opening branch of case "153" but does not save the door's own state,
                // only this button's state below.
                if (!obj.transform.parent.parent.Find("153").Find("open").gameObject.activeSelf) {
                    obj.transform.parent.parent.Find("153").Find("open").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("left").DOLocalMoveX(-150, 0.5f).SetRelative(true).SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("right").DOLocalMoveX(150, 0.5f).SetRelative(true).SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                    obj.transform.parent.parent.Find("153").Find("GameObject").gameObject.SetActive(true);
                }
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !value);
        }
    }

    /// <summary>
    /// Coroutine that copies the on-screen pixels under UIRect into a new texture and assigns it to
    /// rawImage. It must be started with StartCoroutine.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage) {
        // ReadPixels reads the current render target, so waiting for the end of the frame makes
        // sure the frame has been fully drawn first.
        yield return new WaitForEndOfFrame();
        int width = (int)UIRect.rect.width;
        int height = (int)UIRect.rect.height;
        // Converts the rect's world position, which sits at its pivot, into screen pixels through
        // Camera.main.
        Vector2 screenPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Shifts from the pivot to the rect's bottom-left corner. Example: a 200 by 100 rect with
        // pivot (0.5, 0.5) at screen (400, 300) starts at x = 300, y = 250.
        float StartX = screenPosition.x - width * UIRect.pivot.x;
        float StartY = screenPosition.y - height * UIRect.pivot.y;
        // Copies the width by height block to the texture's origin. The size comes from the rect
        // in its own units, so it matches screen pixels only when the canvas is not scaled.
        texture.ReadPixels(new Rect(StartX, StartY, width, height), 0, 0);
        // Apply uploads the read pixels to the GPU so the RawImage shows them. Each call creates a
        // new Texture2D.
        texture.Apply();
        rawImage.texture = texture;
    }
}
