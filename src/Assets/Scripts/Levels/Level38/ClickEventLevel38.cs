/*
 * Handles the clickable props of one level. Each press arrives through OnCSCall with a string code
 * and the pressed object. The code picks a branch that usually flips sibling objects under the
 * pressed object's parent, plays a sound and writes the new state to SQLite under the app id and
 * the parent's name. Other branches drive DOTween moves or chained tweens and disable the pressed
 * Button until the tween ends, so a second click can't start an overlapping move. The camera
 * branch takes a screenshot with TakeScreenshot, clones a photo template into the scroll content
 * found in Awake, and starts the ShowStar coroutine. Several branches compare positions exactly
 * against fixed vectors, so the scene layout and tween distances must agree.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ClickEventLevel38 : ClickEvent
{
    /// <summary>
    /// Scroll view content, looked up once in Awake by its full hierarchy path. Photos made by case
    /// "28" are reparented here, so it must be set before any photo is taken.
    /// </summary>
    private Transform cont;

    /// <summary>
    /// Holds the id handed back by Util.PlayMusic for the ring of case "4", so the ring can later
    /// be stopped with StopMusicByGUID; null or empty means there is nothing to stop.
    /// </summary>
    public string currentSound;
    public string currentSound1;
    public string currentSound2;
    public string currentSound3;
    public string currentSound4;

    void Awake()
    {
        // GameObject.Find only returns active objects, so this path must be active when Awake
        // runs; otherwise reading .transform throws and cont stays unset.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }


    /// <summary>
    /// Dispatches on the exact string code, except for the "23_" prefix branch; a code that matches
    /// no branch does nothing. Most toggles read whether a child is active, write the inverse, and
    /// save !isActive under the parent's name, so the stored bool always describes the state after
    /// the click.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        if (num == "4")
        {

            // The "open" child being visible means the phone is ringing; the click flips it.
            bool isActive = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isActive);

            // The phone was ringing and is now hidden, so the ring is stopped and the id cleared
            // so a later stop won't reuse it.
            if (isActive)
            {
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
            }
            else
            {
                //播放音效
                Util.PlayMusic("phone ring", (str) =>
                {
                    currentSound = str;
                }, 1f, true);
            }

            // The saved value is true when the "open" child is now shown.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if (num == "5")
        {

            // Box toggle: when "close" was showing, it is hidden and both "open" and the "box"
            // contents are shown together; the next click reverses all three.
            bool isActive = obj.transform.parent.Find("close").gameObject.activeSelf;
            obj.transform.parent.Find("close").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("open").gameObject.SetActive(isActive);
            obj.transform.parent.Find("box").gameObject.SetActive(isActive);

            // isActive means the box was closed before this click, so the opening sound plays.
            if (isActive)
            {//开
                Util.PlaySoundName("Open box");
            }
            else
            {//关
                Util.PlaySoundName("10 - box change");
            }


            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if (num == "13")
        {
            // Three-step cycle. The first click replaces "1" with "1_1" and shows "close". After
            // that, clicks alternate between "close" and "open" with the two fall sounds. If none
            // of "1", "close" or "open" is active, nothing changes.
            if (obj.transform.parent.Find("1").gameObject.activeSelf)
            {
                obj.transform.parent.Find("1").gameObject.SetActive(false);
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                obj.transform.parent.Find("close").gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("close").gameObject.activeSelf)
            {
                Util.PlaySoundName("Fall 1");
                obj.transform.parent.Find("close").gameObject.SetActive(false);
                obj.transform.parent.Find("open").gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("open").gameObject.activeSelf)
            {
                Util.PlaySoundName("Fall 2");
                obj.transform.parent.Find("open").gameObject.SetActive(false);
                obj.transform.parent.Find("close").gameObject.SetActive(true);
            }

        }

        else if (num == "21")
        {
            Util.PlaySoundName("Slide");
            // Slides child "1" between local x 0 and x -130 with relative 130-unit moves over 1
            // second. Only those exact positions react, so mid-move or any other position leaves
            // it alone while the sound still plays.
            if (obj.transform.parent.Find("1").localPosition == new Vector3(0, 0, 0))
            {
                // The Button stays off until OnComplete, so clicks during the slide are ignored.
                obj.transform.GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("1").DOLocalMoveX(-130, 1).SetRelative().OnComplete(() =>
                {
                    obj.transform.GetComponent<Button>().enabled = true;
                });
            }
            else if (obj.transform.parent.Find("1").localPosition == new Vector3(-130, 0, 0))
            {
                obj.transform.GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("1").DOLocalMoveX(130, 1).SetRelative().OnComplete(() =>
                {
                    obj.transform.GetComponent<Button>().enabled = true;
                });
            }
        }
        else if (num.Length >= 3 && num.Substring(0, 3) == "23_")
        {
            // Takes only the one character after "23_", so "23_2" addresses children named "2".
            // The code must have at least four characters, or Substring throws.
            string numtwo = num.Substring(3, 1);

            // The close, open and open1 groups sit under the grandparent, and each group holds one
            // child per door, named by that character.
            bool isActive = obj.transform.parent.parent.Find("close").Find(numtwo).gameObject.activeSelf;
            obj.transform.parent.parent.Find("close").Find(numtwo).gameObject.SetActive(!isActive);
            obj.transform.parent.parent.Find("open").Find(numtwo).gameObject.SetActive(isActive);
            obj.transform.parent.parent.Find("open1").Find(numtwo).gameObject.SetActive(isActive);

            if (isActive)
            {
                Util.PlaySoundName("44 - open door");
            }
            else
            {
                Util.PlaySoundName("cabinet-door-close-1");
            }

            // Saved under the parent's name, not the grandparent's.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if (num == "24")
        {

            // Slide toggle between "open" and "close". isActive means it was open and is now
            // closing, which picks the backward-slide sound.
            bool isActive = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("close").gameObject.SetActive(isActive);

            if (isActive)
            {//开
                Util.PlaySoundName("4 - slide backward（向左滑动低栏）");

            }
            else
            {//关
                Util.PlaySoundName("3 - slide forward（向右滑动低栏）");

            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }


        #region 开关灯



        else if (num == "25_1")
        {
            // Light region: 25_1 and 25_3 flip a "light" child, while 25_2 and 25_4 flip a "Snow"
            // child. All four use the same on/off sounds and save the state the same way.
            bool isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);

            if (isActive)
            {//关
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {//开
                Util.PlaySoundName("12 - light_on（开灯）");
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if (num == "25_2")
        {
            bool isActive = obj.transform.parent.Find("Snow").gameObject.activeSelf;
            obj.transform.parent.Find("Snow").gameObject.SetActive(!isActive);

            if (isActive)
            {//关
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {//开
                Util.PlaySoundName("12 - light_on（开灯）");
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if (num == "25_3")
        {
            bool isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);

            if (isActive)
            {//关
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {//开
                Util.PlaySoundName("12 - light_on（开灯）");
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if (num == "25_4")
        {
            bool isActive = obj.transform.parent.Find("Snow").gameObject.activeSelf;
            obj.transform.parent.Find("Snow").gameObject.SetActive(!isActive);

            if (isActive)
            {//关
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {//开
                Util.PlaySoundName("12 - light_on（开灯）");
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        #endregion

        else if (num == "27")
        {
            // Book toggle: istime is true when "1_1" was showing. The click then restores "1" and
            // plays Book_Open2; otherwise it shows "1_1" and plays Book_Close1.
            bool istime = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!istime);
            obj.transform.parent.Find("1").gameObject.SetActive(istime);

            if (istime)
            {//关
                Util.PlaySoundName("Book_Open2");
            }
            else
            {//开
                Util.PlaySoundName("Book_Close1");
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !istime);
        }

        else if (num == "28")
        {
            Util.PlaySoundName("Camera");
            // The screenshot is taken synchronously in this click by rendering the camera
            // manually, so no frame wait is needed.
            Texture2D resul = TakeScreenshot();
            GameObject go1 = obj.transform.parent.Find("PhotoRoom").GetChild(0).gameObject;
            // Clones the first child of PhotoRoom under the parent held by that child's
            // DragToolLevel38, then turns on the clone's raycast target and its two images so the
            // copy is visible and clickable.
            GameObject newPhotoGO = GameObject.Instantiate(go1, go1.GetComponent<DragToolLevel38>().preParent);
            newPhotoGO.transform.GetComponent<Image>().raycastTarget = true;
            newPhotoGO.transform.Find("1").GetComponent<Image>().enabled = true;
            newPhotoGO.transform.Find("Image").GetComponent<Image>().enabled = true;
            // The sprite covers the whole screenshot, with its pivot at the bottom-left corner
            // (0,0).
            newPhotoGO.transform.Find("Image").GetComponent<Image>().sprite
                = Sprite.Create(resul, new Rect(0, 0, resul.width, resul.height), new Vector2(0, 0));

            // Enables the collider, clears every Rigidbody2D constraint and turns simulation on,
            // so the clone takes part in 2D physics, unlike the template.
            var drag = newPhotoGO.transform.GetComponent<DragTool>();
            drag.col.enabled = true;
            drag.rb.constraints = RigidbodyConstraints2D.None;
            drag.rb.simulated = true;
            drag.transform.localScale = Vector3.one;
            // SetParent keeps the world position by default. The next line then places the photo
            // at the camera button's world position, inside the scroll content.
            drag.transform.SetParent(cont);
            drag.transform.position = obj.transform.position + new Vector3(0, 0, 0);
            drag.gameObject.layer = LayerMask.NameToLayer("DragLayer");

            // Blocks the camera button for 1.5 seconds while the star shows, so at most one photo
            // is made per 1.5 seconds.
            StartCoroutine(ShowStar(obj));
        }

        else if (num == "32")
        {
            Util.PlaySoundName("crave");
            // Flips between "1" and "1_1" and resizes both the button and its parent, moving the
            // parent's collider offset with the height: 50 tall uses offset y -13, and 150 tall
            // uses -75.
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);

            if (isActive)
            {
                // sizeDelta is a Vector2, so the z of these Vector3 values is dropped.
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100,50);
                obj.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector3(100,50);
                obj.transform.parent.GetComponent<BoxCollider2D>().offset = new Vector2(0,-13);
            }
            else
            {
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100,150);
                obj.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector3(100,150);
                obj.transform.parent.GetComponent<BoxCollider2D>().offset = new Vector2(0,-75);

            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if (num == "34")
        {

            bool isActive = obj.transform.parent.Find("open1").gameObject.activeSelf;
            obj.transform.parent.Find("open1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("open2").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("close1").gameObject.SetActive(isActive);
            obj.transform.parent.Find("close2").gameObject.SetActive(isActive);

            if (isActive)
            {//关
                Util.PlaySoundName("Fall 2");
            }
            else
            {//开
                Util.PlaySoundName("Fall 1");
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if (num == "36")
        {
            Util.PlaySoundName("bling");
            // Swaps Up_1 and Up_2. When Up_1 was showing, the FoodRoom collider and every child's
            // UGUIDrag are enabled and the button goes to sibling index 0; otherwise they are
            // disabled and it goes to index 4.
            bool isActive = obj.transform.parent.Find("Up_1").gameObject.activeSelf;
            obj.transform.parent.Find("Up_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("Up_2").gameObject.SetActive(isActive);

            if (isActive)
            {
                obj.transform.parent.Find("FoodRoom").GetComponent<BoxCollider2D>().enabled = true;
                for (int i = 0; i < obj.transform.parent.Find("FoodRoom").childCount; i++)
                {
                    // Each FoodRoom child must carry a UGUIDrag, since the result is used without
                    // a null check.
                    obj.transform.parent.Find("FoodRoom").GetChild(i).GetComponent<UGUIDrag>().enabled = true;
                }

                // Sibling order sets UI draw order: index 0 draws the button first, beneath its
                // siblings.
                obj.transform.SetSiblingIndex(0);
            }
            else
            {
                obj.transform.parent.Find("FoodRoom").GetComponent<BoxCollider2D>().enabled = false;
                for (int i = 0; i < obj.transform.parent.Find("FoodRoom").childCount; i++)
                {
                    obj.transform.parent.Find("FoodRoom").GetChild(i).GetComponent<UGUIDrag>().enabled = false;
                }

                obj.transform.SetSiblingIndex(4);

            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if  (num == "42")
        {
            Util.PlaySoundName("Open and close door");
            // Door toggle. When "open" was showing, the door is now closed: both groups hide their
            // bgcollider_box and disable any UGUIDrag on their children. Opening reverses this.
            bool isActive = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("close").gameObject.SetActive(isActive);

            if (isActive)
            {
                obj.transform.parent.Find("GameObject_1").Find("bgcollider_box").gameObject.SetActive(false);
                obj.transform.parent.Find("GameObject_2").Find("bgcollider_box").gameObject.SetActive(false);

                for (int i = 0; i < obj.transform.parent.Find("GameObject_1").childCount; i++)
                {
                    // Unlike case "36", children without a UGUIDrag are skipped here.
                    if (obj.transform.parent.Find("GameObject_1").GetChild(i).GetComponent<UGUIDrag>())
                    {
                        obj.transform.parent.Find("GameObject_1").GetChild(i).GetComponent<UGUIDrag>().enabled = false;
                    }
                }
                for (int i = 0; i < obj.transform.parent.Find("GameObject_2").childCount; i++)
                {
                    if (obj.transform.parent.Find("GameObject_2").GetChild(i).GetComponent<UGUIDrag>())
                    {
                        obj.transform.parent.Find("GameObject_2").GetChild(i).GetComponent<UGUIDrag>().enabled = false;
                    }
                }
            }
            else
            {
                obj.transform.parent.Find("GameObject_1").Find("bgcollider_box").gameObject.SetActive(true);
                obj.transform.parent.Find("GameObject_2").Find("bgcollider_box").gameObject.SetActive(true);

                for (int i = 0; i < obj.transform.parent.Find("GameObject_1").childCount; i++)
                {
                    if (obj.transform.parent.Find("GameObject_1").GetChild(i).GetComponent<UGUIDrag>())
                    {
                        obj.transform.parent.Find("GameObject_1").GetChild(i).GetComponent<UGUIDrag>().enabled = true;
                    }
                }
                for (int i = 0; i < obj.transform.parent.Find("GameObject_2").childCount; i++)
                {
                    if (obj.transform.parent.Find("GameObject_2").GetChild(i).GetComponent<UGUIDrag>())
                    {
                        obj.transform.parent.Find("GameObject_2").GetChild(i).GetComponent<UGUIDrag>().enabled = true;
                    }
                }
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if (num == "44")
        {
            Util.PlaySoundName("curtain-open");
            bool isActive = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("close").gameObject.SetActive(isActive);

            if (isActive)
            {
                // The clickable area follows the curtain: 50 wide at x -8 after closing from open,
                // and 100 wide at x 30 after opening.
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(50,400);
                obj.transform.localPosition = new Vector3(-8,-19,0);
            }
            else
            {
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100,400);
                obj.transform.localPosition = new Vector3(30,-19,0);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if (num == "46")
        {

            // Same door toggle as the "23_" branch, but the close, open and open1 children hang
            // directly under the parent.
            bool isActive = obj.transform.parent.Find("close").gameObject.activeSelf;
            obj.transform.parent.Find("close").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("open").gameObject.SetActive(isActive);
            obj.transform.parent.Find("open1").gameObject.SetActive(isActive);

            if (isActive)
            {//开
                Util.PlaySoundName("44 - open door");
            }
            else
            {//关
                Util.PlaySoundName("cabinet-door-close-1");
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if (num == "48")
        {
            Util.PlaySoundName("Slide");
            // The sound plays before this check. The seat refuses to close while "sitroom" is
            // visible and still holds children, and in that case no state is saved.
            if (obj.transform.parent.Find("sitroom").gameObject.activeSelf && obj.transform.parent.Find("sitroom").childCount != 0) return;
            bool isActive = obj.transform.parent.Find("close").gameObject.activeSelf;
            obj.transform.parent.Find("close").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("open").gameObject.SetActive(isActive);
            obj.transform.parent.Find("sitroom").gameObject.SetActive(isActive);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if (num == "49")
        {
            Util.PlaySoundName("car window");
            // The Button stays off until the last tween of the chain re-enables it.
            obj.transform.GetComponent<Button>().enabled = false;
            if (obj.transform.parent.Find("Up").gameObject.activeSelf)
            {
                // Each DOLocalRotate to zero is used as a timed step of 0.7, 0.7 and 0.6 seconds,
                // so lowering takes 2 seconds in total. If obj already has zero rotation, the
                // tweens only pass time. Between steps the images swap Up to Middle1 to Middle2 to
                // Down, and "GameObject" moves to y 114, then -3, then -56.
                obj.transform.DOLocalRotate(Vector3.zero,0.7f).OnComplete(
                    ()=>
                    {
                        obj.transform.parent.Find("Up").gameObject.SetActive(false);
                        obj.transform.parent.Find("Middle1").gameObject.SetActive(true);
                        obj.transform.parent.Find("GameObject").localPosition = new Vector3(101,114,0);
                        obj.transform.DOLocalRotate(Vector3.zero,0.7f).OnComplete(
                            ()=>
                            {
                                obj.transform.parent.Find("Middle1").gameObject.SetActive(false);
                                obj.transform.parent.Find("Middle2").gameObject.SetActive(true);
                                obj.transform.parent.Find("GameObject").localPosition = new Vector3(101,-3,0);
                                obj.transform.DOLocalRotate(Vector3.zero,0.6f).OnComplete(
                                    ()=>
                                    {
                                        obj.transform.parent.Find("Middle2").gameObject.SetActive(false);
                                        obj.transform.parent.Find("Down").gameObject.SetActive(true);
                                        obj.transform.parent.Find("GameObject").localPosition = new Vector3(101,-56,0);
                                        obj.transform.GetComponent<Button>().enabled = true;
                                        
                                    }
                                );
                            }
                        );
                    }
                );
            }
            else if(!obj.transform.parent.Find("Up").gameObject.activeSelf)
            {
                // The reverse chain raises the window: Down to Middle2 to Middle1 to Up, with
                // "GameObject" at y -3, then 114, then 187.
                obj.transform.DOLocalRotate(Vector3.zero,0.7f).OnComplete(
                    ()=>
                    {
                        obj.transform.parent.Find("Down").gameObject.SetActive(false);
                        obj.transform.parent.Find("Middle2").gameObject.SetActive(true);
                        obj.transform.parent.Find("GameObject").localPosition = new Vector3(101,-3,0);
                        obj.transform.DOLocalRotate(Vector3.zero,0.7f).OnComplete(
                            ()=>
                            {
                                obj.transform.parent.Find("Middle2").gameObject.SetActive(false);
                                obj.transform.parent.Find("Middle1").gameObject.SetActive(true);
                                obj.transform.parent.Find("GameObject").localPosition = new Vector3(101,114,0);
                                obj.transform.DOLocalRotate(Vector3.zero,0.6f).OnComplete(
                                    ()=>
                                    {
                                        obj.transform.parent.Find("Middle1").gameObject.SetActive(false);
                                        obj.transform.parent.Find("Up").gameObject.SetActive(true);
                                        obj.transform.parent.Find("GameObject").localPosition = new Vector3(101,187,0);
                                        obj.transform.GetComponent<Button>().enabled = true;
                                        
                                    }
                                );
                            }
                        );
                    }
                );
            }

           
        }

        else if (num == "54")
        {
            Util.PlaySoundName("Open and close door");
            // The door at local (1088,210) slides by -231 to x 857, then hides the grandparent's
            // GameObject_1 and moves the button to (857,210). From 857 the door slides back by
            // 231, and GameObject_1 is shown before the slide starts.
            if (obj.transform.parent.Find("door").localPosition == new Vector3(1088, 210, 0))
            {
                obj.transform.GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("door").DOLocalMoveX(-231, 1).SetRelative().OnComplete(() =>
                {
                    obj.transform.GetComponent<Button>().enabled = true;
                    obj.transform.parent.parent.Find("GameObject_1").gameObject.SetActive(false);
                    obj.transform.localPosition = new Vector3(857,210,0);
                });
            }
            else if (obj.transform.parent.Find("door").localPosition == new Vector3(857, 210, 0))
            {
                obj.transform.GetComponent<Button>().enabled = false;
                obj.transform.parent.parent.Find("GameObject_1").gameObject.SetActive(true);
                obj.transform.parent.Find("door").DOLocalMoveX(231, 1).SetRelative().OnComplete(() =>
                {
                    obj.transform.GetComponent<Button>().enabled = true;
                    obj.transform.localPosition = new Vector3(1089,199,0);
                });
            }
        }

        else if (num == "55")
        {
            bool isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);

            if (isActive)
            {//关
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {//开
                Util.PlaySoundName("12 - light_on（开灯）");
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if (num == "64")
        {
            Util.PlaySoundName("Open and close door");
            // The "1_1" panel is reached through the great-grandparent's Down/64 path. From
            // (101,-106) a relative move of (-99,214) brings it to (2,108), and the reverse move
            // of (99,-214) returns it. Other positions only play the sound.
            if (obj.transform.parent.parent.parent.Find("Down").Find("64").Find("1_1").localPosition == new Vector3(101, -106, 0))
            {
                obj.transform.GetComponent<Button>().enabled = false;
                obj.transform.parent.parent.parent.Find("Down").Find("64").Find("1_1").DOLocalMove(new Vector3(-99, 214, 0), 1).SetRelative().OnComplete(() =>
                {
                    obj.transform.GetComponent<Button>().enabled = true;
                });
            }
            else if (obj.transform.parent.parent.parent.Find("Down").Find("64").Find("1_1").localPosition == new Vector3(2, 108, 0))
            {
                obj.transform.GetComponent<Button>().enabled = false;
                obj.transform.parent.parent.parent.Find("Down").Find("64").Find("1_1").DOLocalMove(new Vector3(99, -214, 0), 1).SetRelative().OnComplete(() =>
                {
                    obj.transform.GetComponent<Button>().enabled = true;
                });
            }
        }

        else if (num == "65")
        {
            Util.PlaySoundName("curtain-open");
            // Curtain toggle between "close" and "open", with the same sound in both directions.
            bool isActive = obj.transform.parent.Find("close").gameObject.activeSelf;
            obj.transform.parent.Find("close").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("open").gameObject.SetActive(isActive);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if (num == "70")
        {
            // Light toggle: isActive means the light was on and is now off, which picks the off
            // sound.
            bool isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);

            if (isActive)
            {//关
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {//开
                Util.PlaySoundName("12 - light_on（开灯）");
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }

        else if (num == "77")
        {
            // Same book toggle as case "27": "book" is true when "1_1" was showing.
            bool book = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!book);
            obj.transform.parent.Find("1").gameObject.SetActive(book);

            if (book)
            {//关
                Util.PlaySoundName("Book_Open2");
            }
            else
            {//开
                Util.PlaySoundName("Book_Close1");
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !book);
        }


    }

    /// <summary>
    /// Shows the Star child and disables the button for 1.5 seconds, then hides the star and
    /// re-enables the button; nothing stops it early if the level is left.
    /// </summary>
    private IEnumerator ShowStar(GameObject obj)
    {
        obj.transform.parent.Find("Star").gameObject.SetActive(true);
        obj.transform.GetComponent<Button>().enabled = false;
        yield return new WaitForSeconds(1.5f);
        obj.transform.parent.Find("Star").gameObject.SetActive(false);
        obj.transform.GetComponent<Button>().enabled = true;
    }

    /// <summary>
    /// Copies the screen area under UIRect into a new RGB24 texture shown by rawImage. It waits for
    /// the end of the frame because ReadPixels reads the finished frame. The corner is the pivot's
    /// screen point minus size times pivot: a 200x100 rect with pivot (0.5,0.5) at screen (400,300)
    /// reads from (300,250). Width and height are truncated to whole pixels.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        yield return new WaitForEndOfFrame();
        int width = (int)UIRect.rect.width;
        int height = (int)UIRect.rect.height;
        var screenPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);

        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        float x = screenPosition.x - width * UIRect.pivot.x;
        float y = screenPosition.y - height * UIRect.pivot.y;
        tex.ReadPixels(new Rect(x, y, width, height), 0, 0);
        tex.Apply();
        rawImage.texture = tex;
    }


    /// <summary>
    /// Renders Camera.main into a screen-sized RenderTexture with a 24-bit depth buffer and reads
    /// it into an RGB24 texture, which has no alpha. The active RenderTexture and the camera target
    /// are restored afterwards. The returned texture belongs to the caller and is not destroyed
    /// here.
    /// </summary>
    public Texture2D TakeScreenshot()
    {
        Camera camera = Camera.main;
        RenderTexture previous = RenderTexture.active; //先把原本的RenderTexture储存起来

        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24); //创建一个RenderTexture
        camera.targetTexture = rt; //给摄像机的渲染参数改为rt
        camera.Render(); //手动调用摄像机渲染

        RenderTexture.active = rt; //把当前RenderTexture指向rt
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false); //创建一个Texture2D
        tex.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0); //提取图片
        tex.Apply();
        // The camera target is cleared before Destroy(rt) so the camera doesn't keep pointing at a
        // destroyed texture.
        camera.targetTexture = null;
        RenderTexture.active = previous; //恢复原本的RenderTexture
        Destroy(rt);
        return tex;
    }

}
