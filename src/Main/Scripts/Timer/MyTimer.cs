/// <summary>
/// 计时器
/// </summary>
public class MyTimer
{
    /// <summary>
    /// 计时器对象管理的物体
    /// </summary>
    private UnityEngine.Transform mSource;

    /// <summary>
    /// 计时器名字
    /// </summary>
    public readonly string mName;

    /// <summary>
    /// 添加相同计时器的操作
    /// </summary>
    private AddSameTimerOperateType mSameNameOperateType;

    /// <summary>
    /// 帧动作间隔,若<0表示无帧逻辑
    /// </summary>
    private float mFrameCD = -1f;

    /// <summary>
    /// 计时器持续时间,小于0表示无限循环
    /// </summary>
    private float mDuration; //-1表示无限循环

    /// <summary>
    /// 每帧实现逻辑帧
    /// </summary>
    private float mPreFrame;

    /// <summary>
    /// 每帧的逻辑函数
    /// </summary>
    private CallbackUData mFrameMethod;

    /// <summary>
    /// 结束回调函数
    /// </summary>
    private CallbackUData mEndMethod;

    /// <summary>
    /// 计时器对象的时间
    /// </summary>
    private float mTime;


    /// <summary>
    /// Timer with only an end callback. mFrameCD is set to -1, so FrameLogic returns at once. A
    /// null callback leaves mEndMethod null, which Logic skips.
    /// </summary>
    public MyTimer(UnityEngine.Transform source, string name, float duration, CallbackU callback,params object[] param)
    {
        this.mSource = source;
        this.mName = name;
        this.mDuration = duration;

        this.mFrameCD = -1;
        this.mFrameMethod = null;
        if (callback == null)
        {
            this.mEndMethod = null;
        }
        else
        {
            this.mEndMethod = new CallbackUData(callback, param);
        }
    }

    public MyTimer(UnityEngine.Transform source, string name, float frameCD, CallbackUData frameMethod, float duration,
        CallbackU callback,params object[] param)
    {
        this.mSource = source;
        this.mName = name;
        this.mDuration = duration;

        // frameCD 0 runs frameMethod on every Logic call, and a positive value runs it once per
        // interval. frameMethod is invoked without a null check whenever frameCD is not negative.
        this.mFrameCD = frameCD;
        this.mFrameMethod = frameMethod;
        if (callback == null)
        {
            this.mEndMethod = null;
        }
        else
        {
            this.mEndMethod = new CallbackUData(callback, param);
        }
    }

    public UnityEngine.Transform GetTrans()
    {
        return this.mSource;
    }

    public void DoStart()
    {
        // Resets elapsed time only. TimeMgr calls this when it adds a timer or reuses one with the
        // same name.
        this.mTime = 0;
    }

    /// <summary>
    /// 判断计时器是否结束
    /// </summary>
    /// <returns></returns>
    public bool IsEnd()
    {
        // Durations below -0.1 count as endless, so -1 never ends. Any other duration ends once
        // elapsed time reaches it.
        if (this.mDuration < -0.1f)
        {
            return false;
        }

        return mTime >= this.mDuration;
    }

    public AddSameTimerOperateType GetAddSameTimerOperateType()
    {
        return this.mSameNameOperateType;
    }
    public void SetAddSameTimerOperateType(AddSameTimerOperateType type)
    {
        mSameNameOperateType = type;
    }
    /// <summary>
    /// 帧动作的计时器逻辑
    /// </summary>
    /// <param name="delTime"></param>
    private void FrameLogic(float delTime)
    {
        // A negative interval means there is no per-frame callback.
        if (this.mFrameCD < 0)
        {
            return;
        }
        if (HKTools.IsZero(this.mFrameCD))
        {
            this.mFrameMethod.Invoke();
            return;
        }
        // At most one callback per call, and mPreFrame advances by exactly one interval so the
        // schedule does not drift. With CD 0.5 and steps of 0.3, it fires at mTime 0.6 (mPreFrame
        // becomes 0.5) and again at 1.2 (mPreFrame becomes 1.0).
        if (this.mTime - this.mPreFrame >= this.mFrameCD)
        {
            this.mFrameMethod.Invoke();
            this.mPreFrame += this.mFrameCD;
        }
    }


    /// <summary>
    /// 计数器的帧逻辑
    /// </summary>
    /// <param name="delTime"></param>
    /// <returns>计数器是否结束</returns>
    public bool Logic(float delTime)
    {
        // Time is added before the end check. On the call that reaches the duration, the end
        // callback runs and frame logic is skipped for that step. A negative duration never ends
        // here.
        this.mTime += delTime;
        if (this.mDuration >= 0)
        {
            if (this.mTime >= this.mDuration)
            {
                this.mEndMethod?.Invoke();
                return true;
            }
        }

        this.FrameLogic(delTime);
        return false;
    }
}
