/*
 * Turns a Button click, an IPointerListener press-down or a Toggle switching on into one press
 * handler that steps through the children of a "States" node, showing one at a time. The States
 * node is looked up once in Awake, either below this object or along its ancestors. Each press
 * first passes a block flag and a click limit, then may call a method by name through MyReflex.
 * That method can keep the current state by clearing mNeedDoStateNext. A sound keyed to the name
 * of the now active child is then played, and Update stops looping sounds once their state object
 * is hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 主要功能是通过点击按钮切换States节点下的Active节点
/// </summary>
public class BaseClickBtn : MonoBehaviour
{
    [HeaderAttribute("最大点击次数:默认-1不限制次数")]
    public int mMaxClickNum = -1;
    /// <summary>
    /// Counts the presses that passed the block and limit checks; it is never reset here, so the
    /// limit holds for the life of the component.
    /// </summary>
    private int mClickCount;
    [HeaderAttribute("点击后执行函数:默认不执行")]
    public string mFunctionName;
    [HeaderAttribute("点击音效")]
    public PressSoundParam[] mPressSoundParams;

    /// <summary>
    /// Static, so it is shared by all BaseClickBtn instances and set from whichever instance runs
    /// Awake first.
    /// </summary>
    private static Type sType;

    //子类可修改的参数
    protected bool mNeedDoStateNext;
    protected bool mBlock;
    protected MyTimer mCurTimer;
    private Transform mStatesNode;

    void Awake()
    {
        mBlock = false;
        if (sType == null)
        {
            sType = this.GetType();
        }

        // Found once here; later changes to the hierarchy are not seen by DoPress.
        mStatesNode = FindStatesNode();
        if (transform.GetComponent<Button>())
        {
            transform.GetComponent<Button>().onClick.AddListener(() =>
            {
                DoPress();
            });
        }

        if (transform.GetComponent<IPointerListener>())
        {
            transform.GetComponent<IPointerListener>().OnDown += (GameObject go, PointerEventData data) =>
            {
                DoPress();
            };
        }

        // Only the switch to on counts as a press, so turning the toggle off does not advance the
        // state.
        if (transform.GetComponent<Toggle>())
        {
            transform.GetComponent<Toggle>().onValueChanged.AddListener((bool isOn) =>
            {
                if (isOn)
                {
                    DoPress();
                }
            });
        }
    }

    public void SetBlock(bool block)
    {
        mBlock = block;
    }

    private Transform FindStatesNode()
    {
        Transform temp = null;
        // First looks for a direct child named "States".
        temp = transform.Find("States");
        if (temp == null)
        {
            Transform parent = transform.parent;
            // Otherwise climbs the ancestors: at each level it checks for a sibling "States" under
            // that ancestor, or whether the ancestor itself is named "States".
            temp = parent.Find("States");
            while (temp == null)
            {
                if (parent.name == "States")
                {
                    temp = parent;
                    break;
                }

                parent = parent.parent;
                if (parent == null)
                {
                    MyDebug.PrintErr("BaseClickBtn.FindStatesNode " + transform.name + " " + transform.parent.name, PrintStackType.OnlyLastFun);
                    // Reached the root without a match, so this logs an error and leaves
                    // mStatesNode null.
                    return null;
                }
                temp = parent.Find("States");
            }
        }

        return temp;
    }

    private void DoPress()
    {
        if (mBlock)
        {
            return;
        }

        // A negative limit means no limit. With mMaxClickNum = 2, the first two presses pass and
        // the third returns here.
        if (mMaxClickNum >= 0 && mClickCount >= mMaxClickNum)
        {
            MyDebug.Print("ClickBtnHK.DoPress MaxCount!" + mMaxClickNum + " curCount:" + mClickCount);
            return;
        }
        mClickCount++;
        // Set before the reflected call so that the called method can clear it to keep the current
        // state instead of advancing.
        mNeedDoStateNext = true;
        if (!mFunctionName.IsEmpty())
        {
            // Resolved on the runtime type, so a subclass can supply the method named in the
            // inspector.
            MyReflex.DoMethod(this, GetType(), mFunctionName);
        }

        Transform active = null;
        if (mNeedDoStateNext)
        {
            // With a single child, DoNextChild toggles it and returns the States node itself when
            // that child was hidden, so the States node's name is then used to match sounds.
            active = mStatesNode.DoNextChild();
            MyDebug.Print("ClickBtnHK.DoPress " + mMaxClickNum + " curCount:" + mClickCount);
        }
        else if (mStatesNode.childCount > 1)
        {
            for (int i = 0; i < mStatesNode.childCount; i++)
            {
                if (mStatesNode.GetChild(i).gameObject.activeSelf)
                {
                    active = mStatesNode.GetChild(i);
                    break;
                }
            }
        }
        else if (mStatesNode.childCount == 1 && mStatesNode.GetChild(0).gameObject.activeSelf)
        {
            active = mStatesNode.GetChild(0);
        }

        if (mPressSoundParams.Length >= 0)
        {
            PressSoundParam param = null;
            if (active != null)
            {
                string name = active.name;
                for (int i = 0; i < mPressSoundParams.Length; i++)
                {
                    param = mPressSoundParams[i];
                    // Exactly the entries whose name matches the active object play; every other
                    // entry stops its looping sound. The active object is stored as the loop
                    // object so that JudgeStop can end the sound once it is hidden.
                    if (param.mActiveName == name)
                    {
                        param.mSoundParam.SetLoopObj(active.gameObject);
                        param.mSoundParam.PlaySound();
                    }
                    else
                    {
                        param.mSoundParam.StopSound();
                    }
                }
                return;
            }

            // With no active object, only entries with an empty name play, and nothing is stopped.
            for (int i = 0; i < mPressSoundParams.Length; i++)
            {
                param = mPressSoundParams[i];
                if (param.mActiveName.IsEmpty())
                {
                    param.mSoundParam.PlaySound();
                }
            }
        }
    }

    private void Update()
    {
        for (int i = 0; i < mPressSoundParams.Length; i++)
        {
            // Runs every frame so that looping sounds end soon after their state object is
            // deactivated.
            mPressSoundParams[i].mSoundParam.JudgeStop();
        }
    }
}

[Serializable]
public class SoundParam
{
    [HeaderAttribute("播放音效")]
    public string mSoundName;
    [HeaderAttribute("是否循环，若是，则隐藏时自动关闭")]
    public bool mLoop;
    /// <summary>
    /// Identifier of the playing loop, returned by Util.PlayMusic's callback; it stays empty for
    /// one-shot sounds, so StopSound and JudgeStop ignore those.
    /// </summary>
    private string mCurSound;
    private GameObject mLoopObj;

    public void SetLoopObj(GameObject source)
    {
        mLoopObj = source;
    }

    public void PlaySound()
    {
        if (mSoundName.IsEmpty())
        {
            return;
        }

        if (mLoop)
        {
            // Looping sounds go through PlayMusic so that they can be stopped later by the
            // identifier captured here.
            Util.PlayMusic(mSoundName, (string str) => { mCurSound = str; });
            return;
        }

        Util.PlaySoundName(mSoundName);
    }

    public void StopSound()
    {
        if (mCurSound.IsEmpty())
        {
            return;
        }
        AudioManager.Instance.StopMusicByGUID(mCurSound);
        mCurSound = null;
        // Clearing both fields makes a second StopSound or JudgeStop do nothing until PlaySound
        // runs again.
        mLoopObj = null;
    }

    public void JudgeStop()
    {
        if (mCurSound.IsEmpty())
        {
            return;
        }

        // A loop with no loop object keeps playing until StopSound is called.
        if (mLoopObj == null || mLoopObj.activeSelf)
        {
            return;
        }

        StopSound();
    }
}

[Serializable]
public class PressSoundParam
{
    [HeaderAttribute("当前激活对象名")]
    public string mActiveName;
    public SoundParam mSoundParam;
}
