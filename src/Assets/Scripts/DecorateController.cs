/*
 * Runs a room-decorating scene. On start it places the corner buttons to suit the screen shape,
 * sends an entry analytics event, starts loading eye sprites and rebuilds the saved room. It then
 * wires a two-level sidebar. The first-level buttons in content1 set firstIndex. Categories 0 and
 * 1 fill the content3 grid with floor or wall swatches, which repaint the room through a fill
 * tween. Higher categories fill content4 with draggable items. All textures come from one asset
 * bundle through LoadSprite's callbacks, so most visual changes land after the calling method has
 * returned. Ad and subscription lock overlays are created once and re-evaluated by
 * RefreshIconLock.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using SQLiteExtension;

public class DecorateController : MonoBehaviour
{
    /// <summary>
    /// Room canvas that holds placed items. Children from index 2 onward are the layers
    /// OnClickReset empties, and LoadData finds layers here by name.
    /// </summary>
    public Transform content;
    public Transform menu;
    public Transform sidebarMask;
    public Transform btnStore;
    public Transform btnReturn;
    public Transform btnComplete;
    public Transform btnReset;
    public Transform btnShow;
    public Transform btnHide;
    public Transform moregame;
    public Transform leftTop;
    public Transform rightBottom;

    public Transform sidebar;
    public Transform side1;
    public Transform side3;

    /// <summary>
    /// content1 holds the category buttons, content3 the two-column swatch grid, and content4 the
    /// vertical list of draggable item templates. Child 0 of content4 is also the template LoadData
    /// clones.
    /// </summary>
    public Transform content1;
    public Transform content3;
    public Transform content4;

    /// <summary>
    /// wall and floor each need an Image as child 0. That child is used as a fill overlay that
    /// sweeps a new texture over the current one.
    /// </summary>
    public Image wall;
    public Image floor;
    public Image mask;

    /// <summary>
    /// Set from outside this class. OnClickBlank hides it and re-enables dragging on its parent.
    /// </summary>
    [HideInInspector] public Transform itemMenu;

    private Transform storeTip;
    private Image wallFill;
    private Image floorFill;
    /// <summary>
    /// The scene's default wall and floor art, captured in Start before any saved texture is
    /// applied. Deselecting a swatch and resetting both restore it.
    /// </summary>
    private Sprite wallSprite;
    private Sprite floorSprite;
    /// <summary>
    /// Filled asynchronously by Init. They stay null until the bundle answers, so LoadEyes can run
    /// before they are set.
    /// </summary>
    private Sprite eyeOpen;
    private Sprite eyeClose;
    private Sprite puppyEyeOpen;
    private Sprite puppyEyeClose;
    private Sprite dogEyeOpen;
    private Sprite dogEyeClose;
    private Sprite birdEyeOpen;
    private Sprite birdEyeClose;
    /// <summary>
    /// firstIndex is the selected category. thirdIndex is the selected swatch, or -1 after a swatch
    /// is toggled off.
    /// </summary>
    [HideInInspector] public int firstIndex;
    [HideInInspector] public int thirdIndex;
    [HideInInspector] public int dragCount = 0;


    public AudioClip bgm;
    void Start()
    {
        AudioManager.Instance.PlayBgMusic(bgm);
        Input.multiTouchEnabled = true;
        // On screens wider than 2:1, xDelta pushes the left-anchored buttons 60 units right and
        // the right-anchored show/hide buttons 60 units left.
        float xDelta = 0;
        float aspectRatio = (float)Screen.width / Screen.height;
        if (aspectRatio > 2)
        {
            xDelta = 60;
        }

        // Design offsets and sizes are multiplied by scale_base. For example, btnReturn goes to
        // (50,-50)*2.288 = (114.4,-114.4), plus 60 on x on a wide screen, and gets a size of
        // 72*2.288 = 164.736.
        float scale_base = 2.288f;
        btnReturn.GetComponent<RectTransform>().anchoredPosition = (new Vector2(50, -50)) * scale_base + new Vector2(xDelta, 0);
        btnReturn.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * scale_base;
        btnStore.GetComponent<RectTransform>().anchoredPosition = (new Vector2(133, -50)) * scale_base + new Vector2(xDelta, 0);
        btnStore.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * scale_base;
        btnReset.GetComponent<RectTransform>().anchoredPosition = (new Vector2(50, 50)) * scale_base + new Vector2(xDelta, 0);
        btnReset.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * scale_base;

        // btnShow and btnHide share one spot because only one of them is active at a time.
        btnShow.GetComponent<RectTransform>().anchoredPosition = (new Vector2(-50, -50)) * scale_base - new Vector2(xDelta, 0);
        btnShow.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * scale_base;
        btnHide.GetComponent<RectTransform>().anchoredPosition = (new Vector2(-50, -50)) * scale_base - new Vector2(xDelta, 0);
        btnHide.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * scale_base;

        // Worked values: aspect 1.78 gives 1.246, then times 1.3 gives about 1.62. Aspect 1.33
        // gives 0.93, which is raised to 1 and then becomes 1.3. Aspect 2.17 gives 1.52 and is not
        // multiplied.
        float moregameScale = aspectRatio * 0.7f;
        if (moregameScale < 1)
            moregameScale = 1;
        if (aspectRatio < 2)
            moregameScale = moregameScale * 1.3f;
        if (moregameScale < 1)
            moregameScale = 1;
        // The position is multiplied by the same factor as the widget's scale, so the widget keeps
        // its place relative to its own size.
        moregame.GetComponent<RectTransform>().anchoredPosition = (new Vector2(110, 300)) * moregameScale + new Vector2(xDelta, 0);
        moregame.localScale = Vector3.one * moregameScale;

        // Captured before Init because LoadData and the swatch handlers write to these fill
        // images.
        wallFill = wall.transform.GetChild(0).GetComponent<Image>();
        floorFill = floor.transform.GetChild(0).GetComponent<Image>();
        wallSprite = wall.sprite;
        floorSprite = floor.sprite;

        Init();

        // Ticks are 100 ns, so dividing by 10000 gives milliseconds since 1970. loadtime divides
        // the difference by 1000 with integer division, so a gap of 4500 ms is reported as 4. If
        // no start time is stored, the default of 0 is used.
        long time = (long)(DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1, 0, 0, 0).Ticks) / 10000;
        long enter = SQLite.Instance.GetValue("mainapp", "sub_loading_start_time", 0L);
        long loadtime = (time - enter) / 1000;
        var dict = new Dictionary<string, string>();
        dict["times"] = PlayerPrefs.GetInt("subapp_click_times", 0).ToString();
        dict["sub_app_id"] = PlayerPrefs.GetString("sub_app_id", "");
        dict["time_spent"] = string.Format("{0}", loadtime);
        // The keys are nested. newest_version is sent only when subapp_exists is yes.
        // update_timeout is sent only when newest_version is no and the network flag is set.
        if (PlayerPrefs.GetInt("subapp_enter_exist", 0) == 1)
        {
            dict["subapp_exists"] = "yes";
            if (PlayerPrefs.GetInt("subapp_enter_newversion", 0) == 1)
            {
                dict["newest_version"] = "yes";
            }
            else
            {
                dict["newest_version"] = "no";
                if (PlayerPrefs.GetInt("subapp_enter_netAvailable", 0) == 1)
                {
                    if (PlayerPrefs.GetInt("subapp_enter_timeout", 0) == 1)
                    {
                        dict["update_timeout"] = "yes";
                    }
                    else
                    {
                        dict["update_timeout"] = "no";
                    }
                }
            }
        }
        else
        {
            dict["subapp_exists"] = "no";
        }
        dict["status"] = PlayerPrefs.GetString("sub_app_status", "");
        AnalyticsManager.SendEvent("subapp_enter", dict);

        //埋点
        PlayerPrefs.SetString("moregamefrom","decorate");
    }
    /// <summary>
    /// The order matters. Eye sprites are requested first. Drag flags are set on the templates
    /// before LoadData clones one of them. Locks are built before RefreshStore toggles them.
    /// Selecting category 0 fills the sidebar before it slides in one second later.
    /// </summary>
    void Init()
    {
        // Each load is asynchronous. The field is assigned only if the bundle returns a sprite,
        // and otherwise keeps its previous value.
        LoadSprite("figure/eye.png", (sprite) =>
        {
            if (sprite != null)
            {
                eyeOpen = sprite;
            }
        });
        LoadSprite("figure/eye_0.png", (sprite) =>
        {
            if (sprite != null)
            {
                eyeClose = sprite;
            }
        });
        LoadSprite("pet/puppyEyeOpen.png", (sprite) =>
        {
            if (sprite != null)
            {
                puppyEyeOpen = sprite;
            }
        });
        LoadSprite("pet/puppyEyeClose.png", (sprite) =>
        {
            if (sprite != null)
            {
                puppyEyeClose = sprite;
            }
        });
        LoadSprite("pet/dogEyeOpen.png", (sprite) =>
        {
            if (sprite != null)
            {
                dogEyeOpen = sprite;
            }
        });
        LoadSprite("pet/dogEyeClose.png", (sprite) =>
        {
            if (sprite != null)
            {
                dogEyeClose = sprite;
            }
        });
        LoadSprite("pet/birdEyeOpen.png", (sprite) =>
        {
            if (sprite != null)
            {
                birdEyeOpen = sprite;
            }
        });
        LoadSprite("pet/birdEyeClose.png", (sprite) =>
        {
            if (sprite != null)
            {
                birdEyeClose = sprite;
            }
        });
        // Set before LoadData, so the clones it makes from child 0 copy this flag.
        for (int i = 0; i < content4.childCount; i++)
        {
            content4.GetChild(i).GetComponent<UGUIDrag>().endDragBeforeBack = true;
        }
        LoadData();

        for (int i = 0; i < content1.childCount; i++)
        {
            // A per-iteration copy. Without it, every listener would capture the one shared
            // for-loop variable and see its final value.
            int index1 = i;
            content1.GetChild(index1).GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickFirstSideButton(index1);
            });
        }
        for (int i = 0; i < content3.childCount; i++)
        {
            int index3 = i;
            content3.GetChild(index3).GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickThirdSideButton(index3);
            });
        }

        AddIconLock();
        // The tip shown is the child of btnStore named for the current language.
        if (MainAppUtil.Instance.IsChinese)
        {
            storeTip = btnStore.Find("ch");
        }
        else
        {
            storeTip = btnStore.Find("en");
        }
        StartCoroutine(ShowStoreTip());
        ShowMoregame(true);
        RefreshStore();
        OnClickFirstSideButton(0);
        MainAppUtil.Instance.DelayCallback(() =>
        {
            OnClickShow();
        }, 1f);

        if (!Application.isEditor)
        {
            MainAppUtil.Instance.StartBackgroundDownload();
        }
    }
    /// <summary>
    /// Repeats until the coroutine stops. It waits 0.5 s, shows the tip for 2 s, wobbles it for 1
    /// s, fades it over 1 s, hides it, then waits 4 s. Each cycle is about 8.5 s.
    /// </summary>
    IEnumerator ShowStoreTip()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            storeTip.gameObject.SetActive(true);
            yield return new WaitForSeconds(2f);
            // Starting at -3 makes the yoyo swing between -3 and +3 degrees. Ten loops of 0.1 s
            // take one second, and the angle is then zeroed.
            storeTip.localEulerAngles = new Vector3(0, 0, -3);
            yield return storeTip.DOLocalRotate(new Vector3(0, 0, 3), 0.1f).SetLoops(10, LoopType.Yoyo).WaitForCompletion();
            storeTip.localEulerAngles = Vector3.zero;
            yield return storeTip.GetComponent<Image>().DOFade(0, 1).WaitForCompletion();
            storeTip.gameObject.SetActive(false);
            // The fade left alpha at 0, so full white is restored before the next cycle shows the
            // tip again.
            storeTip.GetComponent<Image>().color = Color.white;
            yield return new WaitForSeconds(4f);
        }
    }
    /// <summary>
    /// The chosen button is made non-interactive to mark it as selected. Categories 0 and 1 show
    /// the swatch grid, and any higher index shows the draggable list.
    /// </summary>
    public void OnClickFirstSideButton(int index)
    {
        Util.PlaySoundName("Click button");
        firstIndex = index;
        for (int i = 0; i < content1.childCount; i++)
        {
            if (i == index)
            {
                content1.GetChild(i).GetComponent<Button>().interactable = false;
            }
            else
            {
                content1.GetChild(i).GetComponent<Button>().interactable = true;
            }
        }
        if (firstIndex < 2)
        {
            ShowThirdSide1();
        }
        else
        {
            ShowThirdSide2();
        }
    }
    public void OnClickThirdSideButton(int index)
    {
        // Locked swatches never get selected. A visible subscription overlay opens the store,
        // which refreshes the locks when it closes. A visible ad overlay starts an ad unlock
        // instead.
        if (content3.GetChild(index).Find("ItemSubscripLock") && content3.GetChild(index).Find("ItemSubscripLock").gameObject.activeSelf)
        {
            Subscription.OpenUI("unlock_item", () =>
            {
                RefreshStore();
            }, false, PlayerPrefs.GetString("sub_app_id", ""));
            return;
        }
        if (content3.GetChild(index).Find("ItemAdsLock") && content3.GetChild(index).Find("ItemAdsLock").gameObject.activeSelf)
        {
            // The unlock key combines the 1-based category with the child's name. For firstIndex 1
            // and a child named "5", the key is "decorate_tool2_item5".
            MainAppUtil.Instance.UnLockAds(content3.GetChild(index), "decorate_tool" + (firstIndex + 1) + "_item" + content3.GetChild(index).name, (ret) =>
            {
                if (ret)
                {
                    content3.GetChild(index).Find("ItemAdsLock").gameObject.SetActive(false);
                }
            });
            return;
        }
        // Integer Random.Range excludes its maximum, so this picks one of "loading 1" to "loading
        // 3".
        Util.PlaySoundName("loading " + UnityEngine.Random.Range(1,4));
        thirdIndex = index;
        // Clicking the selected swatch again toggles it off and sets thirdIndex to -1. Every other
        // swatch's select mark is cleared.
        for (int i = 0; i < content3.childCount; i++)
        {
            if (i == index)
            {
                if (content3.GetChild(i).Find("select").gameObject.activeSelf)
                {
                    content3.GetChild(i).Find("select").gameObject.SetActive(false);
                    thirdIndex = -1;
                }
                else
                {
                    content3.GetChild(i).Find("select").gameObject.SetActive(true);
                }
            }
            else
            {
                content3.GetChild(i).Find("select").gameObject.SetActive(false);
            }
        }
        if (thirdIndex >= 0)
        {
            if (firstIndex == 0)
            {
                // Whatever the fill currently shows, including a half-finished sweep, becomes the
                // base image. The fill then restarts from 0, so the new texture sweeps over the
                // last one.
                floor.sprite = floorFill.sprite;
                floorFill.DOKill();
                floorFill.fillAmount = 0;
                // Texture files are 1-based, so swatch 0 loads "floor/1.png".
                LoadSprite("floor/" + (index + 1) + ".png", (sprite) =>
                {
                    if (sprite != null)
                    {
                        Util.PlaySoundName("Crave");
                        // The tween is killed again because another click may have started one
                        // while this load was pending.
                        floorFill.DOKill();
                        floorFill.fillAmount = 0;
                        floorFill.sprite = sprite;
                        // The sweep takes one second. On completion the base takes the new sprite,
                        // so the next change starts from it.
                        floorFill.DOFillAmount(1, 1).OnComplete(() =>
                        {
                            floor.sprite = floorFill.sprite;
                        });
                        // Saved only when the texture loaded. If the load fails, the previous
                        // saved floor stays.
                        DataManager.SaveFloor(index + 1);
                    }
                });
            }
            else if (firstIndex == 1)
            {
                wall.sprite = wallFill.sprite;
                wallFill.DOKill();
                wallFill.fillAmount = 0;
                LoadSprite("wall/" + (index + 1) + ".png", (sprite) =>
                {
                    if (sprite != null)
                    {
                        Util.PlaySoundName("Crave");
                        wallFill.DOKill();
                        wallFill.fillAmount = 0;
                        wallFill.sprite = sprite;
                        wallFill.DOFillAmount(1, 1).OnComplete(() =>
                        {
                            wall.sprite = wallFill.sprite;
                        });
                        DataManager.SaveWall(index + 1);
                    }
                });
            }

        }
        else
        {
            // Deselecting restores the default art and saves 0. LoadData treats 0 as "no saved
            // floor or wall".
            if (firstIndex == 0)
            {
                floor.sprite = floorSprite;
                floorFill.sprite = floorSprite;
                DataManager.SaveFloor(0);
                floorFill.DOKill();
                floorFill.fillAmount = 0;
            }
            else if (firstIndex == 1)
            {
                wall.sprite = wallSprite;
                wallFill.sprite = wallSprite;
                DataManager.SaveWall(0);
                wallFill.DOKill();
                wallFill.fillAmount = 0;
            }
        }
        MainAppUtil.Instance.CheckRateUs();
    }

    /// <summary>
    /// Points the sidebar's ScrollRect at content3. It shows the first thirdNum buttons and hides
    /// the rest.
    /// </summary>
    public void ShowThirdSide1()
    {
        content3.gameObject.SetActive(true);
        content4.gameObject.SetActive(false);
        side3.GetComponent<ScrollRect>().content = content3.GetComponent<RectTransform>();
        DetailConfig.TypeConfig config = MainAppUtil.Instance.detailConfig.decorateDetail[firstIndex];
        // Saved values are 1-based, so 1 is subtracted. A saved 0 becomes -1 and marks no button.
        int save = -1;
        if (firstIndex == 0)
        {
            save = DataManager.LoadFloor() - 1;
        }
        else if (firstIndex == 1)
        {
            save = DataManager.LoadWall() - 1;
        }
        for (int i = 0; i < content3.childCount; i++)
        {
            if (i < config.thirdNum)
            {
                Transform btn = content3.GetChild(i);
                btn.gameObject.SetActive(true);
                if (i == save)
                {
                    btn.Find("select").gameObject.SetActive(true);
                    // thirdIndex is changed only when a saved swatch is found. If none is found,
                    // it keeps its earlier value.
                    thirdIndex = save;
                }
                else
                {
                    btn.Find("select").gameObject.SetActive(false);
                }
                // btn is declared inside the loop, so each callback sets the icon on its own
                // button.
                LoadSprite(config.name + "/icon/" + (i + 1) + ".png", (sprite) =>
                {
                    if (sprite != null)
                    {
                        btn.Find("icon").GetComponent<Image>().sprite = sprite;
                    }
                });
            }
            else
            {
                content3.GetChild(i).gameObject.SetActive(false);
            }
        }
        RefreshIconLock();
        // The grid has two columns, so the row count rounds up. For example, 7 swatches make 4
        // rows, giving a height of 4*132+23 = 551.
        int height = (config.thirdNum + 1) / 2;
        content3.GetComponent<RectTransform>().sizeDelta = new Vector2(0, height * 132 + 23);
    }
    /// <summary>
    /// Points the ScrollRect at content4. Any template still being dragged is sent back first, then
    /// the first thirdNum templates are reloaded with this category's art.
    /// </summary>
    public void ShowThirdSide2()
    {
        content3.gameObject.SetActive(false);
        content4.gameObject.SetActive(true);
        side3.GetComponent<ScrollRect>().content = content4.GetComponent<RectTransform>();
        DetailConfig.TypeConfig config = MainAppUtil.Instance.detailConfig.decorateDetail[firstIndex];
        // Counts sprites that loaded. The layout runs only when every configured item has a
        // texture, because each item's height comes from its native size. If any load fails,
        // layout is not triggered here.
        int loadNum = 0;
        for (int i = 0; i < content4.childCount; i++)
        {
            if (content4.GetChild(i).gameObject.activeSelf)
            {
                if (content4.GetChild(i).GetComponent<UGUIDrag>().isDragging)
                {
                    content4.GetChild(i).GetComponent<UGUIDrag>().BackPosition();
                }
            }
            if (i < config.thirdNum)
            {
                Transform item = content4.GetChild(i);
                item.gameObject.SetActive(true);
                LoadSprite(config.name + "/" + (i + 1) + ".png", (sprite) =>
                {
                    if (sprite != null)
                    {
                        item.GetComponent<Image>().sprite = sprite;
                        Vector2 nativeSize = item.GetComponent<Image>().sprite.textureRect.size;
                        item.GetComponent<Image>().SetNativeSize();
                        // The item is fitted into a 140x200 box, with the scale capped at 0.77. A
                        // 280x300 sprite gets min(0.5, 0.667) = 0.5. A 100x100 sprite gets
                        // min(1.4, 2) = 1.4, which is clamped to 0.77.
                        float scaleX = 140f / nativeSize.x;
                        float scaleY = 200f / nativeSize.y;
                        item.localScale = Vector3.one * Mathf.Clamp(Mathf.Min(scaleX, scaleY), 0, 0.77f);
                        if (++loadNum == config.thirdNum)
                        {
                            UpdateContent4();
                        }
                        Transform t = item.Find("ItemAdsLock");
                        if (t)
                        {
                            // Dividing by the item's scale keeps the overlay at an effective 0.55.
                            // An item at 0.5 gives the overlay a local scale of 1.1. Child 0 is
                            // resized so that, after that scale, it covers the item's whole rect.
                            t.localScale = Vector3.one * 0.55f / item.localScale.x;
                            t.localPosition = Vector3.zero;
                            t.GetChild(0).GetComponent<RectTransform>().sizeDelta = t.parent.GetComponent<RectTransform>().sizeDelta / t.localScale.x;
                        }
                        t = item.Find("ItemSubscripLock");
                        if (t)
                        {
                            t.localScale = Vector3.one * 0.55f / item.localScale.x;
                            t.localPosition = Vector3.zero;
                            t.GetChild(0).GetComponent<RectTransform>().sizeDelta = t.parent.GetComponent<RectTransform>().sizeDelta / t.localScale.x;
                        }
                    }
                });
                // A 1-based category and item pair. LoadData uses the same pair to rebuild the
                // sprite path.
                content4.GetChild(i).GetComponent<DragItem>().type = firstIndex + 1;
                content4.GetChild(i).GetComponent<DragItem>().index = i + 1;
            }
            else
            {
                content4.GetChild(i).gameObject.SetActive(false);
            }
            // Runs for every child, hidden ones included, so blink eyes are switched on or off to
            // match the new category.
            LoadEyes(content4.GetChild(i), firstIndex + 1, i + 1);
        }
        // Jumps the list back to its top for the new category.
        content4.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        RefreshIconLock();
    }
    /// <summary>
    /// Stacks the items downward from y = -20. Each item is centered by moving half its scaled
    /// height before and after placing it. For example, two 200-high items at scale 0.5 land at -70
    /// and -200, and the content height becomes 280.
    /// </summary>
    private void UpdateContent4()
    {
        DetailConfig.TypeConfig config = MainAppUtil.Instance.detailConfig.decorateDetail[firstIndex];
        float y = -20;
        for (int i = 0; i < config.thirdNum; i++)
        {
            // localScale.x stands for both axes because ShowThirdSide2 sets a uniform scale.
            var itemY = content4.GetChild(i).GetComponent<RectTransform>().sizeDelta.y * content4.GetChild(i).localScale.x;
            /// This calculation is complicated because of the pivot of RectTransform
            y -= itemY / 2;
            content4.GetChild(i).localPosition = new Vector3(content4.GetChild(i).localPosition.x, y, 0);
            y -= itemY / 2;
            /// Space = 30 
            if (firstIndex != 2)
                y -= 30;
        }
        content4.GetComponent<RectTransform>().sizeDelta = new Vector2(0, -y);
    }
    /// <summary>
    /// Each child's name must parse as an integer, and a name of 0 is never locked. Names with
    /// remainder 2 mod 3 get an ad lock. Names with remainder 0 get a subscription lock when
    /// iapType is 1, and an ad lock otherwise. For example, among 1–6, names 2 and 5 use ads and 3
    /// and 6 use the second rule.
    /// </summary>
    private void AddIconLock()
    {
        for (int i = 0; i < content3.childCount; i++)
        {
            Transform btn = content3.GetChild(i);
            int index = int.Parse(btn.name);
            if (index != 0)
            {
                if (index % 3 == 2 || (MainAppUtil.Instance.iapType != 1 && index % 3 == 0))
                {
                    // The overlay is set up in a callback. For grid buttons it is shrunk to 0.4
                    // and moved toward the corner, and its visibility is computed from the
                    // category current when the callback runs.
                    MainAppUtil.Instance.AddAdsLock(
                        btn,
                        "adslock_temp" + i, () =>
                        {
                            Transform lockicon = btn.Find("ItemAdsLock");
                            if (lockicon)
                            {
                                lockicon.localScale = Vector3.one * 0.4f;
                                lockicon.localPosition = new Vector3(19, -22, 0);
                                btn.Find("ItemAdsLock").gameObject.SetActive(!MainAppUtil.Instance.isSubscription && MainAppUtil.Instance.IsLock("decorate_tool" + (firstIndex + 1) + "_item" + index));
                            }
                        });
                }
                else if (MainAppUtil.Instance.iapType == 1 && index % 3 == 0)
                {
                    MainAppUtil.Instance.AddSubscripLock(btn, () =>
                    {
                        Transform lockicon = btn.Find("ItemSubscripLock");
                        if (lockicon)
                        {
                            lockicon.localScale = Vector3.one * 0.4f;
                            lockicon.localPosition = new Vector3(19, -22, 0);
                        }
                    });
                }
            }
        }
        // Draggable items are not buttons, so their overlays get a clickable btn child that starts
        // the unlock itself.
        for (int i = 0; i < content4.childCount; i++)
        {
            Transform btn = content4.GetChild(i);
            int index = int.Parse(btn.name);
            if (index != 0)
            {
                if (index % 3 == 2 || (MainAppUtil.Instance.iapType != 1 && index % 3 == 0))
                {
                    MainAppUtil.Instance.AddAdsLock(
                        btn,
                        "adslock_temp" + i, () =>
                        {
                            var lockicon = btn.Find("ItemAdsLock/btn");
                            if (lockicon)
                            {
                                lockicon.gameObject.SetActive(true);
                                lockicon.GetComponent<Image>().raycastTarget = true;
                                lockicon.GetComponent<Button>().enabled = true;
                                lockicon.GetComponent<Button>().onClick.AddListener(() =>
                                {
                                    // The key reads firstIndex and the item's name at click time.
                                    // It therefore follows whichever category the list is showing
                                    // then.
                                    MainAppUtil.Instance.UnLockAds(btn, "decorate_tool" + (firstIndex + 1) + "_item" + btn.name, (ret) =>
                                    {
                                        if (ret)
                                        {
                                            lockicon.parent.gameObject.SetActive(false);
                                        }
                                    });
                                });
                            }
                        });
                }
                else if (MainAppUtil.Instance.iapType == 1 && index % 3 == 0)
                {
                    MainAppUtil.Instance.AddSubscripLock(btn, () =>
                    {
                        var lockicon = btn.Find("ItemSubscripLock/btn");
                        if (lockicon)
                        {
                            lockicon.gameObject.SetActive(true);
                            lockicon.GetComponent<Image>().raycastTarget = true;
                            lockicon.GetComponent<Button>().enabled = true;
                            lockicon.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                Subscription.OpenUI("unlock_item", () =>
                                {
                                    RefreshStore();
                                }, false, PlayerPrefs.GetString("sub_app_id", ""));
                            });
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// Only active children with a nonzero name are updated. An active subscription hides every
    /// overlay. Otherwise subscription overlays show, and an ad overlay shows only while IsLock
    /// reports its key as locked.
    /// </summary>
    public void RefreshIconLock()
    {
        for (int i = 0; i < content3.childCount; i++)
        {
            Transform btn = content3.GetChild(i);
            int index = int.Parse(btn.name);
            if (index != 0 && btn.gameObject.activeSelf)
            {
                if (btn.Find("ItemSubscripLock"))
                {
                    btn.Find("ItemSubscripLock").gameObject.SetActive(!MainAppUtil.Instance.isSubscription);
                }
                if (btn.Find("ItemAdsLock"))
                {
                    btn.Find("ItemAdsLock").gameObject.SetActive(!MainAppUtil.Instance.isSubscription && MainAppUtil.Instance.IsLock("decorate_tool" + (firstIndex + 1) + "_item" + index));
                }
            }
        }
        for (int i = 0; i < content4.childCount; i++)
        {
            Transform btn = content4.GetChild(i);
            int index = int.Parse(btn.name);
            if (index != 0 && btn.gameObject.activeSelf)
            {
                if (btn.Find("ItemSubscripLock"))
                {
                    btn.Find("ItemSubscripLock").gameObject.SetActive(!MainAppUtil.Instance.isSubscription);
                }
                if (btn.Find("ItemAdsLock"))
                {
                    btn.Find("ItemAdsLock").gameObject.SetActive(!MainAppUtil.Instance.isSubscription && MainAppUtil.Instance.IsLock("decorate_tool" + (firstIndex + 1) + "_item" + index));
                }
            }
        }
    }
    /// <summary>
    /// Stays hidden while a subscription is active, whatever the argument.
    /// </summary>
    public void ShowMoregame(bool isShow)
    {
        if (MainAppUtil.Instance.isSubscription || !isShow)
        {
            moregame.gameObject.SetActive(false);
        }
        else
        {
            moregame.gameObject.SetActive(true);
        }
    }

    public void OnClickReturn()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");
        MainAppUtil.Instance.ShowAlert(AlertController.AlertType.ReturnMap);
    }
    public void OnClickReset()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");
        // The alert callback's argument is ignored. It restores the default art, stops both
        // sweeps, clears the swatch marks, empties the layers and wipes saved data. The analytics
        // event below is sent when the alert opens, before any answer.
        MainAppUtil.Instance.ShowAlert(AlertController.AlertType.Reset, (a) =>
        {
            wall.sprite = wallSprite;
            floor.sprite = floorSprite;
            wallFill.DOKill();
            floorFill.DOKill();
            wallFill.fillAmount = 0;
            floorFill.fillAmount = 0;
            for (int i = 0; i < content3.childCount; i++)
            {
                content3.GetChild(i).Find("select").gameObject.SetActive(false);
            }
            // Destroy takes effect at the end of the frame, so childCount and the child indices
            // stay stable while this loop runs.
            for (int j = 2; j < content.childCount; j++)
            {
                for (int i = 0; i < content.GetChild(j).childCount; i++)
                {
                    Destroy(content.GetChild(j).GetChild(i).gameObject);
                }
            }
            DataManager.ClearData();
        });
        var name = "button_click";
        var dict = new Dictionary<string, string>();
        dict.Add("from", "decorate");
        dict.Add("button", "reset");
        AnalyticsManager.SendEvent(name, dict);
    }
    public void OnClickBlank()
    {
        if (itemMenu)
        {
            itemMenu.gameObject.SetActive(false);
            itemMenu.parent.GetComponent<UGUIDrag>().enabled = true;
        }
    }
    /// <summary>
    /// The hide button appears only after the 0.5 s slide ends, so the two toggles are never shown
    /// together.
    /// </summary>
    public void OnClickShow()
    {
        Util.PlaySoundName("3 - slide forward（向右滑动低栏）");
        btnShow.gameObject.SetActive(false);
        sidebar.GetComponent<RectTransform>().DOAnchorPosX(510, 0.5f).OnComplete(() =>
        {
            btnHide.gameObject.SetActive(true);
        });
    }
    public void OnClickHide()
    {
        Util.PlaySoundName("4 - slide backward（向左滑动低栏）");
        btnHide.gameObject.SetActive(false);
        sidebar.GetComponent<RectTransform>().DOAnchorPosX(1600, 0.5f).OnComplete(() =>
        {
            btnShow.gameObject.SetActive(true);
        });
    }
    public void OnClickStore()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");
        // When the store closes, its callback updates the locks, the more-games widget and the
        // store button.
        Subscription.OpenUI("subapp_shop", () =>
        {
            RefreshStore();
        }, false, PlayerPrefs.GetString("sub_app_id", ""));
    }
    /// <summary>
    /// Only plays a sound and logs analytics. Nothing in the room changes.
    /// </summary>
    public void OnClickComplete()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");
        var name = "button_click";
        var dict = new Dictionary<string, string>();
        dict.Add("from", "subapp");
        dict.Add("button", "face");
        AnalyticsManager.SendEvent(name, dict);
    }
   
    public void OnScrollChange()
    {
        // Saves the canvas x position. LoadData restores it on the next visit.
        DataManager.SaveContentPosition(content.localPosition.x);
    }
    public void RefreshStore()
    {
        RefreshIconLock();
        ShowMoregame(true);
        btnStore.gameObject.SetActive(!MainAppUtil.Instance.isSubscription);
    }
    /// <summary>
    /// Every texture comes from one bundle, under a fixed prefix. If the bundle returns null, the
    /// callback is never called. If the sprite is missing, the callback receives null, and every
    /// caller checks for that.
    /// </summary>
    void LoadSprite(string pathName, Action<Sprite> callback)
    {
        string bundleName = "decorate/dec_pic_texture.unity3d";
        pathName = "Assets/ElsaDex/Decorate/Texture/pic/" + pathName;
        Debug.Log("LoadSprite:" + pathName);
        AssetBundleManager.Instance.LoadAsset(bundleName, (obj) =>
        {
            if (obj != null)
            {
                Sprite sprite = ((AssetBundle)obj).LoadAsset<Sprite>(pathName);
                if (sprite != null)
                {
                    Debug.Log("LoadSprite Success:" + pathName);
                }
                callback.Invoke(sprite);
            }
        }, null);
    }
    /// <summary>
    /// The item must have blink/open and blink/close children. Type 3 uses the figure eyes. Type 14
    /// picks the eyes by GetPetType. Any other type hides the blink node.
    /// </summary>
    void LoadEyes(Transform item, int type, int index)
    {
        if (type == 3)
        {
            item.Find("blink/open").GetComponent<Image>().sprite = eyeOpen;
            item.Find("blink/open").GetComponent<Image>().SetNativeSize();
            item.Find("blink/close").GetComponent<Image>().sprite = eyeClose;
            item.Find("blink/close").GetComponent<Image>().SetNativeSize();
            item.Find("blink").gameObject.SetActive(true);
        }
        else if (type == 14)
        {
            int petType = GetPetType(index);
            if (petType == 1)
            {
                item.Find("blink/open").GetComponent<Image>().sprite = birdEyeOpen;
                item.Find("blink/open").GetComponent<Image>().SetNativeSize();
                item.Find("blink/close").GetComponent<Image>().sprite = birdEyeClose;
                item.Find("blink/close").GetComponent<Image>().SetNativeSize();
                item.Find("blink").gameObject.SetActive(true);
            }
            else if (petType == 2)
            {
                item.Find("blink/open").GetComponent<Image>().sprite = puppyEyeOpen;
                item.Find("blink/open").GetComponent<Image>().SetNativeSize();
                item.Find("blink/close").GetComponent<Image>().sprite = puppyEyeClose;
                item.Find("blink/close").GetComponent<Image>().SetNativeSize();
                item.Find("blink").gameObject.SetActive(true);
            }
            else if (petType == 3)
            {
                item.Find("blink/open").GetComponent<Image>().sprite = dogEyeOpen;
                item.Find("blink/open").GetComponent<Image>().SetNativeSize();
                item.Find("blink/close").GetComponent<Image>().sprite = dogEyeClose;
                item.Find("blink/close").GetComponent<Image>().SetNativeSize();
                item.Find("blink").gameObject.SetActive(true);
            }
            else
            {
                item.Find("blink").gameObject.SetActive(false);
            }
        }
        else
        {
            item.Find("blink").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Returns 0 for every index, so the type-14 branch in LoadEyes reaches its final else and
    /// hides the eyes.
    /// </summary>
    int GetPetType(int index)
    {
        return 0;
    }
    /// <summary>
    /// Restores the canvas scroll, the floor and wall textures, and every saved item. Save slots
    /// run from 1 to lastIndex, and empty slots are skipped.
    /// </summary>
    void LoadData()
    {
        content.Set_LocalPosX(DataManager.LoadContentPosition());

        {
            int floor = DataManager.LoadFloor();
            if (floor > 0)
            {
                LoadSprite("floor/" + floor + ".png", (sprite) =>
                {
                    if (sprite != null)
                    {
                        this.floor.sprite = sprite;
                        floorFill.sprite = sprite;
                    }
                });
            }
        }
        {
            int wall = DataManager.LoadWall();
            if (wall > 0)
            {
                LoadSprite("wall/" + wall + ".png", (sprite) =>
                {
                    if (sprite != null)
                    {
                        this.wall.sprite = sprite;
                        wallFill.sprite = sprite;
                    }
                });
            }
        }

        // Clones take the first list template, including the drag flags Init set on it.
        Transform itemS = content4.GetChild(0);
        int lastIndex = DataManager.GetLastIndex();
        if (lastIndex > 0)
        {
            for (int i = 1; i <= lastIndex; i++)
            {
                if (DataManager.IsItemExist(i))
                {
                    string parentName = DataManager.LoadParentName(i);
                    int type = DataManager.LoadType(i);
                    int index = DataManager.LoadIndex(i);
                    // The clone is parented right away and named after its save slot. Only its art
                    // arrives asynchronously.
                    Transform clone = Transform.Instantiate(itemS);
                    clone.SetParent(content.Find(parentName));
                    clone.name = i.ToString();
                    // Centered anchors replace the template's, so positions are measured from the
                    // center of the layer.
                    clone.GetComponent<RectTransform>().anchorMin = Vector2.one * 0.5f;
                    clone.GetComponent<RectTransform>().anchorMax = Vector2.one * 0.5f;
                    clone.localEulerAngles = Vector3.zero;
                    clone.GetComponent<UGUIDrag>().enabled = true;
                    clone.GetComponent<UGUIDrag>().dragOnPointerDown = true;
                    clone.GetComponent<UGUIDrag>().releaseAutoBack = false;
                    clone.GetComponent<UGUIDrag>().dragingParentNode = content;
                    clone.GetComponent<UGUIDrag>().isDragOriginPoint = false;
                    clone.GetComponent<Image>().raycastTarget = true;
                    clone.GetComponent<Image>().maskable = false;
                    clone.GetComponent<DragItem>().type = type;
                    clone.GetComponent<DragItem>().index = index;
                    clone.GetComponent<DragItem>().isMenuItem = false;
                    // Kept hidden until its sprite, its saved transform and its menu are ready, so
                    // the template art never flashes.
                    clone.GetComponent<Image>().enabled = false;
                    LoadSprite(MainAppUtil.Instance.detailConfig.decorateDetail[type - 1].name + "/" + index + ".png", (sprite) =>
                    {
                        if (sprite != null)
                        {
                            clone.GetComponent<Image>().sprite = sprite;
                            clone.GetComponent<Image>().SetNativeSize();
                            DataManager.LoadItem(clone);
                            // LoadItem can restore a negative x scale for a mirrored item. The
                            // mirror is removed while the menu is built and put back in the
                            // callback.
                            bool isFlip = clone.localScale.x < 0;
                            if (isFlip)
                            {
                                clone.localScale = new Vector3(-clone.localScale.x, clone.localScale.y, clone.localScale.z);
                            }
                            ItemMenu.CreateMenu(clone, () =>
                            {
                                LoadEyes(clone, type, index);
                                clone.GetComponent<Image>().enabled = true;
                                clone.Find("ItemMenu").GetComponent<ItemMenu>().UpdateBtn();
                                if (isFlip)
                                {
                                    clone.localScale = new Vector3(-clone.localScale.x, clone.localScale.y, clone.localScale.z);
                                }
                                // When the item is mirrored, the menu's x scale is negated, which
                                // cancels the parent's mirror so the menu is not flipped.
                                clone.Find("ItemMenu").localScale = new Vector3(clone.Find("ItemMenu").localScale.x * (clone.localScale.x >= 0 ? 1 : -1), clone.Find("ItemMenu").localScale.y, 0);
                            });
                        }
                    });
                }
            }
            // Runs as soon as the loop has issued its requests. The clones are already parented,
            // though their sprites may still be loading.
            DataManager.LoadSibling(content.Find("window"));
            DataManager.LoadSibling(content.Find("carpet"));
            DataManager.LoadSibling(content.Find("walldecoration"));
            DataManager.LoadSibling(content.Find("common"));
        }
    }
    void OnDestroy()
    {
        // Multi-touch is enabled in Start for this scene only, and switched back off when the
        // controller goes away.
        Input.multiTouchEnabled = false;
    }
}
