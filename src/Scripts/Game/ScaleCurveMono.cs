/*
 * Drives the object's uniform local scale from mCurve, replaying the curve every mRealLoopSec. It
 * calls the overridable DoEnd from the frame in which mDuration has elapsed since enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleCurveMono : MonoBehaviour
{
    [Header("缩放曲线")]
    public new AnimationCurve mCurve = null;
    [Header("每个周期实际时间")]
    public float mRealLoopSec;
    [Header("持续时间")]
    public float mDuration;

    private float mTime = 0f;
    private float mSpendTime = 0f;

    private void OnEnable()
    {
        // Both clocks restart whenever the object is enabled.
        mTime = 0f;
        mSpendTime = 0f;
    }

    protected virtual void DoEnd()
    {
    }

    // Update is called once per frame
    void Update ()
    {
        mTime += Time.deltaTime;
        mSpendTime += Time.deltaTime;

        Vector3 deltaScale = Vector3.one;

        float evalVal = mTime / mRealLoopSec;
        // Overshoot is dropped: with 0.5 s loops and mTime at 0.52, the curve is read at 1 and the
        // loop restarts from 0.
        if(evalVal > 1f)
        {
            evalVal = 1f;
            mTime = 0f;
        }

        if(mSpendTime >= 0f)
        {
            // DoEnd is called on every frame from then on, not just once.
            if(mSpendTime >= mDuration)
            {
                DoEnd();
            }
        }


        deltaScale = mCurve.Evaluate(evalVal) * Vector3.one;

        transform.localScale = deltaScale;
    }
}
