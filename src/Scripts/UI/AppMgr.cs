/*
 * Keeps one static TimeMgr for the app: the first Awake creates it, later ones clear it, and each
 * Update advances it by Time.deltaTime. DebugScreen is hidden when found.
 */
using UnityEngine;

public class AppMgr : MonoBehaviour
{
    [Header("全局曲线")]
    public GlobalCurves31 mTotalCurves;
    static TimeMgr mGlobalTimeMgr;
    public static TimeMgr timeMgr { get {return mGlobalTimeMgr;} }
    void Awake() 
    {
        if (mGlobalTimeMgr == null) {
            mGlobalTimeMgr = new TimeMgr();
        }
        else {
            mGlobalTimeMgr.Clear();
        }
        transform.Find("BG/Scroll View/Viewport/DebugScreen")?.gameObject.SetActive(false);
    }
    void Update()
    {
        var deltaTime = Time.deltaTime;
        mGlobalTimeMgr.Logic(deltaTime);
    }
}
