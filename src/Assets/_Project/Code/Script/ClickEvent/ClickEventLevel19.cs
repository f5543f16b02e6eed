/*
 * Handles taps on interactive props in one level scene. OnCSCall gets a code string and the
 * clicked button, then toggles lights, doors, music and water by switching named children of the
 * button's parent. Most toggles read one child's activeSelf as the current state, flip it, play a
 * sound and pass the new state to SQLiteExtension under the parent's name. Longer sequences run in
 * coroutines or DOTween completion callbacks. While they play, those sequences disable the button
 * and enable it again at the end, so a second tap cannot start an overlapping sequence. Three
 * string fields hold ids of looping sounds so a later tap can stop them.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClickEventLevel19 : ClickEvent
{
    /// <summary>
    /// Scroll view content that items released by code 37 are moved under; resolved once in Awake
    /// by its full hierarchy path.
    /// </summary>
    Transform cont;
    /// <summary>
    /// Id of the looping track started by code 12, handed back through Util.PlayMusic's callback;
    /// null or empty means there is nothing to stop.
    /// </summary>
    private string currentSound;
    /// <summary>
    /// Id of the faucet loop started in WhiteWater, cleared either by code 45 or by the coroutine's
    /// own timeout.
    /// </summary>
    private string currentSound1;
    /// <summary>
    /// Id of the boiling loop started by code 60 and stopped when that switch is turned off.
    /// </summary>
    private string currentSound2;
    private void Awake()
    {
        // GameObject.Find returns null for a missing or inactive path, and .transform would then
        // throw, so Content must exist and be active when this component wakes.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }
    /// <summary>
    /// Each branch is a separate if, but num can equal only one code, so at most one branch runs
    /// and an unknown code does nothing. Every branch reaches its targets through
    /// obj.transform.parent.Find, so obj must sit beside the named children.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        if (num == "1")//开灯关灯
        {
            // State is read from 1_1 before anything changes, and 1_1 and 1 are then set to
            // opposite values, so exactly one of them shows. Example: with 1_1 active, isActive is
            // true, so 1_1 hides, 1 shows, the off sound plays and false is stored.
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);
           if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1, 0, null);
            }
            else
            {
                Util.PlaySoundName("light switch", 1, 0, null);
            }
            // Stores the new on state under the parent's name for the current AppId.
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        if(num == "4")//开门
        {
            // Opening hides both 1 and 1_1 and shows 1_2; closing reverses all three.
            bool isActive = obj.transform.parent.Find("1_2").gameObject.activeSelf;
            obj.transform.parent.Find("1_2").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);
            obj.transform.parent.Find("1_1").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("tap_door02", 1, 0, null);
                // Sibling order sets UGUI draw order, and a later index draws on top. Closing
                // moves the door to index 5 and hides the three props behind it; opening sends it
                // back to index 1 and shows them.
                obj.transform.SetSiblingIndex(5);
                obj.transform.parent.Find("GameObject").GetChild(0).gameObject.SetActive(false);
                obj.transform.parent.Find("GameObject").GetChild(1).gameObject.SetActive(false);
                obj.transform.parent.Find("GameObject").GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                Util.PlaySoundName("tap_door02", 1, 0, null);
                obj.transform.SetSiblingIndex(1);
                obj.transform.parent.Find("GameObject").GetChild(0).gameObject.SetActive(true);
                obj.transform.parent.Find("GameObject").GetChild(1).gameObject.SetActive(true);
                obj.transform.parent.Find("GameObject").GetChild(2).gameObject.SetActive(true);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        if (num == "12")//音乐开关
        {
            // The Music child's visibility doubles as the switch state for the looping track.
            bool isActive = obj.transform.parent.Find("Music").gameObject.activeSelf;
            obj.transform.parent.Find("Music").gameObject.SetActive(!isActive);
            if (isActive)
            {
                // Stops the track only when an id was recorded, and clearing it afterwards keeps a
                // repeated off tap from reusing an old id.
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
            }
            else
            {
                // The callback stores the playing track's id in currentSound for the off branch
                // above.
                Util.PlayMusic("Middle East Music", (str) => currentSound = str, 1f, true);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        if(num=="13")//关灯开太阳灯
        {
            // 1_2 and 1 are kept opposite; the GameObject child shows when 1_2 is switched off and
            // hides when 1_2 is switched on.
            bool isActive = obj.transform.parent.Find("1_2").gameObject.activeSelf;
            obj.transform.parent.Find("1_2").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("tap_door02", 1, 0, null);
                obj.transform.parent.Find("GameObject").gameObject.SetActive(true);
            }
            else
            {
                Util.PlaySoundName("tap_door02", 1, 0, null);
                obj.transform.parent.Find("GameObject").gameObject.SetActive(false);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        if (num == "22")//开关灯
        {
            // Only 1_1 toggles here; other children are left alone.
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1, 0, null);
            }
            else
            {
                Util.PlaySoundName("light switch", 1, 0, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        if (num == "23")//开门装水 济源
        {
            Util.PlaySoundName("tap_door02", 1, 0, null);
            // If close is active the door is shut, so the tap opens it through OpenDoor and
            // returns. Otherwise the door is closing: open1 shows while a 0.2 s rotation tween
            // runs, and CloseDoor runs on completion.
            if (obj.transform.parent.Find("close").gameObject.activeSelf)
            { StartCoroutine(OpenDoor(obj)); return; }
            obj.transform.parent.Find("open1").gameObject.SetActive(true);
            obj.transform.parent.Find("open2").gameObject.SetActive(false);
            obj.transform.DOLocalRotate(Vector3.zero, 0.2f).OnComplete(() => CloseDoor(obj));
            // With someone inside, WaterDoor runs alongside CloseDoor and opens the door again
            // after about 5 s.
            if (obj.transform.parent.Find("waterroom").childCount != 0)
                { StartCoroutine(WaterDoor(obj));return; }
           
        }
        if (num == "24")//开关门
        {
            Util.PlaySoundName("tap_door02", 1, 0, null);
            // Same door pattern as code 23, but the room is sitroom under Image.
            if (obj.transform.parent.Find("close").gameObject.activeSelf)
            { StartCoroutine(OpenDoorSit(obj));return; }
            // While the door is closed, the sitroom collider is off and the door is narrowed to
            // 400 by 700. The door also draws above later siblings at index 6, and its Button
            // stays disabled until CloseDoorSit or SitRoom enables it.
            obj.transform.parent.Find("Image").Find("sitroom").GetComponent<BoxCollider2D>().enabled = false;
            obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 700);
            obj.transform.SetSiblingIndex(6);
            obj.transform.GetComponent<Button>().enabled = false;
            obj.transform.parent.Find("open1").gameObject.SetActive(true);
            obj.transform.parent.Find("open2").gameObject.SetActive(false);
            obj.transform.DOLocalRotate(Vector3.zero, 0.2f).OnComplete(() => CloseDoorSit(obj));
            // An occupied sitroom starts SitRoom, which keeps the button off until its 3.5 s
            // sequence ends.
            if (obj.transform.parent.Find("Image").Find("sitroom").childCount != 0)
            { StartCoroutine(SitRoom(obj)); return; }
        }
        if (num == "37")//开门老挝
        {
            // Disabled for the 1 s tween; CloseDoor1 enables it again.
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1f).OnComplete(() => CloseDoor1(obj));
            // Only the first child of room is released per tap, because the body returns after
            // handling it; an empty room skips the loop.
            for (int i = 0; i < obj.transform.parent.Find("room").childCount; i++)
            {
                if (obj.transform.parent.Find("room").childCount != 0)
                {
                    DragTool tool = obj.transform.parent.Find("room").GetChild(i).GetComponent<DragTool>();
                    // Makes the item live again: visible, hit-testable, collider on, and rigidbody
                    // simulated with no frozen axes, so 2D physics moves it once it is under cont
                    // on DragLayer.
                    tool.transform.GetChild(0).gameObject.SetActive(true);
                    tool.image.raycastTarget = true;
                    tool.col.enabled = true;
                    tool.rb.constraints = RigidbodyConstraints2D.None;
                    tool.rb.simulated = true;
                    tool.transform.localScale = Vector3.one;
                    // SetParent keeps the world position by default, so the item stays where it
                    // was on screen as it leaves the room.
                    tool.transform.SetParent(cont);
                    tool.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    tool.gameObject.SetActive(true);
                    return;
                }
            }
        }
        if(num=="40")//卧室开关灯 玻利维亚
        {
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1, 0, null);
            }
            else
            {
                Util.PlaySoundName("light switch", 1, 0, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        if(num=="41")//放面包 玻利维亚
        {
            Util.PlaySoundName("Bread fall", 1, 0, null);
            // The button stays off for the whole 0.8 s wobble of the parent (to -10, then +10,
            // then 0 degrees), so taps cannot stack rotations.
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
        if(num=="42")//开关黄色灯 玻利维亚
        {
            // Same paired swap as code 1, but with no sound.
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        if (num == "45")//开关白水 摩洛哥
        {
            // zhuzhu shows while water runs. When it is off, WhiteWater turns it on and shuts it
            // off after 3 s. When it is on, this tap stops it at once, and the waiting WhiteWater
            // then finds it off and does nothing.
            if (!obj.transform.parent.Find("zhuzhu").gameObject.activeSelf)
            {

                StartCoroutine(WhiteWater(obj)); return;
            }
            else
            {
                obj.transform.parent.Find("zhuzhu").gameObject.SetActive(false);
                if (!string.IsNullOrEmpty(currentSound1))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound1);
                    currentSound1 = null;
                }
            }
            
        }
        if (num == "46")//开关灯 摩洛哥
        {
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            // Only 1_1 toggles, with no sound.
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        if (num == "53")//开关灯 赞比亚
        {
            // Same swap as code 1, with candle sounds for off and on.
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("Blowing candles", 1, 0, null);
            }
            else
            {
                Util.PlaySoundName("lighting candle", 1, 0, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        if (num == "57")//开关灯 加拿大
        {
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("Blowing candles", 1, 0, null);
            }
            else
            {
                Util.PlaySoundName("lighting candle", 1, 0, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        if(num=="59")//开关灯  毛里求斯
        {
            // Same behaviour as code 40.
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1, 0, null);
            }
            else
            {
                Util.PlaySoundName("light switch", 1, 0, null);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        if (num == "60")//开关 毛里求斯
        {
            // zhuzhu carries the switch state; water is the visual it produces.
            bool isActive = obj.transform.parent.Find("zhuzhu").gameObject.activeSelf;
            obj.transform.parent.Find("zhuzhu").gameObject.SetActive(!isActive);
            if (isActive)         
            {
                if (!string.IsNullOrEmpty(currentSound2))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound2);
                    currentSound2 = null;
                }
                // Turning off while water shows hands over to BackRed, which removes the water 5 s
                // later unless the switch is back on by then.
                if (obj.transform.parent.Find("water").gameObject.activeSelf)
                {
                    StartCoroutine(BackRed(obj));
                    return;
                }
            }
            else
            {
                // Turning on starts the boiling loop and locks the button. Chained rotation tweens
                // of 1 s and 2 s then time the steps: water appears and fades in over 2 s, and the
                // button unlocks at the end.
                Util.PlayMusic("Water boiling", (str) => currentSound2 = str, 1f, true);
                obj.transform.GetComponent<Button>().enabled = false;
                obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() => 
                {
                    obj.transform.parent.Find("water").gameObject.SetActive(true);
                    obj.transform.parent.Find("water").GetComponent<Image>().DOFade(1, 2);
                    obj.transform.DOLocalRotate(Vector3.zero, 2).OnComplete(() =>
                    {
                        obj.transform.GetComponent<Button>().enabled = true;
                    });
                });
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
    }
    /// <summary>
    /// Runs the faucet for at most 3 s. zhuzhu is checked again after the wait because code 45 may
    /// already have turned it off and stopped the sound.
    /// </summary>
    IEnumerator WhiteWater(GameObject obj)
    {
        Util.PlayMusic("water faucet", (str) => currentSound1 = str, 1f, true);
        obj.transform.parent.Find("zhuzhu").gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        if ( obj.transform.parent.Find("zhuzhu").gameObject.activeSelf)
        {
            obj.transform.parent.Find("zhuzhu").gameObject.SetActive(false);
            if (!string.IsNullOrEmpty(currentSound1))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound1);
                currentSound1 = null;
            }
        }
    }
    /// <summary>
    /// Gives a 5 s grace period after the switch goes off, and the water stays if zhuzhu is on
    /// again by then. Otherwise the button locks while the water fades to zero alpha over 2 s, then
    /// the water hides and the button unlocks.
    /// </summary>
    IEnumerator BackRed(GameObject obj)
    {
        yield return new WaitForSeconds(5);
        if (!obj.transform.parent.Find("zhuzhu").gameObject.activeSelf)
        {
            obj.transform.GetComponent<Button>().enabled = false;
            obj.transform.parent.Find("water").GetComponent<Image>().DOFade(0, 2);
            yield return new WaitForSeconds(2);
            obj.transform.parent.Find("water").gameObject.SetActive(false);
            obj.transform.GetComponent<Button>().enabled = true;
        }
    }
    /// <summary>
    /// Copies the on-screen pixels under a UI rect into a new texture and shows that texture in
    /// rawImage.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        //等待渲染线程结束  
        yield return new WaitForEndOfFrame();

        //初始化所需参数  
        int Width = (int)UIRect.rect.width;
        // The width above and this height are truncated to whole pixels.
        int Height = (int)UIRect.rect.height;
        // Screen position of the rect's pivot as Camera.main sees it.
        Vector2 screenPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);

        // RGB24 has no alpha channel, so the copy is opaque.
        Texture2D screenShot = new Texture2D(Width, Height, TextureFormat.RGB24, false);//创建一个Texture2D
        // Subtracting size times pivot moves from the pivot to the lower-left corner. Example: a
        // 200 by 100 rect with pivot (0.5, 0.5) at screen (400, 300) starts at (300, 250).
        float x = screenPosition.x - Width * UIRect.pivot.x;
        float y = screenPosition.y - Height * UIRect.pivot.y;
        // ReadPixels copies from the active render target, and the end-of-frame wait above lets
        // the frame finish rendering before this read.
        screenShot.ReadPixels(new Rect(x, y, Width, Height), 0, 0);//x,y是开始的坐标，w,h是宽和高
        // Apply uploads the copied pixels so the RawImage can show them.
        screenShot.Apply();

        rawImage.texture = screenShot;
    }

    void pricessworld()
    {
        {
            int j = 111;
            if (j == 1 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2 || j == 2)
            { }
        }
    }
    /// <summary>
    /// Opening step for code 23. waterroom becomes visible, and the door shows open1 for 0.2 s with
    /// the button locked, then settles on open2.
    /// </summary>
    IEnumerator OpenDoor(GameObject obj)
    {
        obj.transform.parent.Find("waterroom").gameObject.SetActive(true);
        obj.transform.parent.Find("close").gameObject.SetActive(false);
        obj.transform.parent.Find("open1").gameObject.SetActive(true);
        obj.transform.GetComponent<Button>().enabled = false;
        yield return new WaitForSeconds(0.2f);
        obj.transform.GetComponent<Button>().enabled = true;
        obj.transform.parent.Find("open1").gameObject.SetActive(false);
        obj.transform.parent.Find("open2").gameObject.SetActive(true);
    }
    /// <summary>
    /// Runs when the closing tween ends: shows close and hides open1 and the room contents.
    /// </summary>
    void CloseDoor(GameObject obj)
    {
        obj.transform.parent.Find("close").gameObject.SetActive(true);
        obj.transform.parent.Find("open1").gameObject.SetActive(false);
        obj.transform.parent.Find("waterroom").gameObject.SetActive(false);
    }
    /// <summary>
    /// Sequence for someone shut in waterroom. After a sound and 0.5 s, Hot shows for 4.5 s with
    /// the button locked. Then the room reappears, its first child gets a fixed skin color, and the
    /// door opens through open1 to open2. After 5 more s the saved color is restored.
    /// </summary>
    IEnumerator WaterDoor(GameObject obj)
    {
       
        Util.PlaySoundName("Electric Noise 1 (2)", 1, 0, null);//放电
        yield return new WaitForSeconds(0.5f);
        obj.transform.parent.Find("Hot").gameObject.SetActive(true);
        obj.transform.GetComponent<Button>().enabled = false;
        yield return new WaitForSeconds(4.5f);
        obj.transform.parent.Find("Hot").gameObject.SetActive(false);
        obj.transform.parent.Find("waterroom").gameObject.SetActive(true);
        // The first child must carry DragToolPlayer. person is kept so the color is restored on
        // the same object even if the room's first child changes.
        GameObject person = obj.transform.parent.Find("waterroom").GetChild(0).gameObject;
        Color oldcolor = person.GetComponent<DragToolPlayer>().modelSpine.GetSkinColor();
        obj.transform.parent.Find("waterroom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.ChangeSkinColor(new Color(0.42352942f, 0.20392157f, 0.019607844f), false); //覆盖
        // Opens again the door that CloseDoor shut 0.2 s after the tap.
        obj.transform.parent.Find("close").gameObject.SetActive(false);
        obj.transform.parent.Find("open1").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        obj.transform.parent.Find("open1").gameObject.SetActive(false);
        obj.transform.parent.Find("open2").gameObject.SetActive(true);
        obj.transform.GetComponent<Button>().enabled = true;
        yield return new WaitForSeconds(5f);
        person.GetComponent<DragToolPlayer>().modelSpine.ChangeSkinColor(oldcolor, false);//取消覆盖
    }
    /// <summary>
    /// Opening step for code 24. It widens the door to 700 by 700, sends it back to index 1 and
    /// enables the sitroom collider again before the open1 to open2 swap.
    /// </summary>
    IEnumerator OpenDoorSit(GameObject obj)
    {
        obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 700);
        obj.transform.SetSiblingIndex(1);
        obj.transform.parent.Find("Image").Find("sitroom").GetComponent<BoxCollider2D>().enabled = true;
        obj.transform.parent.Find("close").gameObject.SetActive(false);
        obj.transform.parent.Find("open1").gameObject.SetActive(true);
        obj.transform.GetComponent<Button>().enabled = false;
        yield return new WaitForSeconds(0.2f);
        obj.transform.GetComponent<Button>().enabled = true;
        obj.transform.parent.Find("open1").gameObject.SetActive(false);
        obj.transform.parent.Find("open2").gameObject.SetActive(true);
        // If someone was left inside, they become draggable again. The Tem and Carbon overlays
        // shown by SitRoom then fade out over 2 s and hide, with the button locked meanwhile.
        if (obj.transform.parent.Find("Image").Find("sitroom").childCount != 0)
        {
            obj.transform.GetComponent<Button>().enabled = false;
            obj.transform.parent.Find("Image").Find("sitroom").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
            obj.transform.parent.Find("Image").Find("sitroom").GetChild(0).GetComponent<Image>().raycastTarget = true;
            obj.transform.parent.Find("Tem").GetChild(0).GetComponent<Image>().DOFade(0, 2);
            obj.transform.parent.Find("Carbon").GetChild(0).GetComponent<Image>().DOFade(0, 2);
            obj.transform.parent.Find("Carbon").GetChild(1).gameObject.SetActive(false);
            yield return new WaitForSeconds(2);
            obj.transform.GetComponent<Button>().enabled = true;
            obj.transform.parent.Find("Tem").GetChild(0).gameObject.SetActive(false);
            obj.transform.parent.Find("Carbon").GetChild(0).gameObject.SetActive(false);
        }
    }
    void CloseDoorSit(GameObject obj)
    {
       
        // Completion of the closing tween. With the room empty nothing else unlocks the button, so
        // it is enabled here; an occupied room leaves that to SitRoom.
        if (obj.transform.parent.Find("Image").Find("sitroom").childCount == 0)
        {
            obj.transform.GetComponent<Button>().enabled = true;
        }
            obj.transform.parent.Find("close").gameObject.SetActive(true);
        obj.transform.parent.Find("open1").gameObject.SetActive(false);
        obj.transform.parent.Find("Image").Find("sitroom").GetComponent<BoxCollider2D>().enabled = false;
    }
    /// <summary>
    /// Sequence for an occupied sitroom. The occupant can no longer be dragged or hit, and after
    /// 0.5 s the Tem and Carbon overlays appear and fade in over 2 s. The button unlocks after a
    /// further 3 s.
    /// </summary>
    IEnumerator SitRoom(GameObject obj)
    {
        obj.transform.GetComponent<Button>().enabled = false;
        Util.PlaySoundName("Electric Noise 1 (2)", 1, 0, null);//放电
        obj.transform.parent.Find("Image").Find("sitroom").GetChild(0).GetComponent<UGUIDrag>().enabled = false;
        obj.transform.parent.Find("Image").Find("sitroom").GetChild(0).GetComponent<Image>().raycastTarget = false;
        yield return new WaitForSeconds(0.5f);
        obj.transform.parent.Find("Tem").GetChild(0).gameObject.SetActive(true);
        obj.transform.parent.Find("Tem").GetChild(0).GetComponent<Image>().DOFade(1, 2);
        obj.transform.parent.Find("Carbon").GetChild(0).gameObject.SetActive(true);
        obj.transform.parent.Find("Carbon").GetChild(0).GetComponent<Image>().DOFade(1, 2);
        obj.transform.parent.Find("Carbon").GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        obj.transform.GetComponent<Button>().enabled = true;
    }
    /// <summary>
    /// Completion callback of code 37's 1 s tween.
    /// </summary>
    void CloseDoor1(GameObject obj)
    {
        obj.GetComponent<Button>().enabled = true;
    }
}
