/*
 * Provides the overlay menu attached as a child named ItemMenu to a placed item. Its buttons
 * delete, mirror or reorder the parent item and save the change through DataManager. While the
 * menu is active, a two-finger pinch rescales the parent and counter-scales the menu so the
 * buttons keep their size. UpdateBtn picks which copy of each button to show depending on how
 * close the menu is to the room's top or bottom bounds, and CreateMenu loads and attaches the menu
 * from an asset bundle.
 */
using UnityEngine;

public class ItemMenu : MonoBehaviour 
{
    public Transform deleteBtn1, deleteBtn2, flipBtn1, flipBtn2, topBtn1, topBtn2;

    /// <summary>
    /// initialScale 0 means no pinch is in progress; a positive value is the parent's scale when
    /// the pinch began.
    /// </summary>
    float initialDistance, initialScale;

    void Start()
    {
    }

    public void OnClickDelete()
    {
        Util.PlaySoundName("Delete Sound Effect", 1.0f, 0, null);
        
        DataManager.DeleteItem(transform.parent);
        
        string _event = "tool_menu";
        System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
        dict.Add("button", "delete");
        AnalyticsManager.SendEvent(_event, dict, false);
        
        // The item leaves its layer before that layer's order is saved, so the saved order no
        // longer includes it; Destroy only takes effect at the end of the frame.
        Transform parent = transform.parent.parent;
        transform.parent.SetParent(parent.parent);
        DataManager.SaveSibling(parent);

        Destroy(transform.parent.gameObject);
    }

    public void OnClickFlip()
    {
        Util.PlaySoundName("Click button", 1.0f, 0, null);

        // Mirroring both parent and menu cancels out on the menu, so the buttons are not shown
        // mirrored.
        transform.parent.localScale = new Vector3(transform.parent.localScale.x * -1, transform.parent.localScale.y, 0);
        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 0);

        DataManager.SaveItem(transform.parent);

