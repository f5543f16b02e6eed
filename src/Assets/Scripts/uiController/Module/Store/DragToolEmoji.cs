/*
 * Makes a UI item draggable onto a character: dropped on the head it shows a face, and dropped on
 * the body it plays an animation. Awake hooks this component's handlers to the UGUIDrag events.
 * Before a drag starts, DragValidCheckEvent rejects presses that have not moved and rejects locked
 * items, opening a subscription screen or an ad unlock instead. On drop, the colliders are scanned
 * and the first fitting head or body gets the effect, unless its player's state is "sleep" or
 * "home". An event is then sent to the UI controller. While a flag is set, Update passes held and
 * released mouse input to a scroll rect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class DragToolEmoji : MonoBehaviour
{
    public string index;
    public string shape;

    public UGUIDrag drag;
    public Image image;
    public int biaoqing;
    public string type;
    UIController uiController;
    /// <summary>
    /// Indexed by int.Parse(index) for action drops other than "0". For example, index "3" plays
    /// "Bravo". An index of 11 or more is out of range.
    /// </summary>
    string[] voTab = { "Hi", "Hi", "Hmm", "Bravo", "Wola", "Huh", "kiss", "magic2", "Wow", "Huh", "Wola" };
    private void Awake()
    {
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        // The object's name becomes the index, so drops need a numeric name for int.Parse to
        // succeed.
        index = transform.name;

        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
        drag.DragValidCheckEvent += DragValidCheckEvent;


    }

    public bool isBlink = true;

    private void Start()
    {
        // Needs an object named "GameUI" with a UIController in the scene when Start runs.
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        cont = uiController.cont;
        cont2 = uiController.cont2;
    }

    private void Update()
    {
        
        // On a held button each frame is passed to the scroll rect. On release the drag is ended
        // there, and the flag and stored event are cleared so forwarding stops.
        if (v_enableRect)
        {
            if (Input.GetMouseButton(0))
            {
                this.scrollRect.OnDrag(this.v_eventData);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                this.scrollRect.OnEndDrag(this.v_eventData);
                this.v_enableRect = false;
                this.v_eventData = null;
            }

        }
    }

    Transform cont;
    Transform cont2;
    Texture closeEyeTex;
    Texture openEyeTex;
    ScrollRect scrollRect;

    PointerEventData v_eventData;
    bool v_enableRect;
    bool DragValidCheckEvent(PointerEventData eventData)
    {
        // The event is stored before any check, so it is kept even when the drag is refused.
        v_eventData = eventData;
        if (eventData.delta.x == 0 && eventData.delta.y == 0)
            return false;

        // The subscription lock is checked first, so an item showing both locks opens the
        // subscription screen.
        if (this.transform.GetChild(0).Find("ItemSubscripLock") &&
           this.transform.GetChild(0).Find("ItemSubscripLock").gameObject.activeSelf)
        {
            Subscription.OpenUI("unlock_item", () =>
            {
                if (GameObject.Find("GameUI") && GameObject.Find("GameUI").GetComponent<UIController>() != null)
                {
                    GameObject.Find("GameUI").GetComponent<UIController>().RefreshSubscription();
                }
            });
            return false;
        }else if (this.transform.GetChild(0).Find("ItemAdsLock") &&this.transform.GetChild(0).Find("ItemAdsLock").gameObject.activeSelf)
        {
            // With type "emoji" and name "3" the key is "model_face3". Any other type leaves it as
            // "model_". With nowLevel 2, the last argument becomes "room2_model_face3".
            string key = "model_";
            if (type == "emoji")
            {
                key = key + "face" + this.transform.name;
            }
            else if (type == "action")
            {
                key = key + "action" + this.transform.name;
            }

            MainAppUtil.Instance.UnLockAds(this.transform, key, (bool ret) =>
            {
                if (ret)
                {
                    // Hiding the ad lock on success lets the next drag pass this check.
                    this.transform.GetChild(0).Find("ItemAdsLock").gameObject.SetActive(false);
                }
                
            }, "room" + uiController.nowLevel.ToString() + "_" + key) ;
            return false;
        }

        return true;
    }
    private void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
    }
    private void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        Util.PlaySoundName("Drag corn");
        // Turning masking off keeps the dragged image from being clipped by a parent mask during
        // the drag. OnEndDragAction turns it back on.
        drag.dragTarget.GetComponent<Image>().maskable = false;
    }
    private void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
    }
    private void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {

    }
    private void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
    }
    private void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        // A match returns at once, even when the player is asleep or home, so later colliders are
        // not checked. A head hit by a non-emoji item, or a body hit by a non-action item, falls
        // through to the next collider.
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i])
            {
                if (colls[i].gameObject)
                {
                    if (colls[i].transform.parent.gameObject)
                    {

                        if (colls[i].transform.name == "Head")
                        {
                            if (type == "emoji")
                            {
                                var dragToolPlayer = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                if (dragToolPlayer.state != "sleep" && dragToolPlayer.state != "home")
                                {
                                    dragToolPlayer.PlayEmoji(int.Parse(index), true);
                                    uiController.SendEvt("face" + index);
                                }
                                return;
                            }
                        }
                        else if (colls[i].transform.name == "body")
                        {
                            if (type == "action")
                            {
                                var dragToolPlayer = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                if (dragToolPlayer.state != "sleep" && dragToolPlayer.state != "home")
                                {
                                    // Index "0" plays animation 19 once without a voice line. Any
                                    // other index loops the animation with that number and plays
                                    // its voTab sound.
                                    if (index == "0")
                                    {
                                        dragToolPlayer.modelSpine.PlayAnim(19, false);
                                    }
                                    else
                                    {
                                        dragToolPlayer.modelSpine.PlayAnim(int.Parse(index), true);
                                        Util.PlaySoundName(voTab[int.Parse(index)]);
                                    }

                                    dragToolPlayer.DropItem();
                                    uiController.SendEvt("action" + index);
                                }
                                return;
                            }


                        }
                    }

                }
            }
        }

    }
    private void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        

        // Runs at the end of every drag, whether or not the drop hit anything.
        MainAppUtil.Instance.CheckRateUs();
        drag.dragTarget.GetComponent<Image>().maskable = true;
    }

}
