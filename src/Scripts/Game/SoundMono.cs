/*
 * Plays mOnEnableSound each time the object is enabled, optionally skipping the first enable. The
 * sound plays either as a one-shot or as looping music that is stopped again on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundMono : MonoBehaviour
{
    [Header("OnEnable时播放音效")]
    public string mOnEnableSound;
    [Header("第一次Awake时是否播放声音")]
    public bool mPlaySoundOnFirstAwake = true;
    [Header("是否循环")]
    public bool mLoop = false;

    /// <summary>
    /// Counts enables that had a sound set, including a skipped first one.
    /// </summary>
    private int mPlayCount;
    private string mCurrentSound;

    // Start is called before the first frame update
    void Awake()
    {
        mPlayCount = 0;
    }

    private void OnEnable()
    {
        if(HKTools.IsEmpty(mOnEnableSound))
        {
            return;
        }
        // With mPlaySoundOnFirstAwake off, the first enable only raises the count, so playback
        // starts on the second enable.
        if(!mPlaySoundOnFirstAwake && mPlayCount < 1)
        {
            mPlayCount += 1;
            return;
        }
        mPlayCount += 1;
        if(mLoop)
        {
            Util.PlayMusic(mOnEnableSound, (str) => {
                MyDebug.Print("SoundMono.OnEnable " + mCurrentSound + " " + mOnEnableSound + " " + mPlayCount, PrintStackType.OnlyLastFun);
                // Stores the id handed back by PlayMusic; OnDisable uses it to stop the loop.
                mCurrentSound = str;
            }, 1f, true);
        }
        else
        {
            Util.PlaySoundName(mOnEnableSound, 1f, 0f, null);
        }
    }

    private void OnDisable()
    {
        MyDebug.Print("SoundMono.OnDisable " + mCurrentSound + " " + mOnEnableSound, PrintStackType.OnlyLastFun);
        // Only looping playback sets mCurrentSound, so one-shots are not stopped here.
        if (mCurrentSound != null)
        {
            AudioManager.Instance.StopMusicByGUID(mCurrentSound);
            mCurrentSound = null;
        }
    }
}
