/*
 * Handles one tile of a nine-tile puzzle. Dropping the tile onto an occupied slot under "pingtu"
 * swaps the two tiles. After every swap, the board checks whether each slot holds its matching
 * tile; when all nine do, it closes the board and saves the solved flag in SQLite under the app
 * id.
 */
using SQLiteExtension;
using UnityEngine;

public class Pingtu : MonoBehaviour
{
    private Transform nowCollider;

    UGUIDrag drag;

    // Start is called before the first frame update
    void Start()
    {
        drag = transform.GetComponent<UGUIDrag>();
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnDropColliderAction += OnDropColliderAction;
        drag.OnEndDragAction += OnEndDragAction;

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnPrevBeginDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        Util.PlaySoundName("Drag1");
    }

    void OnEndDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        Util.PlaySoundName("Drag2");

        // This is a swap: the slot's current tile moves to the slot this tile was dragged from
        // (drag.prevParent), and this tile takes the target slot.
        if (nowCollider != null)
        {
            Transform piece = nowCollider.GetChild(0);
            piece.SetParent(drag.prevParent);
            piece.localPosition = Vector3.zero;

            transform.SetParent(nowCollider);
            transform.localPosition = Vector3.zero;

            nowCollider = null;

            if (CheckIsRight())
            {
                SQLite.Instance.SetValue(GameObject.Find("GameUI").GetComponent<UIController>().AppId, "pingtu", true);
            }
        }
    }

    void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                // Only slots holding exactly one tile qualify. The loop does not break, so the
                // last matching collider wins.
                if (colls[i].transform.parent.name == "pingtu" && colls[i].transform.childCount == 1)
                {
                    nowCollider = colls[i].transform;
                }
            }
        }
    }

    /// <summary>
    /// Slot i (0–8) of the grandparent must hold a first child named "drag" + (i+1); for example,
    /// slot 0 needs "drag1". On success the board is hidden and its "close" sibling is shown.
    /// </summary>
    bool CheckIsRight()
    {
        Transform mask = transform.parent.parent;
        bool result = true;
        for (int i = 0; i < 9; i++)
        {
            if (mask.GetChild(i) && mask.GetChild(i).GetChild(0))
            {
                if (mask.GetChild(i).GetChild(0).name != "drag" + (i + 1))
                {
                    result = false;
                    break;
                }
            }
        }

        if (result)
        {
            mask.gameObject.SetActive(false);
            mask.parent.Find("close").gameObject.SetActive(true);
        }

        return result;
    }
}
