/*
 * Customizes the draggable character for this level. It raises the Y floor to -310 and, on the
 * first Update with a model, moves the eat particle to fixed spots for the "baby" and "kid" ages.
 * Each frame it counts toward a blink unless typeIndex is 3, and every 13 seconds it plays
 * animation 1 and rotates the model to zero when the character is idle, unrotated and not under
 * Content1.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DragPlayerLevel46 : DragPlayerHK
{
    /// <summary>
    /// Set to false after the first Update that has a modelSpine, so the particle is placed only
    /// once.
    /// </summary>
    private bool mNeedChangeBabyEatPos = true;
    protected override float MinY
    {
        get { return -310f; }
    }
    protected override void Update()
    {
        if (mNeedChangeBabyEatPos && modelSpine!=null)
        {//兼容之前写的Baby被Hello后会重置位置 
            if (modelSpine.age == "baby")
            {
                Transform obj = transform.Find("particle_eat");
                Vector3 pos = obj.localPosition;
                pos.x = 0;
                pos.y = -115;
                obj.localPosition = pos;
                
            }
            if (modelSpine.age=="kid")
            {
                Transform obj1 = transform.Find("particle_eat");
                Vector3 pos = obj1.localPosition;
                pos.x = 0;
                pos.y = -80;
                obj1.localPosition = pos;
            }
            mNeedChangeBabyEatPos = false;
        }
        //眨眼
        if (isBlink&&modelSpine!=null&&modelSpine.typeIndex != 3)
        {
                // detalTime resets after each blink, so a blink starts every blinkTime seconds.
                detalTime += Time.deltaTime;
                if (detalTime >= blinkTime)
                {
                    StartCoroutine(aop());
                    detalTime = 0;
                }
        }
        //超过13秒后,播放动画并慢慢复位
        if (helloTime < 13)
        {
            // helloTime counts up to 13 s and then resets, whether or not the idle animation
            // actually plays.
            helloTime += Time.deltaTime;
        }
        else
        {
            helloTime = 0;
            // Idle here means no state, no object held and no animation name.
            if (state==null&&getObj==null&&string.IsNullOrEmpty(modelSpine.animationName))
            {
                if (transform.localEulerAngles==Vector3.zero&&transform.parent.name!="Content1")
                {
                    modelSpine.PlayAnim(1);
                    modelSpine.transform.DOLocalRotate(Vector3.zero, 1.5f).OnComplete(delegate
                    {
                        // The animation replays only if nothing has been picked up during the 1.5
                        // s rotation.
                        if (getObj==null)
                        {
                            modelSpine.PlayAnim(1);
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// Switches Blink off for 0.2 s and then back on.
    /// </summary>
    IEnumerator aop()
    {
        modelSpine.Blink(false);
        yield return new WaitForSeconds(0.2f);
        modelSpine.Blink(true);
    }
}
