/*
 * Handles a decoration item either in the store sidebar or already placed in the room, deciding
 * for each pointer gesture what should happen. On a sidebar item, a leftward swipe either opens an
 * unlock flow for a locked item or starts dragging it, and any other gesture is handed to the
 * sidebar ScrollRect, which Update keeps feeding until the mouse is released. When a sidebar item
 * is dropped outside the sidebar region, it is cloned into the matching room layer, given an
 * ItemMenu, clamped into bounds and saved, while the original snaps back. On a placed item, a tap
 * shows its menu and a drag moves it, then re-clamps and saves it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class DragItem : DragToolBase
{
    public string path = "";

    /// <summary>
    /// index is combined with the inherited type in IsWallDecoration to choose the room layer.
    /// </summary>
    public int flag, index;
    /// <summary>
    /// True while a sidebar gesture is being passed to the ScrollRect instead of dragging the item;
    /// Update forwards pointer movement while it is set.
    /// </summary>
    bool enableRect = false;
    PointerEventData m_eventData;
    ScrollRect scrollRect;

    /// <summary>
    /// Screen-pixel corners of the sidebar drop region, computed once in Init.
    /// </summary>
    Vector2 checkLD, checkRT;
    /// <summary>
    /// Sidebar position before the drag, restored in OnEndDragAction after the item was moved to
    /// the end.
    /// </summary>
    int sibling;

    Transform roomContent;

    DecorateController decorateControl;

    void Start()
    {
        Init();     
    }

    public override void Init()
    {
        base.Init();

        // Needs a GameObject named Canvas that carries a DecorateController, or the lookups below
        // fail.
        decorateControl = GameObject.Find("Canvas").GetComponent<DecorateController>();
        scrollRect = decorateControl.side3.GetComponent<ScrollRect>();

        roomContent = decorateControl.content;

        Vector2 size = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
        // Scales canvas units to screen pixels, e.g. a 1080x1920 canvas on a 1920-pixel-high
        // screen gives ratio 1, checkLD (510, 430) and checkRT (1080, 1410).
        float ratio = Screen.height / size.y;
        checkLD = new Vector2(size.x - 570, size.y / 2 - 530) * ratio;
        checkRT = new Vector2(size.x, size.y / 2 + 450) * ratio;
    }

    public override bool DragValidCheckEvent(PointerEventData eventData)
    {
        if (isMenuItem)
        {
            // A leftward move counts as an item drag when its horizontal size is over a third of
            // its vertical size, e.g. delta (-4, 10) gives 12 > 10 and drags.
            if (eventData.delta.x < 0 && Mathf.Abs(eventData.delta.x) * 3 > Mathf.Abs(eventData.delta.y))
            {
                enableRect = false;
                // A visible lock badge stops the drag and opens the subscription or ad unlock flow
                // instead.
                if (transform.Find("ItemSubscripLock") && transform.Find("ItemSubscripLock").gameObject.activeSelf)
                {
                    var self = this;
                    Subscription.OpenUI("unlock_item", () => {
                        self.decorateControl.RefreshStore();
                    }, false, PlayerPrefs.GetString("sub_app_id", ""), null);
                    return false;
                }
                else
                {
                    var self = this;
                    if (transform.Find("ItemAdsLock") && transform.Find("ItemAdsLock").gameObject.activeSelf)
                    {
                        // The ad unlock key is built from the current tool index (one-based) and
                        // the item's name.
                        MainAppUtil.Instance.UnLockAds(transform, "decorate_tool" + (decorateControl.firstIndex + 1).ToString() + "_item" + transform.name, (ret) =>
                        {
                            if (ret)
                            {
                                self.transform.Find("ItemAdsLock").gameObject.SetActive(false);
                            }
                        }, "");
                        return false;
                    }

                    return true;
                }
            }

            // Every other gesture on a sidebar item scrolls the list, so the drag itself is
            // refused.
            enableRect = true;
            
            m_eventData = eventData;

            scrollRect.OnBeginDrag(eventData);

            return false;
        }
        else
        {
            enableRect = false;
            // A move under one pixel on both axes is treated as a tap; only one item menu is kept
            // open at a time through decorateControl.itemMenu.
            if (Mathf.Abs(eventData.delta.x) < 1 && Mathf.Abs(eventData.delta.y) < 1)
            {
                if (decorateControl.itemMenu)
                {
                    decorateControl.itemMenu.gameObject.SetActive(false);
                }
                decorateControl.itemMenu = transform.Find("ItemMenu");
                decorateControl.itemMenu.gameObject.SetActive(true);
                decorateControl.itemMenu.GetComponent<ItemMenu>().UpdateBtn();

                return false;
            }
            else
            {
                // A real drag on a placed item hides its menu before it moves.
                transform.Find("ItemMenu").gameObject.SetActive(false);
                return true;
            }
        }
    }

    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        Util.PlaySoundName("Drag1", 1.0f, 0, null);

        if (isMenuItem)
        {
            // Unmasked and moved to the last sibling, the item draws above the sidebar and outside
            // its mask while dragged.
            transform.GetComponent<Image>().maskable = false;
            transform.Find("blink/open").GetComponent<Image>().maskable = false;
            transform.Find("blink/close").GetComponent<Image>().maskable = false;

            sibling = transform.GetSiblingIndex();
            transform.SetAsLastSibling();

            // dragCount counts sidebar drags in progress, so the sidebar mask hides only when the
            // last one ends.
            decorateControl.dragCount++;
            decorateControl.sidebarMask.gameObject.SetActive(true);
        }
    }

    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {        
        if (isMenuItem)
        {
            // The item is placed when released left of checkLD.x or above or below the region's
            // vertical span; with the numbers above, a release at (400, 800) places it, and one at
            // (700, 800) does not.
            if (eventData == null || eventData.position.x < checkLD.x || eventData.position.y < checkLD.y || eventData.position.y > checkRT.y)
            {
                // Cleared before Instantiate so the copy starts as a room item, then set back for
                // the original below.
                isMenuItem = false;

                int itemId = DataManager.AddNewIndex();
                GameObject itemGo = Instantiate(gameObject);
                Transform itemTs = itemGo.transform;
                itemTs.SetParent(transform.parent);
                itemTs.name = itemId.ToString();
                itemTs.localPosition = transform.localPosition;
                itemTs.localScale = transform.localScale;
                itemTs.localEulerAngles = transform.localEulerAngles;
                itemTs.GetComponent<UGUIDrag>().enabled = true;
                itemTs.GetComponent<UGUIDrag>().dragOnPointerDown = true;
                itemTs.GetComponent<UGUIDrag>().releaseAutoBack = false;
                itemTs.GetComponent<UGUIDrag>().dragingParentNode = roomContent;
                itemTs.GetComponent<Image>().raycastTarget = true;

                // The copy goes under the room layer named by GetParentName.
                itemTs.SetParent(roomContent.Find(GetParentName()));
                
                // The world position is stored before the anchors move to the centre and then put
                // back, so the item keeps its place on screen.
                Vector3 pos = itemTs.position;
                itemTs.GetComponent<RectTransform>().anchorMin = Vector2.one * 0.5f;
                itemTs.GetComponent<RectTransform>().anchorMax = Vector2.one * 0.5f;
                itemTs.position = pos;
                
                // Placed scale is kept between 0.5 and 1, e.g. a sidebar scale of 1.3 becomes 1.
                itemTs.localScale = Vector3.one * Mathf.Clamp(itemTs.localScale.x, 0.5f, 1f);

                itemTs.GetComponent<UGUIDrag>().isDragOriginPoint = false;

                // The menu is loaded asynchronously and attached later.
                ItemMenu.CreateMenu(itemTs);

                isMenuItem = true;
                
                Util.PlaySoundName("Drag2", 1.0f, 0, null);

                // CheckPosition reads the copy's decorateControl, which is only assigned once the
                // copy's Start runs Init, so clamping and saving are deferred.
                MainAppUtil.Instance.DelayCallback(()=> 
                {
                itemTs.GetComponent<DragItem>().CheckPosition();

                DataManager.SaveItem(itemTs);
                DataManager.SaveSibling(itemTs.parent);
            }, 0.01f);

                MainAppUtil.Instance.CheckRateUs();
            }

            // The sidebar original returns to its masked state and former list position.
            transform.GetComponent<Image>().maskable = true;
            transform.Find("blink/open").GetComponent<Image>().maskable = true;
            transform.Find("blink/close").GetComponent<Image>().maskable = true;
            transform.SetSiblingIndex(sibling);
            decorateControl.dragCount--;
            if (decorateControl.dragCount == 0)
            {
                decorateControl.sidebarMask.gameObject.SetActive(false);
            }
        }
        else
        {
            // A moved room item is clamped before its new position is saved.
            CheckPosition();
            
            Util.PlaySoundName("Drag2", 1.0f, 0, null);

            MainAppUtil.Instance.DelayCallback(()=> 
            {
                DataManager.SaveItem(transform);
            }, 0.01f);
        }
    }

    /// <summary>
    /// Keeps an item within its allowed height: window and wall items stay above a floor line and
    /// below leftTop, and every other item stays below local y -50 and above rightBottom.
    /// </summary>
    public void CheckPosition()
    {
        if (GetParentName() == "window" || GetParentName() == "walldecoration")
        {
            // Lower limit for wall items, e.g. height 200 at scale 1 gives 100 - 115 = -15, so an
            // item at local y -40 is raised to -15.
            float height = (transform.GetComponent<RectTransform>().sizeDelta.y / 2) * transform.localScale.y - 115;
            if (transform.localPosition.y < height)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, height);
            }

            if (transform.position.y > decorateControl.leftTop.position.y)
            {
                transform.position = new Vector3(transform.position.x, decorateControl.leftTop.position.y, transform.position.y);
            }
        }
        else
        {
            if (transform.localPosition.y > -50)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, -50);
            }

            if (transform.position.y < decorateControl.rightBottom.position.y)
            {
                transform.position = new Vector3(transform.position.x, decorateControl.rightBottom.position.y, transform.position.y);
            }
        }
    }

    /// <summary>
    /// Maps the item type to the name of the room-layer child it is parented to.
    /// </summary>
    string GetParentName()
    {
        if (type == 4)// window
        {
            return "window";
        }
        else if (type == 7)// carpet
        {
            return "carpet";
        }
        else if (IsWallDecoration())
        {
            return "walldecoration";
        }
        else
        {
            return "common";
        }
    }

    /// <summary>
    /// Type 8 is always a wall item; types 10, 11 and 12 count only for certain index values, e.g.
    /// type 12 with index 5 is, with index 3 it is not.
    /// </summary>
    bool IsWallDecoration()
    {
        if (type == 8)
        {
            return true;
        }
        else if (type == 10)
        {
            if (index == 4 || index == 6)
            {
                return true;
            }
        }
        else if (type == 11)
        {
            if (index == 6)
            {
                return true;
            }
        }
        else if (type == 12)
        {
            if (index != 3 && index != 7)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Drives the ScrollRect by hand while a sidebar gesture is forwarded, ending its drag and
    /// clearing the flag on mouse release.
    /// </summary>
    void Update()
    {
        if (enableRect)
        {
            if (Input.GetMouseButton(0))
            {
                scrollRect.OnDrag(m_eventData);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                scrollRect.OnEndDrag(m_eventData);
                enableRect = false;
            }
        }
    }
}
