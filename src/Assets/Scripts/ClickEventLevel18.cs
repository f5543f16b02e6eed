/*
 * Handles the clicks on level 18's interactive props, plus a routine that copies a screen region
 * into a texture. OnCSCall receives a case key and the clicked button, and works on named siblings
 * under that button's parent. Most cases flip a child's visibility, play a sound and store the new
 * state in SQLite under the app id and the parent's name. Other cases release draggable physics
 * items into the scroll view's content, run timed tweens or coroutines, or start and stop looping
 * sounds whose GUID handles are kept in the currentSound fields until they are stopped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SQLiteExtension;
using UnityEngine.Networking;

public class ClickEventLevel18 : ClickEvent
{
    /// <summary>
    /// Scroll view content transform, found once in Awake; cases "12" and "65" reparent released
    /// drag items under it so they scroll with the level.
    /// </summary>
    Transform cont;
    /// <summary>
    /// GUID handles returned through Util.PlayMusic callbacks, used later to stop that sound with
    /// AudioManager.StopMusicByGUID; null or empty means no tracked sound in that slot. The cases
    /// below use slots 2 through 7.
    /// </summary>
    public string currentSound, currentSound1, currentSound2, currentSound3, currentSound4, currentSound5, currentSound6, currentSound7;
    /// <summary>
    /// The lookup is by full hierarchy path, so the object must exist under that exact path when
    /// Awake runs, or reading .transform throws.
    /// </summary>
    private void Awake()
    {
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }
    /// <summary>
    /// num picks the case and obj is the clicked button; every case reaches its targets through
    /// obj.transform.parent.Find, so the parent must have children with the exact names used. Where
    /// a state is saved, the key is the parent's name, so parents that share a name share one
    /// stored value.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        if (num == "3")
        {
            // The old state is read before toggling, so isActive is the state being left: true
            // means the light was on and is now turning off, which selects the off sound below.
            bool isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            // The stored value is !isActive, the light's new visibility, not the old one read
            // above.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        if (num == "4_1")
        {
            bool isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "4_2")
        {
            // The "close" and "open" children are always set to opposite states, so reading
            // "close" alone gives the whole curtain state.
            bool isActive = obj.transform.parent.Find("close").gameObject.activeSelf;
            obj.transform.parent.Find("close").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("open").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("curtain-open");
                // Coming from closed (isActive true), the two buttons become narrow 100-wide
                // strips near the edges at x -243 and 260. Coming from open, they become 300-wide
                // halves at x ±169.
                obj.transform.parent.Find("btn_1").localPosition = new Vector3(-243, 6, 0);
                obj.transform.parent.Find("btn_1").GetComponent<RectTransform>().sizeDelta = new Vector2(100, 600);
                obj.transform.parent.Find("btn_2").localPosition = new Vector3(260, 6, 0);
                obj.transform.parent.Find("btn_2").GetComponent<RectTransform>().sizeDelta = new Vector2(100, 600);
            }
            else
            {
                Util.PlaySoundName("curtain-open");
                obj.transform.parent.Find("btn_1").localPosition = new Vector3(-169, 6, 0);
                obj.transform.parent.Find("btn_1").GetComponent<RectTransform>().sizeDelta = new Vector2(300, 600);
                obj.transform.parent.Find("btn_2").localPosition = new Vector3(169, 6, 0);
                obj.transform.parent.Find("btn_2").GetComponent<RectTransform>().sizeDelta = new Vector2(300, 600);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "5")
        {
            bool isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "9")
        {
            // "Wu" is toggled with the same sound in both directions, and the new state is
            // persisted like the lights.
            bool isActive = obj.transform.parent.Find("Wu").gameObject.activeSelf;
            obj.transform.parent.Find("Wu").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("switch");
            }
            else
            {
                Util.PlaySoundName("switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "12")
        {
            obj.GetComponent<Button>().enabled = false;
            // Rotating to zero over one second serves as a one-second click lockout. The tween
            // still lasts a second even if the rotation is already zero, and the button is
            // re-enabled only in OnComplete.
            obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });
            // Only the first child of "room" is released per click: the loop breaks on i = 0. An
            // empty room skips the body, so no sound plays and nothing moves.
            for (int i = 0; i < obj.transform.parent.Find("room").childCount; i++)
            {
                if (obj.transform.parent.Find("room").childCount != 0)
                {
                    Util.PlaySoundName("tissue out2");
                    DragTool dragTool = obj.transform.parent.Find("room").GetChild(i).GetComponent<DragTool>();
                    // These steps turn the stored item into a live draggable. They show its first
                    // child, make it clickable and collidable, let the 2D rigidbody move freely,
                    // reset its scale, and move it under the scroll content. It is then placed 0.3
                    // world units below the button and put on DragLayer.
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
        else if (num == "18")
        {
            // "open" and "shounaRoom" follow the new state together, "close" takes the opposite,
            // and "Hot" is shown only while closed.
            bool isActive = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("shounaRoom").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("close").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("close suitcase");
                obj.transform.parent.Find("Hot").gameObject.SetActive(true);
            }
            else
            {
                Util.PlaySoundName("open suitcase");
                obj.transform.parent.Find("Hot").gameObject.SetActive(false);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "19")
        {
            // The door sound plays on every click before the state is read, so it covers both
            // opening and closing.
            Util.PlaySoundName("Open and close door");
            bool isActive = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("open_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("close").gameObject.SetActive(isActive);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "21")
        {
            // The returned GUID arrives through the callback and is stored in currentSound6 so the
            // OnComplete below can stop the running sound.
            Util.PlayMusic("Machine running1", (str) => { currentSound6 = str; });
            obj.GetComponent<Button>().enabled = false;
            // Waypoints are local positions in the parent's space. The last one, the origin, ends
            // the path at local (0,0,0).
            Vector3[] paths = new Vector3[6]
            {
                new Vector3(50,0,0),
                new Vector3(30,-30,0),
                new Vector3(0,-50,0),
                new Vector3(-30,-30,0),
                new Vector3(-50,0,0),
                new Vector3(0,0,0)
            };
            // Moves child "1" along a Catmull-Rom curve through the six waypoints over 6 seconds,
            // with path resolution 10. The button stays disabled until the path finishes.
            obj.transform.parent.Find("1").DOLocalPath(paths, 6, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
                if (!string.IsNullOrEmpty(currentSound6))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound6);
                    currentSound6 = null;
                }
            });
        }
        else if (num == "34")
        {
            // Toggles "1_1" and persists its new state, with no sound.
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "48")
        {
            bool isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "49")
        {
            bool isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        if (num == "51")
        {
            // isActive is read before the coroutine starts. StartCoroutine runs Test up to its
            // first yield at once, so "1_1" is already active and the button disabled by the time
            // the check below runs.
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            // Shows "1_1" for 2 seconds with the button disabled, then hides it and re-enables the
            // button. Nothing is saved to SQLite for this case.
            IEnumerator Test()
            {
                obj.transform.GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                yield return new WaitForSeconds(2.0f);
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
                obj.transform.GetComponent<Button>().enabled = true;
            }
            StartCoroutine(Test());
            if (!isActive)
            {
                Util.PlaySoundName("camera");
            }
        }
        else if (num == "53")
        {
            Util.PlaySoundName("Open box");
            // "1_1" and "1" are kept opposite; the box sound plays on every click in either
            // direction.
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        if (num == "57")
        {
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);
            // Both the parent and the button are resized together, so the clickable area matches
            // the visible book. It is 30×80 when returning to "1" and 100×80 when "1_1" shows.
            if (isActive)
            {
                Util.PlaySoundName("Book_Close1");
                obj.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(30, 80);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(30, 80);
            }
            else
            {
                Util.PlaySoundName("Book_Close1");
                obj.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 80);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 80);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "60")
        {
            // "close" and "open" are swapped, the same sound plays either way, and the new "close"
            // state is saved.
            bool isActive = obj.transform.parent.Find("close").gameObject.activeSelf;
            obj.transform.parent.Find("close").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("open").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("curtain-open");
            }
            else
            {
                Util.PlaySoundName("curtain-open");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "65")
        {
            Util.PlaySoundName("tissue out2");
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });
            GameObject ani = obj.transform.parent.Find("room").GetChild(0).gameObject;
            // A clone of the room's first child is created under that item's
            // DragToolLevel18.preParent. The original is then released by the loop below, like
            // case "12".
            Instantiate(ani, ani.GetComponent<DragToolLevel18>().preParent);
            for (int i = 0; i < obj.transform.parent.Find("room").childCount; i++)
            {
                if (obj.transform.parent.Find("room").childCount != 0)
                {
                    DragTool dragTool = obj.transform.parent.Find("room").GetChild(i).GetComponent<DragTool>();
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
        else if (num == "68")
        {
            // Showing "pen" starts two sounds, tracked in currentSound2 and currentSound3. Hiding
            // it stops whichever of those handles is set and clears it, so a later start does not
            // find a stale GUID.
            bool isActive = obj.transform.parent.Find("pen").gameObject.activeSelf;
            obj.transform.parent.Find("pen").gameObject.SetActive(!isActive);
            if (isActive)
            {
                if (!string.IsNullOrEmpty(currentSound2))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound2);
                    currentSound2 = null;
                }
                if (!string.IsNullOrEmpty(currentSound3))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound3);
                    currentSound3 = null;
                }
            }
            else
            {
                Util.PlayMusic("water faucet", (str) => { currentSound2 = str; });
                Util.PlayMusic("Water boiling(short)", (str) => { currentSound3 = str; });
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "69")
        {
            // "1_1" flips at once, while the "blue" image fades one second later, and only if
            // "1_1" is still in the new state then. For example, clicking on and then off within
            // that second leaves the fade undone.
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            if (isActive)
            {
                // The faucet sound handle is cleared here so the next turn-on stores a fresh one.
                if (!string.IsNullOrEmpty(currentSound7))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound7);
                    currentSound7 = null;
                }
                IEnumerator Test()
                {
                    yield return new WaitForSeconds(1.0f);
                    if (!obj.transform.parent.Find("1_1").gameObject.activeSelf)
                    {
                        obj.GetComponent<Button>().enabled = false;
                        // Fades "blue" to transparent over 1 second with the button disabled, then
                        // deactivates "blue" so it is hidden for real.
                        obj.transform.parent.Find("blue").GetComponent<Image>().DOFade(0, 1).OnComplete(() => {
                            obj.GetComponent<Button>().enabled = true;
                            obj.transform.parent.Find("blue").gameObject.SetActive(false);
                        });
                    }
                }
                StartCoroutine(Test());
            }
            else
            {
                Util.PlayMusic("water faucet", (str) => { currentSound7 = str; });
                IEnumerator Test()
                {
                    yield return new WaitForSeconds(1.0f);
                    if (obj.transform.parent.Find("1_1").gameObject.activeSelf)
                    {
                        obj.GetComponent<Button>().enabled = false;
                        // "blue" must be activated before fading to opaque, since the off branch
                        // deactivates it after its fade.
                        obj.transform.parent.Find("blue").gameObject.SetActive(true);
                        obj.transform.parent.Find("blue").GetComponent<Image>().DOFade(1, 1).OnComplete(() =>
                        {
                            obj.GetComponent<Button>().enabled = true;
                        });
                    }
                }
                StartCoroutine(Test());
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "79")
        {
            bool isActive = obj.transform.parent.Find("close").gameObject.activeSelf;
            obj.transform.parent.Find("close").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("open").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("toilet lid close");
            }
            else
            {
                Util.PlaySoundName("toilet lid close");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "80")
        {
            // The same delayed-fade pattern as case "69", driven by "zhuzhu" and sound slot
            // currentSound4. Here "blue" is only faded to zero, not deactivated.
            bool isActive = obj.transform.parent.Find("zhuzhu").gameObject.activeSelf;
            obj.transform.parent.Find("zhuzhu").gameObject.SetActive(!isActive);
            if (isActive)
            {
                if (!string.IsNullOrEmpty(currentSound4))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound4);
                    currentSound4 = null;
                }
                IEnumerator Test()
                {
                    yield return new WaitForSeconds(1.0f);
                    // The one-second delay re-checks "zhuzhu", so a state flipped back within that
                    // time skips the fade.
                    if (!obj.transform.parent.Find("zhuzhu").gameObject.activeSelf)
                    {
                        obj.GetComponent<Button>().enabled = false;
                        obj.transform.parent.Find("blue").GetComponent<Image>().DOFade(0, 1).OnComplete(() => {
                            obj.GetComponent<Button>().enabled = true;
                        });
                    }
                }
                StartCoroutine(Test());
            }
            else
            {
                Util.PlayMusic("water faucet", (str) => { currentSound4 = str; });
                IEnumerator Test()
                {
                    yield return new WaitForSeconds(1.0f);
                    if (obj.transform.parent.Find("zhuzhu").gameObject.activeSelf)
                    {
                        obj.GetComponent<Button>().enabled = false;
                        obj.transform.parent.Find("blue").GetComponent<Image>().DOFade(1, 1).OnComplete(() => {
                            obj.GetComponent<Button>().enabled = true;
                        });
                    }
                }
                StartCoroutine(Test());
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "88")
        {
            bool isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "91")
        {
            bool isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "92")
        {
            Util.PlaySoundName("switch");
            // Cycles the three children of "room" with one showing at a time: none, then 1, then
            // 2, then 3, then none again. For example, with "2" active a click hides "2" and shows
            // "3". This cycle is not saved to SQLite.
            if (!obj.transform.parent.Find("room").Find("1").gameObject.activeSelf && !obj.transform.parent.Find("room").Find("2").gameObject.activeSelf && !obj.transform.parent.Find("room").Find("3").gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").Find("1").gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("room").Find("1").gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").Find("1").gameObject.SetActive(false);
                obj.transform.parent.Find("room").Find("2").gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("room").Find("2").gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").Find("2").gameObject.SetActive(false);
                obj.transform.parent.Find("room").Find("3").gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("room").Find("3").gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").Find("3").gameObject.SetActive(false);
            }
        }
        else if (num == "98")
        {
            bool isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
        else if (num == "100")
        {
            // "1_1" and "1_2" are switched together to the same new state, and the wind sound in
            // currentSound5 runs while they show.
            bool isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1_2").gameObject.SetActive(!isActive);
            if (isActive)
            {
                if (!string.IsNullOrEmpty(currentSound5))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound5);
                    currentSound5 = null;
                }
            }
            else
            {
                Util.PlayMusic("Wind blowing2", (str) => { currentSound5 = str; });
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
        }
    }
    /// <summary>
    /// A coroutine, so it must be started with StartCoroutine. It copies the on-screen area covered
    /// by UIRect into a new RGB24 texture shown on rawImage.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        // 等待帧结束
        yield return new WaitForEndOfFrame();
        // UI尺寸
        var w = (int)UIRect.rect.width;
        // The rect's width and height are truncated to integers and used directly as the pixel
        // size of the capture.
        var h = (int)UIRect.rect.height;
        // UI世界坐标 转 屏幕空间坐标
        var screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
        // 截取屏幕空间的范围
        var tex = new Texture2D(w, h, TextureFormat.RGB24, false);
        // The pivot offset turns the pivot's screen point into the rect's lower-left corner. For
        // example, with w 200, h 100, pivot (0.5, 0.5) and screenPos (400, 300), the corner is
        // left 300, bottom 250.
        float left = screenPos.x - w * UIRect.pivot.x;
        float bottom = screenPos.y - h * UIRect.pivot.y;
        // Reads the screen rectangle into the texture starting at its (0,0). This works because of
        // the end-of-frame wait, which lets the frame finish rendering first.
        tex.ReadPixels(new Rect(left, bottom, w, h), 0, 0);
        // Apply uploads the pixels that ReadPixels wrote into the texture, so the RawImage shows
        // the capture.
        tex.Apply();
        // 把生成的内存贴图实例赋值给ui预览图
        rawImage.texture = tex;
    }
}
