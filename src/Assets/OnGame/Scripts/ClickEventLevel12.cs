/*
 * Handles clicks on one level's scene objects. OnCSCall takes a string key and the clicked
 * GameObject, then works on the siblings under that object's parent: it toggles them, steps
 * through them or animates them, plays sound effects or music, and for most toggles saves the new
 * on/off state in SQLite under the app id and the parent's name. Util.PlayMusic hands back a track
 * GUID through a callback. Each music toggle keeps its GUID in its own field so a later click can
 * stop that exact track. CaptureByUI is a separate coroutine that copies the screen area under a
 * RectTransform into a new texture shown on a RawImage.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.UI;

public class ClickEventLevel12 : ClickEvent
{
    /// <summary>
    /// Looked up once by full hierarchy path in Awake. GameObject.Find only finds active objects,
    /// and if the path is missing, reading .transform on the null result throws in Awake.
    /// </summary>
    private UnityEngine.Transform cont;
    /// <summary>
    /// Used only by key "23". Null or empty means there is nothing to stop.
    /// </summary>
    private string currentSound;         // 用于存储当前播放歌曲的GUID
    /// <summary>
    /// currentSound1 to currentSound3 hold the GUIDs of the three tracks that key "26" steps
    /// through, one field per track so each step can stop the one before it. currentSound4 belongs
    /// to key "23_1" and currentSound5 to key "37", so these toggles never overwrite each other's
    /// GUID.
    /// </summary>
    private string currentSound1;
    private string currentSound2;
    private string currentSound3;
    private string currentSound4;
    private string currentSound5;

    private void Awake()
    {
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }
    void pricessworld()
    {
        int  num = 111;

        
        if (num != 1 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2 && num != 2)
        {
        }
    }
    /// <summary>
    /// num is a key string, not a number. Each block compares it to a different literal, so at most
    /// one block runs per call. Every block starts from obj.transform.parent, so obj must be a
    /// direct child of the object that holds the named siblings. Transform.Find returns null for a
    /// missing name, and the .gameObject that follows then throws.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        if (num == "1")
        {
            // Light toggle. The state read before flipping picks the sound, and its negation is
            // what gets saved. For example, if 1_1 is shown, it is hidden, the off clip plays and
            // false is stored.
            bool activeself = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeself);
            if (activeself)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1, 0, null);
            }
            else
            {
                Util.PlaySoundName("light switch", 1, 0, null);
            }
            // The key is the parent's name, so each clickable object keeps its own entry, and two
            // parents with the same name would share one.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeself);
        }
        if (num == "2")
        {
            // "anim" takes the new state and "1_2" takes the old one, so the two stay opposite to
            // each other as long as they start that way.
            bool activeself = obj.transform.parent.Find("anim").gameObject.activeSelf;
            obj.transform.parent.Find("anim").gameObject.SetActive(!activeself);
            obj.transform.parent.Find("1_2").gameObject.SetActive(activeself);
            if (activeself)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1, 0, null);
            }
            else
            {
                Util.PlaySoundName("light switch", 1, 0, null);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeself);
        }
        // Same light toggle as key "1". Keys "19", "24" and "30" repeat it on their own parents.
        if (num == "7")
        {
            bool activeself = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeself);
            if (activeself)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1, 0, null);
            }
            else
            {
                Util.PlaySoundName("light switch", 1, 0, null);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeself);
        }
        if (num == "15")
        {
            // Cycles the children of "room" as 0 to 1 to 2 and back to 0, checked in that order.
            // If child 1 is shown, it is hidden and child 2 is shown. If none of the first three
            // is active, nothing changes. This state is not saved.
            Util.PlaySoundName("bottom_Save button", 1, 0, null);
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
        if (num == "17")
        {
            // "1_1" and "1" are kept opposite, and the same clip plays in both directions.
            bool activeself = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeself);
            obj.transform.parent.Find("1").gameObject.SetActive(activeself);
            if (activeself)
            {
                Util.PlaySoundName("Book_Close1", 1, 0, null);
            }
            else
            {
                Util.PlaySoundName("Book_Close1", 1, 0, null);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeself);
        }
        if (num == "19")
        {
            bool activeself = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeself);
            if (activeself)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1, 0, null);
            }
            else
            {
                Util.PlaySoundName("light switch", 1, 0, null);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeself);
        }
        if (num == "23")
        {
            // Music toggle. Hiding 1_1 stops the stored track, and showing it starts a new one
            // whose GUID is stored once the callback runs.
            bool activeself = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeself);

            if (activeself)
            {
                // 停止歌曲
                if(!String.IsNullOrEmpty(currentSound))
                {
                    // The GUID is cleared after stopping, so a later off-click without a new track
                    // skips the stop call.
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
            }
            else
            {
                // 播放歌曲并获取GUID
                Util.PlayMusic("baby song", (str) => { currentSound = str; });
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeself);
        }
        if (num == "23_1")
        {
            // Same as key "23" but with currentSound4, so the two players run and stop
            // independently.
            bool activeself = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeself);

            if (activeself)
            {
                // 停止歌曲
                if (!String.IsNullOrEmpty(currentSound4))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound4);
                    currentSound4 = null;
                }
            }
            else
            {
                // 播放歌曲并获取GUID
                Util.PlayMusic("baby song", (str) => { currentSound4 = str; });
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeself);
        }
        if (num == "24")
        {
            bool activeself = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeself);
            if (activeself)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1, 0, null);
            }
            else
            {
                Util.PlaySoundName("light switch", 1, 0, null);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeself);
        }
        if (num == "26")
        {
            // Four-step cycle over the children of 1_1: none shown, then child 0, then 1, then 2,
            // then none again. Each step stops the previous track by its GUID before starting the
            // next one. For example, with child 1 shown, currentSound2 is stopped, the third track
            // starts and child 2 is shown. The last step only stops the music. Nothing is saved.
            Util.PlaySoundName("bottom_Save button", 1, 0, null);
            // The all-hidden case is tested first, so a fresh object starts at child 0. After that
            // the first active child in index order decides the step.
            if (!obj.transform.parent.Find("1_1").GetChild(0).gameObject.activeSelf && !obj.transform.parent.Find("1_1").GetChild(1).gameObject.activeSelf
                && !obj.transform.parent.Find("1_1").GetChild(2).gameObject.activeSelf)
            {
                Util.PlayMusic("A happy kids", (str) => { currentSound1 = str; });
                obj.transform.parent.Find("1_1").GetChild(0).gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("1_1").GetChild(0).gameObject.activeSelf)
            {
                // 停止歌曲
                if (!String.IsNullOrEmpty(currentSound1))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound1);
                    currentSound1 = null;
                }
                Util.PlayMusic("At Village Town", (str) => { currentSound2 = str; });
                obj.transform.parent.Find("1_1").GetChild(0).gameObject.SetActive(false);
                obj.transform.parent.Find("1_1").GetChild(1).gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("1_1").GetChild(1).gameObject.activeSelf)
            {
                // 停止歌曲
                if (!String.IsNullOrEmpty(currentSound2))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound2);
                    currentSound2 = null;
                }
                Util.PlayMusic("female news report", (str) => { currentSound3 = str; });
                obj.transform.parent.Find("1_1").GetChild(1).gameObject.SetActive(false);
                obj.transform.parent.Find("1_1").GetChild(2).gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("1_1").GetChild(2).gameObject.activeSelf)
            {
                // 停止歌曲
                if (!String.IsNullOrEmpty(currentSound3))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound3);
                    currentSound3 = null;
                }
                obj.transform.parent.Find("1_1").GetChild(2).gameObject.SetActive(false);
            }

        }

        if (num == "30")
        {
            bool activeself = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeself);
            if (activeself)
            {
                Util.PlaySoundName("13 - light_off（关灯）", 1, 0, null);
            }
            else
            {
                Util.PlaySoundName("light switch", 1, 0, null);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeself);
        }
        if (num == "31")
        {
            // Disabling the Button blocks repeat clicks until the tween below finishes.
            obj.GetComponent<Button>().enabled = false;
            // The integer Range excludes its maximum, so i is 0 or 1 and exactly one of the two
            // clips plays.
            int i = UnityEngine.Random.Range(0, 2);
            if (i==0)
            {
                Util.PlaySoundName("robot2", 1, 0, null);
            }
            if (i==1)
            {
                Util.PlaySoundName("robot5", 1, 0, null);
            }
            // The rotation runs for its full 3 seconds even when obj is already at zero rotation,
            // so it acts as a 3-second timer whose OnComplete turns the Button back on.
            obj.transform.DOLocalRotate(Vector3.zero, 3f, RotateMode.Fast).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });
            // Runs alongside the rotation for the same 3 seconds, shaking the parent up to 4 units
            // in x and y with 10 vibrations and 90 degrees of randomness, so the shake and the
            // lockout end together.
            obj.transform.parent.DOShakePosition(3f, new Vector3(4, 4, 0), 10, 90, false);
        }
        if (num == "36")
        {
            // Same swap as key "17" ("1_1" and "1" kept opposite) with one clip for both
            // directions.
            bool activeself = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeself);
            obj.transform.parent.Find("1").gameObject.SetActive(activeself);
            if (activeself)
            {
                Util.PlaySoundName("movie_clapperboard", 1, 0, null);
            }
            else
            {
                Util.PlaySoundName("movie_clapperboard", 1, 0, null);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeself);
        }
        if (num == "37")
        {
            // Music toggle like key "23", tracked in currentSound5.
            bool activeself = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeself);
            if (activeself)
            {
                // 停止歌曲
                if (!String.IsNullOrEmpty(currentSound5))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound5);
                    currentSound5 = null;
                }
            }
            else
            {
                // 播放歌曲并获取GUID
                Util.PlayMusic("A Happy Kids", (str) => { currentSound5 = str; });
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeself);
        }
        if (num == "38")
        {
            // "1_1", "1_2" and "Chou" follow the new state while "1" takes the old one. The two
            // clips start together and only when showing.
            bool activeself = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeself);
            obj.transform.parent.Find("1_2").gameObject.SetActive(!activeself);
            obj.transform.parent.Find("Chou").gameObject.SetActive(!activeself);
            obj.transform.parent.Find("1").gameObject.SetActive(activeself);
            if (!activeself)
            {
                Util.PlaySoundName("jack_popping_out", 1, 0, null);
                Util.PlaySoundName("Spring 2", 1, 0, null);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeself);
        }

        if (num == "40")
        {
            // Shakes child "1" for 2 seconds with strength 5. No state changes or is saved.
            obj.transform.parent.Find("1").DOShakePosition(2f, 5, 10, 90, false);
        }
        if (num == "44")
        {
            // The state is read before the coroutine starts. StartCoroutine runs Fun up to its
            // first yield at once, so 1_1 is already shown after this line.
            bool activeself = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            StartCoroutine(Fun());
            // Shows 1_1 for 2 seconds, then hides it.
            IEnumerator Fun()
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                yield return new WaitForSeconds(2);
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
            }
            // Because activeself was read before showing, a click inside the 2-second window plays
            // no sound. It still starts another coroutine, and each coroutine hides 1_1 at its own
            // 2-second mark.
            if (!activeself)
            {
                Util.PlaySoundName("camera", 1, 0, null);
            }
        }
        if (num == "57")
        {
            // Plain toggle with no sound, saved like the others.
            bool activeself = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeself);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeself);
        }

        if (num == "58")
        {
            // "1_1" and "1" are kept opposite with no sound.
            bool activeself = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeself);
            obj.transform.parent.Find("1").gameObject.SetActive(activeself);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeself);
        }
        if (num == "59")
        {
            // Used by the panels named "59", "59_1" and "59_2". Each click moves "1" to "2" to
            // "3". The next click reveals Down's first child, and the one after that hides "3" and
            // Down and shows "1" again, making a four-click cycle. Nothing is saved.
            Util.PlaySoundName("bottom_Save button", 1, 0, null);
            if (obj.transform.parent.Find("1").gameObject.activeSelf)
            {
                obj.transform.parent.Find("1").gameObject.SetActive(false);
                obj.transform.parent.Find("2").gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("2").gameObject.activeSelf)
            {
                obj.transform.parent.Find("2").gameObject.SetActive(false);
                obj.transform.parent.Find("3").gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("3").gameObject.activeSelf && !obj.transform.parent.Find("Down").GetChild(0).gameObject.activeSelf)
            {
                obj.transform.parent.Find("Down").GetChild(0).gameObject.SetActive(true);
                if (obj.transform.parent.name == "59")
                {
                    // The sibling is reached through parent.parent, so "59_3" must share a
                    // grandparent with the clicked panel.
                    obj.transform.parent.parent.Find("59_3").Find("2").Find("3").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("59_3").Find("2").Find("4").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("59_3").Find("2").Find("5").gameObject.SetActive(false);
                }
                if (obj.transform.parent.name == "59_1")
                {
                    obj.transform.parent.parent.Find("59_3").Find("2").Find("3").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("59_3").Find("2").Find("4").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("59_3").Find("2").Find("5").gameObject.SetActive(false);
                }
                if (obj.transform.parent.name == "59_2")
                {
                    obj.transform.parent.parent.Find("59_3").Find("2").Find("3").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("59_3").Find("2").Find("4").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("59_3").Find("2").Find("5").gameObject.SetActive(true);
                }
            }
            else if (obj.transform.parent.Find("3").gameObject.activeSelf && obj.transform.parent.Find("Down").GetChild(0).gameObject.activeSelf)
            {
                obj.transform.parent.Find("3").gameObject.SetActive(false);
                obj.transform.parent.Find("Down").GetChild(0).gameObject.SetActive(false);
                obj.transform.parent.Find("1").gameObject.SetActive(true);
            }

        }
        if (num == "59_1")
        {
            // The first click swaps "1" for "2". The second click swaps them back and resets
            // panels 59, 59_1 and 59_2 to their first state, with "1" shown and "2", "3" and
            // Down's first child hidden. All of these are found through the shared grandparent.
            Util.PlaySoundName("bottom_Save button", 1, 0, null);
            if (obj.transform.parent.Find("1").gameObject.activeSelf)
            {
                obj.transform.parent.Find("1").gameObject.SetActive(false);
                obj.transform.parent.Find("2").gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("2").gameObject.activeSelf)
            {
                obj.transform.parent.Find("1").gameObject.SetActive(true);
                obj.transform.parent.Find("2").gameObject.SetActive(false);
                obj.transform.parent.parent.Find("59").Find("1").gameObject.SetActive(true);
                obj.transform.parent.parent.Find("59").Find("2").gameObject.SetActive(false);
                obj.transform.parent.parent.Find("59").Find("3").gameObject.SetActive(false);
                obj.transform.parent.parent.Find("59").Find("Down").GetChild(0).gameObject.SetActive(false);

                obj.transform.parent.parent.Find("59_1").Find("1").gameObject.SetActive(true);
                obj.transform.parent.parent.Find("59_1").Find("2").gameObject.SetActive(false);
                obj.transform.parent.parent.Find("59_1").Find("3").gameObject.SetActive(false);
                obj.transform.parent.parent.Find("59_1").Find("Down").GetChild(0).gameObject.SetActive(false);

                obj.transform.parent.parent.Find("59_2").Find("1").gameObject.SetActive(true);
                obj.transform.parent.parent.Find("59_2").Find("2").gameObject.SetActive(false);
                obj.transform.parent.parent.Find("59_2").Find("3").gameObject.SetActive(false);
                obj.transform.parent.parent.Find("59_2").Find("Down").GetChild(0).gameObject.SetActive(false);
            }

        }
        if (num == "64")
        {
            // Plain toggle with no sound, saved like the others.
            bool activeself = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeself);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeself);
        }

    }
    /// <summary>
    /// Waiting for the end of the frame lets ReadPixels read the finished frame buffer instead of a
    /// partly drawn one.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        // 等待渲染线程结束  

        yield return new WaitForEndOfFrame();

        // 裁剪Texture2d大小  
        int uiWidth = (int)UIRect.rect.width;
        // Rect size is in the RectTransform's local units and is truncated to int. It is used
        // directly as a pixel size, so the capture covers the element exactly only when one unit
        // maps to one screen pixel.
        int uiHeight = (int)UIRect.rect.height;

        // Gives the screen position of the RectTransform's pivot as seen by Camera.main.
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
        Texture2D tex = new Texture2D(uiWidth, uiHeight, TextureFormat.RGB24, false);

        // Subtracting size times pivot moves from the pivot to the lower-left corner. With
        // screenPos.x 500, width 200 and pivot x 0.5, X is 400.
        float X = screenPos.x - uiWidth * UIRect.pivot.x;//截图的x轴起始位置

        float Y = screenPos.y - uiHeight * UIRect.pivot.y;
        // ReadPixels uses a bottom-left origin, the same as the screen coordinates above, and
        // writes into the texture starting at 0,0.
        tex.ReadPixels(new Rect(X, Y, uiWidth, uiHeight), 0, 0);
        // Apply uploads the read pixels to the GPU. Without it, the RawImage would not show the
        // captured image.
        tex.Apply();

        // 将截图赋予rawImage

        rawImage.texture = tex;
    }

}
