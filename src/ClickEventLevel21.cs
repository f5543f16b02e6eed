/*
 * Dispatches taps in a scrolling room scene by a string code: OnCSCall runs the branch whose code
 * equals num, toggling sibling objects, tweening them with DOTween, playing named sounds and, in
 * most branches, saving the new on/off flag in SQLite under the app id and the tapped object's
 * parent name. Awake caches the content root and ten ball transforms, which the "66" branch later
 * reparents into a BallRoom slot and releases into the content as draggable physics objects.
 * Several branches disable the tapped Button while a tween runs and re-enable it in the tween's
 * completion callback, so a second tap cannot start a new move mid-animation. CaptureByUI is a
 * separate coroutine that copies the screen pixels under a RectTransform into a RawImage.
 */
using DG;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.UI;

public class ClickEventLevel21 : ClickEvent
{
    /// <summary>
    /// Ten ball transforms, looked up once in Awake. The "66" branch may reparent one of them,
    /// picked at random, back into the BallRoom slot. Each field keeps referring to the same object
    /// wherever it has since been moved.
    /// </summary>
    Transform ball1;
    Transform ball2;
    Transform ball3;
    Transform ball4;
    Transform ball5;
    Transform ball6;
    Transform ball7;
    Transform ball8;
    Transform ball9;
    Transform ball10;
    /// <summary>
    /// Scroll content root. Items released from a container are reparented here, so they leave the
    /// container and take part in dragging and physics in the scene.
    /// </summary>
    Transform cont;
    public string currentSound;
    void Awake()
    {
        // GameObject.Find returns only active objects, so every path below must exist and be
        // active when Awake runs; otherwise the .transform access throws and the fields stay
        // unset.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        // At Awake time all ten balls sit under the BallRoom of object 66. The first "66" cycles
        // therefore find BallRoom non-empty and release one of these existing balls instead of
        // adding a new one.
        ball1 = GameObject.Find(
            "GameUI/BG/Scroll View/Viewport/Content/part2/Up/66/BallRoom/66_1").transform;
        ball2 = GameObject.Find(
            "GameUI/BG/Scroll View/Viewport/Content/part2/Up/66/BallRoom/66_2").transform;
        ball3 = GameObject.Find(
            "GameUI/BG/Scroll View/Viewport/Content/part2/Up/66/BallRoom/66_3").transform;
        ball4 = GameObject.Find(
            "GameUI/BG/Scroll View/Viewport/Content/part2/Up/66/BallRoom/66_4").transform;
        ball5 = GameObject.Find(
            "GameUI/BG/Scroll View/Viewport/Content/part2/Up/66/BallRoom/66_5").transform;
        ball6 = GameObject.Find(
            "GameUI/BG/Scroll View/Viewport/Content/part2/Up/66/BallRoom/66_6").transform;
        ball7 = GameObject.Find(
            "GameUI/BG/Scroll View/Viewport/Content/part2/Up/66/BallRoom/66_7").transform;
        ball8 = GameObject.Find(
            "GameUI/BG/Scroll View/Viewport/Content/part2/Up/66/BallRoom/66_8").transform;
        ball9 = GameObject.Find(
            "GameUI/BG/Scroll View/Viewport/Content/part2/Up/66/BallRoom/66_9").transform;
        ball10 = GameObject.Find(
            "GameUI/BG/Scroll View/Viewport/Content/part2/Up/66/BallRoom/66_10").transform;
    }

