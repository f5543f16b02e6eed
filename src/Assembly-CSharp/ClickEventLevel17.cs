/*
 * Handles the clickable props of one level. OnCSCall receives a string code and the clicked
 * object, and each code toggles children found by name under the clicked object's parent and plays
 * a sound. Most toggles also save the new bool through SQLite, keyed by the app id and the
 * parent's name. Awake caches the scroll view's Content so the room switch can mirror its state
 * onto the "part2/First/49" prop. Ids of looping music, returned through Util.PlayMusic's
 * callback, are kept in three fields so each record player can stop its own track. Two coroutines
 * handle a two-second photo flash and copying the screen area of a UI rect into a RawImage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ClickEventLevel17 : ClickEvent 
{
    /// <summary>
    /// Found in Awake by its full path, so that hierarchy must exist before code "4" runs.
    /// </summary>
    private Transform cont;
    /// <summary>
    /// Id of the looping track started by code "11", filled by Util.PlayMusic's callback and
    /// cleared once stopped; the next two fields do the same for "54_1" and "54_2", so both can
    /// play the same Ballet track and stop it independently.
    /// </summary>
    public string currentSound;
    public string currentSound1;
    public string currentSound2;


    private void Awake()
    {  
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;        
    }

    /// <summary>
    /// A code matching no branch does nothing; obj is the clicked object, and the props it toggles
    /// are looked up under its parent.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj) //case sensitive(区分大小写)
    {
        //开关灯
        if (num == "1")  
        {
            // The state before the click decides the sound and the saved value: a light that was
            // on is hidden, plays the off sound and saves false. Codes "2", "8_1", "10", "18",
            // "23", "37" and "52" repeat this pattern.
            bool light = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!light);
            if (light)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            // Stored under the parent's name, so props whose parents share a name would share one
            // stored value.
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !light);
        }
        else if (num == "2")  //开关灯2
        {
            bool light = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!light);
            if (light)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !light);
        }
        else if (num == "3")  //开关门
        {
            // Door toggle: when "open" becomes visible the three light tweens play, and when it is
            // hidden they pause.
            bool light1 = obj.transform.parent.Find("open").gameObject.activeSelf;  
            obj.transform.parent.Find("open").gameObject.SetActive(!light1);
            if (obj.transform.parent.Find("open").gameObject.activeSelf)
            {
                obj.transform.parent.Find("light1").GetComponent<DOTweenAnimation>().DOPlay();
                obj.transform.parent.Find("light2").GetComponent<DOTweenAnimation>().DOPlay();
                obj.transform.parent.Find("light3").GetComponent<DOTweenAnimation>().DOPlay();
            }
            else
            {
                obj.transform.parent.Find("light1").GetComponent<DOTweenAnimation>().DOPause();
                obj.transform.parent.Find("light2").GetComponent<DOTweenAnimation>().DOPause();
                obj.transform.parent.Find("light3").GetComponent<DOTweenAnimation>().DOPause();
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !light1);
        }
        else if (num == "4")  //切换房间
        {
            Util.PlaySoundName("bottom_Save button");
            // Room cycle, one step per click: none, then 1, 2, 3 and back to none. The same room
            // is shown under the "49" prop in Content, whose "room" container is hidden again
            // after room 3. This cycle is not saved.
            if (!obj.transform.parent.Find("room").Find("1").gameObject.activeSelf &&
                !obj.transform.parent.Find("room").Find("2").gameObject.activeSelf &&
                !obj.transform.parent.Find("room").Find("3").gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").Find("1").gameObject.SetActive(true);
                cont.Find("part2").Find("First").Find("49").Find("room").gameObject.SetActive(true);
                cont.Find("part2").Find("First").Find("49").Find("room").Find("1").gameObject.SetActive(true);
                cont.Find("part2").Find("First").Find("49").Find("room").Find("2").gameObject.SetActive(false);
                cont.Find("part2").Find("First").Find("49").Find("room").Find("3").gameObject.SetActive(false);
            }
            else
            {
                // Checked in the order 1, 2, 3, so if several rooms were active only the first one
                // found would advance.
                if (obj.transform.parent.Find("room").Find("1").gameObject.activeSelf)
                {
                    obj.transform.parent.Find("room").Find("2").gameObject.SetActive(true);
                    obj.transform.parent.Find("room").Find("1").gameObject.SetActive(false);
                    cont.Find("part2").Find("First").Find("49").Find("room").gameObject.SetActive(true);
                    cont.Find("part2").Find("First").Find("49").Find("room").Find("1").gameObject.SetActive(false);
                    cont.Find("part2").Find("First").Find("49").Find("room").Find("2").gameObject.SetActive(true);
                    cont.Find("part2").Find("First").Find("49").Find("room").Find("3").gameObject.SetActive(false);
                }
                else if (obj.transform.parent.Find("room").Find("2").gameObject.activeSelf)
                {
                    obj.transform.parent.Find("room").Find("3").gameObject.SetActive(true);
                    obj.transform.parent.Find("room").Find("2").gameObject.SetActive(false);
                    cont.Find("part2").Find("First").Find("49").Find("room").gameObject.SetActive(true);
                    cont.Find("part2").Find("First").Find("49").Find("room").Find("1").gameObject.SetActive(false);
                    cont.Find("part2").Find("First").Find("49").Find("room").Find("2").gameObject.SetActive(false);
                    cont.Find("part2").Find("First").Find("49").Find("room").Find("3").gameObject.SetActive(true);
                }
                else if (obj.transform.parent.Find("room").Find("3").gameObject.activeSelf)
                {
                    obj.transform.parent.Find("room").Find("3").gameObject.SetActive(false);
                    cont.Find("part2").Find("First").Find("49").Find("room").gameObject.SetActive(false);
                    cont.Find("part2").Find("First").Find("49").Find("room").Find("1").gameObject.SetActive(false);
                    cont.Find("part2").Find("First").Find("49").Find("room").Find("2").gameObject.SetActive(false);
                    cont.Find("part2").Find("First").Find("49").Find("room").Find("3").gameObject.SetActive(false);
                }
            }
        }
        else if (num == "8")  //开关路灯
        {
            // This light sits under the parent's sibling "8", while the saved key is still the
            // clicked object's parent name.
            bool light = obj.transform.parent.parent.Find("8").Find("light").gameObject.activeSelf;
            obj.transform.parent.parent.Find("8").Find("light").gameObject.SetActive(!light);
            if (light)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !light);
        }
        else if (num == "8_1")  //开关路灯2
        {
            bool light = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!light);
            if (light)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !light);
        }
        else if (num == "10")  //开关灯
        {
            bool light = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!light);
            if (light)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !light);
        }
        else if (num == "11")  //开关唱片机
        {
            // "1_1" marks the player as running. Switching it off stops the looping "Prenatal
            // Music(5s)" by its stored id, and switching it on starts the track and stores the new
            // id.
            bool record = obj.transform.parent.Find("1_1").gameObject.activeSelf;  
            obj.transform.parent.Find("1_1").gameObject.SetActive(!record);
            if (record)
            {
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
            }
            else
            {
                Util.PlayMusic("Prenatal Music(5s)", (str) =>
                {
                    currentSound = str;

                }, 1, true);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !record);
        }
        else if (num == "18")  //开关灯
        {
            bool light = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!light);
            if (light)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !light);
        }
        else if (num == "23")  //开关灯
        {
            bool light = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!light);
            if (light)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !light);
        }
        else if (num == "30")  
        {
            Util.PlaySoundName("switch");
            // Moves the single active child of "room" on to the next one and wraps around. With
            // seven children and child 3 active, child 4 becomes active. If child 6 is active, or
            // none is, the loop reaches the last index and switches to child 0. Nothing is saved.
            for (int i = 0; i < obj.transform.parent.Find("room").childCount; i++)
            {
                if (i != obj.transform.parent.Find("room").childCount - 1)
                {
                    if (obj.transform.parent.Find("room").GetChild(i).gameObject.activeSelf)
                    {
                        obj.transform.parent.Find("room").GetChild(i + 1).gameObject.SetActive(true);
                        obj.transform.parent.Find("room").GetChild(i).gameObject.SetActive(false);
                        break;
                    }
                }
                else
                {
                    // The wrap uses the fixed index 6, which equals the last index only when
                    // "room" has seven children.
                    obj.transform.parent.Find("room").GetChild(6).gameObject.SetActive(false);
                    obj.transform.parent.Find("room").GetChild(0).gameObject.SetActive(true);
                    break;
                }
            }
        }
        else if (num == "35")  //开关灯
        {
            // Swaps which of "1_1" and "1" is shown: "1" takes the old state of "1_1", so after
            // any click exactly one of them is visible.
            bool light = obj.transform.parent.Find("1_1").gameObject.activeSelf;  
            obj.transform.parent.Find("1_1").gameObject.SetActive(!light);
            obj.transform.parent.Find("1").gameObject.SetActive(light);
            Util.PlaySoundName("cartoon-slide-whistle-up-fast-01");
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !light);
        }
        else if (num == "37")  //开关灯
        {
            bool light = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!light);
            if (light)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !light);
        }
        /*=======================46~55=======================*/
        if (num == "46") //拍照
        {
            // This starts a separate if chain, so every code is tested here as well; the two
            // chains use different codes, so at most one branch runs per call.
            bool self = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            StartCoroutine(ShowTemporarily(obj));
            // The flash state was read before the coroutine showed "1_1", so the camera sound
            // plays only when no flash was already showing.
            if (!self)
            {
                Util.PlaySoundName("camera");
            }
        }
        else if (num == "49")  //墙的开关
        {
            Util.PlaySoundName("bottom_Save button");
            // Toggles the whole "room" container and saves the new state under the parent's name.
            bool wall = obj.transform.parent.Find("room").gameObject.activeSelf;  
            obj.transform.parent.Find("room").gameObject.SetActive(!wall);
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !wall);
        }
        else if (num == "51")  //电话声音
        {
            // Plays the ring only; nothing is toggled or saved.
            Util.PlaySoundName("telephone-ring-01a");
        }
        else if (num == "52")  //开关路灯
        {
            bool light = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!light);
            if (light)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !light);
        }
        else if (num == "54_1")  //唱片机Ballet1
        {
            // Works like code "11" but plays the Ballet track and keeps its id in currentSound1;
            // "54_2" below uses currentSound2.
            bool record = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!record);
            if (record)
            {
                if (!string.IsNullOrEmpty(currentSound1))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound1);
                    currentSound1 = null;
                }
            }
            else
            {
                Util.PlayMusic("Ballet", (str) =>
                {
                    currentSound1 = str;

                }, 1, true);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !record);
        }
        else if (num == "54_2")  //唱片机Ballet2
        {
            bool record = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!record); 
            if (record)
            {
                if (!string.IsNullOrEmpty(currentSound2))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound2);
                    currentSound2 = null;
                }
            }
            else
            {
                Util.PlayMusic("Ballet", (str) =>
                {
                    currentSound2 = str;

                }, 1, true);
            }
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !record);
        }
    }


    /// <summary>
    /// Shows the "1_1" flash for two seconds, then hides it and re-enables the clicked Button.
    /// </summary>
    IEnumerator ShowTemporarily(GameObject obj)
    {
        // Disabling the Button for the two seconds blocks repeat clicks, so a second coroutine
        // cannot start and overlap this one.
        obj.transform.GetComponent<Button>().enabled = false;
        obj.transform.parent.Find("1_1").gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        obj.transform.parent.Find("1_1").gameObject.SetActive(false);
        obj.transform.GetComponent<Button>().enabled = true;
    }


    /// <summary>
    /// 对UI截图进行存储
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)  //截图
    {
        // Waiting for the end of the frame lets ReadPixels copy the fully rendered frame.
        yield return new WaitForEndOfFrame();
        // The rect size is in the RectTransform's own units, truncated to whole numbers for the
        // texture size.
        int width = (int)UIRect.rect.width;
        int height = (int)UIRect.rect.height;
        // This is the screen position of the rect's pivot as seen by Camera.main.
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);  //拿到UI左下角坐标
        // RGB24 stores no alpha, and false means no mipmaps are made.
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Shifts from the pivot to the lower-left corner: with pivot (0.5, 0.5), size 200x100 and
        // pivot at screen (500, 300), x = 400 and y = 250.
        float x = screenPos.x - width * UIRect.pivot.x;
        float y = screenPos.y - height * UIRect.pivot.y;
        texture.ReadPixels(new Rect(x, y, width, height), 0, 0);
        // Apply uploads the copied pixels so the RawImage can display them.
        texture.Apply();
        rawImage.texture = texture;
    }

}
