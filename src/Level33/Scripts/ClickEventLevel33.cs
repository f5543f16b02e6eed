/*
 * Drives clicks on scene objects: OnCSCall takes a key string and the clicked GameObject, runs the
 * branch whose key matches exactly, and changes objects found by name relative to the clicked
 * object's parent or ancestors. Most branches read one child's active state, flip it together with
 * its counterparts, and pass the new state to SQLite.Instance.SetValue under uiController.AppId.
 * Timed branches disable buttons and use a DOTween rotation to zero as a delay whose OnComplete
 * restores them. The tool-release branches rely on the cont transform that Awake looks up.
 */
using System.Collections;
using System.Collections.Generic;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Every lookup in the overrides is a Transform.Find by child name relative to the clicked object.
/// Find returns null for a missing name, and the chained .gameObject or GetComponent then throws a
/// NullReferenceException. So renaming, reordering or reparenting a child in the scene breaks the
/// branch that names it.
/// </summary>
public class ClickEventLevel33 : ClickEvent
{
    /// <summary>
    /// Scroll-view content transform that the "10" and "27" branches reparent released tools into.
    /// It is set once in Awake and is not changed afterwards.
    /// </summary>
    private Transform cont;

    /// <summary>
    /// GUID string handed back by Util.PlayMusic's callback in the "16" branch. It is kept so the
    /// matching music can be stopped on the next toggle, and it is null whenever no tracked music
    /// is playing.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// GameObject.Find with a slash path only finds active objects. If the content object is
    /// inactive or renamed when Awake runs, Find returns null and reading .transform throws here,
    /// before any click is handled.
    /// </summary>
    private void Awake()
    {
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }
    /// <summary>
    /// Entry point for every click handled by this class. num selects the branch and obj is the
    /// clicked GameObject; a num matching no key does nothing. Keys from "1" to "40_7" form one
    /// else-if chain. "41" and "42" start a second chain that is evaluated after it on every call.
    /// Because all keys differ, at most one branch runs per call.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        // The state is read before it is flipped, so isShow holds the old state. Example: if light
        // was active, isShow is true, light is switched off, the first sound name plays, and false
        // is stored under the parent's name.
        if(num == "1"){//台灯-停车场
            bool isShow = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isShow);
            Util.PlaySoundName(isShow == true ? "13 - light_off（关灯）" : "light switch");
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if(num == "2"){//喷壶-台灯
            // Toggles zhuzhu. The extra effects run only when it is being switched on (isShow was
            // false): a sound plays, and the cup's water appears if CupRoom holds a cup. Switching
            // off hides zhuzhu and stores false, but leaves any water already shown as it is.
            bool isShow = obj.transform.parent.Find("zhuzhu").gameObject.activeSelf;
            obj.transform.parent.Find("zhuzhu").gameObject.SetActive(!isShow);
            if (!isShow)
            {
                Util.PlaySoundName("watering plant");
                // The childCount guard keeps GetChild(0) from being called on an empty CupRoom,
                // which would throw. Only the first child of CupRoom is treated as the cup.
                if(obj.transform.parent.Find("CupRoom").childCount != 0){
                    // The water child is activated before the fade so the tween is visible. DOFade
                    // moves the Image alpha from its current value to 1 over 2 seconds, so water
                    // that is already opaque shows no change.
                    obj.transform.parent.Find("CupRoom").GetChild(0).Find("water").GetChild(0).gameObject.SetActive(true);
                    obj.transform.parent.Find("CupRoom").GetChild(0).Find("water").GetChild(0).GetComponent<Image>().DOFade(1,2f);
                }
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if(num == "4"){//雪花喷头换风景
            // Cycles room/1 → 2 → 3 → 1 on each click, checked in that order. If several are
            // active, only the first active one in that order is advanced. If none is active,
            // nothing changes, but the sound has already played. No state is stored for this
            // branch.
            Util.PlaySoundName("bottom_Save button");
            if(obj.transform.parent.Find("room").Find("1").gameObject.activeSelf){
                obj.transform.parent.Find("room").Find("1").gameObject.SetActive(false);
                obj.transform.parent.Find("room").Find("2").gameObject.SetActive(true);
            }else if(obj.transform.parent.Find("room").Find("2").gameObject.activeSelf){
                obj.transform.parent.Find("room").Find("2").gameObject.SetActive(false);
                obj.transform.parent.Find("room").Find("3").gameObject.SetActive(true);
            }else if(obj.transform.parent.Find("room").Find("3").gameObject.activeSelf){
                obj.transform.parent.Find("room").Find("3").gameObject.SetActive(false);
                obj.transform.parent.Find("room").Find("1").gameObject.SetActive(true);
            }
        }
        else if( num == "6" ){//语音器壶-清屋
            // Keeps 1_1 and 1 in opposite states: 1_1 takes !isShow and 1 takes isShow, where
            // isShow is 1_1's old state. Both ternary arms name the same sound, so the same sound
            // plays either way.
            bool isShow = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isShow);
            obj.transform.parent.Find("1").gameObject.SetActive(isShow);
            Util.PlaySoundName(isShow == true ? "Book_Close1" : "Book_Close1");
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "9_1" ){//窗口更换01
            // The four "9_x" branches are identical apart from the room name, Room1 to Room4. open
            // and GameObject both follow the new state, and close takes the opposite. The stored
            // key is the parent's name, so all four write to the same key whenever they share a
            // parent.
            Util.PlaySoundName("opening lid");
            bool isShow = obj.transform.parent.Find("Room1").Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("Room1").Find("open").gameObject.SetActive(!isShow);
            obj.transform.parent.Find("Room1").Find("GameObject").gameObject.SetActive(!isShow);
            obj.transform.parent.Find("Room1").Find("close").gameObject.SetActive(isShow);

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "9_2" ){//窗口更换02
            Util.PlaySoundName("opening lid");
            bool isShow = obj.transform.parent.Find("Room2").Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("Room2").Find("open").gameObject.SetActive(!isShow);
            obj.transform.parent.Find("Room2").Find("GameObject").gameObject.SetActive(!isShow);
            obj.transform.parent.Find("Room2").Find("close").gameObject.SetActive(isShow);

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "9_3" ){//窗口更换03
            Util.PlaySoundName("opening lid");
            bool isShow = obj.transform.parent.Find("Room3").Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("Room3").Find("open").gameObject.SetActive(!isShow);
            obj.transform.parent.Find("Room3").Find("GameObject").gameObject.SetActive(!isShow);
            obj.transform.parent.Find("Room3").Find("close").gameObject.SetActive(isShow);

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "9_4" ){//窗口更换04
            Util.PlaySoundName("opening lid");
            bool isShow = obj.transform.parent.Find("Room4").Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("Room4").Find("open").gameObject.SetActive(!isShow);
            obj.transform.parent.Find("Room4").Find("GameObject").gameObject.SetActive(!isShow);
            obj.transform.parent.Find("Room4").Find("close").gameObject.SetActive(isShow);

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "10" ){//盒子-工具出现
            // Releases one tool from the room child into the scroll content. The button is
            // disabled first so a second click cannot start another release before the delay ends.
            obj.GetComponent<Button>().enabled = false;
            // The tween rotates the button to zero local rotation over 1 second. Its OnComplete
            // re-enables the button, so when the button already sits at zero rotation this acts as
            // a plain 1-second cooldown.
            obj.transform.DOLocalRotate(Vector3.zero,1).OnComplete(()=>{obj.GetComponent<Button>().enabled = true;});
            // The loop always takes index 0 and breaks at once, because the inner childCount check
            // is true whenever the loop body runs. SetParent removes the tool from room, so the
            // next click takes the next one. Example: with 3 tools, clicks 1–3 release one each;
            // click 4 finds room empty, skips the loop, and plays no sound.
            for(int i=0; i<obj.transform.parent.Find("room").childCount; i++){
                if(obj.transform.parent.Find("room").childCount != 0){
                    Util.PlaySoundName( "Drag2" );
                    // GetComponent returns null if the child has no DragTool, and the next line
                    // would then throw. The image, col and rb fields are used as an Image, a
                    // collider and a Rigidbody2D.
                    DragTool dt = obj.transform.parent.Find("room").GetChild(i).GetComponent<DragTool>();
                    // Shows the tool's first child, turns on raycasts and its collider so it can
                    // be hit and dragged, and resets its scale to 1.
                    dt.transform.GetChild(0).gameObject.SetActive(true);
                    dt.image.raycastTarget = true;
                    dt.col.enabled = true;
                    // Clearing all constraints and turning simulation on lets the 2D physics move
                    // and rotate the tool freely after release.
                    dt.rb.constraints = RigidbodyConstraints2D.None;
                    dt.rb.simulated = true;
                    dt.transform.localScale = new Vector3(1,1,1);
                    // SetParent keeps the world position by default, and the next line overwrites
                    // it anyway. The tool is placed 0.3 world units below the clicked button, for
                    // example at y = 1.7 for a button at y = 2.
                    dt.transform.SetParent(cont);
                    dt.transform.position = obj.transform.position + new Vector3(0,-0.3f,0);
                    // NameToLayer looks the layer up by its name in the project's layer settings,
                    // so the name must match a defined layer.
                    dt.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    dt.gameObject.SetActive(true);

                    // Releases one tool per click.
                    break;
                }
            }
        }
        else if( num == "13" ){//经典存钱罐-语音小房
            // Toggles only 1_1. Both ternary arms name the same sound, so that sound plays on
            // every click, and the new state is stored under the parent's name.
            bool isShow = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isShow);
            Util.PlaySoundName(isShow == true ? "Coin toss into piggy bank" : "Coin toss into piggy bank");
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "16" ){//组装器-语音小房
            // Toggles 1_1 and starts or stops tracked music to match. Switching on starts "Ballet"
            // and keeps its GUID. Switching off stops that GUID and clears it, so a later
            // switch-on starts a fresh track.
            bool iShow = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!iShow);
            if(iShow){
                // The GUID only exists once PlayMusic's callback has run. If it has not yet run,
                // or it gave nothing, there is nothing to stop and the field stays as it is.
                if(!string.IsNullOrEmpty(currentSound)){
                    AudioManager.Instance.StopMusicByGUID(currentSound);   
                    currentSound = null;
                }
            }else{
                // The callback writes the GUID into currentSound. The next off-click reads that
                // field, so nothing else should overwrite it while the music plays.
                Util.PlayMusic("Ballet",(str)=>{currentSound = str;});
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !iShow);
        }
        else if( num == "21_1" ){//推拉门-窗帘
            // The slide door has three layouts, identified by exact local positions: A (Door1 0,
            // Door2 20), B (Door1 0, Door2 298) and C (Door1 287, Door2 298). This key moves
            // A→B→C, one step per click. Unity's Vector3 == allows only a tiny tolerance, so while
            // a 0.5 s slide is running neither layout matches and the click does nothing.
            if(obj.transform.parent.Find("Door1").localPosition == new Vector3(0, 0, 0) &&
            obj.transform.parent.Find("Door2").localPosition == new Vector3(20, 0, 0)){
                Util.PlaySoundName("sliding door");
                
                // From layout A, Door2 slides to x = 298, giving layout B. Nothing is stored, so
                // the door layout is not kept by this branch.
                obj.transform.parent.Find("Door2").DOLocalMove(new Vector3(298,0,0),0.5f);
            }else if(obj.transform.parent.Find("Door1").localPosition == new Vector3(0, 0, 0) &&
            obj.transform.parent.Find("Door2").localPosition == new Vector3(298, 0, 0)){
                Util.PlaySoundName("sliding door");
                
                // From layout B, Door1 slides to x = 287, giving layout C, where both doors are
                // moved.
                obj.transform.parent.Find("Door1").DOLocalMove(new Vector3(287,0,0),0.5f);
            }
        }
        else if( num == "21_2" ){//推拉门-窗帘
            // Reverse of "21_1": from C, Door1 returns to 0, giving B; from B, Door2 returns to
            // 20, giving A. In layout A, or mid-slide, neither condition matches and the click
            // does nothing.
            if(obj.transform.parent.Find("Door1").localPosition == new Vector3(287, 0, 0) &&
            obj.transform.parent.Find("Door2").localPosition == new Vector3(298, 0, 0)){
                Util.PlaySoundName("sliding door");
                
                obj.transform.parent.Find("Door1").DOLocalMove(new Vector3(0,0,0),0.5f);
            }else if(obj.transform.parent.Find("Door1").localPosition == new Vector3(0, 0, 0) &&
            obj.transform.parent.Find("Door2").localPosition == new Vector3(298, 0, 0)){
                Util.PlaySoundName("sliding door");
                
                obj.transform.parent.Find("Door2").DOLocalMove(new Vector3(20,0,0),0.5f);
            }
        }
        else if( num == "22" ){//窗帘-玩偶
            // Keeps Curtain/2 and Curtain/1 opposite, with 2 taking the flipped state. No sound
            // plays, and the new state is stored under the parent's name.
            bool isShow =  obj.transform.parent.Find("Curtain").Find("2").gameObject.activeSelf;
            obj.transform.parent.Find("Curtain").Find("2").gameObject.SetActive(!isShow);
            obj.transform.parent.Find("Curtain").Find("1").gameObject.SetActive(isShow);
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "23" ){//收纳箱-UI
            // Toggles between open and close, which are always set opposite, and resizes the
            // clicked button itself to fit the new state.
            bool iShow =  obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!iShow);
            obj.transform.parent.Find("close").gameObject.SetActive(iShow);
            Util.PlaySoundName(iShow == true ? "Open and close door" : "Open and close door");
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !iShow);
            
            
            // iShow is the old open state. When closing, the button sits at y = 68 with a 700×250
            // size. When opening, it moves to y = 130 with a 700×400 size, the same layout that
            // OnLoadStatus applies for this key.
            if(iShow){
                obj.transform.localPosition = new Vector3(0, 68, 0);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 250);
            }else{
                obj.transform.localPosition = new Vector3(0, 130, 0);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 400);
            }
            
            // A second value is stored under the clicked object's own name plus "_click",
            // alongside the parent-name key. The two keys always hold the same value after this
            // branch.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.name+"_click", !iShow);
        }
        else if( num == "23_1" ){//x光-年龄转化（小）
            // Starts a 5-second scan at slot 1. The slot's highlight image is swapped on and its
            // base image off, its light is shown, and the Color overlay appears. The scan ends in
            // the OnComplete below.
            Util.PlaySoundName("bottom_Save button");
            obj.transform.parent.parent.Find("showButton").Find("1").GetChild(0).GetComponent<Image>().enabled = true;
            obj.transform.parent.parent.Find("showButton").Find("1").GetComponent<Image>().enabled = false;
            obj.transform.parent.parent.Find("light").Find("1").gameObject.SetActive(true);
            // This button, the sibling btn_2 and the "23" toggle are all disabled for the scan.
            // This stops a second scan, or a box toggle, from overlapping a running one.
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.Find("btn_2").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.parent.Find("23").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.parent.Find("Color").gameObject.SetActive(true);
            Util.PlaySoundName("17 - x_ray_revel（X光定位）");
            
            // Only the first child of lieroom is affected. Its UGUIDrag is disabled so it cannot
            // be dragged out during the scan.
            if(obj.transform.parent.parent.Find("lieroom").childCount != 0){
                obj.transform.parent.parent.Find("lieroom").GetChild(0).GetComponent<UGUIDrag>().enabled = false;
            }
            
            // Rotating to zero over 5 seconds serves as the scan timer. Everything switched on
            // above is reversed in the completion callback.
            obj.transform.DOLocalRotate(Vector3.zero,5).OnComplete(()=>{
                obj.transform.parent.parent.Find("light").Find("1").gameObject.SetActive(false);
                // lieroom is checked again at completion, so an empty lieroom at that time skips
                // the colour change while the buttons are still restored.
                if(obj.transform.parent.parent.Find("lieroom").childCount != 0){
                    obj.transform.parent.parent.Find("lieroom").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                    Color tempColor = obj.transform.parent.parent.Find("lieroom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.GetSkinColor();
                    // The skin colour darkens by 20/255 (about 0.078) per channel, but only if all
                    // three channels stay above zero. Example: (0.8, 0.6, 0.1) becomes about
                    // (0.722, 0.522, 0.022). With b = 0.05, b − 0.078 is negative, so no channel
                    // changes at all.
                    if(tempColor.r - 20/255f > 0 && tempColor.g - 20/255f > 0 && tempColor.b - 20/255f > 0){
                        obj.transform.parent.parent.Find("lieroom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.ChangeSkinColor(new Color(tempColor.r-20/255f, tempColor.g-20/255f, tempColor.b-20/255f), false);
                    }
                }
                // Restores the three buttons, the slot images, the light and the overlay to their
                // state before the scan.
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("btn_2").GetComponent<Button>().enabled = true;
                obj.transform.parent.parent.parent.Find("23").GetComponent<Button>().enabled = true;
                obj.transform.parent.parent.Find("showButton").Find("1").GetChild(0).GetComponent<Image>().enabled = false;
                obj.transform.parent.parent.Find("showButton").Find("1").GetComponent<Image>().enabled = true;
                obj.transform.parent.parent.Find("light").Find("1").gameObject.SetActive(false);
                obj.transform.parent.parent.parent.Find("Color").gameObject.SetActive(false);
            });
            
        }
        else if( num == "23_2" ){//x光-年龄转化（小）
            // Mirror of "23_1" for slot 2. It locks btn_1 instead of btn_2 and lightens rather
            // than darkens the skin colour at completion.
            Util.PlaySoundName("bottom_Save button");
            obj.transform.parent.parent.Find("showButton").Find("2").GetChild(0).GetComponent<Image>().enabled = true;
            obj.transform.parent.parent.Find("showButton").Find("2").GetComponent<Image>().enabled = false;
            obj.transform.parent.parent.Find("light").Find("2").gameObject.SetActive(true);
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.Find("btn_1").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.parent.Find("23").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.parent.Find("Color").gameObject.SetActive(true);
            Util.PlaySoundName("17 - x_ray_revel（X光定位）");
            
            if(obj.transform.parent.parent.Find("lieroom").childCount != 0){
                obj.transform.parent.parent.Find("lieroom").GetChild(0).GetComponent<UGUIDrag>().enabled = false;
            }
            
            obj.transform.DOLocalRotate(Vector3.zero,5).OnComplete(()=>{
                obj.transform.parent.parent.Find("light").Find("2").gameObject.SetActive(false);
                if(obj.transform.parent.parent.Find("lieroom").childCount != 0){
                    obj.transform.parent.parent.Find("lieroom").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                    Color tempColor = obj.transform.parent.parent.Find("lieroom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.GetSkinColor();
                    // The skin colour lightens by 20/255 per channel, but only if all three
                    // results stay below 1. Example: (0.5, 0.5, 0.5) becomes about (0.578, 0.578,
                    // 0.578). Any channel at 0.95 gives 1.028, so no channel changes.
                    if(tempColor.r + 20/255f < 1 && tempColor.g + 20/255f < 1 && tempColor.b + 20/255f < 1){
                        obj.transform.parent.parent.Find("lieroom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.ChangeSkinColor(new Color(tempColor.r+20/255f, tempColor.g+20/255f, tempColor.b+20/255f), false); 
                    }
                }
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("btn_1").GetComponent<Button>().enabled = true;
                obj.transform.parent.parent.parent.Find("23").GetComponent<Button>().enabled = true;
                obj.transform.parent.parent.Find("showButton").Find("2").GetChild(0).GetComponent<Image>().enabled = false;
                obj.transform.parent.parent.Find("showButton").Find("2").GetComponent<Image>().enabled = true;
                obj.transform.parent.parent.Find("light").Find("2").gameObject.SetActive(false);
                obj.transform.parent.parent.parent.Find("Color").gameObject.SetActive(false);
            });
            
        }
        else if( num == "25" ){//時鐘-语音bed闹钟
            // Toggles open alone. The same sound plays in both directions, and the new state is
            // stored under the parent's name.
            bool isShow = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isShow);
            Util.PlaySoundName(isShow == true ? "clock alarm" : "clock alarm");
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if(num == "27"){//工具盒-家庭工具列表
            // Same tool release as "10": one tool per click is moved from room into cont and
            // placed 0.3 units below the button, behind a 1-second button cooldown. Unlike "10",
            // no sound is played.
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero,1).OnComplete(()=>{obj.GetComponent<Button>().enabled = true;});
            for(int i=0; i<obj.transform.parent.Find("room").childCount; i++){
                if(obj.transform.parent.Find("room").childCount != 0){
                    DragTool dt = obj.transform.parent.Find("room").GetChild(i).GetComponent<DragTool>();
                    dt.transform.GetChild(0).gameObject.SetActive(true);
                    dt.image.raycastTarget = true;
                    dt.col.enabled = true;
                    dt.rb.constraints = RigidbodyConstraints2D.None;
                    dt.rb.simulated = true;
                    dt.transform.localScale = new Vector3(1,1,1);
                    dt.transform.SetParent(cont);
                    dt.transform.position = obj.transform.position + new Vector3(0,-0.3f,0);
                    dt.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    dt.gameObject.SetActive(true);

                    break;
                }
            }
        }
        else if( num == "35" ){//百变房门
            // open1 and open2 take the flipped state, and close1 and close2 take the old state.
            // The repeated SetActive calls set the same value twice and change nothing further.
            // The new state is stored under the parent's name.
            bool isShow = obj.transform.parent.Find("open1").gameObject.activeSelf;
            obj.transform.parent.Find("open1").gameObject.SetActive(!isShow);
            obj.transform.parent.Find("open2").gameObject.SetActive(!isShow);
            obj.transform.parent.Find("open2").gameObject.SetActive(!isShow);
            obj.transform.parent.Find("close1").gameObject.SetActive(isShow);
            obj.transform.parent.Find("close1").gameObject.SetActive(isShow);
            obj.transform.parent.Find("close2").gameObject.SetActive(isShow);
            obj.transform.parent.Find("close2").gameObject.SetActive(isShow);
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "38_1" ){//百变钥匙-女孩卧室
            // ButtonRoom1 and ButtonRoom2 hold matching children 1–6, and each number is active in
            // exactly one of them. Clicking key k moves slot k to the other room. Selecting k
            // (moving it into ButtonRoom2) sends any other selected slot back, so at most one slot
            // is selected.
            Util.PlaySoundName("button_pop2");
            bool isShow = obj.transform.parent.parent.Find("ButtonRoom1").Find("1").gameObject.activeSelf;
            obj.transform.parent.parent.Find("ButtonRoom1").Find("1").gameObject.SetActive(!isShow);
            obj.transform.parent.parent.Find("ButtonRoom2").Find("1").gameObject.SetActive(isShow);
            if(obj.transform.parent.parent.Find("ButtonRoom2").Find("1").gameObject.activeSelf){
                // UGUI draws later siblings on top, so the sibling index decides how ButtonRoom2
                // layers against its siblings. Selecting slot 1 or 6 uses index 2, while the other
                // keys and every deselect use index 3.
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(2);
                // Example: slot 3 is selected and the user clicks key 1. Slot 1 moves into
                // ButtonRoom2, the loop finds ButtonRoom2/3 active with i ≠ 1, and moves it back
                // to ButtonRoom1. Only slot 1 is left selected.
                for(int i=1; i<=6; i++){
                    if(obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.activeSelf && i != 1){
                        obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.SetActive(false);
                        obj.transform.parent.parent.Find("ButtonRoom1").Find(i+"").gameObject.SetActive(true);
                    }
                }
                // Five levels above the clicked object, Down/43/sitroom is checked. MuRoom is only
                // updated when sitroom holds at least one child; then back and MuRoom/k are shown
                // and every other numbered child is hidden.
                if(obj.transform.parent.parent.parent.parent.parent.Find("Down").Find("43").Find("sitroom").childCount != 0){
                    obj.transform.parent.parent.Find("MuRoom").Find("back").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("MuRoom").Find("1").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("MuRoom").Find("2").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("3").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("4").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("5").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("6").gameObject.SetActive(false);
                }
            }else{
                // On deselect, if sitroom is occupied, back and MuRoom/1 are hidden. Other MuRoom
                // children are left as they are.
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(3);
                if(obj.transform.parent.parent.parent.parent.parent.Find("Down").Find("43").Find("sitroom").childCount != 0){
                    obj.transform.parent.parent.Find("MuRoom").Find("back").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("1").gameObject.SetActive(false);
                }
            }
            
            // Stores only the clicked slot's new state under the parent's name. The loop above
            // changes the objects of other slots but writes nothing for them.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "38_2" ){//百变钥匙-男孩卧室
            // Same pattern as "38_1" for slot 2. Selecting it places ButtonRoom2 at sibling index
            // 3 and shows MuRoom/2.
            Util.PlaySoundName("button_pop2");
            bool isShow = obj.transform.parent.parent.Find("ButtonRoom1").Find("2").gameObject.activeSelf;
            obj.transform.parent.parent.Find("ButtonRoom1").Find("2").gameObject.SetActive(!isShow);
            obj.transform.parent.parent.Find("ButtonRoom2").Find("2").gameObject.SetActive(isShow);
            if(obj.transform.parent.parent.Find("ButtonRoom2").Find("2").gameObject.activeSelf){
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(3);
                for(int i=1; i<=6; i++){
                    if(obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.activeSelf && i != 2){
                        obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.SetActive(false);
                        obj.transform.parent.parent.Find("ButtonRoom1").Find(i+"").gameObject.SetActive(true);
                    }
                }
                if(obj.transform.parent.parent.parent.parent.parent.Find("Down").Find("43").Find("sitroom").childCount != 0){
                    obj.transform.parent.parent.Find("MuRoom").Find("back").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("MuRoom").Find("2").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("MuRoom").Find("1").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("3").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("4").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("5").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("6").gameObject.SetActive(false);
                }
            }else{
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(3);
                if(obj.transform.parent.parent.parent.parent.parent.Find("Down").Find("43").Find("sitroom").childCount != 0){
                    obj.transform.parent.parent.Find("MuRoom").Find("back").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("2").gameObject.SetActive(false);
                }
            }
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "38_3" ){//百变钥匙-卧室
            // Same pattern for slot 3, with sibling index 3 on both select and deselect.
            Util.PlaySoundName("button_pop2");
            bool isShow = obj.transform.parent.parent.Find("ButtonRoom1").Find("3").gameObject.activeSelf;
            obj.transform.parent.parent.Find("ButtonRoom1").Find("3").gameObject.SetActive(!isShow);
            obj.transform.parent.parent.Find("ButtonRoom2").Find("3").gameObject.SetActive(isShow);
            if(obj.transform.parent.parent.Find("ButtonRoom2").Find("3").gameObject.activeSelf){
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(3);
                for(int i=1; i<=6; i++){
                    if(obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.activeSelf && i != 3){
                        obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.SetActive(false);
                        obj.transform.parent.parent.Find("ButtonRoom1").Find(i+"").gameObject.SetActive(true);
                    }
                }
                if(obj.transform.parent.parent.parent.parent.parent.Find("Down").Find("43").Find("sitroom").childCount != 0){
                    obj.transform.parent.parent.Find("MuRoom").Find("back").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("MuRoom").Find("3").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("MuRoom").Find("1").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("2").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("4").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("5").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("6").gameObject.SetActive(false);
                }
            }else{
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(3);
                if(obj.transform.parent.parent.parent.parent.parent.Find("Down").Find("43").Find("sitroom").childCount != 0){
                    obj.transform.parent.parent.Find("MuRoom").Find("back").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("3").gameObject.SetActive(false);
                }
            }
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "38_4" ){//百变钥匙-卧室
            // Same pattern for slot 4, with sibling index 3 on both select and deselect.
            Util.PlaySoundName("button_pop2");
            bool isShow = obj.transform.parent.parent.Find("ButtonRoom1").Find("4").gameObject.activeSelf;
            obj.transform.parent.parent.Find("ButtonRoom1").Find("4").gameObject.SetActive(!isShow);
            obj.transform.parent.parent.Find("ButtonRoom2").Find("4").gameObject.SetActive(isShow);
            if(obj.transform.parent.parent.Find("ButtonRoom2").Find("4").gameObject.activeSelf){
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(3);
                for(int i=1; i<=6; i++){
                    if(obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.activeSelf && i != 4){
                        obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.SetActive(false);
                        obj.transform.parent.parent.Find("ButtonRoom1").Find(i+"").gameObject.SetActive(true);
                    }
                }
                if(obj.transform.parent.parent.parent.parent.parent.Find("Down").Find("43").Find("sitroom").childCount != 0){
                    obj.transform.parent.parent.Find("MuRoom").Find("back").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("MuRoom").Find("4").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("MuRoom").Find("1").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("2").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("3").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("5").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("6").gameObject.SetActive(false);
                }
            }else{
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(3);
                if(obj.transform.parent.parent.parent.parent.parent.Find("Down").Find("43").Find("sitroom").childCount != 0){
                    obj.transform.parent.parent.Find("MuRoom").Find("back").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("4").gameObject.SetActive(false);
                }
            }
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "38_5" ){//百变钥匙-父母卧室
            // Same pattern for slot 5, with sibling index 3 on both select and deselect.
            Util.PlaySoundName("button_pop2");
            bool isShow = obj.transform.parent.parent.Find("ButtonRoom1").Find("5").gameObject.activeSelf;
            obj.transform.parent.parent.Find("ButtonRoom1").Find("5").gameObject.SetActive(!isShow);
            obj.transform.parent.parent.Find("ButtonRoom2").Find("5").gameObject.SetActive(isShow);
            if(obj.transform.parent.parent.Find("ButtonRoom2").Find("5").gameObject.activeSelf){
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(3);
                for(int i=1; i<=6; i++){
                    if(obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.activeSelf && i != 5){
                        obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.SetActive(false);
                        obj.transform.parent.parent.Find("ButtonRoom1").Find(i+"").gameObject.SetActive(true);
                    }
                }
                if(obj.transform.parent.parent.parent.parent.parent.Find("Down").Find("43").Find("sitroom").childCount != 0){
                    obj.transform.parent.parent.Find("MuRoom").Find("back").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("MuRoom").Find("5").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("MuRoom").Find("1").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("2").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("3").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("4").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("6").gameObject.SetActive(false);
                }
            }else{
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(3);
                if(obj.transform.parent.parent.parent.parent.parent.Find("Down").Find("43").Find("sitroom").childCount != 0){
                    obj.transform.parent.parent.Find("MuRoom").Find("back").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("5").gameObject.SetActive(false);
                }
            }
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "38_6" ){//百变钥匙-大厅
            // Same pattern for slot 6. Selecting uses sibling index 2, as slot 1 does.
            Util.PlaySoundName("button_pop2");
            bool isShow = obj.transform.parent.parent.Find("ButtonRoom1").Find("6").gameObject.activeSelf;
            obj.transform.parent.parent.Find("ButtonRoom1").Find("6").gameObject.SetActive(!isShow);
            obj.transform.parent.parent.Find("ButtonRoom2").Find("6").gameObject.SetActive(isShow);
            if(obj.transform.parent.parent.Find("ButtonRoom2").Find("6").gameObject.activeSelf){
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(2);
                for(int i=1; i<=6; i++){
                    if(obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.activeSelf && i != 6){
                        obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.SetActive(false);
                        obj.transform.parent.parent.Find("ButtonRoom1").Find(i+"").gameObject.SetActive(true);
                    }
                }
                if(obj.transform.parent.parent.parent.parent.parent.Find("Down").Find("43").Find("sitroom").childCount != 0){
                    obj.transform.parent.parent.Find("MuRoom").Find("back").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("MuRoom").Find("6").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("MuRoom").Find("1").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("2").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("3").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("4").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("5").gameObject.SetActive(false);
                }
            }else{
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(3);
                if(obj.transform.parent.parent.parent.parent.parent.Find("Down").Find("43").Find("sitroom").childCount != 0){
                    obj.transform.parent.parent.Find("MuRoom").Find("back").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("MuRoom").Find("6").gameObject.SetActive(false);
                }
            }
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "39_1" ){//卡槽-左
            // Every child of Kuang two levels up is hidden before anything else, so any highlight
            // is cleared on each click, even a deselect.
            for(int i = 0; i < obj.transform.parent.parent.Find("Kuang").childCount; i++){
                obj.transform.parent.parent.Find("Kuang").GetChild(i).gameObject.SetActive(false);
            }
            Util.PlaySoundName("button_pop2");
            
            // Same single-selection swap as the "38_k" keys, but with four slots in
            // ButtonRoom1/ButtonRoom2 and ChooseRoom in place of MuRoom. There is no occupancy
            // check.
            bool isShow = obj.transform.parent.parent.Find("ButtonRoom1").Find("1").gameObject.activeSelf;
            obj.transform.parent.parent.Find("ButtonRoom1").Find("1").gameObject.SetActive(!isShow);
            obj.transform.parent.parent.Find("ButtonRoom2").Find("1").gameObject.SetActive(isShow);
            if(obj.transform.parent.parent.Find("ButtonRoom2").Find("1").gameObject.activeSelf){
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(2);
                // Only children 1–4 are checked, so any ButtonRoom2 child past 4 is never sent
                // back by this loop.
                for(int i=1; i<=4; i++){
                    if(obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.activeSelf && i != 1){
                        obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.SetActive(false);
                        obj.transform.parent.parent.Find("ButtonRoom1").Find(i+"").gameObject.SetActive(true);
                    }
                }
                // Selecting a slot shows the matching ChooseRoom child and hides the other three.
                // Deselecting leaves ChooseRoom unchanged.
                obj.transform.parent.parent.Find("ChooseRoom").Find("1").gameObject.SetActive(true);
                obj.transform.parent.parent.Find("ChooseRoom").Find("2").gameObject.SetActive(false);
                obj.transform.parent.parent.Find("ChooseRoom").Find("3").gameObject.SetActive(false);
                obj.transform.parent.parent.Find("ChooseRoom").Find("4").gameObject.SetActive(false);
            }else{
                // Both select and deselect use sibling index 2 for slot 1.
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(2);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "39_2" ){//卡槽-中
            // Slot 2 version of "39_1", with the same Kuang reset, sibling index 2 and
            // ChooseRoom/2.
            for(int i = 0; i < obj.transform.parent.parent.Find("Kuang").childCount; i++){
                obj.transform.parent.parent.Find("Kuang").GetChild(i).gameObject.SetActive(false);
            }
            Util.PlaySoundName("button_pop2");
            
            bool isShow = obj.transform.parent.parent.Find("ButtonRoom1").Find("2").gameObject.activeSelf;
            obj.transform.parent.parent.Find("ButtonRoom1").Find("2").gameObject.SetActive(!isShow);
            obj.transform.parent.parent.Find("ButtonRoom2").Find("2").gameObject.SetActive(isShow);
            if(obj.transform.parent.parent.Find("ButtonRoom2").Find("2").gameObject.activeSelf){
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(2);
                for(int i=1; i<=4; i++){
                    if(obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.activeSelf && i != 2){
                        obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.SetActive(false);
                        obj.transform.parent.parent.Find("ButtonRoom1").Find(i+"").gameObject.SetActive(true);
                    }
                }
                obj.transform.parent.parent.Find("ChooseRoom").Find("2").gameObject.SetActive(true);
                obj.transform.parent.parent.Find("ChooseRoom").Find("1").gameObject.SetActive(false);
                obj.transform.parent.parent.Find("ChooseRoom").Find("3").gameObject.SetActive(false);
                obj.transform.parent.parent.Find("ChooseRoom").Find("4").gameObject.SetActive(false);
            }else{
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(2);
            }
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "39_3" ){//卡槽-右
            // Slot 3 version of "39_1", with the same Kuang reset, sibling index 2 and
            // ChooseRoom/3.
            for(int i = 0; i < obj.transform.parent.parent.Find("Kuang").childCount; i++){
                obj.transform.parent.parent.Find("Kuang").GetChild(i).gameObject.SetActive(false);
            }
            Util.PlaySoundName("button_pop2");
            
            bool isShow = obj.transform.parent.parent.Find("ButtonRoom1").Find("3").gameObject.activeSelf;
            obj.transform.parent.parent.Find("ButtonRoom1").Find("3").gameObject.SetActive(!isShow);
            obj.transform.parent.parent.Find("ButtonRoom2").Find("3").gameObject.SetActive(isShow);
            if(obj.transform.parent.parent.Find("ButtonRoom2").Find("3").gameObject.activeSelf){
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(2);
                for(int i=1; i<=4; i++){
                    if(obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.activeSelf && i != 3){
                        obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.SetActive(false);
                        obj.transform.parent.parent.Find("ButtonRoom1").Find(i+"").gameObject.SetActive(true);
                    }
                }
                obj.transform.parent.parent.Find("ChooseRoom").Find("3").gameObject.SetActive(true);
                obj.transform.parent.parent.Find("ChooseRoom").Find("2").gameObject.SetActive(false);
                obj.transform.parent.parent.Find("ChooseRoom").Find("1").gameObject.SetActive(false);
                obj.transform.parent.parent.Find("ChooseRoom").Find("4").gameObject.SetActive(false);
            }else{
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(2);
            }
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if( num == "39_4" ){//卡槽-中
            // Slot 4 version of "39_1". Selecting places ButtonRoom2 at sibling index 1, while
            // deselecting uses 2.
            for(int i = 0; i < obj.transform.parent.parent.Find("Kuang").childCount; i++){
                obj.transform.parent.parent.Find("Kuang").GetChild(i).gameObject.SetActive(false);
            }
            Util.PlaySoundName("button_pop2");
            
            bool isShow = obj.transform.parent.parent.Find("ButtonRoom1").Find("4").gameObject.activeSelf;
            obj.transform.parent.parent.Find("ButtonRoom1").Find("4").gameObject.SetActive(!isShow);
            obj.transform.parent.parent.Find("ButtonRoom2").Find("4").gameObject.SetActive(isShow);
            if(obj.transform.parent.parent.Find("ButtonRoom2").Find("4").gameObject.activeSelf){
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(1);
                for(int i=1; i<=4; i++){
                    if(obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.activeSelf && i != 4){
                        obj.transform.parent.parent.Find("ButtonRoom2").Find(i+"").gameObject.SetActive(false);
                        obj.transform.parent.parent.Find("ButtonRoom1").Find(i+"").gameObject.SetActive(true);
                    }
                }
                obj.transform.parent.parent.Find("ChooseRoom").Find("4").gameObject.SetActive(true);
                obj.transform.parent.parent.Find("ChooseRoom").Find("2").gameObject.SetActive(false);
                obj.transform.parent.parent.Find("ChooseRoom").Find("3").gameObject.SetActive(false);
                obj.transform.parent.parent.Find("ChooseRoom").Find("1").gameObject.SetActive(false);
            }else{
                obj.transform.parent.parent.Find("ButtonRoom2").SetSiblingIndex(2);
            }
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
        else if(num == "40_1"){//展柜
            // Four levels up, Kuang children 1–7 form a highlight set: child 1 is shown and the
            // other six hidden.
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("1").gameObject.SetActive(true);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("2").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("3").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("4").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("5").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("6").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("7").gameObject.SetActive(false);
            
            // The grandparent's name selects the group under Show. Example: a grandparent named
            // "2" makes this click act on Show/2.
            string str = obj.transform.parent.parent.name;
            
            // In the chosen group, child 1 is shown and children 2–7 are hidden, so exactly one of
            // 1–7 stays active.
            obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("1").gameObject.SetActive(true);
            for(int i=1; i<=7; i++){
                if(i != 1){
                    obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find(i+"").gameObject.SetActive(false);
                }
            }
            
            // Unity converts a Transform to false when Find returns null, so child 8 is hidden
            // only in groups that have one. Groups without it do not throw here.
            if(obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("8")){
                obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("8").gameObject.SetActive(false);
            }
        }
        else if(num == "40_2"){//展柜
            // Same as "40_1" with option 2: Kuang/2 and Show/<group>/2 are shown, the rest of 1–7
            // hidden, and child 8 is hidden if present.
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("2").gameObject.SetActive(true);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("1").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("3").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("4").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("5").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("6").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("7").gameObject.SetActive(false);
            
            string str = obj.transform.parent.parent.name;
            
            obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("2").gameObject.SetActive(true);
            for(int i=1; i<=7; i++){
                if(i != 2){
                    obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find(i+"").gameObject.SetActive(false);
                }
            }
            
            if(obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("8")){
                obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("8").gameObject.SetActive(false);
            }
        }
        else if(num == "40_3"){//展柜
            // Same as "40_1" with option 3.
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("3").gameObject.SetActive(true);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("2").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("1").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("4").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("5").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("6").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("7").gameObject.SetActive(false);
            
            string str = obj.transform.parent.parent.name;
            
            obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("3").gameObject.SetActive(true);
            for(int i=1; i<=7; i++){
                if(i != 3){
                    obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find(i+"").gameObject.SetActive(false);
                }
            }
            
            if(obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("8")){
                obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("8").gameObject.SetActive(false);
            }
        }
        else if(num == "40_4"){//展柜
            // Same as "40_1" with option 4.
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("4").gameObject.SetActive(true);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("2").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("3").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("1").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("5").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("6").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("7").gameObject.SetActive(false);
            
            string str = obj.transform.parent.parent.name;
            
            obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("4").gameObject.SetActive(true);
            for(int i=1; i<=7; i++){
                if(i != 4){
                    obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find(i+"").gameObject.SetActive(false);
                }
            }
            
            if(obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("8")){
                obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("8").gameObject.SetActive(false);
            }
        }
        else if(num == "40_5"){//展柜
            // Same as "40_1" with option 5.
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("5").gameObject.SetActive(true);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("2").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("3").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("4").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("1").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("6").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("7").gameObject.SetActive(false);
            
            string str = obj.transform.parent.parent.name;
            
            obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("5").gameObject.SetActive(true);
            for(int i=1; i<=7; i++){
                if(i != 5){
                    obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find(i+"").gameObject.SetActive(false);
                }
            }
            
            if(obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("8")){
                obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("8").gameObject.SetActive(false);
            }
        }
        else if(num == "40_6"){//展柜
            // Same as "40_1" with option 6.
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("6").gameObject.SetActive(true);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("2").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("3").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("4").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("5").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("1").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("7").gameObject.SetActive(false);
            
            string str = obj.transform.parent.parent.name;
            
            obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("6").gameObject.SetActive(true);
            for(int i=1; i<=7; i++){
                if(i != 6){
                    obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find(i+"").gameObject.SetActive(false);
                }
            }
            
            if(obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("8")){
                obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("8").gameObject.SetActive(false);
            }
        }
        else if(num == "40_7"){//展柜
            // Same as "40_1" with option 7. None of the "40_k" branches store a value or play a
            // sound.
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("7").gameObject.SetActive(true);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("2").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("3").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("4").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("5").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("6").gameObject.SetActive(false);
            obj.transform.parent.parent.parent.parent.Find("Kuang").Find("1").gameObject.SetActive(false);
            
            string str = obj.transform.parent.parent.name;
            
            obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("7").gameObject.SetActive(true);
            for(int i=1; i<=7; i++){
                if(i != 7){
                    obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find(i+"").gameObject.SetActive(false);
                }
            }
            
            if(obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("8")){
                obj.transform.parent.parent.parent.parent.Find("Show").Find(str).Find("8").gameObject.SetActive(false);
            }
        }
        
        // Starts the second if-chain, so this key is tested even after a first-chain branch has
        // run. iShow is close's old state. close takes !iShow and open takes iShow, so the two
        // stay opposite.
        if( num == "41" ){//我的小汽车
            bool iShow = obj.transform.parent.Find("close").gameObject.activeSelf;
            obj.transform.parent.Find("close").gameObject.SetActive(!iShow);
            obj.transform.parent.Find("open").gameObject.SetActive(iShow);
            // The machine's BoxCollider2D is enabled only when moving to open (iShow true). It is
            // disabled while closing, and the completion callback turns it back on.
            obj.transform.parent.Find("Mask").Find("machineRoom").GetComponent<BoxCollider2D>().enabled = iShow;
            // The timed run starts only when close has just become active and machineRoom holds a
            // figure. With an empty machineRoom, the click just shows close and stores the value.
            if(obj.transform.parent.Find("close").gameObject.activeSelf){
                if(obj.transform.parent.Find("Mask").Find("machineRoom").childCount != 0){
                    // During the 3-second run, the figure cannot take raycasts and the button is
                    // disabled, while Wu and anim are shown.
                    obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).GetComponent<Image>().raycastTarget = false;
                    obj.GetComponent<Button>().enabled = false;
                    obj.transform.parent.Find("Wu").gameObject.SetActive(true);
                    obj.transform.parent.Find("anim").gameObject.SetActive(true);
                    // The rotation to zero over 3 seconds is the run timer. On completion the
                    // figure and button are re-enabled, open is shown again, and the loop below
                    // applies the chosen face parts.
                    obj.transform.DOLocalRotate(Vector3.zero,3).OnComplete(()=>{
                        obj.GetComponent<Button>().enabled = true;
                        obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).GetComponent<Image>().raycastTarget = true;
                        obj.transform.parent.Find("open").gameObject.SetActive(true);
                        obj.transform.parent.Find("close").gameObject.SetActive(false);
                        obj.transform.parent.Find("Wu").gameObject.SetActive(false);
                        obj.transform.parent.Find("anim").gameObject.SetActive(false);
                        obj.transform.parent.Find("Mask").Find("machineRoom").GetComponent<BoxCollider2D>().enabled = true;
                        // For each i from 1 to 7, the four groups under 37/39/Show are tested.
                        // Group 1 is eyebrows, 2 eyes, 3 nose stickers and 4 mouth, by the asset
                        // folders used. If a group has several active children, the highest i sets
                        // its part field last.
                        for(int i=1; i<=7; i++){
                            // The eyebrow sprite path is built from i at call time, so the
                            // callback itself never reads i. A null sprite leaves bone 44
                            // unchanged.
                            if(obj.transform.parent.parent.Find("37").Find("39").Find("Show").Find("1").Find(""+i).gameObject.activeSelf){
                                //2022.3.15-替换动态素材
                                ModelSpineManager.LoadSprite("Assets/ElsaDex/Level33/Texture/CreatePerson/eyebrow/" + i + ".png",(Sprite sprite) =>
                                {
                                    if (sprite != null)
                                    {
                                        DragToolPlayer spine = obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).GetComponent<DragToolPlayer>();
                                        spine.modelSpine.ChangeBone(44, sprite , true);
                                        spine.modelSpine.SetEnable(44, true);
                                    }
                                },33);
                                // The part1–part4 fields are written right away, not after the
                                // sprite callback, so they record the choice even if loading
                                // yields null.
                                obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).GetComponent<DragToolPlayer_Level33>().part1 = i;
                            }
                            if(obj.transform.parent.parent.Find("37").Find("39").Find("Show").Find("2").Find(""+i).gameObject.activeSelf){
                                //2022.3.15-替换动态素材
                                int eyeIndex = i;
                                // eyeIndex is a new variable in each iteration, while the
                                // for-loop's i is one shared variable. A callback that runs after
                                // the loop has moved on would read a later i. The copy makes the
                                // eye emotion use this iteration's index.
                                ModelSpineManager.LoadSprite("Assets/ElsaDex/Level33/Texture/CreatePerson/eye/" + i + ".png", (Sprite sprite) =>
                                {
                                    if (sprite != null)
                                    {
                                        obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.ChangeEmotion("eye", eyeIndex, true,33);
                                                                            }
                                },33);
                                obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).GetComponent<DragToolPlayer_Level33>().part2 = i;
                            }
                            // The nose is a transform moved under the figure's stickers_1 node
                            // rather than a sprite. stickers_1 is checked first because a nose
                            // moved earlier no longer exists under Nose.
                            if(obj.transform.parent.parent.Find("37").Find("39").Find("Show").Find("3").Find(""+i).gameObject.activeSelf){
                                if(!obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).Find("Anim").Find("SkeletonUtility-SkeletonRoot").Find("root").Find("ren").Find("body_1").Find("face_0").Find("stickers_1").Find(i+"")){
                                    // SetParent takes Nose/i out of Nose for good. It is then
                                    // placed at local (10, 13) with 0.7 scale, and later
                                    // selections of the same nose reach the else branch instead.
                                    obj.transform.parent.Find("Nose").Find(i+"").SetParent(obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).Find("Anim").Find("SkeletonUtility-SkeletonRoot").Find("root").Find("ren").Find("body_1").Find("face_0").Find("stickers_1"));
                                    obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).Find("Anim").Find("SkeletonUtility-SkeletonRoot").Find("root").Find("ren").Find("body_1").Find("face_0").Find("stickers_1").Find(i+"").localPosition = new Vector3(10,13,0);
                                    obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).Find("Anim").Find("SkeletonUtility-SkeletonRoot").Find("root").Find("ren").Find("body_1").Find("face_0").Find("stickers_1").Find(i+"").localScale = new Vector3(0.7f,0.7f,1);
                                }else{
                                    obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).Find("Anim").Find("SkeletonUtility-SkeletonRoot").Find("root").Find("ren").Find("body_1").Find("face_0").Find("stickers_1").Find(i+"").gameObject.SetActive(true);
                                }
                                // Every other sticker is hidden. Example: nose 2 is moved in, and
                                // later nose 5 is chosen. Nose 5 is moved in and 2 hidden;
                                // choosing 2 again reactivates it and hides 5.
                                for(int j=0; j<obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).Find("Anim").Find("SkeletonUtility-SkeletonRoot").Find("root").Find("ren").Find("body_1").Find("face_0").Find("stickers_1").childCount; j++){
                                    if(obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).Find("Anim").Find("SkeletonUtility-SkeletonRoot").Find("root").Find("ren").Find("body_1").Find("face_0").Find("stickers_1").GetChild(j).name != i+""){
                                        obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).Find("Anim").Find("SkeletonUtility-SkeletonRoot").Find("root").Find("ren").Find("body_1").Find("face_0").Find("stickers_1").GetChild(j).gameObject.SetActive(false);
                                    }
                                }
                                obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).GetComponent<DragToolPlayer_Level33>().part3 = i;
                            }
                            // Same loading pattern as the eyebrows, applied to bone 43, with i
                            // used only in the path built at call time.
                            if(obj.transform.parent.parent.Find("37").Find("39").Find("Show").Find("4").Find(""+i).gameObject.activeSelf){
                                //2022.3.15-替换动态素材
                                ModelSpineManager.LoadSprite("Assets/ElsaDex/Level33/Texture/CreatePerson/mouth/" + i + ".png",(Sprite sprite) =>
                                {
                                    if (sprite != null)
                                    {
                                        DragToolPlayer spine = obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).GetComponent<DragToolPlayer>();
                                        spine.modelSpine.ChangeBone(43, sprite , true);
                                        spine.modelSpine.SetEnable(43, true);
                                    }
                                },33);
                                obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).GetComponent<DragToolPlayer_Level33>().part4 = i;
                            }
                        }
                    });
                }
            }else{
                // When closing, or with no figure, the figure's raycasts are turned back on if
                // machineRoom holds one.
                if(obj.transform.parent.Find("Mask").Find("machineRoom").childCount != 0){
                    obj.transform.parent.Find("Mask").Find("machineRoom").GetChild(0).GetComponent<Image>().raycastTarget = true;
                }
            }
            
            // Stores !iShow, the state of close right after the click, under the parent's name.
            // The timed callback later changes close and open but writes nothing.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !iShow);
        }
        else if( num == "42"){//水壶-帐篷
            // Toggles red and stores the new state under the parent's name. No sound plays.
            bool isShow = obj.transform.parent.Find("red").gameObject.activeSelf;
            obj.transform.parent.Find("red").gameObject.SetActive(!isShow);
            
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isShow);
        }
    }

    /// <summary>
    /// Re-applies a saved state for one key. For "23" it sets the open layout that OnCSCall uses
    /// when opening: y = 130, 700×400, open shown and close hidden. Every other key is ignored.
    /// </summary>
    public override void OnLoadStatus(string num, GameObject obj)
    {
        if(num == "23"){
            obj.transform.localPosition = new Vector3(0, 130, 0);
            obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 400);
            obj.transform.parent.Find("open").gameObject.SetActive(true);
            obj.transform.parent.Find("close").gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Must run as a coroutine, for example through StartCoroutine. It copies the screen pixels
    /// under UIRect into a new RGB24 texture and assigns that texture to rawImage.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage  )//调用截图
    {
        // ReadPixels reads from the active render target. Waiting for the end of the frame means
        // the frame has finished rendering before it is read.
        yield return new WaitForEndOfFrame();
        // The rect's width and height are truncated to ints and used directly as pixel counts. For
        // example, 400.7 becomes 400.
        int width = (int)UIRect.rect.width;
        int height = (int)UIRect.rect.height;
        // Camera.main gives the screen position of the rect's pivot. If no camera is tagged
        // MainCamera, Camera.main is null.
        Vector2 point = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false); //改图片格式
        // Subtracting size × pivot gives the bottom-left corner. Example: pivot (0.5, 0.5), size
        // 400×300 and point (640, 360) give a start of (440, 210).
        float startX = point.x - width * UIRect.pivot.x;
        float startY = point.y - height * UIRect.pivot.y;
        tex.ReadPixels(new Rect(startX, startY, width, height), 0, 0);
        // Apply uploads the pixels read on the CPU to the GPU. Without it, rawImage would show the
        // texture's earlier contents.
        tex.Apply();
        rawImage.texture = tex;
    }

}
