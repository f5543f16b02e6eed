/*
 * A draggable item that can sit inside a BeCollide box or be released into the scroll content as a
 * physics body. Awake finds the content node, builds the ResetParam and hands this owner to
 * mDropCollide, which has to happen before any drop or hover check. Beginning a drag detaches the
 * item from its box, and BeCollide.AddChild registers it again through SetParentBox,
 * CloseSimulatorFalse and SaveResetParam. StartFall unfreezes the body under the content node;
 * StopMove freezes it, plays the drop sound and saves the position.
 */
using DG.Tweening;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class HKDragTools : DragTool
{
    public string currentSound;

    [Header("下落时关闭子载体刚体模拟")]
    public bool mCloseChildRigibody;
    [Header("松开时碰撞检测参数")]
    public DropCollide mDropCollide;

    protected Transform cont;
    protected bool mNeedFalseSimulator;
    protected BeCollide mParentBox;
    private ResetParam mResetParam;

    protected virtual void Awake()
    {
        // The full path must exist when Awake runs; if GameObject.Find returns null, the
        // .transform access throws.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        mResetParam = new ResetParam(transform);
        mDropCollide.Init(this);
    }

    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Detaching at drag start lets the box remove this item from its list, turn its Box
        // collider back on and lay out the remaining children.
        RemoveFromParentBox();
    }

    public void CloseSimulatorFalse() {
        mNeedFalseSimulator = false;
    }

    public void SaveResetParam() {
        // Stores the world position, so JudgeResetParam puts the item back on the same spot on
        // screen under the saved parent.
        mResetParam.Init(transform.parent, transform.GetSiblingIndex(), transform.position);
    }

    protected void JudgeResetParam() {
        mResetParam.JudgeResetParam();
    }

    protected void ClearReset() {
        mResetParam.Clear();
    }

    public void SetParentBox(BeCollide parentBox) {
        mParentBox = parentBox;
    }

    public void RemoveFromParentBox() {
        if (mParentBox == null) {
            return;
        }
        mParentBox.RemoveChild(this);
        mParentBox = null;
    }

    public override void ResetPosition()
    {
        transform.SetParent(preParent);
        transform.localPosition = preLocalPositon;
        transform.SetSiblingIndex(preSiblingIndex);
        // A zero x scale would leave the item invisible after the reset, so the scale is set back
        // to one.
        if (transform.localScale.x == 0)
        {
            transform.localScale = Vector3.one;
        }
        SQLite.Instance.Delete(uiController.AppId,"_path");
        drag.enabled = true;
    }

    public override void LoadPosition()
    {
        // Stops running tweens on this transform without completing them, so a pending layout move
        // from a box cannot overwrite the loaded position.
        transform.DOKill(false);
        base.LoadPosition();
    }

    public void StartFall()
    {
        // Turning raycasts back on lets the item receive pointer input again.
        transform.GetComponent<Image>().raycastTarget = true;
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        transform.SetParent(cont);
        transform.localScale = Vector3.one;
        enabled = true;
        drag.enabled = true;
        rb.bodyType = RigidbodyType2D.Kinematic;
        rb.bodyType = RigidbodyType2D.Dynamic;
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        rb.simulated = true;
        col.enabled = true;
        // Clearing state, owner and nowCollider detaches the item from whatever held it.
        state = null;
        owner = null;
        nowCollider = null;
    }

    protected void OpenChildRegibody(RigidbodyConstraints2D constraints) {
        Rigidbody2D[] bodyArr = transform.GetComponentsInChildren<Rigidbody2D>();
        for (int i = 0; i < bodyArr.Length; i++) {
            bodyArr[i].simulated = true;
            bodyArr[i].constraints = constraints;
        }
    }

    protected void CloseChildRegibody() {
        Rigidbody2D[] bodyArr = transform.GetComponentsInChildren<Rigidbody2D>();
        for (int i = 0; i < bodyArr.Length; i++) {
            // GetComponentsInChildren also returns the body on this object; that body is skipped,
            // so only child bodies stop simulating.
            if (bodyArr[i].transform == transform) {
                continue;
            }
            bodyArr[i].simulated = false;
            bodyArr[i].constraints = RigidbodyConstraints2D.FreezeAll;
        }
    }

    public override void StopMove()
    {
        MyDebug.Print("StopMove");
        gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        col.enabled = false;
        PlayFallDownSound();
        SavePosition();
    }

    protected void PlayFallDownSound() {
        if (HKTools.IsEmpty(mDropCollide.mEndDragSound.mSoundName)) {
            Util.PlaySoundName("Drag2");
            return;
        }
        Util.PlaySoundName(mDropCollide.mEndDragSound.mSoundName);
    }
}