        string _event = "tool_menu";
        System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
        dict.Add("button", "roll");
        AnalyticsManager.SendEvent(_event, dict, false);
    }

    public void OnClickTop()
    {
        Util.PlaySoundName("Click button", 1.0f, 0, null);

        // Toggles between front and back, e.g. with three items the last one (index 2) goes to
        // index 0, and any other goes to the end.
        if (transform.parent.GetSiblingIndex() == transform.parent.parent.childCount - 1)
        {
            transform.parent.SetAsFirstSibling();
        }
        else
        {
            transform.parent.SetAsLastSibling();
        }

        DataManager.SaveSibling(transform.parent.parent);

        string _event = "tool_menu";
        System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
        dict.Add("button", "floor");
        AnalyticsManager.SendEvent(_event, dict, false);
    }

    /// <summary>
    /// Near the top bound the alternate delete button is shown, and near the bottom bound the
    /// alternate flip and top buttons are shown.
    /// </summary>
    public void UpdateBtn()
    {
        Transform leftTop = GameObject.Find("Canvas").GetComponent<DecorateController>().leftTop;
        Transform rightBottom = GameObject.Find("Canvas").GetComponent<DecorateController>().rightBottom;
        if (deleteBtn1.position.y > leftTop.position.y)
        {
            deleteBtn1.gameObject.SetActive(false);
            deleteBtn2.gameObject.SetActive(true);
            flipBtn1.gameObject.SetActive(true);
            flipBtn2.gameObject.SetActive(false);
            topBtn1.gameObject.SetActive(true);
            topBtn2.gameObject.SetActive(false);
        }
        else if (flipBtn1.position.y < rightBottom.position.y)
        {
            deleteBtn1.gameObject.SetActive(true);
            deleteBtn2.gameObject.SetActive(false);
            flipBtn1.gameObject.SetActive(false);
            flipBtn2.gameObject.SetActive(true);
            topBtn1.gameObject.SetActive(false);
            topBtn2.gameObject.SetActive(true);
        }
        else
        {
            deleteBtn1.gameObject.SetActive(true);
            deleteBtn2.gameObject.SetActive(false);
            flipBtn1.gameObject.SetActive(true);
            flipBtn2.gameObject.SetActive(false);
            topBtn1.gameObject.SetActive(true);
            topBtn2.gameObject.SetActive(false);
        }
    }

	void Update () 
    {
        // Update only runs on the active menu, so only the selected item reacts to a pinch.
        if (Input.touchCount == 2)
        {
            Touch touch0 = Input.GetTouch(0);
            Touch touch1 = Input.GetTouch(1);

            // At the start of a pinch the distance and scale are recorded, and dragging is turned
            // off so the two fingers do not also move the item.
            if (initialScale == 0)
            {
                initialDistance = Vector2.Distance(touch0.position, touch1.position);
                initialScale = transform.parent.localScale.y;

                transform.parent.GetComponent<UGUIDrag>().enabled = false;
            }
            else if (initialScale > 0)
            {
                if (touch0.phase == TouchPhase.Moved || touch1.phase == TouchPhase.Moved)
                {
                    float currentDistance = Vector2.Distance(touch0.position, touch1.position);
                    float distanceRate = currentDistance / initialDistance;

                    // Items with a longest side under 500 may grow to 500, e.g. a side of 250
                    // allows scale up to 2, while larger items are capped at 1.
                    float maxScale = 1;
                    float lineSize = Mathf.Max(transform.parent.GetComponent<RectTransform>().sizeDelta.x, transform.parent.GetComponent<RectTransform>().sizeDelta.y);
                    if (lineSize < 500)
                    {
                        maxScale = 500 / lineSize;
                    }
                    // Scale follows the ratio of finger distances, e.g. starting at 0.8 and
                    // spreading from 200 to 300 pixels gives 1.2.
                    float scale = Mathf.Clamp(initialScale * distanceRate, 0.5f, maxScale);

                    // Mathf.Sign keeps a flipped item mirrored while it is resized.
                    transform.parent.localScale = new Vector3(Mathf.Sign(transform.parent.localScale.x) * scale, scale, scale);
                    // The inverse scale keeps the menu at screen size, and its rectangle is
                    // widened to at least 170 to match.
                    transform.localScale = new Vector3(Mathf.Sign(transform.parent.localScale.x) / scale, 1 / scale, 1 / scale);
                    GetComponent<RectTransform>().sizeDelta = transform.parent.GetComponent<RectTransform>().sizeDelta * scale;
                    if (GetComponent<RectTransform>().sizeDelta.x < 170)
                    {
                        GetComponent<RectTransform>().sizeDelta = new Vector2(170, GetComponent<RectTransform>().sizeDelta.y);
                    }
                    
                    DataManager.SaveItem(transform.parent);
                }
            }
        }
        else
        {
            // When the pinch ends, dragging is restored and the buttons are re-picked for the new
            // size.
            if (initialScale > 0)
            {
                initialScale = 0;
                transform.parent.GetComponent<UGUIDrag>().enabled = true;
                UpdateBtn();
            }
        }
    }

    /// <summary>
    /// Does nothing if the bundle or prefab fails to load, and calls callback only after the menu
    /// is attached.
    /// </summary>
    public static void CreateMenu(Transform parent, System.Action callback = null)
    {
        AssetBundleManager.Instance.LoadAsset("decorate/dec_itemmenu.unity3d", (obj) => {
            if (obj != null)
            {
                GameObject prefab = obj.LoadAsset<GameObject>("ItemMenu");
                if (prefab != null)
                {
                    Transform itemMenu = GameObject.Instantiate(prefab).transform;
                    // DragItem finds the menu by this exact name.
                    itemMenu.name = "ItemMenu";
                    itemMenu.SetParent(parent);
                    // Inverse parent scale plus a size matched to the scaled parent, e.g. a
                    // 300x200 parent at 0.5 gives menu scale 2 and size 150x100, widened to
                    // 170x100.
                    itemMenu.localScale = Vector3.one / parent.localScale.x;
                    itemMenu.localPosition = Vector3.zero;
                    itemMenu.GetComponent<RectTransform>().sizeDelta = parent.GetComponent<RectTransform>().sizeDelta * parent.localScale.x;
                    if (itemMenu.GetComponent<RectTransform>().sizeDelta.x < 170)
                    {
                        itemMenu.GetComponent<RectTransform>().sizeDelta = new Vector2(170, itemMenu.GetComponent<RectTransform>().sizeDelta.y);
                    }

                    if (callback != null)
                    {
                        callback();
                    }
                }
            }
        }, null);
    }
}
