/*
 * Supplies Shooter bullet functions. Each one flies a freshly spawned bullet along its own
 * rotation, fades it over the last 30% of its life and destroys it when the move ends. param[0]
 * must be a boxed float duration, which Shooter.DoFire passes as mBulletDuration.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class InitShooter
{
    public static void SprayFun(Transform source, params object[] param)
    {
        float curDuration = (float)param[0];
        float dis = HKTools.GetRanRateValue(80, 0.2f);
        float fadeSec = curDuration * 0.3f;
        Vector3 pos = source.localPosition;
        float angle = source.localEulerAngles.z;
        // The travel direction is the bullet's z rotation minus 90 degrees.
        angle -= 90;
        // Spray drops aimed inside this band travel only 70% as far.
        if(angle > 60 && angle < 120)
        {
            dis = dis * 0.7f;
        }
        pos.x += HKTools.GetCos(angle) * dis;
        pos.y += HKTools.GetSin(angle) * dis;
        // Fading starts after 70% of the duration, e.g. a 1 s life fades from 0.7 s to 1 s.
        source.GetComponent<Image>().DOFade(0f, fadeSec).SetDelay(curDuration - fadeSec);
        source.DOLocalMoveX(pos.x, curDuration);
        source.DOLocalMoveY(pos.y, curDuration).OnComplete(() =>
        {
            Object.Destroy(source.gameObject);
        });

        MyDebug.Print("WaterTapCtrl SprayFun " + dis + " angle:" + angle + " " + pos, PrintStackType.OnlyLastFun);
    }
    public static void ColoredRibbon(Transform source, params object[] param)
    {
        float curDuration = (float)param[0];
        // Ribbons travel a randomised distance based on 120 instead of 80, with no shortened band.
        float dis = HKTools.GetRanRateValue(120, 0.2f);
        float fadeSec = curDuration * 0.3f;
        Vector3 pos = source.localPosition;
        float angle = source.localEulerAngles.z;
        angle -= 90;
        pos.x += HKTools.GetCos(angle) * dis;
        pos.y += HKTools.GetSin(angle) * dis;
        source.GetComponent<Image>().DOFade(0f, fadeSec).SetDelay(curDuration - fadeSec);
        source.DOLocalMoveX(pos.x, curDuration);
        source.DOLocalMoveY(pos.y, curDuration).OnComplete(() =>
        {
            Object.Destroy(source.gameObject);
        });
    }
}
