/*
 * Turns a Button click, an IPointerListener press or a Toggle switching on into one press handler.
 * Unless the handler is blocked or over its click limit, it runs an optional method by name
 * through reflection, advances the "States" node to its next child, and plays or stops the
 * configured sounds for the state that ends up active. Start wires the listeners and finds the
 * States node, so presses only work after Start. The reflected method can clear mNeedDoStateNext
 * to keep the current state, and Update polls every sound each frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class BaseClickBtnBase32 : MonoBehaviour
{
    /// <summary>
    /// Counts only presses that advanced the state, because it is incremented in DoNextState; a
    /// press whose reflected method cleared mNeedDoStateNext does not count toward mMaxClickNum.
    /// </summary>
    int mClickCount;//当前点击次数
    [Header("最大点击次数:默认-1不限制次数")]
    public int mMaxClickNum = -1;
    [Header("点击后执行函数:默认不执行")]
    public string mFunctionName;
    [Header("点击音效")]
    public PressSoundParamBase32[] mPressSoundParams;
    static Type sType;
    /// <summary>
    /// Set back to true on every press before the reflected method runs, so that method can set it
    /// false to leave the current state in place.
    /// </summary>
    protected bool mNeedDoStateNext = false;//是否执行DoNextChild
    protected bool mBlock;
    protected Transform mStatesNode;
    bool mCanPlaySound = true;

    public void SetCanPlaySound(bool canPlay)
    {
        mCanPlaySound = canPlay;
    }

    public bool CanPlay() => mCanPlaySound;
    protected void Start()
    {
        mBlock = false;
        Button btn = transform.GetComponent<Button>();
        if (sType == null)
            sType = this.GetType();
        mStatesNode = FindStatesNode();
        //控制
        if (transform.GetComponent<Button>())
        {
            btn.onClick.AddListener(() =>
            {
                DoPress();
            });
        }

        // A pointer-down on an IPointerListener counts as a press too, and its event arguments are
        // ignored.
        if (transform.GetComponent<IPointerListener>())
        {
            transform.GetComponent<IPointerListener>().OnDown +=
                (a, b) =>
                {
                    DoPress();
                };
        }

        if (transform.GetComponent<Toggle>())
        {
            // Only switching on counts as a press; turning the toggle off does nothing.
            transform.GetComponent<Toggle>().onValueChanged.AddListener((bool isOn) =>
            {
                if (isOn)
                {
                    DoPress();
                }
            });
        }
    }

    protected void DoPress()
    {
        DoPressAction();
    }

    public void SetBlock(bool block)
    {
        mBlock = block;
    }

    /// <summary>
    /// Looks for a child named States on this object, then on the parent, then climbs the
    /// ancestors. An ancestor that is itself named States is used directly; otherwise its own
    /// States child is checked. It logs and returns null once the top of the hierarchy is passed.
    /// </summary>
    private Transform FindStatesNode()
    {
        Transform states = null;
        states = transform.Find("States");
        if (states == null)
        {
            Transform parent = transform.parent;
            states = parent.Find("States");
            while (states == null)
            {
                if (parent.name == "States")
                {
                    states = parent;
                    break;
                }
                parent = parent.parent;
                if (parent == null)
                {
                    MyDebug.PrintErr("BaseClickBtn.FindStatesNode " + transform.name + " " + transform.parent.name, PrintStackType.OnlyLastFun);
                    return null;
                }
                states = parent.Find("States");
            }
        }
        return states;
    }

    protected Transform DoNextState()
    {
        Transform tar = HKTools.DoNextChild(mStatesNode);
        mClickCount++;
        return tar;
    }

    private void DoPressAction()
    {
        if (mBlock) return;
        // A negative limit means unlimited. With mMaxClickNum 3, every press after three counted
        // presses stops here and only logs.
        if (mMaxClickNum >= 0 && mClickCount >= mMaxClickNum)
        {
            MyDebug.Print(("ClickBtnHK.DoPress MaxCount!" + mMaxClickNum) + " curCount:" + mClickCount, PrintStackType.OnlyLastFun);
            return;
        }
        mNeedDoStateNext = true;
        //执行函数
        if (!HKTools.IsEmpty(mFunctionName))
        {
            MyReflex.DoMethod(this, GetType(), mFunctionName);
        }

        // When the state was not advanced, the sound target is the first active child if there are
        // several children. If there is a single child, it is used only if active; otherwise the
        // target stays null.
        Transform nextState = null;
        if (mNeedDoStateNext)
        {
            nextState = DoNextState();
        }
        else if (mStatesNode.childCount > 1)
        {
            for (int i = 0; i < mStatesNode.childCount; i++)
            {
                if (mStatesNode.GetChild(i).gameObject.activeSelf)
                {
                    nextState = mStatesNode.GetChild(i);
                    break;
                }
            }
        }
        else if (mStatesNode.childCount == 1 && mStatesNode.GetChild(0).gameObject.activeSelf)
        {
            nextState = mStatesNode.GetChild(0);
        }

        //音效
        if (mCanPlaySound && mPressSoundParams.Length >= 0)
        {
            PressSoundParamBase32 sound = null;
            // A sound plays, looped on the target, when its mActiveName equals the target's name,
            // or when it has no name and the target is the States node itself; every other sound
            // is stopped.
            if (nextState != null)
            {
                string afterName = nextState.name;
                for (int i = 0; i < mPressSoundParams.Length; i++)
                {
                    sound = mPressSoundParams[i];
                    if (HKTools.IsEmpty(sound.mActiveName) && nextState.name == "States")
                    {
                        sound.mSoundParam.SetLoopObj(nextState.gameObject);
                        sound.mSoundParam.PlaySound();
                    }
                    else if (sound.mActiveName == afterName)
                    {
                        sound.mSoundParam.SetLoopObj(nextState.gameObject);
                        sound.mSoundParam.PlaySound();
                    }
                    else
                    {
                        sound.mSoundParam.StopSound();
                    }
                }
            }
            else
            {
                // With no target, only sounds without an mActiveName play, with no loop object
                // set, and nothing is stopped.
                for (int i = 0; i < mPressSoundParams.Length; i++)
                {
                    sound = mPressSoundParams[i];
                    if (HKTools.IsEmpty(sound.mActiveName))
                    {
                        sound.mSoundParam.PlaySound();
                    }
                }
            }
        }
    }

    private void Update()
    {
        for (int i = 0; i < mPressSoundParams.Length; i++)
        {
            mPressSoundParams[i].mSoundParam.JudgeStop();
        }
    }
}
