/*
 * Runs several independent, time-driven animations on a UI object or on transforms passed in: it
 * steps or toggles which child is shown, fades an Image's alpha, rotates, scales, and moves
 * objects toward a point. Each public entry stores its arguments in instance fields and then
 * starts a coroutine by name, and that coroutine reads those fields every frame. A second call
 * made before the first coroutine ends can overwrite what the running coroutine sees. Boolean
 * gates are cleared when a guarded animation starts and set again when it ends, so calls made in
 * between are dropped. UpdateMove instead sets a flag that Update checks every frame, and Play
 * picks its branch from e_Anim.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class AnimFrame : MonoBehaviour
{
    /// <summary>
    /// Selects the branch Play takes; the direction value does nothing.
    /// </summary>
    public E_anim e_Anim;
    public float time = 0.2f;
    public bool isPlaying;
    public Vector3 startPos;
    public Vector3 endPos;
    public int type = 1;
    public float fadeSpeed;
    public float waterTime;
    /// <summary>
    /// Cleared while the Color coroutine runs, so ColorFade calls made in the meantime are ignored.
    /// </summary>
    private bool canClickFade = true;
    /// <summary>
    /// Shared by Move, DirectilyMoveIE and RepeatDirectilyMoveIE, so while any one of them runs,
    /// none of the three can start.
    /// </summary>
    private bool canClickMove = true;
    private bool canSetAnimatorActive = true;
    /// <summary>
    /// Holds the Animator-enabled duration and is also overwritten as the spin duration by the
    /// constant-speed Rotate overload, so the two share one value.
    /// </summary>
    private float animatorActiveTime = 2f;
    public Image image;
    private Vector3 targetPos;
    public float moveSpeed;
    private Coroutine cor; //声明一个协程
    /// <summary>
    /// When false, the next Move heads to endPos; when true, it heads to startPos.
    /// </summary>
    private bool isGo; //判断当时当前走的方向
    /// <summary>
    /// Child that the next ChangeState call shows; it wraps to 0 after the last child.
    /// </summary>
    private int index;

    public int Index { get => index; set => index = value; }
    public bool CanClickFade { get => canClickFade; set => canClickFade = value; }

    void Start()
    {

    }

    public void SetAnimType(E_anim e_Anim)
    {
        this.e_Anim = e_Anim;
    }

    private void OnDisable()
    {
        if (cor != null)
        {
            StopCoroutine(cor);
            isPlaying = false;
            cor = null;
        }
    }

    public void Play()
    {
        switch (e_Anim)
        {
            case E_anim.state:
                ChangeStateS();
                break;
            case E_anim.state0:
                ChangeStateF();
                break;
            // Starts the fade with whatever startAlpha, targetAlpha, fadeTime and image were last
            // stored, for example by an earlier ColorFade, and does not check canClickFade.
            case E_anim.color:
                StartCoroutine("Color");
                break;
            case E_anim.move:
                if (canClickMove)
                {
                    StartCoroutine("Move");
                }
                break;
            case E_anim.direction:
                break;
            default:
                break;
        }
    }

    public void Stop()
    {
        if (cor != null)
        {
            StopCoroutine(cor);
            isPlaying = false;
            cor = null;
            for (int i = 0; i < transform.childCount; i++)
            {

                transform.GetChild(i).gameObject.SetActive(false);
            }
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    [Header("AnimatorActive")]
    private UnityAction animActiveAction;

    public bool canRotate = true;

    /// <summary>
    /// 播放动画
    /// </summary>
    public void SetAnimatorActive(GameObject obj, float activeTime, UnityAction action = null)
    {
        // Drops the call while an earlier Animator run is still timing out.
        if (!canSetAnimatorActive) return;
        canSetAnimatorActive = false;
        animatorActiveTime = activeTime;
        animActiveAction = action;
        StartCoroutine("SetAnimatorActiveIE", obj);
    }

    IEnumerator SetAnimatorActiveIE(GameObject obj)
    {
        // obj must carry an Animator; it runs for activeTime seconds and is then disabled, after
        // which the callback fires and the gate reopens.
        obj.GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(this.animatorActiveTime);
        obj.GetComponent<Animator>().enabled = false;
        animActiveAction?.Invoke();
        canSetAnimatorActive = true;
    }




    public void ChangeStateF()
    {
        // Each child's own active flag is flipped separately, so open and close stay opposite only
        // if they start opposite; both children must exist under these names.
        transform.Find("open").gameObject.SetActive(!transform.Find("open").gameObject.activeSelf);
        transform.Find("close").gameObject.SetActive(!transform.Find("close").gameObject.activeSelf);
    }

    public void ChangeStateS()
    {
        StartCoroutine("ChangeState");
    }

    IEnumerator ChangeState()
    {
        // Shows only the child at index and hides the rest; with 3 children and index 2, child 2
        // shows and index wraps to 0, so each Play advances one child.
        for (int i = 0; i < transform.childCount; i++)
        {

            if (i != index)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }

        }

        index++;
        if (index > transform.childCount - 1)
        {
            index = 0;
        }
        yield return new WaitForSeconds(time);

    }



    UnityAction action1;
    public void ColorFade(float fadeTime, float startAlpha, float targetAlpha, Image targerObj, UnityAction action = null)
    {
        if (canClickFade)
        {
            this.action1 = action;
            this.startAlpha = startAlpha;
            this.fadeTime = fadeTime;
            this.targetAlpha = targetAlpha;
            this.image = targerObj;
            StartCoroutine("Color");
        }
    }

    private float targetAlpha;
    private float startAlpha;
    private float fadeTime;

    IEnumerator Color()
    {
        canClickFade = false;
        float sumTime = 0;
        float timeRatio = 0;

        // Alpha first snaps to startAlpha and then moves linearly; on the last frame timeRatio
        // passes 1 and Lerp clamps, so the alpha ends exactly at targetAlpha (fadeTime 0.5 at 60
        // fps takes about 30 frames).
        image.color = new Color(image.color.r, image.color.g, image.color.b, startAlpha);
        while (timeRatio < 1)
        {
            sumTime += Time.deltaTime;
            timeRatio = sumTime / fadeTime;
            float value = Mathf.Lerp(startAlpha, targetAlpha, timeRatio);
            image.color = new Color(image.color.r, image.color.g, image.color.b, value);
            yield return null;
        }
        // The callback runs before the gate reopens, so a ColorFade chained from inside the
        // callback is ignored.
        action1?.Invoke();
        canClickFade = true;
    }

    UnityAction rotateAction;
    Quaternion targetQua;
    Quaternion startQua;
    float rotateTime0;
    Transform targetObj0;

    public void Rotate(Vector3 startAngle, Vector3 targetAngle, float rotateTime, Transform targetObj, UnityAction action = null)
    {
        // Calls are dropped while a rotation runs; canRotate is public, so other code can also
        // hold this gate shut or open it.
        if (!canRotate) return;
        rotateAction = action;
        targetQua = Quaternion.Euler(targetAngle);
        startQua = Quaternion.Euler(startAngle);
        targetObj0 = targetObj;
        rotateTime0 = rotateTime;
        canRotate = false;
        StartCoroutine("RotateIE");
    }

    IEnumerator RotateIE()
    {
        float sumTime = 0;
        float timeRatio = 0;
        while (timeRatio < 1)
        {
            sumTime += Time.deltaTime;
            timeRatio = sumTime / rotateTime0;
            // Sets the world rotation; Quaternion.Lerp clamps the ratio, so the last frame lands
            // exactly on targetAngle.
            targetObj0.rotation = Quaternion.Lerp(startQua, targetQua, timeRatio);
            yield return null;
        }
        rotateAction?.Invoke();
        canRotate = true;
    }




    /// <summary>
    /// Applies rotateSpeed as Euler degrees per frame rather than per second, so the total turn
    /// depends on frame rate; (0,0,2) for 1 s at 60 fps turns about 120 degrees, and there is no
    /// gate.
    /// </summary>
    public void Rotate(Vector3 rotateSpeed, float rotateTime, Transform targetObj)
    {
        targetObj0 = targetObj;
        this.rotateSpeed = rotateSpeed;
        this.animatorActiveTime = rotateTime;
        StartCoroutine("RotateIEO");
    }

    IEnumerator RotateIEO()
    {
        float tempTime = 0;
        while (tempTime < animatorActiveTime)
        {
            tempTime += Time.deltaTime;
            targetObj0.Rotate(rotateSpeed);
            yield return null;
        }
    }





    Vector3 startScale;
    Vector3 targetScale;
    float telescopingTime;
    GameObject teleScopingObj;

    public void Telescoping(Vector3 startScale, Vector3 targetScale, float time, GameObject targetObj, UnityAction unityAction = null)
    {
        this.telescopingAction = unityAction;
        this.startScale = startScale;
        this.targetScale = targetScale;
        this.telescopingTime = time;
        this.teleScopingObj = targetObj;
        StartCoroutine("TelescopingIE");
    }

    IEnumerator TelescopingIE()
    {
        float loadingTime = 0;
        while (loadingTime < telescopingTime)
        {
            loadingTime += Time.deltaTime;
            // Clamping the last step makes the scale end exactly at targetScale, even when
            // deltaTime overshoots.
            if (loadingTime / telescopingTime >= 1)
            {
                loadingTime = telescopingTime;
            }
            Vector3 vec = Vector3.Lerp(startScale, targetScale, loadingTime / telescopingTime);
            teleScopingObj.transform.localScale = vec;
            yield return null;
        }
        telescopingAction?.Invoke();
        // The object is deactivated after the callback runs, so the callback still sees it active.
        teleScopingObj.SetActive(false);
    }

    Vector3 rotateSpeed;
    UnityAction telescopingAction;

    UnityAction UMAction;
    bool canUpdateMove;

    /// <summary>
    /// Only stores the move; Update then advances it one step per frame through TruelyUpdateMove.
    /// </summary>
    public void UpdateMove(float moveSpeed, Vector3 targetPos, Transform targetObj, UnityAction action = null)
    {
        this.targetPos = targetPos;
        this.moveSpeed = moveSpeed;
        targetObj0 = targetObj;
        UMAction = action;
        canUpdateMove = true;
    }

    public void TruelyUpdateMove(float moveSpeed, Vector3 targetPos, Transform targetObj, UnityAction action = null)
    {
        // Moves targetObj0 by at most moveSpeed*deltaTime per frame (speed 100 at 60 fps is about
        // 1.67 units); once within 0.1 units it stops the polling and runs the callback once.
        if (Vector3.Distance(targetObj0.localPosition, targetPos) > 0.1f)
        {
            targetObj0.localPosition =
                        Vector3.MoveTowards(targetObj0.localPosition, targetPos, moveSpeed * Time.deltaTime);
        }
        else
        {
            this.canUpdateMove = false;
            action?.Invoke();
        }
    }

    private void Update()
    {
        if (canUpdateMove)
        {
            TruelyUpdateMove(moveSpeed, targetPos, targetObj0, UMAction);
        }
    }

    UnityAction directilyMoveAction;
    public void DirectilyMove(float moveSpeed, Vector3 targetPos, Transform targetObj, UnityAction action = null)
    {
        if (!canClickMove) return;
        this.targetPos = targetPos;
        this.moveSpeed = moveSpeed;
        targetObj0 = targetObj;
        directilyMoveAction = action;
        StartCoroutine("DirectilyMoveIE");
    }

    IEnumerator DirectilyMoveIE()
    {
        canClickMove = false;
        // Stops once within 0.1 units, so the final position can sit up to 0.1 units short of
        // targetPos.
        while (Vector3.Distance(targetObj0.localPosition, targetPos) > 0.1f)
        {
            targetObj0.localPosition =
                       Vector3.MoveTowards(targetObj0.localPosition, targetPos, moveSpeed * Time.deltaTime);
            yield return null;
        }
        directilyMoveAction?.Invoke();
        canClickMove = true;
    }

    Vector3 startPosr;

    UnityAction unityAction2;
    public void RepeatDirectilyMove(float moveSpeed, Vector3 targetPos, Transform targetObj, UnityAction action = null)
    {
        if (!canClickMove) return;
        // Records the starting local position so the second leg can return there.
        startPosr = targetObj.localPosition;
        this.targetPos = targetPos;
        this.moveSpeed = moveSpeed;
        targetObj0 = targetObj;
        unityAction2 = action;
        StartCoroutine("RepeatDirectilyMoveIE");
    }

    IEnumerator RepeatDirectilyMoveIE()
    {
        canClickMove = false;
        while (Vector3.Distance(targetObj0.localPosition, targetPos) > 0.1f)
        {
            targetObj0.localPosition =
                       Vector3.MoveTowards(targetObj0.localPosition, targetPos, moveSpeed * Time.deltaTime);
            yield return null;
        }
        print(Vector3.Distance(targetObj0.localPosition, startPosr) > 0.1f);
        // The return leg runs at the same speed, and the callback fires only after the round trip.
        while (Vector3.Distance(targetObj0.localPosition, startPosr) > 0.1f)
        {
            targetObj0.localPosition =
                       Vector3.MoveTowards(targetObj0.localPosition, startPosr, moveSpeed * Time.deltaTime);
            yield return null;
        }
        unityAction2?.Invoke();
        canClickMove = true;
    }

    //移动协程
    IEnumerator Move()
    {
        canClickMove = false;
        if (!isGo)
        {
            targetPos = endPos;
        }
        else
        {
            targetPos = startPos;
        }
        // Moves this component's own transform rather than targetObj0, and stops within 0.2 units.
        while (Vector3.Distance(transform.localPosition, targetPos) > 0.2f)
        {

            transform.localPosition =
                        Vector3.MoveTowards(transform.localPosition, targetPos, moveSpeed * Time.deltaTime);
            yield return null;
        }

        // The direction flips only after a trip completes, so the next Play goes back the other
        // way.
        isGo = !isGo;
        canClickMove = true;
    }
}

/// <summary>
/// Each value selects one case in AnimFrame.Play.
/// </summary>
public enum E_anim
{
    state,
    state0,
    color,
    move,
    direction,
}
