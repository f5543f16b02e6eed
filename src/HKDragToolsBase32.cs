/*
 * Base drag behaviour for level 32 tools, plus a small sound helper. Awake wires the UGUIDrag
 * callbacks to this class. Each drag phase first clamps the target position into the mDragLimit
 * rectangle and then reports the phase to mDropCollide. On release, mCanFallWhenDrop decides
 * whether subclasses get DoEndDragAction or the drag flag is simply cleared. StartFall turns an
 * object into a falling physics body under the scroll content, and SoundParamBase32 tracks a
 * looped sound by GUID so that it can be stopped later.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Spine.Unity;
using Spine;
using DG.Tweening;

using UnityEngine.UI;

public class HKDragToolsBase32 : DragTool
{
    [Header("拖拽区域限制")]
    public Transform[] mDragLimit;
    [Header("关联对象列表")]
    public Transform[] mConnectObjs;
    [Header("拖拽等手势碰撞检测参数")]
    public DropCollideBase32 mDropCollide;
    [Header("松开时能否下落")]
    public bool mCanFallWhenDrop = true;
    public bool mNeedFalseSimulator;

    public string currentSound;

    protected Vector3 mStartDragPos;
    /// <summary>
    /// Player the tool last touched; ShowParticle needs it to be set.
    /// </summary>
    protected Transform mCollidePlayer;
    protected Transform mCurCollideTrans;
    /// <summary>
    /// Scroll content found in Awake; StartFall reparents objects here.
    /// </summary>
    protected Transform cont;
    protected MyTimer mPlayingMovie;
    protected Tween mCurTween;

    protected PointerEventData mPointerEventData;

    public enum DragBlockType
    {
        None,
        BlockX,
        BlockY,
    }


    public Transform collidePlayer
    {
        get { return mCollidePlayer; }
        set { mCollidePlayer = value; }
    }


    virtual protected void Awake()
    {
        drag = GetComponent<UGUIDrag>();

        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;

        drag.OnPrevBeginDragAction += OnPrevEndDragAction;
        drag.OnEndDragAction += OnEndDragAction;

        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;

        // The path is absolute from the scene root, so the GameUI hierarchy must exist when Awake
        // runs.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;

        // mDropCollide must be assigned in the inspector, or this call throws.
        mDropCollide.Init(this);
    }


    public override void OnPrevBeginDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        mStartDragPos = transform.position;

        mDropCollide.OnPreDrag();
    }

    private void JudgeDragBlock(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Clamping needs two corners: index 0 is the lower-left bound and index 1 the upper-right.
        // With fewer than two, the position is left as it is.
        if(mDragLimit.Length < 2)
        {
            return;
        }

        UGUIDrag drag = transform.GetComponent<UGUIDrag>();
        Vector3 pos = drag.dragTargetWorldPos;


        if (pos.x < mDragLimit[0].position.x)
        {
            pos.x = mDragLimit[0].position.x;
        }

        if (pos.y < mDragLimit[0].position.y)
        {
            pos.y = mDragLimit[0].position.y;
        }

        if (pos.x > mDragLimit[1].position.x)
        {
            pos.x = mDragLimit[1].position.x;
        }

        if (pos.y > mDragLimit[1].position.y)
        {
            pos.y = mDragLimit[1].position.y;
        }

        // For limits (0,0) and (100,50), a target at (120,-10) becomes (100,0) and is written back
        // to dragTargetWorldPos.
        drag.dragTargetWorldPos = pos;
    }

    public override void OnBeginDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        mCurCollideTrans = null;

        JudgeDragBlock(aDrag, eventData);

        mDropCollide.OnBeginDrag();
    }

    public override void OnDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        JudgeDragBlock(aDrag, eventData);

        mDropCollide.OnDragging();
    }

    public void OnPrevEndDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        JudgeDragBlock(aDrag, eventData);
    }

    /// <summary>
    /// Sealed, so subclasses customise release through DoEndDragAction. Without falling, only
    /// uiController.isDraging is reset.
    /// </summary>
    public sealed override void OnEndDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        mDropCollide.OnEndDrag();

        if (mCanFallWhenDrop)
        {
            DoEndDragAction(aDrag, eventData);
        }
        else
        {
            uiController.isDraging = false;
        }
    }

    virtual protected void DoEndDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {

    }

    public void CloseSimulatorFalse()
    {
        mNeedFalseSimulator = false;
    }

    public void SetCurCollider(Transform source)
    {
        mCurCollideTrans = source;
    }

    protected void ReleaseDragScaleMovie()
    {
   
    }

    public void StartFall()
    {
        transform.GetComponent<Image>().raycastTarget = true;
        transform.SetParent(cont);

        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        this.enabled = true;
        drag.enabled = true;
        rb.bodyType = RigidbodyType2D.Dynamic;
        // The combined value equals FreezeRotation, so the body moves freely but does not spin.
        rb.constraints = RigidbodyConstraints2D.None | RigidbodyConstraints2D.FreezeRotation;
        rb.simulated = true;
        col.enabled = true;
        gameObject.layer = LayerMask.NameToLayer("DragLayer");
        Util.PlaySoundName("Drag2");
    }

    public Transform GetCont()
    {
        return cont;
    }

    /// <summary>
    /// Activates collidePlayer/HKParticle/name, then calls the OnShowParticle hook for subclasses.
    /// </summary>
    public void ShowParticle(string name)
    {
        collidePlayer.Find("HKParticle").Find(name).gameObject.SetActive(true);

        OnShowParticle(name);
    }
    virtual protected void OnShowParticle(string name)
    {
    }

    protected void JudgeStopMusic()
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
    }
}

[Serializable]
public class SoundParamBase32
{
    [Header("播放音效")]
    public string mSoundName;
    [Header("是否循环，若是，则隐藏时自动关闭")]
    public bool mLoop;

    /// <summary>
    /// GUID of the looped sound, delivered by the PlayMusic callback; it is null while nothing
    /// loops.
    /// </summary>
    private string mCurSound;
    private GameObject mLoopObj;

    public void SetLoopObj(GameObject source)
    {
        mLoopObj = source;
    }

    public void PlaySound()
    {
        if (HKTools.IsEmpty(mSoundName))
        {
            return;
        }

        if (mLoop == false)
        {
            Util.PlaySoundName(mSoundName);
        }
        else
        {
            // Only looping sounds store a GUID, so StopSound and JudgeStop affect looped playback
            // alone.
            Util.PlayMusic(mSoundName, (str) => { mCurSound = str; }, 1, true);
        }
    }

    public void StopSound()
    {
        if (HKTools.IsEmpty(mCurSound))
        {
            return;
        }

        AudioManager.Instance.StopMusicByGUID(mCurSound);
        mCurSound = null;
        // Stopping also forgets the loop object, so SetLoopObj must be called again for the next
        // loop.
        mLoopObj = null;
    }

    public bool IsPlaying()
    {
        return mCurSound != null;
    }

    public void JudgeStop()
    {
        if (HKTools.IsEmpty(mCurSound))
        {
            return;
        }

        // Stops the loop once the linked object has been deactivated. With no linked object, the
        // loop keeps playing.
        if (mLoopObj != null && mLoopObj.activeSelf == false)
        {
            StopSound();
        }
    }
}