    /// <summary>
    /// num selects the branch and obj is the tapped object. Every branch navigates from
    /// obj.transform.parent by child name, so the tapped object's siblings must carry the expected
    /// names (room, light, 1_1, open, up, and so on), or Find returns null and the next access
    /// throws. The branches are separate ifs on distinct codes, so at most one runs per call, and
    /// an unknown code does nothing.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        if (num == "1")
        {
            Util.PlaySoundName("bottom_Save button");
            // The first child of room steps through y 0 → 105 → 213 → 319, and the last step snaps
            // back to 0, so taps cycle through three moves. Vector3 == allows only a tiny
            // tolerance: a position that matches none of the three leaves the tap with just the
            // sound.
            if (obj.transform.parent.Find("room").GetChild(0).localPosition 
                == new Vector3(0,0,0))
            {
                // The button stays off for the 2-second tween, so a tap during the move cannot
                // start a second tween on the same transform.
                obj.GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("room").GetChild(0).DOLocalMoveY(105,2).OnComplete((() =>
                {
                    obj.GetComponent<Button>().enabled = true; 
                }));
            }
            else if (obj.transform.parent.Find("room").GetChild(0).localPosition 
                     == new Vector3(0,105,0))
            {
                obj.GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("room").GetChild(0).DOLocalMoveY(213,2).OnComplete((() =>
                {
                    obj.GetComponent<Button>().enabled = true; 
                }));
            }
            else if (obj.transform.parent.Find("room").GetChild(0).localPosition 
                     == new Vector3(0,213,0))
            {
                obj.GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("room").GetChild(0).DOLocalMoveY(319,2).OnComplete((() =>
                {
                    obj.GetComponent<Button>().enabled = true; 
                    // The snap back to 0 happens after the tween reaches 319, so the next tap
                    // matches the first branch again.
                    obj.transform.parent.Find("room").GetChild(0).localPosition = new Vector3(0,0,0);
                }));
            }
        }
        if (num == "2")
        {
            // state is the value before the tap. "light" is set to !state and !state is stored, so
            // the saved flag always equals the new visibility. Because the key is the parent's
            // name, two parents with the same name share one stored value.
            var state = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!state);
            // The sound is chosen from the old state: turning a visible light off plays "light
            // switch", and turning it on plays the other clip.
            if (state)
            {
                Util.PlaySoundName("light switch");
            }
            else
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "5")
        {
            // Same pattern as "2", but it toggles the "1_1" child.
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            if (state)
            {
                Util.PlaySoundName("light switch");
            }
            else
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "21")
        {
            // Toggles "open" and rotates the lid "up" over 0.1 s: back to 0 when it was open, or
            // to 45 degrees on z when it was closed. Both directions play the same sound.
            var state = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!state);
            if (state)
            {
                Util.PlaySoundName("opening lid");
                obj.transform.parent.Find("up").DOLocalRotate(new Vector3(0,0,0),0.1f);
            }
            else
            {
                Util.PlaySoundName("opening lid");
                obj.transform.parent.Find("up").DOLocalRotate(new Vector3(0,0,45),0.1f);
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "22")
        {
            // "22" to "29" and "60" are silent toggles of 1_1 that save the new flag the same way.
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "25")
        {
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "26")
        {
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "27")
        {
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "28")
        {
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "29")
        {
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "37")
        {
            Util.PlaySoundName("bottom_Save button");
            // Same three-step cycle as "1", but with x fixed at 1: y goes 5.6 → 189 → 370 → 556,
            // then snaps back to (1, 5.6, 0). The rest position in the scene must equal 5.6 within
            // Vector3 tolerance for the first tap to match.
            if (obj.transform.parent.Find("room").GetChild(0).localPosition 
                == new Vector3(1, 5.6f, 0))
            {
                obj.GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("room").GetChild(0).DOLocalMoveY(189,2).OnComplete((() =>
                {
                    obj.GetComponent<Button>().enabled = true; 
                }));
            }
            else if (obj.transform.parent.Find("room").GetChild(0).localPosition 
                     == new Vector3(1,189,0))
            {
                obj.GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("room").GetChild(0).DOLocalMoveY(370,2).OnComplete((() =>
                {
                    obj.GetComponent<Button>().enabled = true; 
                }));
            }
            else if (obj.transform.parent.Find("room").GetChild(0).localPosition 
                     == new Vector3(1,370,0))
            {
                obj.GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("room").GetChild(0).DOLocalMoveY(556,2).OnComplete((() =>
                {
                    obj.GetComponent<Button>().enabled = true; 
                    obj.transform.parent.Find("room").GetChild(0).localPosition = 
                        new Vector3(1,5.6f,0);
                }));
            }
        }
        if (num == "46")
        {
            Util.PlaySoundName("Door open and close");
            // close and open take opposite values. Worked case: close visible (state true) leaves
            // close hidden and open shown. The saved value is the new close visibility, so a
            // stored true means closed.
            var state = obj.transform.parent.Find("close").gameObject.activeSelf;
            obj.transform.parent.Find("close").gameObject.SetActive(!state);
            obj.transform.parent.Find("open").gameObject.SetActive(state);
            #region 可穿透
            
            // This reads "open" after it was set, so it follows the new state. Open enables three
            // bgcollider objects under GameObject_100 and narrows the tap area to 100x400 at x
            // 117. Closed disables them and widens the area to 200x400 at x -9.
            if (obj.transform.parent.Find("open").gameObject.activeSelf)
            {
                obj.transform.parent.Find("GameObject_100").Find("bgcollider_5").gameObject.SetActive(true);
                obj.transform.parent.Find("GameObject_100").Find("bgcollider_6").gameObject.SetActive(true);
                obj.transform.parent.Find("GameObject_100").Find("bgcollider_7").gameObject.SetActive(true);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(100,400);
                obj.transform.localPosition = new Vector3(117,-16,0);
            }
            else
            {
                obj.transform.parent.Find("GameObject_100").Find("bgcollider_5").gameObject.SetActive(false);
                obj.transform.parent.Find("GameObject_100").Find("bgcollider_6").gameObject.SetActive(false);
                obj.transform.parent.Find("GameObject_100").Find("bgcollider_7").gameObject.SetActive(false);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(200,400);
                obj.transform.localPosition = new Vector3(-9,-16,0);
            }
            #endregion
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "47")
        {
            // Cycles the visible child of room 0 → 1 → 2 → 0, so exactly one of the first three
            // shows. If none of them is active, nothing changes. Nothing is saved.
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
        if (num == "50")
        {
            // 1_1 is toggled while "1" and "bag1" take the old value, so they are visible exactly
            // when 1_1 is hidden, as long as they started opposite. Both branches of the next
            // check play the same sound.
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            obj.transform.parent.Find("1").gameObject.SetActive(state);
            obj.transform.parent.Find("bag1").gameObject.SetActive(state);
            if (state)
            {
                Util.PlaySoundName("Open box");
            }
            else
            {
                Util.PlaySoundName("Open box");
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "52")
        {
            // Candle toggle: "1" shows the opposite of 1_1. The blowing sound plays when 1_1 was
            // visible, and the lighting sound plays when it was hidden.
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            obj.transform.parent.Find("1").gameObject.SetActive(state);
            if (state)
            {
                Util.PlaySoundName("Blowing candles");
            }
            else
            {
                Util.PlaySoundName("lighting candle");
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "57")
        {
            // Same as "5", but the sounds are swapped: the light-off clip plays when 1_1 was
            // visible before the tap.
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            if (state)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "60")
        {
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "61")
        {
            Util.PlaySoundName("opening lid");
            // The lid cycles through three cases. If "up" is visible, it swaps to up_1, which
            // opens the lid. If the lid is open with items in room, one item is released. If it is
            // open with room empty, "up" shows again and the lid closes.
            if (obj.transform.parent.Find("up").gameObject.activeSelf)
            {
                obj.transform.parent.Find("up").gameObject.SetActive(false);
                obj.transform.parent.Find("up_1").gameObject.SetActive(true);
            }
            else if (!obj.transform.parent.Find("up").gameObject.activeSelf
                     && obj.transform.parent.Find("room").childCount != 0)
            {
                // The button is off while a one-second rotate tween to zero runs, and its
                // completion re-enables it. This limits releases to one per second.
                obj.GetComponent<Button>().enabled = false;
                obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete((() =>
                {
                    obj.GetComponent<Button>().enabled = true;
                }));
                // Only child 0 is released. The first pass finds childCount non-zero, which the
                // else-if condition guarantees, moves that child to cont, and break ends the loop.
                for (int i = 0; i < obj.transform.parent.Find("room").childCount; i++)
                {
                    if (obj.transform.parent.Find("room").childCount != 0)
                    {
                        // Each room child needs UGUIDrag and DragTool components, and DragTool's
                        // image, col and rb fields must be set, or this throws.
                        obj.transform.parent.Find("room").GetChild(i).GetComponent<UGUIDrag>()
                            .enabled = true;
                        DragTool dragTool = obj.transform.parent.
                            Find("room").GetChild(i).GetComponent<DragTool>();
                        dragTool.transform.GetChild(0).gameObject.SetActive(true);
                        dragTool.image.raycastTarget = true;
                        dragTool.col.enabled = true;
                        // Clearing the constraints and enabling simulation lets the Rigidbody2D
                        // fall freely. Scale is reset to one in case the container had shrunk the
                        // child.
                        dragTool.rb.constraints = RigidbodyConstraints2D.None;
                        dragTool.rb.simulated = true;
                        dragTool.transform.localScale = Vector3.one;
                        // SetParent keeps the world position by default. The next statement then
                        // places the item 0.3 world units below the tapped button.
                        dragTool.transform.SetParent(cont);
                        dragTool.transform.position = 
                            obj.transform.position +new Vector3(0,-0.3f,0) ;
                        dragTool.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                        dragTool.gameObject.SetActive(true);
                        break;
                    }
                }
            }
            else if (!obj.transform.parent.Find("up").gameObject.activeSelf
                     && obj.transform.parent.Find("room").childCount == 0)
            {
                obj.transform.parent.Find("up").gameObject.SetActive(true);
                obj.transform.parent.Find("up_1").gameObject.SetActive(false);
            }
        }
        if (num == "64")
        {
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            if (state)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "66")
        {
            // Shows child 1 of "button" for the whole cycle and disables the tap until the last
            // tween completes.
            obj.transform.parent.Find("button").GetChild(1).gameObject.SetActive(true);
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.Find("button").GetChild(1).gameObject.SetActive(true);

            // DOLocalMoveY without SetRelative tweens to an absolute local y (30, 40 or 50) over
            // staggered times of 0.1 to 0.5 s. Only children 0, 1, 2, 5, 8, 10 and 15 to 21 of
            // Image's first child move, so that child needs at least 22 children.
            obj.transform.parent.Find("Image").GetChild(0).GetChild(0)
                .DOLocalMoveY(30, 0.2f);
            obj.transform.parent.Find("Image").GetChild(0).GetChild(1)
                .DOLocalMoveY(30, 0.5f);
            obj.transform.parent.Find("Image").GetChild(0).GetChild(2)
                .DOLocalMoveY(30, 0.3f);
            obj.transform.parent.Find("Image").GetChild(0).GetChild(5)
                .DOLocalMoveY(40, 0.4f);
            obj.transform.parent.Find("Image").GetChild(0).GetChild(8)
                .DOLocalMoveY(40, 0.1f);
            obj.transform.parent.Find("Image").GetChild(0).GetChild(10)
                .DOLocalMoveY(40, 0.4f);
            obj.transform.parent.Find("Image").GetChild(0).GetChild(15)
                .DOLocalMoveY(40, 0.1f);
            obj.transform.parent.Find("Image").GetChild(0).GetChild(16)
                .DOLocalMoveY(40, 0.5f);
            obj.transform.parent.Find("Image").GetChild(0).GetChild(17)
                .DOLocalMoveY(50, 0.2f);
            obj.transform.parent.Find("Image").GetChild(0).GetChild(18)
                .DOLocalMoveY(50, 0.2f);
            obj.transform.parent.Find("Image").GetChild(0).GetChild(19)
                .DOLocalMoveY(50, 0.5f);
            obj.transform.parent.Find("Image").GetChild(0).GetChild(20)
                .DOLocalMoveY(50, 0.1f);
            // Child 21 moves relatively, rising 50 from wherever it is. Its 0.5 s completion
            // starts the shake phase, by which point the shorter lifts have already finished.
            obj.transform.parent.Find("Image").GetChild(0).GetChild(21)
                .DOLocalMoveY(50, 0.5f).SetRelative().OnComplete((() =>
            {
                Util.PlaySoundName("plastic-ball-rolling");
                for (int j = 0; j < obj.transform.parent.Find("Image").GetChild(0).childCount; j++)
                {
                    // The int overload of Random.Range excludes its max, so a is 20 to 49. The
                    // shake settings are 3 s, strength a, vibrato 10, randomness 90, no snapping,
                    // and fade-out on. Every child of the container shakes, not only the lifted
                    // ones.
                    var a = UnityEngine.Random.Range(20, 50);
                    var b = UnityEngine.Random.Range(0, 20);
                    obj.transform.parent.Find("Image").GetChild(0).GetChild(j)
                        .DOShakePosition(3, a,10,90,false,true);
                }

               // A 3-second rotate to zero acts as a timer matching the 3-second shake. Its
               // completion drops the children back down.
               obj.transform.DOLocalRotate(Vector3.zero, 3).OnComplete((() =>
               {
                   // Hides the indicator and tweens the lifted children to absolute y -30, -40 or
                   // -50. Child 21 moves relatively by -50, so it returns by the amount it rose.
                   obj.transform.parent.Find("button").GetChild(1).gameObject.SetActive(false);
                   obj.transform.parent.Find("Image").GetChild(0).GetChild(0)
                       .DOLocalMoveY(-30, 0.2f);
                   obj.transform.parent.Find("Image").GetChild(0).GetChild(1)
                       .DOLocalMoveY(-30, 0.5f);
                   obj.transform.parent.Find("Image").GetChild(0).GetChild(2)
                       .DOLocalMoveY(-30, 0.3f);
                   obj.transform.parent.Find("Image").GetChild(0).GetChild(5)
                       .DOLocalMoveY(-40, 0.4f);
                   obj.transform.parent.Find("Image").GetChild(0).GetChild(8)
                       .DOLocalMoveY(-40, 0.1f);
                   obj.transform.parent.Find("Image").GetChild(0).GetChild(10)
                       .DOLocalMoveY(-40, 0.4f);
                   obj.transform.parent.Find("Image").GetChild(0).GetChild(15)
                       .DOLocalMoveY(-40, 0.1f);
                   obj.transform.parent.Find("Image").GetChild(0).GetChild(16)
                       .DOLocalMoveY(-40, 0.5f);
                   obj.transform.parent.Find("Image").GetChild(0).GetChild(17)
                       .DOLocalMoveY(-50, 0.2f);
                   obj.transform.parent.Find("Image").GetChild(0).GetChild(18)
                       .DOLocalMoveY(-50, 0.2f);
                   obj.transform.parent.Find("Image").GetChild(0).GetChild(19)
                       .DOLocalMoveY(-50, 0.5f);
                   obj.transform.parent.Find("Image").GetChild(0).GetChild(20)
                       .DOLocalMoveY(-50, 0.1f);
                   obj.transform.parent.Find("Image").GetChild(0).GetChild(21)
                       .DOLocalMoveY(-50, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                   // Another 1-second rotate to zero delays the dispense. The button comes back
                   // only here, so each tap locks it for about 0.5 + 3 + 1 = 4.5 s.
                   obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete((() =>
                   {
                       obj.GetComponent<Button>().enabled = true;
                       // A new ball is added only when BallRoom is empty. Random.Range(1, 11)
                       // yields 1 to 10, so exactly one of the ten branches below always runs.
                       if (obj.transform.parent.Find("BallRoom").childCount == 0)
                       {
                           var b = UnityEngine.Random.Range(1, 11);
                           if (b == 1)
                           {
                               // SetParent pulls the cached ball from wherever it is, including
                               // the content after an earlier release, and localPosition zero
                               // centres it in the slot. 1_2 is hidden and faded to alpha 0 so the
                               // later reveal in "66_1" fades in from transparent.
                               ball1.SetParent(obj.transform.parent.Find("BallRoom"));
                               ball1.localPosition = new Vector3(0, 0, 0);
                               ball1.GetComponent<Image>().raycastTarget = false;
                               ball1.Find("1_1").gameObject.SetActive(false);
                               ball1.Find("1_2").gameObject.SetActive(false);
                               ball1.Find("1_2").GetComponent<Image>().DOFade(0,1);
                           }
                           else if (b == 2)
                           {
                               ball2.SetParent(obj.transform.parent.Find("BallRoom"));
                               ball2.localPosition = new Vector3(0, 0, 0);
                               ball2.GetComponent<Image>().raycastTarget = false;
                               ball2.Find("1_1").gameObject.SetActive(false);
                               ball2.Find("1_2").gameObject.SetActive(false);
                               ball2.Find("1_2").GetComponent<Image>().DOFade(0,1);
                           }
                           else if (b == 3)
                           {
                               ball3.SetParent(obj.transform.parent.Find("BallRoom"));
                               ball3.localPosition = new Vector3(0, 0, 0);
                               ball3.GetComponent<Image>().raycastTarget = false;
                               ball3.Find("1_1").gameObject.SetActive(false);
                               ball3.Find("1_2").gameObject.SetActive(false);
                               ball3.Find("1_2").GetComponent<Image>().DOFade(0,1);
                           }
                           else if (b == 4)
                           {
                               ball4.SetParent(obj.transform.parent.Find("BallRoom"));
                               ball4.localPosition = new Vector3(0, 0, 0);
                               ball4.GetComponent<Image>().raycastTarget = false;
                               ball4.Find("1_1").gameObject.SetActive(false);
                               ball4.Find("1_2").gameObject.SetActive(false);
                               ball4.Find("1_2").GetComponent<Image>().DOFade(0,1);
                           }
                           else if (b == 5)
                           {
                               ball5.SetParent(obj.transform.parent.Find("BallRoom"));
                               ball5.localPosition = new Vector3(0, 0, 0);
                               ball5.GetComponent<Image>().raycastTarget = false;
                               ball5.Find("1_1").gameObject.SetActive(false);
                               ball5.Find("1_2").gameObject.SetActive(false);
                               ball5.Find("1_2").GetComponent<Image>().DOFade(0,1);
                           }
                           else if (b == 6)
                           {
                               ball6.SetParent(obj.transform.parent.Find("BallRoom"));
                               ball6.localPosition = new Vector3(0, 0, 0);
                               ball6.GetComponent<Image>().raycastTarget = false;
                               ball6.Find("1_1").gameObject.SetActive(false);
                               ball6.Find("1_2").gameObject.SetActive(false);
                               ball6.Find("1_2").GetComponent<Image>().DOFade(0,1);
                           }
                           else if (b == 7)
                           {
                               ball7.SetParent(obj.transform.parent.Find("BallRoom"));
                               ball7.localPosition = new Vector3(0, 0, 0);
                               ball7.GetComponent<Image>().raycastTarget = false;
                               ball7.Find("1_1").gameObject.SetActive(false);
                               ball7.Find("1_2").gameObject.SetActive(false );
                               ball7.Find("1_2").GetComponent<Image>().DOFade(0,1);
                           }
                           else if (b == 8)
                           {
                               ball8.SetParent(obj.transform.parent.Find("BallRoom"));
                               ball8.localPosition = new Vector3(0, 0, 0);
                               ball8.GetComponent<Image>().raycastTarget = false;
                               ball8.Find("1_1").gameObject.SetActive(false);
                               ball8.Find("1_2").gameObject.SetActive(false);
                               ball8.Find("1_2").GetComponent<Image>().DOFade(0,1);
                           }
                           else if (b == 9)
                           {
                               ball9.SetParent(obj.transform.parent.Find("BallRoom"));
                               ball9.localPosition = new Vector3(0, 0, 0);
                               ball9.GetComponent<Image>().raycastTarget = false;
                               ball9.Find("1_1").gameObject.SetActive(false);
                               ball9.Find("1_2").gameObject.SetActive(false);
                               ball9.Find("1_2").GetComponent<Image>().DOFade(0,1);
                           }
                           else if (b == 10)
                           {
                               ball10.SetParent(obj.transform.parent.Find("BallRoom"));
                               ball10.localPosition = new Vector3(0, 0, 0);
                               ball10.GetComponent<Image>().raycastTarget = false;
                               ball10.Find("1_1").gameObject.SetActive(false);
                               ball10.Find("1_2").gameObject.SetActive(false);
                               ball10.Find("1_2").GetComponent<Image>().DOFade(0,1);
                           }
                       }

                       // After the block above, BallRoom is never empty. Worked case: empty slot →
                       // one ball added → childCount 1 → a1 = Range(0, 1) = 0 → that same ball is
                       // released.
                       if (obj.transform.parent.Find("BallRoom").childCount != 0)
                       {
                           Util.PlaySoundName("Bread fall");
                           // The int Range excludes its max, so a1 is always a valid child index.
                           var a1 = UnityEngine.Random.Range(0,
                               obj.transform.parent.Find("BallRoom").childCount);
                           DragTool dragTool2 = obj.transform.parent.Find(
                               "BallRoom").GetChild(a1).GetComponent<DragTool>();
                           // Unlike "61", this also shows the "btn" child and leaves the position
                           // alone. SetParent keeps the world position, so the ball appears where
                           // BallRoom is.
                           dragTool2.transform.GetChild(0).gameObject.SetActive(true);
                           dragTool2.transform.Find("btn").gameObject.SetActive(true);
                           dragTool2.image.raycastTarget = true;
                           dragTool2.col.enabled = true;
                           dragTool2.rb.constraints = RigidbodyConstraints2D.None;
                           dragTool2.rb.simulated = true;
                           dragTool2.transform.localScale = Vector3.one;
                           dragTool2.transform.SetParent(cont);
                           dragTool2.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                           dragTool2.gameObject.SetActive(true);
                       }
                   }));
               }));
            }));
        }
        if (num == "66_1")
        {
            // obj's parent is a ball. The reveal runs only while 1_2 is hidden: child 0 hides, 1_1
            // and 1_2 show, and 1_2 fades to alpha 1 over 2 s. Further taps do nothing until "66"
            // hides 1_2 again.
            if (!obj.transform.parent.Find("1_2").gameObject.activeSelf)
            {
                Util.PlaySoundName("eye wink");
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                obj.transform.parent.GetChild(0).gameObject.SetActive(false);
                obj.transform.parent.Find("1_2").gameObject.SetActive(true);
                obj.transform.parent.Find("1_2").GetComponent<Image>().DOFade(1,2);
            }
        }
        if (num == "75")
        {
            // "75", "77", "80" and "83" repeat the "57" toggle with the same sound mapping and
            // save.
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            if (state)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "77")
        {
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            if (state)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "80")
        {
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            if (state)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "83")
        {
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            if (state)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
        if (num == "84")
        {
            // Same candle toggle as "52".
            var state = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!state);
            obj.transform.parent.Find("1").gameObject.SetActive(state);
            if (state)
            {
                Util.PlaySoundName("Blowing candles");
            }
            else
            {
                Util.PlaySoundName("lighting candle");
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!state);
        }
    }

    /// <summary>
    /// A coroutine, so it only runs when started with StartCoroutine. It captures the screen area
    /// covered by UIRect into a new texture and shows that texture in rawImage.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        yield return new WaitForEndOfFrame();  //因为读取Rect截图是读取窗口RenderBuff里的像素信息，所以需要等渲染完
        Vector3[] corners = new Vector3[4];
        // GetWorldCorners fills the corners as bottom-left, top-left, top-right, bottom-right, so
        // corners 0 and 2 span the whole rect. Both are converted through Camera.main, so the
        // rect's canvas must be drawn by that camera for the pixels to line up.
        UIRect.GetWorldCorners(corners);
        //存储每个UI在屏幕的起止位置
        Vector2 startPos = RectTransformUtility.WorldToScreenPoint(Camera.main, corners[0]);
        Vector2 endPos = RectTransformUtility.WorldToScreenPoint(Camera.main, corners[2]);
        // The casts truncate fractions. Worked case: start (100.4, 50) and end (400.9, 250) give
        // width (int)300.5 = 300 and height 200.
        int width = (int)(endPos.x - startPos.x);
        int heitht = (int)(endPos.y - startPos.y);
        // A new RGB24 texture without mipmaps is created on every call, so any alpha in the screen
        // area is not kept.
        Texture2D TempTexture = new Texture2D((int)width, (int)heitht, TextureFormat.RGB24, false);
 
        //UI截图
        float offsetx = startPos.x;
        float offsety = startPos.y;
 
        // ReadPixels copies the given screen rectangle from the current render target into the
        // texture starting at its (0, 0). Apply uploads the pixels so the RawImage displays them.
        TempTexture.ReadPixels(new Rect(offsetx, offsety, width, heitht), 0, 0);
        TempTexture.Apply();
        rawImage.texture = TempTexture;
    }
}
