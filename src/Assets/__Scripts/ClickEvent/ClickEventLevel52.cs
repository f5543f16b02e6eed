/*
 * Responds to clicks on a level's UI scene. `OnCSCall` branches on a string code and changes
 * objects found by name among the clicked object's siblings, plays a sound, and in most toggle
 * branches stores the new on/off state through `SQLite.Instance.SetValue`, keyed by
 * `uiController.AppId` and the parent's name. The spawning branches clone a child of a "room" or
 * "PhotoRoom" holder, turn on physics for a draggable item and move it under the scroll content
 * that `Awake` caches. Code 36 fills a photo sprite from `TakeScreenshot`, which renders the main
 * camera into a temporary `RenderTexture`. `CaptureByUI` copies the screen area under a
 * `RectTransform` into a `RawImage`.
 */
using DG.Tweening;
using SQLiteExtension;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ClickEventLevel52 : ClickEvent
{
    /// <summary>
    /// Scroll view content transform. Every released draggable is reparented here, which takes it
    /// out of its holder and into the scrollable scene.
    /// </summary>
    private Transform cont;
    public string currentSound;
    void Awake()
    {
        // `GameObject.Find` only finds active objects, so this path must exist and be active when
        // `Awake` runs, or `.transform` throws.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }

    /// <summary>
    /// `num` selects the action and `obj` is the clicked object. Each branch looks up its targets
    /// by child name under `obj.transform.parent`, so the sibling layout is part of the contract.
    /// Codes not listed here do nothing.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        // Light switches. `isOn` holds the state from before the flip, so the sound follows the
        // old state and the stored value is the new one. For example, a hidden "light" gives
        // `isOn` false, the light is shown, "light_on" plays and `true` is saved.
        if (num == "3" || num == "10" || num == "22" || num == "26" || num == "34" || num == "68")
        {
            bool isOn = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isOn);
            if (isOn)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("12 - light_on（开灯）");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isOn);
        }
        else if (num == "7")
        {
            // Cabinet door. "open" and "close" are kept in opposite states. Closing (`isOn` true)
            // shrinks the click area to 500x400, hides colliders 5–7 in "open_1" and disables its
            // draggables. Opening restores the 700x400 size and enables them again.
            bool isOn = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isOn);
            obj.transform.parent.Find("close").gameObject.SetActive(isOn);

            if (isOn)
            {
                Util.PlaySoundName("cabinet-door-close-1");
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(500, 400);
                obj.transform.parent.Find("open_1").Find("bgcollider_5").gameObject.SetActive(false);
                obj.transform.parent.Find("open_1").Find("bgcollider_6").gameObject.SetActive(false);
                obj.transform.parent.Find("open_1").Find("bgcollider_7").gameObject.SetActive(false);
                // Children without a `UGUIDrag` are skipped, because Unity's component bool check
                // is false for a missing component.
                for (int i = 0; i < obj.transform.parent.Find("open_1").childCount; i++)
                {
                    if (obj.transform.parent.Find("open_1").GetChild(i).GetComponent<UGUIDrag>())
                    {
                        obj.transform.parent.Find("open_1").GetChild(i).GetComponent<UGUIDrag>().enabled = false;
                    }
                }
                // In UGUI, later siblings draw on top. Index 1 puts the button above the first
                // sibling, and index 0 in the open branch sends it to the back.
                obj.transform.SetSiblingIndex(1);
            }
            else
            {
                Util.PlaySoundName("44 - open door");
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(700, 400);
                obj.transform.parent.Find("open_1").Find("bgcollider_5").gameObject.SetActive(true);
                obj.transform.parent.Find("open_1").Find("bgcollider_6").gameObject.SetActive(true);
                obj.transform.parent.Find("open_1").Find("bgcollider_7").gameObject.SetActive(true);
                for (int i = 0; i < obj.transform.parent.Find("open_1").childCount; i++)
                {
                    if (obj.transform.parent.Find("open_1").GetChild(i).GetComponent<UGUIDrag>())
                    {
                        obj.transform.parent.Find("open_1").GetChild(i).GetComponent<UGUIDrag>().enabled = true;
                    }
                }
                obj.transform.SetSiblingIndex(0);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isOn);

        }
        else if (num == "20")
        {
            // Tree shake. "1_1" shows for four seconds and is not saved. The button stays disabled
            // until the coroutine hides it again, so the effect cannot be restarted while it runs.
            obj.transform.parent.Find("1_1").gameObject.SetActive(true);
            obj.transform.GetComponent<Button>().enabled = false;
            Util.PlaySoundName("Shake tree");
            StartCoroutine(DelayShow());
            // Local iterator that captures `obj`. It runs as a coroutine of this component, so it
            // only finishes while this component's object stays active.
            IEnumerator DelayShow()
            {
                yield return new WaitForSeconds(4);
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
                obj.transform.GetComponent<Button>().enabled = true;
            }
        }
        else if(num=="24")
        {
            // The button is blocked until the one-second rotate-to-zero tween completes. The tween
            // lasts a full second even when the rotation is already zero, so clicks are throttled
            // either way.
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });
            // `Random.Range` with ints excludes the upper bound, so `num2` is 0, 1 or 2 and "room"
            // needs at least three children.
            int num2 = Random.Range(0, 3);
            GameObject prefab = obj.transform.parent.Find("room").GetChild(num2).gameObject;
            // The clone of the chosen child goes under that child's `DragToolLevel52.preParent`.
            // The loop below releases child 0 of "room", which can be a different object from the
            // one cloned.
            Instantiate(prefab, prefab.GetComponent<DragToolLevel52>().preParent);
            // The body runs at most once: on its first pass it releases the child at index 0 and
            // breaks. An empty "room" releases nothing.
            for (int i = 0; i < obj.transform.parent.Find("room").childCount; i++)
            {
                if (obj.transform.parent.Find("room").childCount != 0)
                {
                    Util.PlaySoundName("Bread fall");
                    DragTool drag = obj.transform.parent.Find("room").GetChild(i).GetComponent<DragTool>();

                    drag.transform.GetChild(0).gameObject.SetActive(true);//阴影对象

                    // Makes the item live. It becomes clickable, its collider is on, and its
                    // `Rigidbody2D` is unconstrained and simulated so it falls. Its scale is
                    // reset, and it moves to `cont` on "DragLayer". Reparenting removes it from
                    // "room", so the next click finds a different child at index 0.
                    drag.image.raycastTarget = true;
                    drag.col.enabled = true;
                    drag.rb.constraints = RigidbodyConstraints2D.None;
                    drag.rb.simulated = true;
                    drag.transform.localScale = Vector3.one;
                    drag.transform.SetParent(cont);
                    drag.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    drag.gameObject.SetActive(true);

                    break;
                }
            }
        }
        else if (num == "27")
        {
            // Here the new "open" state is read back after the flip rather than taken from `isOn`.
            // Turning on resumes the three lights' DOTween animations and shows each light's "1_1"
            // child. Turning off pauses them where they are and hides those children.
            bool isOn = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isOn);

            if (obj.transform.parent.Find("open").gameObject.activeSelf)
            {
                Util.PlaySoundName("12 - light_on（开灯）");
                obj.transform.parent.Find("light1").GetComponent<DOTweenAnimation>().DOPlay();
                obj.transform.parent.Find("light2").GetComponent<DOTweenAnimation>().DOPlay();
                obj.transform.parent.Find("light3").GetComponent<DOTweenAnimation>().DOPlay();

                obj.transform.parent.Find("light1").Find("1_1").gameObject.SetActive(true);
                obj.transform.parent.Find("light2").Find("1_1").gameObject.SetActive(true);
                obj.transform.parent.Find("light3").Find("1_1").gameObject.SetActive(true);
            }
            else
            {
                Util.PlaySoundName("13 - light_off（关灯）");
                obj.transform.parent.Find("light1").GetComponent<DOTweenAnimation>().DOPause();
                obj.transform.parent.Find("light2").GetComponent<DOTweenAnimation>().DOPause();
                obj.transform.parent.Find("light3").GetComponent<DOTweenAnimation>().DOPause();

                obj.transform.parent.Find("light1").Find("1_1").gameObject.SetActive(false);
                obj.transform.parent.Find("light2").Find("1_1").gameObject.SetActive(false);
                obj.transform.parent.Find("light3").Find("1_1").gameObject.SetActive(false);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isOn);

        }
        else if (num == "32")
        {
            // Register toggle. The sound plays only when "1_1" is shown, and the new state is
            // saved.
            bool b = obj.transform.parent.Find("1_1").gameObject.activeSelf;

            obj.transform.parent.Find("1_1").gameObject.SetActive(!b);
            if (!b)
            {
                Util.PlaySoundName("Cashier");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !b);
        }

        else if (num == "36")
        {
            // Photo. The whole main camera view is captured first. Then a copy of PhotoRoom's
            // first child is made, its images are enabled, and its "Image" gets the screenshot as
            // a sprite.
            Util.PlaySoundName("Camera");
            Texture2D image = TakeScreenshot();
            GameObject prefab = obj.transform.parent.Find("PhotoRoom").GetChild(0).gameObject;
            GameObject copyPre = Instantiate(prefab, prefab.GetComponent<DragToolLevel52>().preParent);
            copyPre.transform.GetComponent<Image>().raycastTarget = true;
            copyPre.transform.Find("1").GetComponent<Image>().enabled = true;
            copyPre.transform.Find("Image").GetComponent<Image>().enabled = true;
            // The rect covers the full screenshot, so the sprite shows the whole camera frame. The
            // (0,0) pivot anchors the sprite at its bottom-left corner.
            copyPre.transform.Find("Image").GetComponent<Image>().sprite = Sprite.Create(
                 image,
                 new Rect(0, 0, image.width, image.height),
                 new Vector2(0, 0));

            // Same physics release as in the room branches. The copy is placed at the camera
            // button's world position after reparenting, so `cont`'s offset does not move it.
            DragTool drag = copyPre.transform.GetComponent<DragTool>();
            drag.col.enabled = true;
            drag.rb.constraints = RigidbodyConstraints2D.None;
            drag.rb.simulated = true;
            drag.transform.localScale = Vector3.one;
            drag.transform.SetParent(cont);
            drag.transform.position = obj.transform.position + new Vector3(0, 0, 0);
            drag.gameObject.layer = LayerMask.NameToLayer("DragLayer");

            // `StartCoroutine` runs `DelayShow` up to its first `yield` at once. The "Star" flash
            // and the button lock therefore start in this click, and both end 1.5 seconds later.
            StartCoroutine(DelayShow());
            IEnumerator DelayShow()
            {
                obj.transform.parent.Find("Star").gameObject.SetActive(true);
                obj.transform.GetComponent<Button>().enabled = false;
                yield return new WaitForSeconds(1.5f);
                obj.transform.parent.Find("Star").gameObject.SetActive(false);
                obj.transform.GetComponent<Button>().enabled = true;

            }
        }
        else if(num=="41")
        {
            Util.PlaySoundName("Slide");
            // Sliding cover. When "close" was showing, the cover opens: btn_2 and btn_3 are
            // locked, btn_1 and btn_4 are unlocked, and "open_1" comes forward with its contents
            // made usable. Closing reverses all of this.
            bool isOn = obj.transform.parent.Find("close").gameObject.activeSelf;
            obj.transform.parent.Find("close").gameObject.SetActive(!isOn);
            obj.transform.parent.Find("open").gameObject.SetActive(isOn);
            if (isOn)
            {
                obj.transform.parent.Find("btn_2").GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("btn_3").GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("btn_1").GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("btn_4").GetComponent<Button>().enabled = true;
                for (int i = 0; i < obj.transform.parent.Find("open_1").childCount; i++)
                {
                    // Children whose names start with "bgcollider" are only shown or hidden.
                    // Because of the `else if`, their drag components are never toggled.
                    if (obj.transform.parent.Find("open_1").GetChild(i).name.StartsWith("bgcollider"))
                    {
                        obj.transform.parent.Find("open_1").GetChild(i).gameObject.SetActive(true);

                    }
                    else if (obj.transform.parent.Find("open_1").GetChild(i).GetComponent<UGUIDrag>())
                    {
                        obj.transform.parent.Find("open_1").GetChild(i).GetComponent<UGUIDrag>().enabled = true;
                    }
                }
                // Sibling index 4 places "open_1" fifth under the parent and draws it above the
                // first four. Index 0 in the closing branch sends it to the back.
                obj.transform.parent.Find("open_1").SetSiblingIndex(4);
            }
            else
            {
                obj.transform.parent.Find("btn_1").GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("btn_4").GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("btn_2").GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("btn_3").GetComponent<Button>().enabled = true;
                for (int i = 0; i < obj.transform.parent.Find("open_1").childCount; i++)
                {
                    if (obj.transform.parent.Find("open_1").GetChild(i).name.StartsWith("bgcollider"))
                    {
                        obj.transform.parent.Find("open_1").GetChild(i).gameObject.SetActive(false);
                    }
                    else if (obj.transform.parent.Find("open_1").GetChild(i).GetComponent<UGUIDrag>())
                    {
                        obj.transform.parent.Find("open_1").GetChild(i).GetComponent<UGUIDrag>().enabled = false;
                    }
                }
                obj.transform.parent.Find("open_1").SetSiblingIndex(0);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isOn);

        }
        else if (num == "41_1" || num == "41_2" || num == "41_3")
        {
            // Selector. Each code shows the first child of exactly one of "1_1", "1_2" or "1_3"
            // and hides the other two. This choice is not saved.
            Util.PlaySoundName("Slide");
            if (num == "41_1")
            {
                obj.transform.parent.Find("1_1").GetChild(0).gameObject.SetActive(true);
                obj.transform.parent.Find("1_2").GetChild(0).gameObject.SetActive(false);
                obj.transform.parent.Find("1_3").GetChild(0).gameObject.SetActive(false);
            }
            if (num == "41_2")
            {
                obj.transform.parent.Find("1_1").GetChild(0).gameObject.SetActive(false);
                obj.transform.parent.Find("1_2").GetChild(0).gameObject.SetActive(true);
                obj.transform.parent.Find("1_3").GetChild(0).gameObject.SetActive(false);
            }
            if (num == "41_3")
            {
                obj.transform.parent.Find("1_1").GetChild(0).gameObject.SetActive(false);
                obj.transform.parent.Find("1_2").GetChild(0).gameObject.SetActive(false);
                obj.transform.parent.Find("1_3").GetChild(0).gameObject.SetActive(true);

            }

        }
        else if (num == "56")
        {
            Util.PlaySoundName("Slide");
            {
                // When "close" was active, the click area moves to x = −39 and narrows to 178
                // wide. Otherwise it sits at x = −17 with a width of 222. The height stays 700 in
                // both cases.
                bool isOn = obj.transform.parent.Find("close").gameObject.activeSelf;
                obj.transform.parent.Find("close").gameObject.SetActive(!isOn);
                obj.transform.parent.Find("open").gameObject.SetActive(isOn);
                if (isOn)
                {
                    obj.transform.localPosition = new Vector3(-39, 87, 0);
                    obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(178, 700);
                }
                else
                {
                    obj.transform.localPosition = new Vector3(-17, 87, 0);
                    obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(222, 700);
                }
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isOn);
            }
        }
        else if (num == "79")
        {
            // Same flow as code 24, except the clone is always of child 0 of "room" and the
            // released item is placed below the clicked object.
            Util.PlaySoundName("Crave");
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });
            GameObject prefab = obj.transform.parent.Find("room").GetChild(0).gameObject;
            Instantiate(prefab, prefab.GetComponent<DragToolLevel52>().preParent);
            for (int i = 0; i < obj.transform.parent.Find("room").childCount; i++)
            {
                if (obj.transform.parent.Find("room").childCount != 0)
                {
                    DragTool drag = obj.transform.parent.Find("room").GetChild(i).GetComponent<DragTool>();

                    drag.transform.GetChild(0).gameObject.SetActive(true);//阴影对象

                    drag.image.raycastTarget = true;
                    drag.col.enabled = true;
                    drag.rb.constraints = RigidbodyConstraints2D.None;
                    drag.rb.simulated = true;
                    drag.transform.localScale = Vector3.one;
                    drag.transform.SetParent(cont);
                    // The position is set after `SetParent` and in world space, so the item
                    // appears 0.3 units under the button whatever `cont`'s transform is.
                    drag.transform.position = obj.transform.position + new Vector3(0, -0.3f, 0);
                    drag.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    drag.gameObject.SetActive(true);

                    break;
                }
            }

        }
    }

    /// <summary>
    /// 传入需要截图的Image，以及截图后展示截图图片的RawImage
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        // `ReadPixels` copies from the active render target. Waiting for the end of the frame
        // makes sure the UI has finished drawing before the copy.
        yield return new WaitForEndOfFrame();

        // The rect size is cast to int, dropping any fraction. It is in the `RectTransform`'s
        // local units, so it matches the on-screen area only when those units map one-to-one to
        // pixels.
        var width = (int)UIRect.rect.width;
        var height = (int)UIRect.rect.height;
        // 获得缩放后正确的屏幕坐标
        var scaledPos = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);

        var texture2D = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Finds the bottom-left corner from the pivot's screen position. For example, a width of
        // 200 with pivot x 0.5 at screen x 400 gives `baseX` = 300.
        var baseX = scaledPos.x - width * UIRect.pivot.x;
        var baseY = scaledPos.y - height * UIRect.pivot.y;
        texture2D.ReadPixels(new Rect(baseX, baseY, width, height), 0, 0);
        texture2D.Apply();

        rawImage.texture = texture2D;
    }

    public Texture2D TakeScreenshot()
    {
        // Throws if no camera is tagged MainCamera.
        var c = Camera.main;

        //暂时储存原始target
        var oldT = RenderTexture.active;

        //创建一个RenderTexture（深度24）
        var rt = new RenderTexture(Screen.width, Screen.height, 24);
        //自定义创建的RenderTexture设置为Camera的targetTexture
        c.targetTexture = rt;

        //Camera渲染的图像到刚在设置的targetTexture rt 中
        c.Render();

        //设置为激活状态，变成ReadPixels操作的目标
        RenderTexture.active = rt;
        //创建和Screen一样Size的texure2D
        var img = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        //从激活的RenderTexture中读取像素，存入Texture2D中，至此Camera画面存储到了Texture2D中
        img.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        // `Apply` uploads the copied pixels so that sprites made from `img` display them.
        img.Apply();

        //把相关的设置为初始状态
        c.targetTexture = null;
        // Restores the previous active target so that later reads and renders are not sent to
        // `rt`.
        RenderTexture.active = oldT;
        // `rt` is released here. The returned `Texture2D` belongs to the caller.
        Object.Destroy(rt);
        return img;
    }

}
