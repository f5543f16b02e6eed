/*
 * Extension methods on Transform that schedule shaking, delayed callbacks and a linear X move
 * through the shared timer system. Every timer is added under a name on the transform, with
 * AddSameTimerOperateType.Restart as the rule for a same-named timer.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public static class MyTween
{
    public static MyTimer DoShakeLocalX(this Transform source, float duration = -1f)
    {
        // The current local position is captured now and handed to the shake frame function.
        CallbackUData fun = new CallbackUData(HKTools.ShakeXFrameFun, source, source.localPosition);
        return HKTools.AddFrameTimer(source, "ShakeClock", AddSameTimerOperateType.Restart, 0f, fun, duration, null);
    }
    public static MyTimer DoDelay(this Transform source, string timerName, float duration, CallbackU endFun, params object[] param)
    {
        return HKTools.AddDelayTimer(source, timerName, AddSameTimerOperateType.Restart, duration, endFun, param);
    }
    public static MyTimer DoDelay(this Transform source, float duration, CallbackU endFun, params object[] param)
    {
        // Uses the fixed timer name "DoDelay", so delays started without a name share one timer
        // per transform.
        return HKTools.AddDelayTimer(source, "DoDelay", AddSameTimerOperateType.Restart, duration, endFun, param);
    }
    public static MyTimer DoMoveToX(this Transform source, float destX, float duration)
    {
        float offsetValue = destX - source.position.x;
        if(duration > 0f)
        {
            offsetValue /= duration;
        }

        // Start X, target X, start time and duration are captured now; MoveXFun reads them back by
        // index in this order. This timer shares the name "ShakeClock" with DoShakeLocalX.
        CallbackUData fun = new CallbackUData(MoveXFun, source, source.position.x, destX, Time.time, duration);
        return AddFrameTimer(source, "ShakeClock", AddSameTimerOperateType.Restart, 0f, fun, duration);
    }

    public static void MoveXFun(params object[] param)
    {
        Transform source = (Transform)param[0];
        float stdX = (float)param[1];
        float destX = (float)param[2];
        float startTime = (float)param[3];
        float duration = (float)param[4];

        Vector3 pos = source.position;
        // Linear in elapsed time: moving from 0 to 10 over 4 s, started at t=2, gives x=2.5 at
        // t=3.
        pos.x = stdX + (destX - stdX) * (Time.time - startTime) / duration;
        source.position = pos;
    }

    static private MyTimer AddFrameTimer(Transform source, string name, AddSameTimerOperateType addType, float frameCD, CallbackUData frameFun, float duration, CallbackU endFun = null, params object[] param)
    {
        // Registers the timer first, then sets the same-name rule on the returned object.
        MyTimer timer = AppMgr.timeMgr.AddTimer(source, name, frameCD, frameFun, duration, endFun, param);
        timer.SetAddSameTimerOperateType(addType);
        return timer;
    }
}
