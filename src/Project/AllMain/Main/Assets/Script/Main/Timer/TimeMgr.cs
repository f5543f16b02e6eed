/*
 * Timers grouped by the Transform that owns them, so every timer of one object can be removed
 * together. Logic is driven by a per-step time delta: it advances each timer and drops any whose
 * Logic reports it finished, after that timer's end callback has run. The frame-callback AddTimer
 * reuses an existing timer with the same name on the same Transform by restarting it. The end-only
 * AddTimer always adds a new one. Removal works by timer instance, by name, or for the whole
 * Transform.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 计时器管理器
/// </summary>
public class TimeMgr
{

    /// <summary>
    /// 计时器集合
    /// Key:物体类型,可以通过对象来关闭该计时器
    /// Value:计时器对象
    /// </summary>
    private Dictionary<Transform, List<MyTimer>> mTimers;

    public TimeMgr()
    {
        this.mTimers = new Dictionary<Transform, List<MyTimer>>();
    }

    /// <summary>
    /// 清空
    /// </summary>
    public void Clear()
    {
        this.mTimers.Clear();
    }


    #region 添加计时器

    /// <summary>
    /// 添加计时器
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="timer"></param>
    private void AddTimer(Transform trans,MyTimer timer)
    {

        // The owner's list is created with its first timer. After that, timers are appended in
        // insertion order.
        if (this.mTimers.ContainsKey(trans))
        {
            this.mTimers[trans].Add(timer);
        }
        else
        {
            List<MyTimer> timers = new List<MyTimer>();
            timers.Add(timer);
            this.mTimers.Add(trans, timers);
        }
        timer.DoStart();
    }
    public MyTimer AddTimer(Transform source, string name, float duration, CallbackU endFun, params object[] param)
    {
        // No name check here, so several timers with the same name can exist on one Transform.
        MyTimer timer = new MyTimer(source, name, duration, endFun, param);
        this.AddTimer(source, timer);
        return timer;
    }

    public MyTimer AddTimer(Transform source, string name, float frameCD, CallbackUData frameFun, float duration,
        CallbackU endFun,params object[] param)
    {
        // When a same-named timer already exists, it is only restarted from zero. The frameCD,
        // callbacks and duration passed in this call are not applied to it.
        MyTimer timer = GetTimerWhenAdd(source, name);
        if (timer == null)
        {
            timer = new MyTimer(source, name, frameCD, frameFun, duration, endFun, param);
            this.AddTimer(source, timer);
        }
        timer.DoStart();
        return timer;
    }

    #endregion

    #region 删除计时器

    /// <summary>
    /// 删除计时器
    /// </summary>
    /// <param name="source">所属者</param>
    /// <param name="timer">计时器</param>
    public void RemoveTimer(Transform source, MyTimer timer)
    {
        if (!mTimers.ContainsKey(source))
        {
            return;
        }
        // A null timer clears every timer of the owner. The owner's key stays in the dictionary
        // with an empty list.
        if (timer != null)
        {
            mTimers[source].Remove(timer);
        }
        else
        {
            mTimers[source].Clear();
        }
    }

    /// <summary>
    /// 删除计时器
    /// </summary>
    /// <param name="source">所属者</param>
    /// <param name="name">计时器名</param>
    public void RemoveTimerByName(Transform source, string name)
    {
        if (!mTimers.ContainsKey(source))
        {
            return;
        }
        // A null name clears every timer of the owner.
        if (name == null)
        {
            mTimers[source].Clear();
        }
        else
        {
            for (int i = 0; i < mTimers[source].Count; i++)
            {
                if (mTimers[source][i].mName == name)
                {
                    mTimers[source].RemoveAt(i);
                    // Stepping back after RemoveAt re-checks the element that shifted into slot i.
                    // With [A, B, B] and name "B", both B entries are removed.
                    i--;
                }
            }
        }
    }
    #endregion

    private MyTimer GetTimerWhenAdd(Transform source, string name)
    {
        // Returns the first timer with a matching name, or null when the owner has no timers.
        if (!mTimers.ContainsKey(source)||HKTools.IsEmpty(mTimers[source]))
        {
            return null;
        }

        for (int i = 0; i < mTimers[source].Count; i++)
        {
            if (mTimers[source][i].mName == name)
            {
                return mTimers[source][i];
            }
        }

        return null;
    }

    /// <summary>
    /// 进行计时器的操作逻辑
    /// </summary>
    /// <param name="delTime"></param>
    public bool Logic(float delTime)
    {
        List<MyTimer> tList = null;
        foreach (var item in mTimers)
        {
            tList = item.Value;
            // Finished timers are removed in place, with i stepped back so the next timer is not
            // skipped. Lists emptied this way stay in the dictionary. The return value is false on
            // every call.
            for (int i = 0; i < tList.Count; i++)
            {
              if (tList[i].Logic(delTime))
                {
                    tList.RemoveAt(i);
                    i--;
                }
            }
        }
        return false;
    }
}
