/*
 * Rocks the object about z by a curve scaled to an amplitude randomised on each enable, looping
 * the curve over a randomised period. After Duration seconds the amplitude fades linearly over
 * SlowToStopSec. The clock then flattens and marks itself ended. When every sibling ShakeClock has
 * also ended, it hides itself and shows the sibling named Close. IsEnd exposes that end state to
 * the siblings' checks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShakeClock : MonoBehaviour
{
    [Header("震动曲线(旋转)")]
    [SerializeField]
    public MyCurve mCurve = null;
    [Header("角度偏差比:占最大角度比例-R/2<=n<R/2,0则无偏差")]
    public float mRanValueRate;
    [Header("最大震动角度")]
    public float mMaxShake = 30f;
    [Header("持续时间随机偏差比例:0则无偏差")]
    public float mRanTimeRate;

    /// <summary>
    /// Seconds of full-strength shaking before the slow-down.
    /// </summary>
    private const int Duration = 6;
    /// <summary>
    /// Length in seconds of the linear fade to rest.
    /// </summary>
    private const int SlowToStopSec = 4;
    /// <summary>
    /// Current amplitude multiplier; -1 marks a finished clock.
    /// </summary>
    private float mEffMaxValue;
    private float mStartEffValue;
    /// <summary>
    /// Curve period in seconds; the initial -1 lets InitDuration call mCurve.Init only on the first
    /// enable.
    /// </summary>
    private float mEffMaxSec = -1f;
    private float mTime;
    private float mTotalTime;

    private void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnEnable()
    {
        mTime = 0f;
        mTotalTime = 0f;
        float evalVal = 0f;
        // Sets the starting z angle to the raw curve value at time 0, before any amplitude
        // scaling.
        mCurve.GetValue(0f, ref evalVal);
        Vector3 angles = transform.eulerAngles;
        angles.z = evalVal;
        transform.eulerAngles = angles;

        if (!HKTools.IsZero(mRanValueRate))
        {
            // Amplitude offset: with mRanValueRate 0.2 and GetRanF returning 0.15, rate is 0.05
            // and the amplitude is 30 × 0.95 = 28.5.
            float rate = HKTools.GetRanF(mRanValueRate) - mRanValueRate / 2f;
            mEffMaxValue = mMaxShake * (1f - rate);
        }
        else
        {
            mEffMaxValue = mMaxShake;
        }
        // Kept as the base that the slow-down fades from.
        mStartEffValue = mEffMaxValue;
        InitDuration();
    }

    private void InitDuration()
    {
        if(mEffMaxSec < -0.1f)
        {
            mCurve.Init();
        }
        float stdTime = mCurve.GetDuration();
        if (!HKTools.IsZero(mRanTimeRate))
        {
            float rate = HKTools.GetRanF(mRanTimeRate) - mRanTimeRate / 2f;
            // Same offset scheme as the amplitude, applied to the curve's own duration; with no
            // time rate the period is 1 second.
            mEffMaxSec = stdTime * (1f - rate);
        }
        else
        {
            mEffMaxSec = 1f;
        }
    }

    public bool IsEnd()
    {
        // Ended only after the full-strength phase and once this clock has set its amplitude to
        // -1.
        return mTotalTime > Duration && mEffMaxValue < -0.1f;
    }

    // Update is called once per frame
    void Update()
    {
        mTime += Time.deltaTime;
        mTotalTime += Time.deltaTime;
        float evalVal = mTime / mEffMaxSec;
        float curAngle = 0f;
        bool isOk = mCurve.GetValue(evalVal, ref curAngle);
        // When GetValue reports true, the cycle restarts by zeroing mTime.
        if (isOk)
        {
            float slowOffSec = mTotalTime - Duration;
            if(slowOffSec < 0f)
            {
                mTime = 0f;
            }
            else
            {
                mTime = 0f;
                if(slowOffSec > 0f)
                {
                    if(slowOffSec < SlowToStopSec)
                    {
                        // Linear fade: 1 s into the slow-down, the amplitude is 75% of the start
                        // value.
                        mEffMaxValue = mStartEffValue * (1f - slowOffSec / SlowToStopSec);
                    }
                    else
                    {
                        // Runs once, because finishing sets mEffMaxValue to -1 and this test then
                        // fails.
                        if(mEffMaxValue >= -0.1f)
                        {
                            mEffMaxValue = -1f;
                            transform.eulerAngles = Vector3.zero;
                            Transform container = transform.parent;
                            bool isSelfCanClose = true;
                            // The hide-and-swap happens only while the container is active. Only
                            // siblings with a ShakeClock are checked, and any one that has not
                            // ended keeps this one shown.
                            if(container.gameObject.activeSelf)
                            {
                                ShakeClock otherClock = null;
                                for (int i = 0; i < container.childCount; i++)
                                {
                                    if(container.GetChild(i) == transform)
                                    {
                                        continue;
                                    }
                                    otherClock = container.GetChild(i).GetComponent<ShakeClock>();
                                    if (otherClock)
                                    {
                                        if(!otherClock.IsEnd())
                                        {
                                            isSelfCanClose = false;
                                            break;
                                        }
                                    }
                                }
                                if (isSelfCanClose)
                                {
                                    gameObject.SetActive(false);
                                    container.Find("Close").gameObject.SetActive(true);
                                }
                            }
                            // Returning skips this frame's angle write, leaving the zeroed
                            // rotation.
                            return;
                        }
                    }
                }
            }
            curAngle *= mEffMaxValue;
        }
        else
        {
            curAngle *= mEffMaxValue;
        }
        Vector3 csAngles = transform.eulerAngles;
        csAngles.z = curAngle;
        transform.eulerAngles = csAngles;
    }
}
