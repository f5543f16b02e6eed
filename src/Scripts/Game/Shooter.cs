/*
 * Spawns random bullet prefabs under mBulletParent at a randomised interval and hands each one to
 * the bullet function set by InitBulltCallback. DoStart resets the clock and begins firing.
 * DoStop, called directly or when mDuration runs out, sets the clock to -1 and runs the optional
 * end callback. A bullet function must be set before firing starts.
 */
using UnityEngine;

public class Shooter : MonoBehaviour
{
    [Header("子弹prefab")]
    public Transform[] mBulletPrefabs = null;
    [Header("子弹父对象")]
    public Transform mBulletParent = null;
    [Header("发射间隔时间:为null每帧发射;一个代表固定发射CD；两个代表随机")]
    public float[] mStdShootCD = null;
    [Header("子弹角度z向")]
    public float mStdAngle = 0f;
    [Header("子弹角度偏差 +-n/2")]
    public float mDisAngle = 0f;
    [Header("发射器持续时间:-1、永久")]
    public float mDuration = -1f;
    [Header("子弹生存时间:-1、永久")]
    public float mBulletDuration;

    /// <summary>
    /// Signature of a bullet behaviour; param receives the bullet lifetime as a boxed float.
    /// </summary>
    public delegate void BulletFun(Transform source, params object[] param);

    private float mShootCD = 0;
    /// <summary>
    /// Clock time of the last shot, used to measure the gap to the next one.
    /// </summary>
    private float mPreTickt = 0f;

    /// <summary>
    /// Seconds since DoStart; a value below -0.1 means stopped, which is the state after Start.
    /// </summary>
    private float mTime = 0f;

    private BulletFun mBulletFun = null;
    private CallbackUData mEndFun = null;

    // Use this for initialization
    void Start()
    {
        mTime = -1f;
        mPreTickt = 0f;
    }

    public void InitBulltCallback(BulletFun fun, CallbackU endFun = null, params object[] param)
    {
        mBulletFun = fun;
        if(endFun != null)
        {
            // The end callback is stored with its arguments; passing no callback clears any
            // earlier one.
            mEndFun = new CallbackUData(endFun, param);
        }
        else
        {
            mEndFun = null;
        }
    }

    public bool HaveBulletFun()
    {
        return mBulletFun != null;
    }

    private void OnEnable()
    {
    }

    private void ClearTime()
    {
        mTime = 0f;
        mPreTickt = mTime;
        // Draws the next interval from mStdShootCD, fixed or random as its header describes.
        mShootCD = HKTools.GetRanF(mStdShootCD);
    }

    public void DoStart()
    {
        ClearTime();
    }

    public void DoStop()
    {
        mTime = -1f;
        if(mEndFun != null)
        {
            mEndFun.Invoke();
        }
    }

    private void DoFire()
    {
        int index = HKTools.GetRan(mBulletPrefabs.Length);
        Transform source = HKTools.CreateClone(mBulletPrefabs[index], mBulletParent, transform.position, false).transform;
        Vector3 stdAngles = Vector3.zero;
        stdAngles.z = HKTools.GetRanValue(mStdAngle, mDisAngle);
        source.localEulerAngles = stdAngles;
        // The bullet lifetime is the only parameter, which InitShooter reads as param[0].
        mBulletFun(source, mBulletDuration);
        mShootCD = HKTools.GetRanF(mStdShootCD);
    }

    // Update is called once per frame
    void Update()
    {
        if(mTime < -0.1f)
        {
            return;
        }
        mTime += Time.deltaTime;
        float gapSec = mTime - mPreTickt;
        if(gapSec > mShootCD)
        {
            // Carries the overshoot so the cadence holds: with a 0.5 s interval, the last shot at
            // 0 and the clock at 0.52, the next gap is measured from 0.5. At most one bullet fires
            // per frame.
            mPreTickt = mTime - (gapSec - mShootCD);
            DoFire();
        }

        // A negative mDuration keeps firing until DoStop is called.
        if (mDuration >= 0f)
        {
            if(mTime >= mDuration)
            {
                DoStop();
            }
        }
    }
}
