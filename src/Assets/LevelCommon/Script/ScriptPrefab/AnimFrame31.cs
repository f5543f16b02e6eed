/*
 * Plays this object's children as a looping frame animation, one visible at a time: Awake hides
 * them all and shows the first, then Update moves to the next child every mFrameSec seconds and
 * wraps around after the last.
 */
using UnityEngine;

public class AnimFrame31 : MonoBehaviour
{
    [Header("帧间隔秒数")]
    public float mFrameSec = 1f;

    private float mTime;
    private int mCurFrameIdx;

    private void Awake()
    {
        // -1 makes the first AddFrame skip hiding anything and land on index 0.
        this.mCurFrameIdx = -1;
        for (int i = 0; i < this.transform.childCount; i++)
        {
            this.transform.GetChild(i).gameObject.SetActive(false);
        }
        this.AddFrame();
    }

    void Start()
    {
        MyDebug.Print("ShakeClock.Start " + this.mTime.ToString(),
            PrintStackType.OnlyLastFun);
    }

    private void OnEnable()
    {
        this.mTime = 0f;
    }

    private void AddFrame()
    {
        if (this.mCurFrameIdx >= 0)
        {
            this.transform.GetChild(this.mCurFrameIdx).gameObject.SetActive(false);
        }
        if (this.mCurFrameIdx < this.transform.childCount - 1)
        {
            this.mCurFrameIdx++;
        }
        else
        {
            this.mCurFrameIdx = 0;
        }
        this.transform.GetChild(this.mCurFrameIdx).gameObject.SetActive(true);
    }

    void Update()
    {
        this.mTime += Time.deltaTime;
        if (this.mTime >= this.mFrameSec)
        {
            // Subtracting keeps leftover time, so 1.3s elapsed at a 1s interval carries 0.3s over.
            this.mTime -= this.mFrameSec;
            this.AddFrame();
        }
    }
}
