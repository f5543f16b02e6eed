/*
 * Runs a character-creation screen with three models and a two-level picker. Start fits the
 * background and layout to the screen's aspect ratio and loads the three model prefabs from an
 * asset bundle. Init runs only once all three exist; it wires the buttons and calls SetType. A
 * first-sidebar click (OnClickFirstSideButton) animates the nested category widths, then
 * ShowThirdSide picks a grid and a path name and fills it with icons or live previews. A grid
 * click (OnClickThirdSideButton) checks locks, then applies the choice to the visible model or
 * opens the colour slider; OnClickReturn saves and closes, and the static Show creates the screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;

public class CreatePerson : MonoBehaviour
{
    /// <summary>
    /// Background scaled in Start so that it covers the whole canvas; the three models are parented
    /// under it.
    /// </summary>
    public Transform bg;
    public Transform panel;
    public Transform btnReturn;
    public Transform btnComplete;
    public Transform btnReset;
    public Transform firstSidebar;
    /// <summary>
    /// Particle effect enabled on a successful save; its scale is set to 200 divided by the
    /// background's cover factor.
    /// </summary>
    public Transform particle;
    /// <summary>
    /// Enabled as the first step of OnClickReturn and left active until the screen is destroyed.
    /// </summary>
    public Transform block;
    /// <summary>
    /// Extra button whose visibility ShowMoregame controls; it is hidden whenever a subscription is
    /// active.
    /// </summary>
    public Transform moregame;

    /// <summary>
    /// Colour slider whose value picks a horizontal position on the ribbon texture in
    /// OnColorChange.
    /// </summary>
    public Slider slide;
    /// <summary>
    /// Holds the skin or hair colour strip that OnColorChange samples along its middle row.
    /// </summary>
    public Image ribbon;

    /// <summary>
    /// Scroll view whose content is swapped to the current grid in ShowThirdSide.
    /// </summary>
    public ScrollRect secondScroll;
    public RectTransform firstContent;
    /// <summary>
    /// Four grids: index 0 for the type cells, 1 for general items, 2 for skin colours and 3 for
    /// hair colours. Their cells are wired by child position in Init.
    /// </summary>
    public RectTransform[] content;

    /// <summary>
    /// Invoked once, on a successful save in OnClickReturn, before the other screens are refreshed.
    /// </summary>
    public System.Action closeCallback = null;

    /// <summary>
    /// Set by Show right after instantiation. Saved data lives under the key prefix "create_model_"
    /// plus this number, so the default of -1 gives the prefix "create_model_-1".
    /// </summary>
    [HideInInspector]
    public int restoreIndex = -1;

    /// <summary>
    /// The grid currently shown. It stays null until ShowThirdSide first runs, and
    /// OnClickThirdSideButton and OnClickReset both dereference it.
    /// </summary>
    private RectTransform secondContent;

    /// <summary>
    /// One-based model type (1 to 3), matching typeName and modelList at position type - 1.
    /// </summary>
    private int type = 1;
    private string[] typeName = new string[]{"adult", "kid", "baby"};
    /// <summary>
    /// Filled asynchronously in Start; entries stay null until their asset loads.
    /// </summary>
    private Transform[] modelList = new Transform[3];

    /// <summary>
    /// Set while a sidebar width tween runs and cleared by that tween's OnComplete. Clicks arriving
    /// in between are ignored.
    /// </summary>
    private bool firstSidebarLock = false;
    /// <summary>
    /// Indexed by each sidebar button's numeric name, so those names must parse as integers below
    /// 40.
    /// </summary>
    private Button[] firstButtonList = new Button[40];
    /// <summary>
    /// Number of the sidebar button currently selected; ShowThirdSide maps it to a category.
    /// </summary>
    private int firstIndex = 0;
    private int secondIndex = 0;
    /// <summary>
    /// -1 unless a package category (sidebar 28 to 31) is open. It is then 0 to 3 and indexes
    /// ClothPackage.clothList and the IAP entry packageIndex + 54.
    /// </summary>
    private int packageIndex = -1;
    /// <summary>
    /// Category key for the open grid, such as "hair" or "skin". It is used to build asset paths
    /// and ad-lock keys, and is empty when no category matched.
    /// </summary>
    private string pathName = "";
    /// <summary>
    /// Index of the last glasses item applied; the previews enable slot group 2 when it is above
    /// zero.
    /// </summary>
    private int glassIndex = 0;

    /// <summary>
    /// Grid position of the chosen skin or hair colour, or -1 when none is chosen. ShowThirdSide
    /// uses it to re-highlight the chosen cell.
    /// </summary>
    private int skinColorIndex = -1;
    private int hairColorIndex = -1;
    /// <summary>
    /// Last slider values recorded by OnColorChange; OnClickReset sets them back to 0.5.
    /// </summary>
    private float skinColorValue = 0.5f;
    private float hairColorValue = 0.5f;

    private int operateCount = 0;
    /// <summary>
    /// Incremented by every applied grid choice; ChangeCount uses it to pace the model animations.
    /// </summary>
    private int changeCount = 0;

    /// <summary>
    /// Fixed width added to the sidebar's total width for the trailing "unlockmore" button.
    /// </summary>
    private float unlockmoreSize = 934;

    int eventIndex = 1;

    void Start()
    {
        // Cover scaling: when the canvas is relatively wider than the background, scale by the
        // width ratio, otherwise by the height ratio. Example: a 2000x1000 canvas (ratio 2) and a
        // 1500x1000 background (ratio 1.5) give 2000/1500 ≈ 1.333, so the background becomes
        // 2000x1333 and fills both axes.
        RectTransform rect = transform.GetComponent<RectTransform>();
        Vector2 s1 = rect.sizeDelta;

        Vector2 s2 = bg.GetComponent<RectTransform>().sizeDelta;
        float r1 = s1.x / s1.y;
        float r2 = s2.x / s2.y;
        float percent = 1.0f;
        if (r1 > r2)
        {
            percent = s1.x / s2.x;
        }
        else
        {
            percent = s1.y / s2.y;
        }

        bg.localScale = Vector3.one * percent;
        particle.localScale = Vector3.one * 200.0f / percent;

        // The shadow sibling is moved under the panel so that it follows the panel's rescale and
        // move. It is then moved back and inserted at the panel's sibling index, which pushes the
        // panel one step later so the shadow draws beneath it. The round trip happens even when
        // neither aspect branch changes the panel.
        panel.parent.Find("shadow").SetParent(panel);
        float offset = 0;
        float moregameOffset = 0;
        // Screen aspect bands. Above 2.0 the panel grows by 1.3 and moves, the sidebar moves 50
        // right, and the buttons and moregame get extra x offsets of 20 and 130. Between 1.44 and
        // 2.0 only the panel's scale and position change, and below that the prefab layout is
        // kept.
        float diveScale = (float)Screen.width / (float)Screen.height;
        if (diveScale > 2.0f)
        {
            offset = 20;
            moregameOffset = 130;
            panel.localScale = Vector3.one * 1.3f;
            panel.localPosition = new Vector3(564, 67, 0);
            firstSidebar.localPosition = firstSidebar.localPosition + new Vector3(50, 0, 0);
        }
        else if (diveScale > 1.44f)
        {
            panel.localScale = Vector3.one * 1.3f;
            panel.localPosition = new Vector3(469, 67, 0);
        }
        panel.Find("shadow").SetParent(panel.parent);
        panel.parent.Find("shadow").SetSiblingIndex(panel.GetSiblingIndex());

        // Buttons use a 2.22 factor: a base position of (50,-50) becomes (111,-111) plus the
        // offset, and the size becomes 72 × 2.22 ≈ 159.8 square.
        float btnScale = 2.22f;
        btnReturn.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, -50) * btnScale + new Vector2(offset, 0);
        btnReturn.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72.0f * btnScale;
        btnComplete.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, -133) * btnScale + new Vector2(offset, 0);
        btnComplete.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72.0f * btnScale;
        btnReset.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, 133) * btnScale + new Vector2(offset, 0);
        btnReset.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72.0f * btnScale;

        // Moregame scale is 0.7 × aspect, floored at 1, and multiplied by 1.3 below aspect 2.
        // Example: aspect 1.78 gives 1.246 × 1.3 ≈ 1.62 and an x position of about 194; aspect
        // 2.17 gives 1.519 and an x position of about 182 + 130.
        float scaleMoreGame = diveScale * 0.7f;
        if (scaleMoreGame < 1)
        {
            scaleMoreGame = 1;
        }
        if (diveScale < 2.0f)
        {
            scaleMoreGame *= 1.3f;
        }
        moregame.GetComponent<RectTransform>().anchoredPosition = new Vector2(120, 0) * scaleMoreGame + new Vector2(moregameOffset, 0);
        moregame.localScale = Vector3.one * scaleMoreGame;

        transform.GetComponent<Canvas>().worldCamera = Camera.main;
        // The load completes asynchronously. Init is called from inside the loop only when the
        // third model has been instantiated, so if any of the three assets fails to load, Init
        // never runs.
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_model.unity3d", (AssetBundle obj) => {
            if (obj != null)
            {
                int num = 0;
                for (int i = 0; i < typeName.Length; i ++)
                {
                    GameObject resObj = obj.LoadAsset<GameObject>(typeName[i]);
                    if (resObj != null)
                    {
                        modelList[i] = Instantiate(resObj).transform;
                        modelList[i].name = typeName[i];
                        modelList[i].SetParent(bg);
                        modelList[i].localPosition = new Vector3(-418, -341, 0);
                        modelList[i].localScale = Vector3.one;
                        modelList[i].localEulerAngles = Vector3.zero;
                        // When restoring, the saved "_age" string picks the type, and the matching
                        // model is pointed at the saved key before SetType restores it.
                        if (restoreIndex >= 0)
                        {
                            string key = "create_model_" + restoreIndex.ToString();
                            if (PlayerPrefs.GetString(key + "_age") == typeName[i])
                            {
                                type = i + 1;
                                modelList[i].GetComponent<ModelSpineManager>().modelName = key;
                            }
                        }
                        num++;
                        if (num == 3)
                        {
                            Init();
                        }
                    }
                }
            }
        });
        // Runs right away, without waiting for the asset load above.
        ShowMoregame(true);
        PlayerPrefsX.SetBool("map_create_enter_subapp", false);
    }

    void Init()
    {
        // Initial sidebar width is 120 per top-level child; OnClickFirstSideButton later tweens
        // this width.
        firstContent.sizeDelta = new Vector2(120 * firstContent.childCount, 120);
        // GetComponentsInChildren skips inactive objects by default, so only buttons active at
        // this moment are registered. Every name except "unlockmore" goes through int.Parse, which
        // throws on non-numeric names.
        Button[] childButtons = firstContent.GetComponentsInChildren<Button>();
        for (int i = 0; i < childButtons.Length; i++)
        {
            Button btn = childButtons[i];
            if (btn.name == "unlockmore")
            {
                btn.onClick.AddListener(()=>{
                    // After the subscription screen closes, the locks are recomputed, any open
                    // SelectPerson screen refreshes its subscription state, and the moregame
                    // visibility is re-evaluated.
                    Subscription.OpenUI("create_new_doll_get_more", ()=>{
                        RefreshIconLock();
                        if (GameObject.Find("SelectPerson(Clone)") && GameObject.Find("SelectPerson(Clone)").GetComponent<SelectPerson>() != null)
                        {
                            GameObject.Find("SelectPerson(Clone)").GetComponent<SelectPerson>().RefreshSubscription();
                        }
                        ShowMoregame(true);
                    });
                });
            }
            else
            {
                int index = int.Parse(btn.name);
                firstButtonList[index] = btn;
                // btn is declared inside the loop body, so each listener captures its own button.
                btn.onClick.AddListener(()=>{
                    OnClickFirstSideButton(btn);
                });
            }
        }

        // Each cell reports its child position, and the same position numbers are used in all four
        // grids. OnClickThirdSideButton resolves the position against whichever grid is current.
        for (int s = 0; s < content.Length; s ++)
        {
            for (int i = 0; i < content[s].childCount; i ++)
            {
                // Copying i gives each closure its own value; capturing the loop variable directly
                // would give every listener the final count.
                int index = i;
                content[s].GetChild(i).GetComponent<Button>().onClick.AddListener(()=>{
                    OnClickThirdSideButton(index);
                });
            }
        }

        // Highlights the type cell for the current type; cell position + 1 equals type.
        for (int i = 0; i < content[0].childCount; i ++)
        {
            if (i + 1 == type)
            {
                content[0].GetChild(i).Find("select").gameObject.SetActive(true);
            }
            else
            {
                content[0].GetChild(i).Find("select").gameObject.SetActive(false);
            }
        }
        SetType(type);
        AddIconLock();
    }

    private void AddIconLock()
    {
        // Locks are chosen from the cell's numeric name, and cell 0 is skipped. Names with
        // remainder 2 modulo 3 get an ads lock, keyed by child position; names divisible by 3 get
        // a subscription lock. Every non-zero cell then gets one more lock, whose callback renames
        // the first "ItemSubscripLock" found to "ItemIapLock". Example: "5" gets ads plus IAP, "6"
        // gets subscription plus IAP, and "4" gets IAP only.
        for (int i = 0; i < content[1].childCount; i ++)
        {
            Transform btn = content[1].GetChild(i);
            int index = int.Parse(btn.name);
            if (index != 0)
            {
                if (index % 3 == 2)
                {
                    MainAppUtil.Instance.AddAdsLock(btn, "adslock_temp" + i.ToString(), ()=>{
                        Transform lockImage = btn.Find("ItemAdsLock");
                        if (lockImage)
                        {
                            lockImage.localScale = Vector3.one * 0.8f;
                            lockImage.localPosition = new Vector3(59, -76, 0);
                        }
                    });
                }
                else if (index % 3 == 0)
                {
                    MainAppUtil.Instance.AddSubscripLock(btn, ()=>{
                        Transform lockImage = btn.Find("ItemSubscripLock");
                        if (lockImage)
                        {
                            lockImage.localScale = Vector3.one * 0.8f;
                            lockImage.localPosition = new Vector3(70, -61, 0);
                        }
                    });
                }
                MainAppUtil.Instance.AddSubscripLock(btn, ()=>{
                    Transform lockImage = btn.Find("ItemSubscripLock");
                    if (lockImage)
                    {
                        lockImage.name = "ItemIapLock";
                        lockImage.localScale = Vector3.one * 0.8f;
                        lockImage.localPosition = new Vector3(70, -61, 0);
                    }
                    // For names divisible by 3, a second lock child still named "ItemSubscripLock"
                    // after the rename receives the same placement.
                    if (index % 3 == 0)
                    {
                        Transform subscripLock = btn.Find("ItemSubscripLock");
                        if (subscripLock)
                        {
                            subscripLock.localScale = Vector3.one * 0.8f;
                            subscripLock.localPosition = new Vector3(70, -61, 0);
                        }
                    }
                });
            }
        }
    }

    private void RefreshIconLock()
    {
        // Only active cells other than cell "0" are updated, and the ads-lock key uses the cell's
        // name as its index.
        for (int i = 0; i < content[1].childCount; i ++)
        {
            Transform btn = content[1].GetChild(i);
            int index = int.Parse(btn.name);
            if (index != 0 && btn.gameObject.activeSelf)
            {
                // Outside packages, the subscription lock shows unless subscribed, and the ads
                // lock shows only if not subscribed and "pinch_<pathName>_<index>" is still
                // locked. The IAP lock is always hidden here.
                if (packageIndex < 0)
                {
                    if (btn.Find("ItemSubscripLock"))
                    {
                        btn.Find("ItemSubscripLock").gameObject.SetActive(!MainAppUtil.Instance.isSubscription);
                    }
                    if (btn.Find("ItemAdsLock"))
                    {
                        btn.Find("ItemAdsLock").gameObject.SetActive(!MainAppUtil.Instance.isSubscription && MainAppUtil.Instance.IsLock("pinch_" + pathName + "_" + index.ToString()));
                    }
                    if (btn.Find("ItemIapLock"))
                    {
                        btn.Find("ItemIapLock").gameObject.SetActive(false);
                    }
                }
                else
                {
                    // Inside a package, only the IAP lock can show, and only when neither a
                    // subscription is active nor iaps[packageIndex + 54] is purchased. Packages 0
                    // to 3 map to entries 54 to 57.
                    if (btn.Find("ItemSubscripLock"))
                    {
                        btn.Find("ItemSubscripLock").gameObject.SetActive(false);
                    }
                    if (btn.Find("ItemAdsLock"))
                    {
                        btn.Find("ItemAdsLock").gameObject.SetActive(false);
                    }
                    if (btn.Find("ItemIapLock"))
                    {
                        btn.Find("ItemIapLock").gameObject.SetActive(!MainAppUtil.Instance.isSubscription && !MainAppUtil.Instance.iaps[packageIndex + 54].isIaped);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The chosen model is shown at scale 1 and the others at scale zero. The hidden models stay
    /// active, so OnColorChange and OnClickReset still reach them. The chosen model is then
    /// restored from "create_model_&lt;restoreIndex&gt;".
    /// </summary>
    public void SetType(int index)
    {
        type = index;
        for (int i = 0; i < modelList.Length; i ++)
        {
            if (index == i + 1)
            {
                modelList[i].localScale = Vector3.one;
                modelList[i].GetComponent<ModelSpineManager>().modelName = "create_model_" + restoreIndex.ToString();
                modelList[i].GetComponent<ModelSpineManager>().Restore();
            }
            else
            {
                modelList[i].localScale = Vector3.zero;
            }
        }

        // Type 3 hides top group "0", several emotion and accessory entries, and shows entries 25
        // to 27. Other types reverse this, and entry "3/bg/1/bg/18" is shown only for type 1.
        if (type == 3)
        {
            firstContent.Find("0").gameObject.SetActive(false);
            firstContent.Find("2/bg/1/bg/2").gameObject.SetActive(false);
            firstContent.Find("2/bg/2").gameObject.SetActive(false);
            firstContent.Find("2/bg/3").gameObject.SetActive(false);
            firstContent.Find("2/bg/4").gameObject.SetActive(false);
            firstContent.Find("3/bg/1").gameObject.SetActive(false);
            firstContent.Find("3/bg/2").gameObject.SetActive(false);
            firstContent.Find("3/bg/3").gameObject.SetActive(false);
            firstContent.Find("3/bg/25").gameObject.SetActive(true);
            firstContent.Find("3/bg/26").gameObject.SetActive(true);
            firstContent.Find("3/bg/27").gameObject.SetActive(true);
        }
        else
        {
            firstContent.Find("0").gameObject.SetActive(true);
            firstContent.Find("2/bg/1/bg/2").gameObject.SetActive(true);
            firstContent.Find("2/bg/2").gameObject.SetActive(true);
            firstContent.Find("2/bg/3").gameObject.SetActive(true);
            firstContent.Find("2/bg/4").gameObject.SetActive(true);
            firstContent.Find("3/bg/1").gameObject.SetActive(true);
            firstContent.Find("3/bg/2").gameObject.SetActive(true);
            firstContent.Find("3/bg/3").gameObject.SetActive(true);
            firstContent.Find("3/bg/25").gameObject.SetActive(false);
            firstContent.Find("3/bg/26").gameObject.SetActive(false);
            firstContent.Find("3/bg/27").gameObject.SetActive(false);
            firstContent.Find("3/bg/1/bg/18").gameObject.SetActive(type == 1);
        }
        // Resets the sidebar to button 0 with a zero-length tween. If the sidebar lock is still
        // set from an earlier click, this call returns without doing anything.
        OnClickFirstSideButton(firstButtonList[0], 0);
    }

    private void OnClickFirstSideButton(Button btn, float time = 0.5f)
    {
        // Prevents overlapping width tweens; the lock is released only in the OnComplete of the
        // firstContent tween below.
        if (firstSidebarLock)
        {
            return;
        }
        firstSidebarLock = true;
        Util.PlaySoundName("button_pop2", 1f, 0, null);

        // Sidebar hierarchy: four top groups, "0" to "3", each holding entries under "bg". Entry
        // "bg/1" of group "2" has its own nested "bg/1" and "bg/2".
        RectTransform face = firstContent.Find("0").GetComponent<RectTransform>();
        RectTransform hair = firstContent.Find("1").GetComponent<RectTransform>();
        RectTransform emotion = firstContent.Find("2").GetComponent<RectTransform>();
        RectTransform emotionSmile = emotion.Find("bg/1").GetComponent<RectTransform>();
        RectTransform eye = emotionSmile.Find("bg/1").GetComponent<RectTransform>();
        RectTransform mouth = emotionSmile.Find("bg/2").GetComponent<RectTransform>();
        RectTransform makeup = emotion.Find("bg/2").GetComponent<RectTransform>();
        RectTransform beard = emotion.Find("bg/3").GetComponent<RectTransform>();
        RectTransform scar = emotion.Find("bg/4").GetComponent<RectTransform>();
        RectTransform access = firstContent.Find("3").GetComponent<RectTransform>();
        RectTransform glasses = access.Find("bg/1").GetComponent<RectTransform>();
        RectTransform head = access.Find("bg/2").GetComponent<RectTransform>();
        RectTransform cloth = access.Find("bg/3").GetComponent<RectTransform>();
        // Slot width is 128. A collapsed group is (its active children) × 128 wide, and a
        // collapsed sub-entry is one slot.
        float space = 128;

        float faceWidth = GetActiveChildNum(face.Find("bg")) * space;
        float hairWidth = GetActiveChildNum(hair.Find("bg")) * space;
        float emotionWidth = GetActiveChildNum(emotion.Find("bg")) * space;
        float emotionSmileWidth = space;
        float eyeWidth = space;
        float mouthWidth = space;
        float makeupWidth = space;
        float beardWidth = space;
        float scarWidth = space;
        float accessWidth = GetActiveChildNum(access.Find("bg")) * space;
        float glassesWidth = space;
        float headWidth = space;
        float clothWidth = space;

        // Re-enables the previously selected button. Buttons 25 to 27 also return to the lighter
        // pink, because while selected they use the deeper colour set further below.
        if (firstButtonList[firstIndex])
        {
            firstButtonList[firstIndex].interactable = true;
            if (firstIndex >= 25 && firstIndex <= 27)
            {
                firstButtonList[firstIndex].transform.Find("bg").GetComponent<Image>().color = new Color(255.0f / 255.0f, 147.0f / 255.0f, 186.0f / 255.0f);
            }
        }
        firstIndex = int.Parse(btn.name);
        firstButtonList[firstIndex].interactable = false;

        // The selected number's range widens its ancestors. Example: button 2 on type 1, with four
        // active emotion entries, gives face 128, hair 128, emotion 512 + 256 = 768, the smile
        // entry 384 and the eye entry 256. Buttons 25 to 27 change no widths, only their own
        // colour.
        if (firstIndex >= 0 && firstIndex <= 1)
        {
            faceWidth = space * 1;
            hairWidth = space * 2;
        }
        else if (firstIndex >= 2 && firstIndex <= 3)
        {
            faceWidth = space * 1;
            hairWidth = space * 1;
            if (type == 3)
            {
                emotionWidth += space * 1;
                emotionSmileWidth = space * 2;
            }
            else
            {
                emotionWidth += space * 2;
                emotionSmileWidth = space * 3;
            }
            eyeWidth = space * 2;
        }
        else if (firstIndex >= 4 && firstIndex <= 5)
        {
            faceWidth = space * 1;
            hairWidth = space * 1;
            emotionWidth += space * 2;
            emotionSmileWidth = space * 3;
            mouthWidth = space * 2;
        }
        else if (firstIndex >= 6 && firstIndex <= 8)
        {
            faceWidth = space * 1;
            hairWidth = space * 1;
            emotionWidth += space * 2;
            makeupWidth = space * 3;
        }
        else if (firstIndex >= 9 && firstIndex <= 12)
        {
            faceWidth = space * 1;
            hairWidth = space * 1;
            emotionWidth += space * 3;
            beardWidth = space * 4;
        }
        else if (firstIndex >= 13 && firstIndex <= 14)
        {
            faceWidth = space * 1;
            hairWidth = space * 1;
            emotionWidth += space * 1;
            scarWidth = space * 2;
        }
        else if (firstIndex >= 15 && firstIndex <= 18)
        {
            faceWidth = space * 1;
            hairWidth = space * 1;
            accessWidth += space * (type == 1 ? 3 : 2);
            glassesWidth = space * (type == 1 ? 4 : 3);
        }
        else if (firstIndex >= 19 && firstIndex <= 21)
        {
            faceWidth = space * 1;
            hairWidth = space * 1;
            accessWidth += space * 2;
            headWidth = space * 3;
        }
        else if (firstIndex >= 22 && firstIndex <= 24)
        {
            faceWidth = space * 1;
            hairWidth = space * 1;
            accessWidth += space * 2;
            clothWidth = space * 3;
        }
        else if (firstIndex >= 25 && firstIndex <= 27)
        {
            btn.transform.Find("bg").GetComponent<Image>().color = new Color(250.0f / 255.0f, 90.0f / 255.0f, 144.0f / 255.0f);
        }
        else if (firstIndex >= 28 && firstIndex <= 31)
        {
            faceWidth = space * 4;
            hairWidth = space * 1;
        }

        // Type 3 hides group "0" in SetType, so its width is forced to zero.
        if (type == 3)
        {
            faceWidth = 0;
        }

        // Total width = all group widths + 934 + 80, with height 135. Only this tween's completion
        // releases the sidebar lock.
        firstContent.DOSizeDelta(new Vector2(faceWidth + hairWidth + emotionWidth + accessWidth + unlockmoreSize + 80, 135), time).SetEase(Ease.OutExpo).OnComplete(delegate() {
            firstSidebarLock = false;
        });
        face.DOSizeDelta(new Vector2(faceWidth, space), time).SetEase(Ease.OutExpo);
        hair.DOSizeDelta(new Vector2(hairWidth, space), time).SetEase(Ease.OutExpo);
        emotion.DOSizeDelta(new Vector2(emotionWidth, space), time).SetEase(Ease.OutExpo);
        access.DOSizeDelta(new Vector2(accessWidth, space), time).SetEase(Ease.OutExpo);

        // Only widths that cross 150 are animated; see ShowOrHideIcon.
        ShowOrHideIcon(emotionSmile, emotionSmileWidth, time);
        ShowOrHideIcon(eye, eyeWidth, time);
        ShowOrHideIcon(mouth, mouthWidth, time);
        ShowOrHideIcon(makeup, makeupWidth, time);
        ShowOrHideIcon(beard, beardWidth, time);
        ShowOrHideIcon(scar, scarWidth, time);
        ShowOrHideIcon(glasses, glassesWidth, time);
        ShowOrHideIcon(head, headWidth, time);
        ShowOrHideIcon(cloth, clothWidth, time);
        // Runs immediately rather than after the tweens, so the grid switches while the sidebar is
        // still animating.
        ShowThirdSide();
    }

    /// <summary>
    /// Counts activeSelf, so a child that is enabled under an inactive parent still counts.
    /// </summary>
    private int GetActiveChildNum(Transform node)
    {
        int num = 0;
        for (int i = 0; i < node.childCount; i ++)
        {
            if (node.GetChild(i).gameObject.activeSelf)
            {
                num ++;
            }
        }
        return num;
    }

    /// <summary>
    /// A width of 150 separates one slot (128) from an expanded entry (256 or more). Expanding
    /// enables "outline" and "bound" before the tween; collapsing disables them after it. A change
    /// that stays on one side of 150, such as 384 to 256, is not animated and the old width
    /// remains.
    /// </summary>
    private void ShowOrHideIcon(RectTransform node, float toWidth, float time = 0.5f)
    {
        if (toWidth > 150 && node.sizeDelta.x < 150)
        {
            if (node.Find("outline") != null)
            {
                node.Find("outline").gameObject.SetActive(true);
            }
            if (node.Find("bound") != null)
            {
                node.Find("bound").gameObject.SetActive(true);
            }
            node.DOSizeDelta(new Vector2(toWidth, 128), time).SetEase(Ease.OutExpo);
        }
        else if (toWidth < 150 && node.sizeDelta.x > 150)
        {
            node.DOSizeDelta(new Vector2(toWidth, 128), time).SetEase(Ease.OutExpo).OnComplete(delegate() {
                if (node.Find("outline") != null)
                {
                    node.Find("outline").gameObject.SetActive(false);
                }
                if (node.Find("bound") != null)
                {
                    node.Find("bound").gameObject.SetActive(false);
                }
            });
        }
    }

    public void OnClickThirdSideButton(int index)
    {
        // Locks are checked in the order subscription, ads, IAP. The first visible lock handles
        // the click and returns, so the item is not applied.
        if (secondContent.GetChild(index).Find("ItemSubscripLock") && secondContent.GetChild(index).Find("ItemSubscripLock").gameObject.activeSelf)
        {
            Subscription.OpenUI("unlock_item", ()=>{
                RefreshIconLock();
                if (GameObject.Find("SelectPerson(Clone)") && GameObject.Find("SelectPerson(Clone)").GetComponent<SelectPerson>() != null)
                {
                    GameObject.Find("SelectPerson(Clone)").GetComponent<SelectPerson>().RefreshSubscription();
                }
                ShowMoregame(true);
            }, false, "create_new_doll");
            return;
        }
        if (secondContent.GetChild(index).Find("ItemAdsLock") && secondContent.GetChild(index).Find("ItemAdsLock").gameObject.activeSelf)
        {
            // The ads key uses the current pathName and the clicked child position. On success
            // only the lock is hidden, and the item needs another click to be applied.
            MainAppUtil.Instance.UnLockAds(secondContent.GetChild(index), "pinch_" + pathName + "_" + index.ToString(), (bool ret) => {
                if (ret)
                {
                    secondContent.GetChild(index).Find("ItemAdsLock").gameObject.SetActive(false);
                }
            });
            return;
        }
        if (secondContent.GetChild(index).Find("ItemIapLock") && secondContent.GetChild(index).Find("ItemIapLock").gameObject.activeSelf)
        {
            Subscription.OpenUI("unlock_item", ()=>{
                RefreshIconLock();
                if (GameObject.Find("SelectPerson(Clone)") && GameObject.Find("SelectPerson(Clone)").GetComponent<SelectPerson>() != null)
                {
                    GameObject.Find("SelectPerson(Clone)").GetComponent<SelectPerson>().RefreshSubscription();
                }
                ShowMoregame(true);
            }, false, "create_new_doll");
            return;
        }
        Util.PlaySoundName("button_pop2", 1f, 0, null);

        string path = pathName;
        int pathIndex = index;
        // In a package, cell i maps to clothList[packageIndex][i - 1]; ShowThirdSide hides cell 0
        // for packages because diveType is 0 there.
        if (packageIndex >= 0)
        {
            ClothPackage.ClothConfig config = ClothPackage.Instance.clothList[packageIndex][index - 1];
            path = config.path;
            pathIndex = config.index;
        }
        secondIndex = index;
        // Single selection: the clicked cell becomes non-interactable and highlighted, and all
        // others are reset.
        for (int i = 0; i < secondContent.childCount; i ++)
        {
            if (i == index)
            {
                secondContent.GetChild(i).GetComponent<Button>().interactable = false;
                secondContent.GetChild(i).Find("select").gameObject.SetActive(true);
            }
            else
            {
                secondContent.GetChild(i).GetComponent<Button>().interactable = true;
                secondContent.GetChild(i).Find("select").gameObject.SetActive(false);
            }
        }

        if (path == "glasses")
        {
            glassIndex = pathIndex;
        }

        // Type cells 0 to 2 give types 1 to 3. The two preference keys are written before SetType
        // runs Restore on the new model. SetType also resets the sidebar to button 0.
        if (path == "type")
        {
            type = pathIndex + 1;
            PlayerPrefs.SetString("create_model_" + restoreIndex.ToString() + "_" + 35, "casual-0-0");
            PlayerPrefs.SetString("create_model_" + restoreIndex.ToString() + "_" + 61, "hairfemale-1-0");
            SetType(type);
            modelList[type - 1].GetComponent<ModelSpineManager>().ChangeType(type);
        }
        else if (path == "eye" || path == "mouth" || path == "eyebrow")
        {
            modelList[type - 1].GetComponent<ModelSpineManager>().ChangeEmotion(path, pathIndex, false);
        }
        else if (path == "casual" || path == "office" || path == "royal")
        {
            Util.PlaySoundName("bling", 1, 0, null);
            modelList[type - 1].GetComponent<ModelSpineManager>().ChangeCloth(path, pathIndex, false);
        }
        else if (path == "hairfemale" || path == "hairmale")
        {
            Util.PlaySoundName("bling2", 1, 0, null);
            modelList[type - 1].GetComponent<ModelSpineManager>().ChangeHair(path, pathIndex, false);
        }
        else if (path == "skin" || path == "haircolor")
        {
            // Loads the colour strip "<assetPath><path>/<pathIndex + 1>.png". On arrival the
            // slider resets to 0.5 and OnColorChange applies the middle colour; secondIndex has
            // already been set by then, so the right cell is recorded.
            ModelSpineManager.LoadSprite(ModelSpineManager.assetPath + path + "/" + (pathIndex + 1).ToString() + ".png", (Sprite sprite) => {
                if (sprite != null)
                {
                    ribbon.sprite = sprite;
                    slide.gameObject.SetActive(true);
                    slide.value = 0.5f;
                    OnColorChange();
                }
            });
        }
        else
        {
            // Every other category, including package items resolved above, goes through
            // ChangeSlot.
            modelList[type - 1].GetComponent<ModelSpineManager>().ChangeSlot(path, pathIndex, false);
        }
        // Counts every applied click, including colour clicks whose strip is still loading.
        ChangeCount();
    }

    public void ShowThirdSide()
    {
        // Maps firstIndex to a path, a grid and an item count num. diveType 1 shows content[1]'s
        // leading "none" cell or adds one extra cell in the colour grids. glassType 0 uses static
        // icons, 1 uses live model previews, and 2 marks a package. Counts not set for a type stay
        // at 1, and unmatched indices leave pathName empty so nothing changes.
        pathName = "";
        int num = 1;
        int glassType = 1;
        int diveType = 1;
        packageIndex = -1;
        if (firstIndex == 0)
        {
            pathName = "type";
            secondContent = content[0];
        }
        else if (firstIndex == 1)
        {
            pathName = "skin";
            secondContent = content[2];
            num = 9;
            diveType = 0;
        }
        else if (firstIndex == 2)
        {
            pathName = "hairfemale";
            secondContent = content[1];
            diveType = 0;
            eventIndex = 3;

            if (type == 1)
            {
                num = 21;
            }
            else if (type == 2)
            {
                num = 3;
            }
            else if (type == 3)
            {
                num = 10;
            }
        }
        else if (firstIndex == 4)
        {
            pathName = "hairmale";
            secondContent = content[1];
            diveType = 0;
            eventIndex = 4;

            if (type == 1)
            {
                num = 15;
            }
            else if (type == 2)
            {
                num = 3;
            }
        }
        else if (firstIndex == 3 || firstIndex == 5)
        {
            pathName = "haircolor";
            secondContent = content[3];
            num = 20;
            diveType = 0;
        }
        else if (firstIndex == 6)
        {
            pathName = "eye";
            if (type == 1)
            {
                num = 11;
            }
            else if (type == 2)
            {
                num = 9;
            }
            else
            {
                num = 1;
            }
            secondContent = content[1];
            eventIndex = 6;
        }
        else if (firstIndex == 7)
        {
            pathName = "eyebrow";
            secondContent = content[1];
            diveType = 0;
            num = 8;
            eventIndex = 7;
        }
        else if (firstIndex == 8)
        {
            pathName = "mouth";
            secondContent = content[1];
            diveType = 0;
            num = 9;
            eventIndex = 7;
        }
        else if (firstIndex == 9)
        {
            pathName = "blush";
            secondContent = content[1];
            num = 6;
            eventIndex = 7;
        }
        else if (firstIndex == 10)
        {
            pathName = "stickers";
            secondContent = content[1];
            num = 6;
            eventIndex = 9;
        }
        else if (firstIndex == 11)
        {
            pathName = "beard";
            secondContent = content[1];
            num = 9;
            eventIndex = 8;
        }
        else if (firstIndex == 12)
        {
            pathName = "scar";
            secondContent = content[1];
            num = 6;
            eventIndex = 9;
        }
        else if (firstIndex == 13)
        {
            pathName = "glasses";
            secondContent = content[1];
            num = 9;
            eventIndex = 10;
            glassType = 0;
        }
        else if (firstIndex == 14)
        {
            pathName = "sunglasses";
            secondContent = content[1];
            num = 9;
            eventIndex = 10;
            glassType = 0;
        }
        else if (firstIndex == 15)
        {
            pathName = "crown";
            secondContent = content[1];
            num = 12;
            eventIndex = 11;
            glassType = 0;
        }
        else if (firstIndex == 16)
        {
            pathName = "hat";
            secondContent = content[1];
            num = 12;
            eventIndex = 12;
            glassType = 0;
        }
        else if (firstIndex == 17)
        {
            pathName = "hairpin";
            secondContent = content[1];
            num = 12;
            eventIndex = 13;
            glassType = 0;
        }
        else if (firstIndex == 18)
        {
            pathName = "veil";
            secondContent = content[1];
            num = 9;
            eventIndex = 13;
            glassType = 0;
        }
        else if (firstIndex == 19)
        {
            pathName = "necklace";
            secondContent = content[1];
            num = 9;
            eventIndex = 16;
            glassType = 0;
        }
        else if (firstIndex == 20)
        {
            secondContent = content[1];
            pathName = "earring";
            num = 12;
            eventIndex = 14;
            glassType = 0;
        }
        else if (firstIndex == 21)
        {
            pathName = "bracelets";
            secondContent = content[1];
            num = 2;
            eventIndex = 17;
        }
        else if (firstIndex == 22)
        {
            secondContent = content[1];
            pathName = "royal";
            eventIndex = 18;
            if (type == 1)
            {
                num = 20;
            }
            else if (type == 2)
            {
                num = 6;
            }
        }
        else if (firstIndex == 23)
        {
            secondContent = content[1];
            pathName = "office";
            eventIndex = 18;
            if (type == 1)
            {
                num = 20;
            }
            else if (type == 2)
            {
                num = 6;
            }
        }
        else if (firstIndex == 24)
        {
            secondContent = content[1];
            pathName = "casual";
            eventIndex = 18;
            if (type == 1)
            {
                num = 15;
            }
            else if (type == 2)
            {
                num = 8;
            }
        }
        else if (firstIndex == 25)
        {
            pathName = "diapers";
            secondContent = content[1];
            diveType = 0;
            num = 9;
            eventIndex = 13;
        }
        else if (firstIndex == 26)
        {
            pathName = "bibs";
            secondContent = content[1];
            num = 10;
            eventIndex = 13;
        }
        else if (firstIndex == 27)
        {
            pathName = "nipple";
            secondContent = content[1];
            num = 10;
            eventIndex = 13;
        }
        else if (firstIndex >= 28 && firstIndex <= 31)
        {
            pathName = "package";
            secondContent = content[1];
            packageIndex = firstIndex - 28;
            num = ClothPackage.Instance.clothList[packageIndex].Count;
            diveType = 0;
            glassType = 2;
        }
        // Swaps the scroll content: the previous grid is hidden and the new one is shown; the
        // colour slider is hidden until a colour cell is clicked.
        if (!string.IsNullOrEmpty(pathName))
        {
            secondScroll.content.gameObject.SetActive(false);
            secondScroll.content = secondContent;
            secondContent.gameObject.SetActive(true);
            slide.gameObject.SetActive(false);

            if (secondContent == content[1])
            {
                // Cell 0 is the leading "none" cell, visible only when diveType is 1.
                secondContent.GetChild(0).gameObject.SetActive(diveType > 0);
                secondContent.GetChild(0).GetComponent<Button>().interactable = true;
                for (int i = 1; i < secondContent.childCount; i ++)
                {
                    if (i < num + 1)
                    {
                        Transform icon = secondContent.GetChild(i).Find("mask/icon");

                        bool flag = (glassType == 0);
                        string childPath = pathName;
                        int childIndex = i;
                        // Package entries of type Cloth or Hair whose age differs from the current
                        // type are hidden and skipped. Other package entries always use a static
                        // icon.
                        if (glassType == 2)
                        {
                            ClothPackage.ClothConfig config = ClothPackage.Instance.clothList[packageIndex][i - 1];
                            if (config.clothType == ClothPackage.ClothType.Cloth ||
                                config.clothType == ClothPackage.ClothType.Hair)
                            {
                                if (typeName[type - 1] != config.age)
                                {
                                    secondContent.GetChild(i).gameObject.SetActive(false);
                                    continue;
                                }
                            }
                            else
                            {
                                flag = true;
                            }
                            childPath = config.path;
                            childIndex = config.index;
                        }
                        if (flag)
                        {
                            // Icon path is "<assetPath><childPath>/icon/<childIndex>.png"; icon is
                            // declared per iteration, so each callback updates its own cell. Any
                            // cached model previews in this cell are scaled to zero.
                            ModelSpineManager.LoadSprite(ModelSpineManager.assetPath + childPath + "/icon/" + (childIndex).ToString() + ".png", (Sprite sprite) => {
                                if (sprite != null)
                                {
                                    icon.GetComponent<Image>().sprite = sprite;
                                    icon.GetComponent<Image>().SetNativeSize();
                                    icon.localPosition = Vector3.zero;
                                    icon.localScale = Vector3.one;
                                    icon.gameObject.SetActive(true);
                                }
                            });
                            for (int j = 0; j < typeName.Length; j ++)
                            {
                                if (secondContent.GetChild(i).Find("mask/" + typeName[j]) != null)
                                {
                                    secondContent.GetChild(i).Find("mask/" + typeName[j]).localScale = Vector3.zero;
                                }
                            }
                        }
                        else
                        {
                            icon.gameObject.SetActive(false);
                            for (int j = 0; j < typeName.Length; j ++)
                            {
                                // Preview clones are cached per cell under "mask/<typeName>". The
                                // current type's clone is created once, gets fresh bones and is
                                // reconfigured through DelaySetAniIcon, while other types' clones
                                // are scaled to zero.
                                if (type == j + 1)
                                {
                                    Transform newSobj = secondContent.GetChild(i).Find("mask/" + typeName[j]);
                                    if (newSobj == null)
                                    {
                                        newSobj = ModelSpineManager.CloneModel(modelList[j].GetComponent<ModelSpineManager>()).transform;
                                        newSobj.SetParent(secondContent.GetChild(i).Find("mask"));
                                        newSobj.name = typeName[j];
                                        newSobj.localScale = Vector3.zero;
                                    }
                                    newSobj.gameObject.SetActive(true);
                                    
                                    newSobj.GetComponent<ModelSpineManager>().CopyBoneList(modelList[j].GetComponent<ModelSpineManager>().boneList);
                                    StartCoroutine(DelaySetAniIcon(newSobj.GetComponent<ModelSpineManager>(), modelList[j].GetComponent<ModelSpineManager>(), childPath, childIndex));
                                }
                                else if (secondContent.GetChild(i).Find("mask/" + typeName[j]) != null)
                                {
                                    secondContent.GetChild(i).Find("mask/" + typeName[j]).localScale = Vector3.zero;
                                }
                            }
                        }
                        secondContent.GetChild(i).gameObject.SetActive(true);
                        secondContent.GetChild(i).GetComponent<Button>().interactable = true;
                    }
                    else
                    {
                        secondContent.GetChild(i).gameObject.SetActive(false);
                    }
                    // Clears the highlight on every cell, visible or hidden, except package
                    // entries skipped above.
                    secondContent.GetChild(i).Find("select").gameObject.SetActive(false);
                }
                int num2 = 0;
                for (int i = 0; i < secondContent.childCount; i ++)
                {
                    if (secondContent.GetChild(i).gameObject.activeSelf)
                    {
                        num2 ++;
                    }
                }
                // Three cells per row, 253 px each, with (n + 2) / 3 as an integer ceiling.
                // Example: 10 visible cells give 4 rows = 1012 px.
                secondContent.sizeDelta = new Vector2(0, (num2 + 2) / 3 * 253);
                secondContent.anchoredPosition = Vector2.zero;

                // Runs after visibility is settled, because RefreshIconLock only touches active
                // cells.
                RefreshIconLock();
            }
            else if (secondContent == content[2] || secondContent == content[3])
            {
                for (int i = 0; i < secondContent.childCount; i ++)
                {
                    // Colour grids show the first num + diveType cells. Skin: 9 cells → (9+2)/3 =
                    // 3 rows × 261 + 60 = 843. Hair colour: 20 cells at five per row → (20+4)/5 =
                    // 4 × 167 + 80 = 748.
                    if (i < num + diveType)
                    {
                        secondContent.GetChild(i).gameObject.SetActive(true);
                    }
                    else
                    {
                        secondContent.GetChild(i).gameObject.SetActive(false);
                    }
                    secondContent.GetChild(i).Find("select").gameObject.SetActive(false);
                }
                if (secondContent == content[2])
                {
                    secondContent.sizeDelta = new Vector2(0, (num + diveType + 2) / 3 * 261 + 60);
                }
                else
                {
                    secondContent.sizeDelta = new Vector2(0, (num + diveType + 4) / 5 * 167 + 80);
                }
                secondContent.anchoredPosition = Vector2.zero;

                // Re-highlights the previously chosen colour cell, if any. The slider itself stays
                // hidden until a colour cell is clicked again.
                if (pathName == "skin")
                {
                    if (skinColorIndex < 0)
                    {
                        slide.gameObject.SetActive(false);
                    }
                    else
                    {
                        secondContent.GetChild(skinColorIndex).Find("select").gameObject.SetActive(true);
                    }
                }
                else if (pathName == "haircolor")
                {
                    if (hairColorIndex < 0)
                    {
                        slide.gameObject.SetActive(false);
                    }
                    else
                    {
                        secondContent.GetChild(hairColorIndex).Find("select").gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    IEnumerator DelaySetAniIcon(ModelSpineManager model, ModelSpineManager originalModel, string changeType, int i)
    {
        // CloneData runs one end-of-frame after the clone was created and its bones were copied.
        // The type field is read at that later moment, not when the coroutine started.
        yield return new WaitForEndOfFrame();
        model.CloneData(originalModel);

        Vector3 pos = Vector3.zero;
        float scale = 0;

        // Each branch applies one change to the clone, then chooses a framing offset and scale per
        // type. Slot group 2 is disabled for face-detail previews, follows glassIndex > 0 for
        // hair, clothes and most accessories, and is left as cloned for glasses and sunglasses.
        if (changeType == "eye" || changeType == "mouth" || changeType == "eyebrow")
        {
            model.ChangeEmotion(changeType, i, false);
            model.SetEnable(2, false);
            if (type == 1)
            {
                pos = new Vector3(0, -243, 0);
                scale = 0.5f;
            }
            else if (type == 2)
            {
                pos = new Vector3(0, -209, 0);
                scale = 0.8f;
            }
        }
        else if (changeType == "hairfemale" || changeType == "hairmale")
        {
            model.ChangeHair(changeType, i, false);
            model.SetEnable(2, glassIndex > 0);

            if (type == 1)
            {
                pos = new Vector3(0, -111, 0);
                scale = 0.3f;
            }
            else if (type == 2)
            {
                pos = new Vector3(0, -91, 0);
                scale = 0.47f;
            }
            else if (type == 3)
            {
                pos = new Vector3(0, -137, 0);
                scale = 0.6f;
            }
        }
        else if (changeType == "casual" || changeType == "office" || changeType == "royal")
        {
            model.ChangeCloth(changeType, i, false);
            model.SetEnable(2, glassIndex > 0);
            if (type == 1)
            {
                pos = new Vector3(0, -95, 0);
                scale = 0.3f;
            }
            else if (type == 2)
            {
                pos = new Vector3(0, -89, 0);
                scale = 0.52f;
            }
        }
        else if (changeType == "diapers" || changeType == "bibs" || changeType == "nipple")
        {
            model.ChangeSlot(changeType, i, false);
            pos = new Vector3(0, -91, 0);
            scale = 1f;
        }
        else
        {
            model.ChangeSlot(changeType, i, false);
            if (changeType == "beard" || changeType == "blush" || changeType == "stickers" || changeType == "scar")
            {
                model.SetEnable(2, false);
            }
            else if (changeType != "glasses" && changeType != "sunglasses")
            {
                model.SetEnable(2, glassIndex > 0);
            }

            if (changeType == "blush" || changeType == "stickers" || changeType == "scar" || changeType == "glasses" || changeType == "sunglasses")
            {
                if (type == 1)
                {
                    pos = new Vector3(0, -243, 0);
                    scale = 0.5f;
                }
                else if (type == 2)
                {
                    pos = new Vector3(0, -209, 0);
                    scale = 0.8f;
                }
            }
            else if (changeType == "beard")
            {
                if (type == 1)
                {
                    pos = new Vector3(0, -194, 0);
                    scale = 0.5f;
                }
                else if (type == 2)
                {
                    pos = new Vector3(0, -161, 0);
                    scale = 0.8f;
                }
            }
            else if (changeType == "crown" || changeType == "hat" || changeType == "hairpin" || changeType == "veil")
            {
                if (type == 1)
                {
                    pos = new Vector3(0, -182, 0);
                    scale = 0.33f;
                }
                else if (type == 2)
                {
                    pos = new Vector3(0, -130, 0);
                    scale = 0.45f;
                }
            }
            else if (changeType == "necklace")
            {
                if (type == 1)
                {
                    pos = new Vector3(0, -450, 0);
                    scale = 1.5f;
                }
                else if (type == 2)
                {
                    pos = new Vector3(0, -290, 0);
                    scale = 2f;
                }
            }
            else if (changeType == "earring")
            {
                if (type == 1)
                {
                    pos = new Vector3(0, -222, 0);
                    scale = 0.5f;
                }
                else if (type == 2)
                {
                    pos = new Vector3(0, -170, 0);
                    scale = 0.8f;
                }
            }
            else if (changeType == "bracelets")
            {
                if (type == 1)
                {
                    pos = new Vector3(185, -303, 0);
                    scale = 1.3f;
                }
                else if (type == 2)
                {
                    pos = new Vector3(106, -222, 0);
                    scale = 1.5f;
                }
            }
            else
            {
                if (type == 1)
                {
                    pos = new Vector3(0, -243, 0);
                    scale = 0.5f;
                }
                else if (type == 2)
                {
                    pos = new Vector3(0, -209, 0);
                    scale = 0.8f;
                }
            }
        }
        // Scale stays 0 for any type a branch does not list, for example type 3 with eye items, so
        // that preview stays invisible.
        model.transform.localScale = Vector3.one * scale;
        model.transform.localPosition = pos;
    }

    /// <summary>
    /// Resets all three models and clears the selection marks in the current grid and the colour
    /// state. It does not change type, glassIndex or the sidebar, and it needs secondContent to
    /// have been set.
    /// </summary>
    public void OnClickReset()
    {
        Util.PlaySoundName("button_pop2", 1f, 0, null);
        for (int i = 0; i < modelList.Length; i ++)
        {
            modelList[i].GetComponent<ModelSpineManager>().Reset();
        }

        for (int i = 0; i < secondContent.childCount; i ++)
        {
            secondContent.GetChild(i).GetComponent<Button>().interactable = true;
            secondContent.GetChild(i).Find("select").gameObject.SetActive(false);
        }
        slide.gameObject.SetActive(false);
        hairColorIndex = -1;
        skinColorIndex = -1;
        hairColorValue = 0.5f;
        skinColorValue = 0.5f;
    }

    public void OnClickReturn()
    {
        block.gameObject.SetActive(true);
        Util.PlaySoundName("button_pop2", 1f, 0, null);

        // The save runs only on the visible model, and a null entry (models not yet loaded) counts
        // as failure.
        bool ret = modelList[type - 1] != null && modelList[type - 1].GetComponent<ModelSpineManager>().Save();
        float delay = 0.0f;
        // On success the callback runs first. Then any open SelectPerson screen and the GameUI
        // controller are refreshed with the "create_model_current" preference (default 0).
        if (ret)
        {
            Util.PlaySoundName("Hi", 1, 0, null);
            Util.PlaySoundName("magic fairy dust4", 1, 0, null);
            particle.gameObject.SetActive(true);
            if (closeCallback != null)
            {
                closeCallback();
            }
            delay = 1.0f;

            GameObject selectPerson = GameObject.Find("SelectPerson(Clone)");
            if (selectPerson != null)
            {
                selectPerson.GetComponent<SelectPerson>().RefreshPerson(PlayerPrefs.GetInt("create_model_current", 0));
            }

            if (GameObject.Find("GameUI") && GameObject.Find("GameUI").GetComponent<UIController>() != null)
            {
                GameObject.Find("GameUI").GetComponent<UIController>().AddPeople(PlayerPrefs.GetInt("create_model_current", 0));
            }
        }
        // Destroys the screen after 1 second on success, so the particles can play, or with zero
        // delay on failure.
        MainAppUtil.Instance.DelayCallback(() => {
            Destroy(gameObject);
        }, delay);
    }
    
    public void OnColorChange()
    {
        // Samples the ribbon at x = value × width, clamped to width - 1, on the middle row.
        // Example: width 256 with value 1.0 gives 256, clamped to 255; value 0.5 gives 128.
        // GetPixel needs a CPU-readable texture.
        Texture2D texture = ribbon.sprite.texture;
        int x = (int)(slide.value * texture.width);
        if (x >= texture.width)
        {
            x = texture.width - 1;
        }
        Color color = texture.GetPixel(x, texture.height / 2);
        // Alpha is forced to 1, and the colour is applied to all three models so it survives a
        // type change.
        color.a = 1;
        if (pathName == "skin")
        {
            skinColorIndex = secondIndex;
            skinColorValue = slide.value;
            for (int i = 0; i < typeName.Length; i ++)
            {
                modelList[i].GetComponent<ModelSpineManager>().ChangeSkinColor(color, true);
            }
        }
        else if (pathName == "haircolor")
        {
            hairColorIndex = secondIndex;
            hairColorValue = slide.value;
            for (int i = 0; i < typeName.Length; i ++)
            {
                modelList[i].GetComponent<ModelSpineManager>().ChangeHairColor(color, true);
            }
        }
    }

    /// <summary>
    /// Every second change plays an animation: 20 when the count is a multiple of 4, otherwise 21.
    /// Counts 2, 4 and 6 give 21, 20 and 21. Type 3 never animates.
    /// </summary>
    private void ChangeCount()
    {
        changeCount ++;
        if (changeCount % 2 == 0 && type < 3)
        {
            modelList[type - 1].GetComponent<ModelSpineManager>().PlayAnim(changeCount % 4 == 0 ? 20 : 21);
        }
    }

    /// <summary>
    /// Hidden when a subscription is active or isShow is false; shown otherwise.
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

    void OnDisable()
    {
        // Releases assets left unreferenced once this screen is disabled or destroyed.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Entry point: loads the screen's bundle and instantiates its "CreatePerson" prefab.
    /// restoreIndex is assigned right after Instantiate, before Start runs on the next frame, so
    /// Start and SetType see it.
    /// </summary>
    public static void Show(int restore = -1)
    {
        string prefabPath = "mainapp/mainapp_create_person.unity3d";
        AssetBundleManager.Instance.LoadAsset(prefabPath, (AssetBundle obj) => {
            if (obj != null)
            {
                GameObject resObj = obj.LoadAsset<GameObject>("CreatePerson");
                if (resObj != null)
                {
                    Instantiate(resObj).GetComponent<CreatePerson>().restoreIndex = restore;
                }
            }
        });
    }
}
