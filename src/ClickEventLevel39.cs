/*
 * Handles taps on the interactive objects of one scene: OnCSCall receives a string code and the
 * tapped object, and picks a behaviour from the code. Most cases flip which sibling children named
 * "open", "close", "light" and so on are shown under the tapped object's parent. They play a sound
 * and pass the new flag to SQLite.Instance.SetValue, keyed by uiController.AppId and the parent's
 * name. Looping sounds started with Util.PlayMusic return an id through a callback; the
 * currentSound fields keep that id so a later tap or a coroutine can stop the loop. Cases
 * "15"/"26" release a draggable item into the scroll content found in Awake, and two capture
 * helpers copy screen pixels into textures.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using SQLiteExtension;
using DG.Tweening;

public class ClickEventLevel39 : ClickEvent
{
    /// <summary>
    /// Scroll view content that released drag items are moved under; cases "15" and "26" depend on
    /// Awake having found it, and a missing path makes Awake throw on .transform.
    /// </summary>
    private Transform cont;
    /// <summary>
    /// Each currentSound field holds the id of one running loop, so a later stop targets only that
    /// loop; null or empty means nothing to stop. The fields map to cases as follows: plain to "3",
    /// 1 to "3_1", 2 to "7_1", 3 to "7_2", 4 to "54", 5 to "38".
    /// </summary>
    public string currentSound;
    public string currentSound1;
    public string currentSound2;
    public string currentSound3;
    public string currentSound4;
    public string currentSound5;

    void Awake()
    {
        // Looked up by full hierarchy path once, so renaming any object on that path breaks the
        // release of drag items.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }

    /// <summary>
    /// Every case finds siblings with obj.transform.parent.Find, so the tapped object must sit
    /// beside the named children; a missing child makes the lookup chain throw. An unknown code
    /// falls through the switch and does nothing.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        switch (num)
        {
            case "2":
            case "74":
                Util.PlaySoundName("curtain-open");
                // The old state is read before anything changes, and the value stored is the new
                // one. Example: "open" is active, so true is read, "open" is hidden, "close" is
                // shown and false is stored.
                bool isActiveRight = obj.transform.parent.Find("open").gameObject.activeSelf;
                obj.transform.parent.Find("open").gameObject.SetActive(!isActiveRight);
                obj.transform.parent.Find("close").gameObject.SetActive(isActiveRight);
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActiveRight);
                break;
            case "3":
                bool isActiveFaucet = obj.transform.parent.Find("pen").gameObject.activeSelf;
                obj.transform.parent.Find("pen").gameObject.SetActive(!isActiveFaucet);
                // True means the water was running and this tap turns it off, so the stored loop
                // is stopped and its id cleared before the one-shot sound.
                if(isActiveFaucet)
                {
                    if (!string.IsNullOrEmpty(currentSound))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound);
                        currentSound = null;
                    }
                    Util.PlaySoundName("Rusty Twist Open");
                }
                else
                {
                    // The loop's id only reaches this class through the callback; the off branch
                    // of this case uses the id stored there to stop the loop.
                    Util.PlayMusic("Pouring water", (str) =>
                    {
                        currentSound = str;
                    }, 1, true);
                }
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActiveFaucet);
                break;
            case "3_1":
                // Same logic as case "3", but it uses its own field, currentSound1, so the two
                // taps can run and stop their loops independently.
                bool isActiveFaucet1 = obj.transform.parent.Find("pen").gameObject.activeSelf;
                obj.transform.parent.Find("pen").gameObject.SetActive(!isActiveFaucet1);
                if (isActiveFaucet1)
                {
                    if (!string.IsNullOrEmpty(currentSound1))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound1);
                        currentSound1 = null;
                    }
                    Util.PlaySoundName("Rusty Twist Open");
                }
                else
                {
                    Util.PlayMusic("Pouring water", (str) =>
                    {
                        currentSound1 = str;
                    }, 1, true);
                }
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActiveFaucet1);
                break;
            case "6":
            case "7":
                // "close" carries the state; "open" and "open_1" both take the old value of
                // "close", so they show and hide together. The sound is chosen from that old
                // value.
                bool isActiveLeft = obj.transform.parent.Find("close").gameObject.activeSelf;
                obj.transform.parent.Find("close").gameObject.SetActive(!isActiveLeft);
                obj.transform.parent.Find("open").gameObject.SetActive(isActiveLeft);
                obj.transform.parent.Find("open_1").gameObject.SetActive(isActiveLeft);
                if(isActiveLeft)
                    Util.PlaySoundName("cabinet-door-close-1");
                else
                    Util.PlaySoundName("44 - open door");
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActiveLeft);
                break;
            case "7_1":
                // The guard and the disabled button block a second start while "zhuzhu" is
                // showing; DelayClose turns the button back on later.
                if (!obj.transform.parent.Find("zhuzhu").gameObject.activeSelf)
                {
                    obj.GetComponent<Button>().enabled = false;
                    obj.transform.parent.Find("zhuzhu").gameObject.SetActive(true);
                    Util.PlayMusic("Pouring water", (str) =>
                    {
                        currentSound2 = str;
                    }, 1, true);
                    StartCoroutine(DelayClose(obj));
                }
                break;
            case "7_2":
                // Same sequence as "7_1", with currentSound3 and DelayClose1 so the two can
                // overlap.
                if (!obj.transform.parent.Find("zhuzhu").gameObject.activeSelf)
                {
                    obj.GetComponent<Button>().enabled = false;
                    obj.transform.parent.Find("zhuzhu").gameObject.SetActive(true);
                    Util.PlayMusic("Pouring water", (str) =>
                    {
                        currentSound3 = str;
                    }, 1, true);
                    StartCoroutine(DelayClose1(obj));
                }
                break;
            case "14":
                Util.PlaySoundName("toilet lid close");
                // Same flip as the curtain case, keyed on "close"; the sound plays on every tap
                // whichever way it turns.
                bool isActiveToilet = obj.transform.parent.Find("close").gameObject.activeSelf;
                obj.transform.parent.Find("close").gameObject.SetActive(!isActiveToilet);
                obj.transform.parent.Find("open").gameObject.SetActive(isActiveToilet);
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActiveToilet);
                break;
            case "15":
            case "26":
                Util.PlaySoundName("Crave");
                // The button stays off for the one-second rotation back to zero and is re-enabled
                // when the tween completes. The release below still runs at once on this tap.
                obj.GetComponent<Button>().enabled = false;
                obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
			    {
				    obj.GetComponent<Button>().enabled = true;
			    });
                
                // Child 0 of "room" serves as a template: a copy goes under the preParent held by
                // its DragToolLevel39. An empty "room" throws here, before the loop is reached.
                GameObject prefab = obj.transform.parent.Find("room").GetChild(0).gameObject;
                Instantiate(prefab, prefab.GetComponent<DragToolLevel39>().preParent);
                // The loop body returns on its first pass, so each tap releases only child 0, the
                // same object that was just copied.
                for (int i = 0; i < obj.transform.parent.Find("room").childCount; i++)
                {
                    if (obj.transform.parent.Find("room").childCount != 0)
                    {
                        DragTool dragTool = obj.transform.parent.Find("room").GetChild(i).GetComponent<DragTool>();
                        // These steps turn the held item into a free item: visual shown, raycast
                        // and collider on, all physics constraints cleared, scale reset, moved
                        // under cont. It is placed 0.3 world units below the tapped object and put
                        // on DragLayer.
                        dragTool.transform.GetChild(0).gameObject.SetActive(true);
                        dragTool.image.raycastTarget = true;
                        dragTool.col.enabled = true;
                        dragTool.rb.constraints = RigidbodyConstraints2D.None;
                        dragTool.rb.simulated = true;
                        dragTool.transform.localScale = Vector3.one;
                        dragTool.transform.SetParent(cont);
                        dragTool.transform.position = obj.transform.position + new Vector3(0,-0.3f,0);
                        dragTool.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                        dragTool.gameObject.SetActive(true);

                        return;
                    }
                }
                break;
            case "19":
                // "1_1" carries the state and "1" shows the opposite. The tapped object and its
                // parent get the same size, 50x80 when "1_1" was showing and 100x80 otherwise.
                bool isActiveBook = obj.transform.parent.Find("1_1").gameObject.activeSelf;
                obj.transform.parent.Find("1_1").gameObject.SetActive(!isActiveBook);
                obj.transform.parent.Find("1").gameObject.SetActive(isActiveBook);
                if(isActiveBook)
                {
                    Util.PlaySoundName("Book_Open2");
                    obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(50, 80);
                    obj.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector3(50, 80);
                }
                else
                {
                    Util.PlaySoundName("Book_Close1");
                    obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100, 80);
                    obj.transform.parent.GetComponent<RectTransform>().sizeDelta= new Vector3(100, 80);
                }
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActiveBook);
                break;
            case "22":
            case "47":
                // Cases "22"/"47" and "28" use the same light-toggle logic, storing whether
                // "light" is now shown.
                bool isActiveLight = obj.transform.parent.Find("light").gameObject.activeSelf;
                obj.transform.parent.Find("light").gameObject.SetActive(!isActiveLight);
                if(isActiveLight)
                    Util.PlaySoundName("13 - light_off（关灯）");
                else
                    Util.PlaySoundName("12 - light_on（开灯）");
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActiveLight);
                break;
            case "24":
                // "open", "1_1" and "1_2" all take the old value of "close", so opening shows all
                // three together and closing hides them.
                bool isActiveCupboard = obj.transform.parent.Find("close").gameObject.activeSelf;
                obj.transform.parent.Find("close").gameObject.SetActive(!isActiveCupboard);
                obj.transform.parent.Find("open").gameObject.SetActive(isActiveCupboard);
                obj.transform.parent.Find("1_1").gameObject.SetActive(isActiveCupboard);
                obj.transform.parent.Find("1_2").gameObject.SetActive(isActiveCupboard);
                if(isActiveCupboard)
                    Util.PlaySoundName("44 - open door");
                else
                    Util.PlaySoundName("cabinet-door-close-1");
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActiveCupboard);
                break;
            case "28":
                bool isActiveLight1 = obj.transform.parent.Find("light").gameObject.activeSelf;
                obj.transform.parent.Find("light").gameObject.SetActive(!isActiveLight1);
                if (isActiveLight1)
                    Util.PlaySoundName("13 - light_off（关灯）");
                else
                    Util.PlaySoundName("12 - light_on（开灯）");
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActiveLight1);
                break;
            case "31":
                // Same flip and sizes as case "19", but Book_Close1 plays when "1_1" was showing,
                // the reverse of case "19".
                bool isActiveBook1 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
                obj.transform.parent.Find("1_1").gameObject.SetActive(!isActiveBook1);
                obj.transform.parent.Find("1").gameObject.SetActive(isActiveBook1);
                if (isActiveBook1)
                {
                    Util.PlaySoundName("Book_Close1");
                    obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(50, 80);
                    obj.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector3(50, 80);
                }
                else
                {
                    Util.PlaySoundName("Book_Open2");
                    obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100, 80);
                    obj.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector3(100, 80);
                }
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActiveBook1);
                break;
            case "31_1":
                // Same flip as case "19" with a 120-wide rect: 120x50 when "1_1" was showing,
                // 120x100 otherwise.
                bool isActiveBook2 = obj.transform.parent.Find("1_1").gameObject.activeSelf;
                obj.transform.parent.Find("1_1").gameObject.SetActive(!isActiveBook2);
                obj.transform.parent.Find("1").gameObject.SetActive(isActiveBook2);
                if (isActiveBook2)
                {
                    Util.PlaySoundName("Book_Open2");
                    obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(120, 50);
                    obj.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector3(120, 50);
                }
                else
                {
                    Util.PlaySoundName("Book_Close1");
                    obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(120, 100);
                    obj.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector3(120, 100);
                }
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActiveBook2);
                break;
            case "33":
                // A three-step cycle with no stored state, tested in order so the first visible
                // marker wins. Step one goes from "1" to "1_1" plus "close". Step two goes to
                // "open" plus "open_1". Step three goes back to "1". If none of the three markers
                // is active, the tap does nothing.
                if (obj.transform.parent.Find("1").gameObject.activeSelf)
                {
                    obj.transform.parent.Find("1").gameObject.SetActive(false);
                    obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                    obj.transform.parent.Find("close").gameObject.SetActive(true);
                }
                else if(obj.transform.parent.Find("close").gameObject.activeSelf)
                {
                    Util.PlaySoundName("Fall 1");
                    obj.transform.parent.Find("close").gameObject.SetActive(false);
                    obj.transform.parent.Find("open").gameObject.SetActive(true);
                    obj.transform.parent.Find("open_1").gameObject.SetActive(true);
                }
                else if(obj.transform.parent.Find("open").gameObject.activeSelf)
                {
                    Util.PlaySoundName("Fall 2");
                    obj.transform.parent.Find("open").gameObject.SetActive(false);
                    obj.transform.parent.Find("open_1").gameObject.SetActive(false);
                    obj.transform.parent.Find("1").gameObject.SetActive(true);
                    obj.transform.parent.Find("1_1").gameObject.SetActive(false);
                }
                break;
            case "36":
                Util.PlaySoundName("Open and close door");
                // The tapped object itself is moved and resized to match the door. Example: "open"
                // is active, so it becomes closed, and the object moves to (-93,5) with a size of
                // 80x700. Case "36_1" mirrors the x values.
                bool isActiveDoor = obj.transform.parent.Find("open").gameObject.activeSelf;
                obj.transform.parent.Find("open").gameObject.SetActive(!isActiveDoor);
                obj.transform.parent.Find("close").gameObject.SetActive(isActiveDoor);
                if (isActiveDoor)
                {
                    obj.transform.localPosition = new Vector3(-93, 5, 0);
                    obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(80, 700);
                }
                else
                {
                    obj.transform.localPosition = new Vector3(41, 86, 0);
                    obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(250, 550);
                }
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActiveDoor);
                break;
            case "36_1":
                Util.PlaySoundName("Open and close door");
                bool isActiveDoor1 = obj.transform.parent.Find("open").gameObject.activeSelf;
                obj.transform.parent.Find("open").gameObject.SetActive(!isActiveDoor1);
                obj.transform.parent.Find("close").gameObject.SetActive(isActiveDoor1);
                if (isActiveDoor1)
                {
                    obj.transform.localPosition = new Vector3(93, 5, 0);
                    obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(80, 700);
                }
                else
                {
                    obj.transform.localPosition = new Vector3(-41, 86, 0);
                    obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(250, 550);
                }
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActiveDoor1);
                break;
            case "38":
                // Turning the fire off only stops the stored loop, with no one-shot sound; turning
                // it on starts "Fire loop" and keeps its id in currentSound5.
                bool isActivefire = obj.transform.parent.Find("fire").gameObject.activeSelf;
                obj.transform.parent.Find("fire").gameObject.SetActive(!isActivefire);
                if (isActivefire)
                {
                    if (!string.IsNullOrEmpty(currentSound5))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound5);
                        currentSound5 = null;
                    }
                }     
                else
                {
                    Util.PlayMusic("Fire loop", (str) =>
                    {
                        currentSound5 = str;
                    }, 1, true);
                }
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActivefire);
                break;
            case "50":
                // Plays a sound only; nothing is toggled or stored.
                Util.PlaySoundName("Ding");
                break;
            case "54":
                // Both water objects are set from the old state of "water1", so after one tap they
                // match even if they differed before.
                bool isActiveWater = obj.transform.parent.Find("water1").gameObject.activeSelf;
                obj.transform.parent.Find("water1").gameObject.SetActive(!isActiveWater);
                obj.transform.parent.Find("water2").gameObject.SetActive(!isActiveWater);
                if (isActiveWater)
                {
                    if (!string.IsNullOrEmpty(currentSound4))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound4);
                        currentSound4 = null;
                    }
                }
                else
                {
                    Util.PlayMusic("Pouring water", (str) =>
                    {
                        currentSound4 = str;
                    }, 1, true);
                }
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActiveWater);
                break;
            case "56":
                Util.PlaySoundName("Open and close door");
                // Same flip as case "36", without moving or resizing the tapped object.
                bool isActivefgDoor = obj.transform.parent.Find("open").gameObject.activeSelf;
                obj.transform.parent.Find("open").gameObject.SetActive(!isActivefgDoor);
                obj.transform.parent.Find("close").gameObject.SetActive(isActivefgDoor);
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActivefgDoor);
                break;
        }
    }

    /// <summary>
    /// Timeline after a "7_1" tap at t=0: the pouring loop stops at 2s, and "pool" fades in until
    /// 3s. The fade's completion re-enables the button, hides "zhuzhu" and plays a sound. The 9s
    /// wait starts together with the fade because DOFade returns at once, so the drain check runs
    /// at 11s. The drain fades "pool" out by 12s, with the button off until it finishes.
    /// </summary>
    IEnumerator DelayClose(GameObject obj)
    {
        yield return new WaitForSeconds(2);
        if (!string.IsNullOrEmpty(currentSound2))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound2);
            currentSound2 = null;
        }
        // If "zhuzhu" is already hidden after the first wait, no fade is started and the button
        // stays disabled.
        if (obj.transform.parent.Find("zhuzhu").gameObject.activeSelf)
        {
            obj.transform.parent.Find("pool").GetComponent<Image>().DOFade(1, 1).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("zhuzhu").gameObject.SetActive(false);
                Util.PlaySoundName("Rusty Twist Open");
            });
            yield return new WaitForSeconds(9);
            // A new tap during the gap shows "zhuzhu" again, and this check then skips the drain.
            if (!obj.transform.parent.Find("zhuzhu").gameObject.activeSelf)
            {
                obj.GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("pool").GetComponent<Image>().DOFade(0, 1).OnComplete(() =>
                {
                    obj.GetComponent<Button>().enabled = true;
                });
            }
        }

    }

    /// <summary>
    /// Same timeline as DelayClose, but it stops currentSound3, the loop started by case "7_2".
    /// </summary>
    IEnumerator DelayClose1(GameObject obj)
    {
        yield return new WaitForSeconds(2);
        if (!string.IsNullOrEmpty(currentSound3))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound3);
            currentSound3 = null;
        }
        if (obj.transform.parent.Find("zhuzhu").gameObject.activeSelf)
        {
            obj.transform.parent.Find("pool").GetComponent<Image>().DOFade(1, 1).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("zhuzhu").gameObject.SetActive(false);
                Util.PlaySoundName("Rusty Twist Open");
            });
            yield return new WaitForSeconds(9);
            if (!obj.transform.parent.Find("zhuzhu").gameObject.activeSelf)
            {
                obj.GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("pool").GetComponent<Image>().DOFade(0, 1).OnComplete(() =>
                {
                    obj.GetComponent<Button>().enabled = true;
                });
            }
        }

    }
    /// <summary>
    /// Waiting for the end of the frame lets rendering finish before ReadPixels reads the frame.
    /// The rect's local size, cut to whole numbers, is used directly as the pixel size of the
    /// capture.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        yield return new WaitForEndOfFrame();
        int captureWidth = (int)UIRect.rect.width;
        int captureHeight = (int)UIRect.rect.height;
        //UI坐标转换为屏幕坐标
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
        Texture2D tex2D = new Texture2D(captureWidth, captureHeight, TextureFormat.RGB24, false);
        // The screen point is where the pivot lies, so subtracting size times pivot gives the
        // lower-left corner. Example: a 200x100 rect with pivot (0.5,0.5) at screen (400,300) is
        // read from (300,250).
        float x = pos.x - captureWidth * UIRect.pivot.x;
        float y = pos.y - captureHeight * UIRect.pivot.y;
        tex2D.ReadPixels(new Rect(x, y, captureWidth, captureHeight), 0, 0);
        tex2D.Apply();
        rawImage.texture = tex2D;
    }

    /// <summary>
    /// Renders Camera.main once into a new screen-sized render target with a 24-bit depth buffer,
    /// then copies those pixels. Each call returns a new Texture2D that the caller has to dispose
    /// of.
    /// </summary>
    public Texture2D TakeScreenshot()
    {
        // 获取当前Camera
        Camera cam = Camera.main;

        // 保存当前Camera.targetTexture和RenderTexture.active
        RenderTexture currentRT = RenderTexture.active;
        // The render target is created at screen size so the full-screen read rectangle below fits
        // inside it.
        RenderTexture targetRT = new RenderTexture(Screen.width, Screen.height, 24);
        cam.targetTexture = targetRT;
        cam.Render();
        // ReadPixels reads from the active render texture, so the render target must be made
        // active before the read.
        RenderTexture.active = targetRT;
        
        // 创建一个新的Texture2D来保存截图
        Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        // 读取当前屏幕像素
        screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        // Apply uploads the pixels just read, so the texture shows them when drawn.
        screenshot.Apply();

        // 恢复Camera.targetTexture和RenderTexture.active
        cam.targetTexture = null;
        // The camera target is set to null rather than to any earlier target; the previous active
        // texture is put back before targetRT is destroyed.
        RenderTexture.active = currentRT;

        // 销毁targetRT
        Destroy(targetRT);

        // The returned texture no longer depends on targetRT, because its pixels were copied
        // before the destroy.
        return screenshot;
    }
}
