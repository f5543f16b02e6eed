/*
 * Animates the water for a tap. Opening shows the water image and slides it from the StartPos
 * marker to the EndPos marker over mFullWaterSec. Closing waits mWaitToAlphaSec, then fades the
 * image out over 2 seconds and hides it. Every DoPress first cancels running tweens and any
 * pending fade, so a new press overrides the previous one. Start must run before DoPress, because
 * it caches the Img child and both markers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WaterTapCtrl : MonoBehaviour
{
    [Header("水龙头")]
    public Transform mWaterTap;
    [Header("水几秒装满")]
    public float mFullWaterSec;
    [Header("关水后几秒开始半透明消失")]
    public float mWaitToAlphaSec;

    private Image mWaterImg;
    private Vector3 mWaterStartPos;
    private Vector3 mWaterEndPos;
    private string mCurrentSound;

    private bool mIsOpen;

    /// <summary>
    /// Pending fade coroutine, kept so ClearAnims can stop it; set to null once its wait has ended.
    /// </summary>
    private System.Collections.IEnumerator mAlphaEnumerator;

    // Start is called before the first frame update
    void Start()
    {
        mWaterImg = transform.Find("Img").GetComponent<Image>();
        mWaterStartPos = transform.Find("StartPos").localPosition;
        mWaterEndPos = transform.Find("EndPos").localPosition;
        mIsOpen = false;
    }

    public void DoPress(bool openOrClose)
    {
        ClearAnims();
        mIsOpen = openOrClose;

        Transform waterTransform = mWaterImg.transform;
        GameObject waterObject = mWaterImg.gameObject;
        if(openOrClose)
        {
            Color curColor = mWaterImg.color;
            // Restores full opacity in case a fade had started before this open.
            if(curColor.a < 1f)
            {
                curColor.a = 1f;
                mWaterImg.color = curColor;
            }
            if(!waterObject.activeSelf)
            {
                waterObject.SetActive(true);
                waterTransform.localPosition = mWaterStartPos;
                waterTransform.DOLocalMove(mWaterEndPos, mFullWaterSec);
            }
            else
            {
                // Water that is already shown resumes toward EndPos from where it is, again over
                // the full mFullWaterSec.
                if(waterTransform.localPosition != mWaterEndPos)
                {
                    waterTransform.DOLocalMove(mWaterEndPos, mFullWaterSec);
                }
            }
        }
        else
        {
            mAlphaEnumerator = WaitToFun(mWaitToAlphaSec);
            StartCoroutine(mAlphaEnumerator);

            if (!string.IsNullOrEmpty(mCurrentSound))
            {
                AudioManager.Instance.StopMusicByGUID(mCurrentSound);
            }
        }
    }

    private void ClearAnims()
    {
        // Kills tweens on this object, on the water transform (the moves) and on the Image itself
        // (the fade).
        DOTween.Kill(transform);
        DOTween.Kill(mWaterImg.transform);
        DOTween.Kill(mWaterImg);
        if(mAlphaEnumerator != null)
        {
            StopCoroutine(mAlphaEnumerator);
        }
        MyDebug.Print("WaterTapCtrl.ClearAnims " + mIsOpen, PrintStackType.OnlyLastFun);
    }

    private System.Collections.IEnumerator WaitToFun(float sec)
    {
        yield return new WaitForSeconds(sec);
        MyDebug.Print("WaterTapCtrl.WaitToFun " + mIsOpen, PrintStackType.OnlyLastFun);
        float durSec = 2f;
        mWaterImg.DOFade(0f, durSec).OnComplete(() => {
            MyDebug.Print("AlphaEnd hide water!", PrintStackType.OnlyLastFun);
            mWaterImg.gameObject.SetActive(false);
        });

        // Cleared once the fade tween is started; from then on only ClearAnims' tween kill cancels
        // the fade.
        mAlphaEnumerator = null;
    }
}
