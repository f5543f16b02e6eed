/*
 * Handles taps on interactive props: each press reaches OnCSCall with a string code and the
 * pressed button. The matching branch flips sibling objects under the button's parent, plays
 * clips, runs DOTween rotations or moves, or changes the model animation of a DragToolPlayer. Most
 * two-state branches read a child's activeSelf, flip it, and write the new value to SQLite under
 * the app id and the parent's name, so that parent name is the key that persists the prop. Tracks
 * started through Util.PlayMusic keep their handles in fields so that a later press can stop them.
 * CaptureByUI is a coroutine that copies a UI rectangle off the screen into a RawImage.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClickEventLevel4 : ClickEvent
{
    /// <summary>
    /// Container under the scroll view content that case 33 reparents released objects into. It is
    /// looked up by full path in Awake, so the path must exist then, or reading .transform from the
    /// null result throws.
    /// </summary>
    private Transform cont;
    /// <summary>
    /// Handle string that Util.PlayMusic's callback returns for the case 26 track. A later press
    /// hands it to AudioManager to stop that track, then resets it to null so that a stale handle
    /// is not stopped twice.
    /// </summary>
    private string currentSound;
    /// <summary>
    /// Same role for the clip started by case 83, which is stopped when that case's half-second
    /// tween completes.
    /// </summary>
    private string currentSound1;
    /// <summary>
    /// Same role for the case 62 track, which is switched together with the Music child.
    /// </summary>
    private string currentSound2;
    /// <summary>
    /// Resolves the container once, rather than on every click that releases an object.
    /// </summary>
    private void Awake()
    {
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }
    /// <summary>
    /// Each branch tests num against one code. The codes are all different, so at most one branch
    /// runs, and an unknown code does nothing. obj is the pressed button, and targets are found by
    /// name under obj.transform.parent, or under its parent for 153 and 154, so a missing child
    /// name throws at .gameObject. In the toggle branches, active holds the state before the press
    /// and the stored !active holds the state after it.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        // Case 1 flips child 1_1 and chooses the clip from the old state: one clip when it was on
        // and another when it was off. Cases 9, 19 and 60 repeat this exactly.
        if (num =="1")
        {
            bool active = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!active);
            if(active)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1f, 0f, null);
            }
            else
            {
                Util.PlaySoundName("light switch", 1f, 0f, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        // Case 3 gives 1_1 the old state of 1_2, so the two stay opposite if they start opposite,
        // and the same clip plays both ways.
        if (num == "3")
        {
            bool active = obj.transform.parent.Find("1_2").gameObject.activeSelf;
            obj.transform.parent.Find("1_2").gameObject.SetActive(!active);
            obj.transform.parent.Find("1_1").gameObject.SetActive(active);
            if (active)
            {
                Util.PlaySoundName("Open and close door", 1f, 0f, null);
                // Moving the button to the last slot used here (4) or to the first (0) changes its
                // draw order, because later UI siblings render on top.
                obj.transform.SetSiblingIndex(4);
                // When 1_2 was on, the first three children of GameObject are hidden; the other
                // branch shows the same three again. GameObject must have at least three children.
                obj.transform.parent.Find("GameObject").GetChild(0).gameObject.SetActive(false);
                obj.transform.parent.Find("GameObject").GetChild(1).gameObject.SetActive(false);
                obj.transform.parent.Find("GameObject").GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                Util.PlaySoundName("Open and close door", 1f, 0f, null);
                obj.transform.SetSiblingIndex(0);
                obj.transform.parent.Find("GameObject").GetChild(0).gameObject.SetActive(true);
                obj.transform.parent.Find("GameObject").GetChild(1).gameObject.SetActive(true);
                obj.transform.parent.Find("GameObject").GetChild(2).gameObject.SetActive(true);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        // Case 6 gives 1_3 the old state of 1_4. A clip plays only when 1_4 turns on; turning it
        // off is silent.
        if (num == "6")
        {
            bool active = obj.transform.parent.Find("1_4").gameObject.activeSelf;
            obj.transform.parent.Find("1_4").gameObject.SetActive(!active);
            obj.transform.parent.Find("1_3").gameObject.SetActive(active);
            if (!active)
            {
                Util.PlaySoundName("Bottle open", 1f, 0f, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        if (num == "9")
        {
            bool active = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!active);
            if (active)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1f, 0f, null);
            }
            else
            {
                Util.PlaySoundName("light switch", 1f, 0f, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        // Case 10 is case 1 applied to child 1_2 instead of 1_1.
        if (num == "10")
        {
            bool active = obj.transform.parent.Find("1_2").gameObject.activeSelf;
            obj.transform.parent.Find("1_2").gameObject.SetActive(!active);
            if (active)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1f, 0f, null);
            }
            else
            {
                Util.PlaySoundName("light switch", 1f, 0f, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        // Case 11 swaps 1_1 and 1_2 like case 3, but with no sound, no sibling change and no extra
        // children.
        if (num == "11")
        {
            bool active = obj.transform.parent.Find("1_2").gameObject.activeSelf;
            obj.transform.parent.Find("1_2").gameObject.SetActive(!active);
            obj.transform.parent.Find("1_1").gameObject.SetActive(active);
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        if (num == "19")
        {
            bool active = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!active);
            if (active)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1f, 0f, null);
            }
            else
            {
                Util.PlaySoundName("light switch", 1f, 0f, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        // Case 26 gives red and wu both !active, with active read from red alone, so wu always
        // ends up matching red after a press. The track starts when red turns on and is stopped
        // only if a handle is held.
        if (num == "26")
        {
            bool active = obj.transform.parent.Find("red").gameObject.activeSelf;
            obj.transform.parent.Find("red").gameObject.SetActive(!active);
            obj.transform.parent.Find("wu").gameObject.SetActive(!active);
            if (active)
            {
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
            }
            else
            {
                // The lambda stores the handle whenever Util.PlayMusic reports it, and the stop
                // branch above relies on that stored value.
                Util.PlayMusic("machine1", (s) => currentSound = s, 1f, true);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        // Case 28 flips 1_1 and plays one of two candle clips, chosen from the old state.
        if (num == "28")
        {
            bool active = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!active);
            if (active)
            {
                Util.PlaySoundName("Blowing candles", 1f, 0f, null);
            }
            else
            {
                Util.PlaySoundName("lighting candle", 1f, 0f, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        // Case 33 disables the button for a one-second rotation toward zero, so the OnComplete
        // callback works as a cooldown before the button can be pressed again.
        if (num == "33")
        {
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1f, RotateMode.Fast).OnComplete(delegate
            {
                obj.GetComponent<Button>().enabled = true;
            });
            // The break after the first match means that only child 0 of room is released per
            // press. This also keeps the index from shifting while SetParent removes that child
            // from room. An empty room skips the loop.
            for (int j = 0; j < obj.transform.parent.Find("room").childCount; j++)
            {
                if (obj.transform.parent.Find("room").childCount != 0)
                {
                    // The child must carry a DragTool whose image, col and rb are assigned, since
                    // each is used without a check.
                    DragTool player = obj.transform.parent.Find("room").GetChild(j).GetComponent<DragTool>();
                    // These steps make the object draggable again: its first child is shown,
                    // raycasts and the collider are turned on, rigidbody constraints are cleared
                    // and simulation is resumed.
                    player.transform.GetChild(0).gameObject.SetActive(true);
                    player.image.raycastTarget = true;
                    player.col.enabled = true;
                    player.rb.constraints = RigidbodyConstraints2D.None;
                    player.rb.simulated = true;
                    player.transform.localScale=Vector3.one;
                    // SetParent keeps the world position, so the next line then places the object
                    // 0.3 world units below the button.
                    player.transform.SetParent(cont);
                    player.transform.position = obj.transform.position+new Vector3(0,-0.3f,0);
                    player.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    player.gameObject.SetActive(true);

                    break;
                }
            }
        }
        // Case 35 swings the parent to -15 degrees over 0.3 s, to +15 over 0.6 s and back to 0
        // over 0.3 s, for 1.2 s in total, chained through OnComplete. Green/Red stays visible and
        // the button stays locked for that time.
        if (num == "35")
        {
            obj.transform.parent.Find("Green").Find("Red").gameObject.SetActive(true);
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.DOLocalRotate(new Vector3(0, 0, -15), 0.3f, RotateMode.Fast).OnComplete(delegate
            {
                obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 15), 0.6f, RotateMode.Fast).OnComplete(delegate
                {
                    obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.3f, RotateMode.Fast).OnComplete(delegate
                    {
                        obj.GetComponent<Button>().enabled = true;
                        Util.PlaySoundName("Machine running", 1f, 0f, null);
                        obj.transform.parent.Find("Green").Find("Red").gameObject.SetActive(false);
                        // The template's world position is read before Instantiate and reapplied,
                        // so the active clone appears exactly over the template under the same
                        // parent. Each finished swing adds one more clone, and the template itself
                        // is left unchanged.
                        GameObject o = obj.transform.parent.Find("MoRoom").Find("white").gameObject;
                        Vector3 v= o.transform.position;
                        GameObject o1 = Instantiate(o, o.transform.parent);
                        o1.SetActive(true);
                        o1.transform.position = v;
                    });
                });
            });
        }
        // Case 38 runs the same 1.2-second swing, with its clip at the start and nothing spawned.
        if(num == "38")
        {
            Util.PlaySoundName("Swing_slow", 1f, 0f, null);
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.DOLocalRotate(new Vector3(0, 0, -15), 0.3f, RotateMode.Fast).OnComplete(delegate
            {
                obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 15), 0.6f, RotateMode.Fast).OnComplete(delegate
                {
                    obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.3f, RotateMode.Fast).OnComplete(delegate
                    {
                        obj.GetComponent<Button>().enabled = true;
                    });
                });
            });
        }
        // Case 42 steps a three-state cycle: neither on, then fast, then fast1, then neither
        // again. Example: with fast on, the first branch that matches turns fast off and fast1 on,
        // and the else-if chain stops there.
        if (num == "42")
        {
            if (!obj.transform.parent.Find("fast").gameObject.activeSelf && !obj.transform.parent.Find("fast1").gameObject.activeSelf)
            {
                obj.transform.parent.Find("fast").gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("fast").gameObject.activeSelf)
            {
                obj.transform.parent.Find("fast").gameObject.SetActive(false);
                obj.transform.parent.Find("fast1").gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("fast1").gameObject.activeSelf)
            {
                obj.transform.parent.Find("fast1").gameObject.SetActive(false);
            }



            // This block reads the state just set. From the example above it finds fast1 and picks
            // RunLoop, the run clip and Mask child 3. The button clip always plays, but the
            // animation, the extra clip and Mask change only if RunRoom holds a child carrying a
            // DragToolPlayer. Nothing is saved.
            if (!obj.transform.parent.Find("fast").gameObject.activeSelf && !obj.transform.parent.Find("fast1").gameObject.activeSelf)
            {
                Util.PlaySoundName("button switch", 1f, 0f, null);
                if (obj.transform.parent.Find("RunRoom").childCount != 0)
                {
                    obj.transform.parent.Find("RunRoom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.PlayAnim(AnimaitonEnum.StandNormalLoop.GetHashCode(), true);
                    Util.PlaySoundName("Walk 2 Loop", 1f, 0f, null);
                    obj.transform.parent.Find("Mask").Find("1").gameObject.SetActive(true);
                    obj.transform.parent.Find("Mask").Find("2").gameObject.SetActive(false);
                    obj.transform.parent.Find("Mask").Find("3").gameObject.SetActive(false);
                }
            }
            else if (obj.transform.parent.Find("fast").gameObject.activeSelf)
            {
                Util.PlaySoundName("button switch", 1f, 0f, null);
                if (obj.transform.parent.Find("RunRoom").childCount != 0)
                {
                    obj.transform.parent.Find("RunRoom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.PlayAnim(AnimaitonEnum.StepRightLoop.GetHashCode(), true);
                    Util.PlaySoundName("14 - walk（人走动音效）", 1f, 0f, null);
                    obj.transform.parent.Find("Mask").Find("2").gameObject.SetActive(true);
                    obj.transform.parent.Find("Mask").Find("1").gameObject.SetActive(false);
                    obj.transform.parent.Find("Mask").Find("3").gameObject.SetActive(false);
                }
            }
            else if (obj.transform.parent.Find("fast1").gameObject.activeSelf)
            {
                Util.PlaySoundName("button switch", 1f, 0f, null);
                if (obj.transform.parent.Find("RunRoom").childCount != 0)
                {
                    obj.transform.parent.Find("RunRoom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.PlayAnim(AnimaitonEnum.RunLoop.GetHashCode(), true);
                    Util.PlaySoundName("Run", 1f, 0f, null);
                    obj.transform.parent.Find("Mask").Find("3").gameObject.SetActive(true);
                    obj.transform.parent.Find("Mask").Find("1").gameObject.SetActive(false);
                    obj.transform.parent.Find("Mask").Find("2").gameObject.SetActive(false);
                }
            }
            
        }
        // Case 44 flips fast. When fast was on, RideLoop and the riding clip play; when it was
        // off, the Bike animation and clip play. Either way only if BikeRoom holds a character.
        if (num == "44")
        {
            bool active = obj.transform.parent.Find("fast").gameObject.activeSelf;
            obj.transform.parent.Find("fast").gameObject.SetActive(!active);
            if (active)
            {
                Util.PlaySoundName("button switch", 1f, 0f, null);
                if (obj.transform.parent.Find("BikeRoom").childCount != 0)
                {
                    obj.transform.parent.Find("BikeRoom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.PlayAnim(AnimaitonEnum.RideLoop.GetHashCode(), true);
                    Util.PlaySoundName("Riding bike", 1f, 0f, null);                    
                }
                
            }
            else
            {
                Util.PlaySoundName("button switch", 1f, 0f, null);
                if (obj.transform.parent.Find("BikeRoom").childCount != 0)
                {
                    obj.transform.parent.Find("BikeRoom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.PlayAnim(AnimaitonEnum.Bike.GetHashCode(), true);
                    Util.PlaySoundName("Bike", 1f, 0f, null);
                }
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        // Case 45 cycles 1_1 to 1_2 to 1_3 and back to 1_1, playing a clip and giving the
        // YuJiaRoom character a new animation at each step. If none of the three is on, only the
        // button clip plays. The state is not saved.
        if(num == "45")
        {
            Util.PlaySoundName("button switch", 1f, 0f, null);
            if (obj.transform.parent.Find("1_1").gameObject.activeSelf)
            {
                Util.PlaySoundName("crave", 1f, 0f, null);
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
                obj.transform.parent.Find("1_2").gameObject.SetActive(true);
                if (obj.transform.parent.Find("YuJiaRoom").childCount != 0)
                {
                    obj.transform.parent.Find("YuJiaRoom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.PlayAnim(AnimaitonEnum.SearchLoop.GetHashCode(), true);
                }
            }
            else if (obj.transform.parent.Find("1_2").gameObject.activeSelf)
            {
                Util.PlaySoundName("crave", 1f, 0f, null);
                obj.transform.parent.Find("1_2").gameObject.SetActive(false);
                obj.transform.parent.Find("1_3").gameObject.SetActive(true);
                if (obj.transform.parent.Find("YuJiaRoom").childCount != 0)
                {
                    obj.transform.parent.Find("YuJiaRoom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.PlayAnim(AnimaitonEnum.MopLoop.GetHashCode(), true);
                }
            }
            else if (obj.transform.parent.Find("1_3").gameObject.activeSelf)
            {
                Util.PlaySoundName("crave", 1f, 0f, null);
                obj.transform.parent.Find("1_3").gameObject.SetActive(false);
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                if (obj.transform.parent.Find("YuJiaRoom").childCount != 0)
                {
                    // This is the only PlayAnim call in the cycle that passes false as its second
                    // argument.
                    obj.transform.parent.Find("YuJiaRoom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.PlayAnim(AnimaitonEnum.Hold.GetHashCode(), false);
                }
            }
        }
        // Case 54 flips Light. Both branches play the same clip, so only visibility and the saved
        // value depend on the old state.
        if (num == "54")
        {
            bool active = obj.transform.parent.Find("Light").gameObject.activeSelf;
            obj.transform.parent.Find("Light").gameObject.SetActive(!active);
            if (active)
            {
                Util.PlaySoundName("button switch", 1f, 0f, null);
            }
            else
            {
                Util.PlaySoundName("button switch", 1f, 0f, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        if (num == "60")
        {
            bool active = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!active);
            if (active)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1f, 0f, null);
            }
            else
            {
                Util.PlaySoundName("light switch", 1f, 0f, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        // Case 62 works like case 26, with the Music child and the currentSound2 handle.
        if(num == "62")
        {
            bool active = obj.transform.parent.Find("Music").gameObject.activeSelf;
            obj.transform.parent.Find("Music").gameObject.SetActive(!active);
            if (active)
            {
                if (!string.IsNullOrEmpty(currentSound2))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound2);
                    currentSound2 = null;
                }
            }
            else
            {
                Util.PlayMusic("dance kit", (s) => currentSound2 = s, 1f, true);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        // Case 67 gives child 1 the old state of 1_1 and resizes the button. When 1_1 was on, the
        // button becomes 267x600 at local x 0; otherwise it becomes 550x600 at x -206, which is
        // 283 units wider and shifted left.
        if (num == "67")
        {
            bool active = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!active);
            obj.transform.parent.Find("1").gameObject.SetActive(active);
            if (active)
            {
                Util.PlaySoundName("2 - menu open （菜单展开音）", 1f, 0f, null);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(267, 600);
                obj.transform.localPosition=new Vector3(0,0,0);
            }
            else
            {
                Util.PlaySoundName("2 - menu open （菜单展开音）", 1f, 0f, null);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(550, 600);
                obj.transform.localPosition = new Vector3(-206, 0, 0);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        // Case 70 is the same swap with child 1, and it plays the same clip in both directions.
        if (num == "70")
        {
            bool active = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!active);
            obj.transform.parent.Find("1").gameObject.SetActive(active);
            if (active)
            {
                Util.PlaySoundName("10 - towel（毛巾音效）", 1f, 0f, null);
            }
            else
            {
                Util.PlaySoundName("10 - towel（毛巾音效）", 1f, 0f, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        // Case 83 is a one-shot action: it starts the track, shows Pen and locks the button for
        // 0.5 s. When the tween ends it hides Pen, unlocks the button and stops the track if a
        // handle has been stored. It saves nothing.
        if (num == "83")
        {
            Util.PlayMusic("Butter spray",(s)=>currentSound1=s, 1f, true);
            obj.transform.parent.Find("Pen").gameObject.SetActive(true);
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).OnComplete(delegate
            {
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("Pen").gameObject.SetActive(false);
                if (!string.IsNullOrEmpty(currentSound1))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound1);
                    currentSound1 = null;
                }
            });
        }
        // Case 84 gives child 1 the old state of 1_2 and moves the button to sibling index 2 when
        // 1_2 was on, or to index 1 when it was off.
        if (num == "84")
        {
            bool active = obj.transform.parent.Find("1_2").gameObject.activeSelf;
            obj.transform.parent.Find("1_2").gameObject.SetActive(!active);
            obj.transform.parent.Find("1").gameObject.SetActive(active);
            if (active)
            {
                Util.PlaySoundName("sliding door2", 1f, 0f, null);
                obj.transform.SetSiblingIndex(2);
            }
            else
            {
                Util.PlaySoundName("sliding door", 1f, 0f, null);
                obj.transform.SetSiblingIndex(1);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        // Case 153 first locks its own button, then the btn under sibling 154, 154_1 and 154_2 of
        // the grandparent. Each one is unlocked by its own 0.5-second rotation to zero on the
        // grandparent.
        if (num == "153")
        {
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).OnComplete(delegate
            {
                obj.GetComponent<Button>().enabled = true;
            });
            obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).OnComplete(delegate
            {
                obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = true;
            });
            obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).OnComplete(delegate
            {
                obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = true;
            });
            obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).OnComplete(delegate
            {
                obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = true;
            });
            // When open was on, the left mask moves +150 and the right mask -150 over 0.5 s, and
            // GameObject is hidden once a 0.5-second tween on obj ends. When open was off, the
            // moves are reversed and GameObject shows at once.
            bool active = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!active);
            if (active)
            {
                Util.PlaySoundName("elevator door close", 1f, 0f, null);
                // The moves are relative, so a close followed by an open cancels out. Example: a
                // left panel at -150 goes to 0 and then back to -150. Repeated presses of the same
                // kind would keep adding 150.
                obj.transform.parent.Find("mask").Find("left").DOLocalMoveX(150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                obj.transform.parent.Find("mask").Find("right").DOLocalMoveX(-150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                obj.transform.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).OnComplete(delegate
                {
                    obj.transform.parent.Find("GameObject").gameObject.SetActive(false);
                });
            }
            else
            {
                Util.PlaySoundName("elevator door close", 1f, 0f, null);
                obj.transform.parent.Find("mask").Find("left").DOLocalMoveX(-150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                obj.transform.parent.Find("mask").Find("right").DOLocalMoveX(150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                obj.transform.parent.Find("GameObject").gameObject.SetActive(true);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        // Case 154 locks the buttons of 153, 154, 154_1 and 154_2 for 0.5 s and flips its own 1_1.
        // It then drives the door of 153 with the same moves as case 153.
        if (num == "154")
        {
            obj.transform.parent.parent.Find("153").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).OnComplete(delegate
            {
                obj.transform.parent.parent.Find("153").Find("btn").GetComponent<Button>().enabled = true;
            });
            obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).OnComplete(delegate
            {
                obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = true;
            });
            obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).OnComplete(delegate
            {
                obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = true;
            });
            obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).OnComplete(delegate
            {
                obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = true;
            });
            bool active = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!active);
            if (active)
            {
                Util.PlaySoundName("button switch", 1f, 0f, null);
                // The door is closed only when 1_1 was on and 153 is still open, so a door that is
                // already closed is not pushed a further 150.
                if (obj.transform.parent.parent.Find("153").Find("open").gameObject.activeSelf)
                {
                    obj.transform.parent.parent.Find("153").Find("open").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("left").DOLocalMoveX(150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("right").DOLocalMoveX(-150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                    obj.transform.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).OnComplete(delegate
                    {
                        obj.transform.parent.parent.Find("153").Find("GameObject").gameObject.SetActive(false);
                    });
                }
            }
            else
            {
                Util.PlaySoundName("button switch", 1f, 0f, null);
                // The door is opened only when 1_1 was off and 153 is closed, which keeps the
                // relative moves paired as in case 153.
                if (!obj.transform.parent.parent.Find("153").Find("open").gameObject.activeSelf)
                {
                    obj.transform.parent.parent.Find("153").Find("open").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("left").DOLocalMoveX(-150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("right").DOLocalMoveX(150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                    obj.transform.parent.parent.Find("153").Find("GameObject").gameObject.SetActive(true);
                }
            }
            // Only this prop's parent name is written, so the open flag changed in 153 above is
            // not stored under 153's key by this branch.
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }



    }
    /// <summary>
    /// 截屏UI
    /// </summary>
    /// <param name="UIRect">想要截屏的UI组件</param>
    /// <param name="rawImage">想要将截屏内容存放在哪里</param>
    /// <returns></returns>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        // Waiting for the end of the frame lets the UI finish drawing before ReadPixels copies
        // from the current render target.
        yield return new WaitForEndOfFrame();

        // The rect size is in local units, truncated to int, and is used as a pixel count. The
        // capture therefore covers the rect exactly only when one unit maps to one screen pixel.
        int width = (int)UIRect.rect.width;
        int height = (int)UIRect.rect.height;

        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);


        // A new texture without alpha or mipmaps is made on each call.
        Texture2D t2d = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Subtracting size times pivot moves from the pivot to the lower-left corner. Example: a
        // 200x100 rect with pivot (0.5, 0.5) at screen (500, 300) gives x = 400 and y = 250, so
        // the read covers 400 to 600 and 250 to 350.
        float x = screenPos.x - width * UIRect.pivot.x;
        float y = screenPos.y - height * UIRect.pivot.y;

        // The pixels land at the texture origin, and Apply uploads them to the GPU so that the
        // RawImage shows the new content.
        t2d.ReadPixels(new Rect(x, y, width, height), 0, 0);
        t2d.Apply();

        rawImage.texture = t2d;
    }
}
