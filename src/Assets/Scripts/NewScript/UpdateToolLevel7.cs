/*
 * Start reads type once and either starts a self-restarting coroutine, sets an action, or does
 * both, and FixedUpdate runs that action every physics step. Sprite cycling rotates the target's
 * children, case 3 eases x toward gameObjects[0], case 4 walks between the x positions of
 * gameObjects[0] and gameObjects[1], and case 5 bobs y along a sine.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class UpdateToolLevel7 : MonoBehaviour
{
    /// <summary>
    /// Values 1 to 5 select a behaviour; any other value leaves the object idle.
    /// </summary>
    public int type;
    public float moveSpeed = -4f;
    public float amplitude = 0.5f;
    public System.Action action;
    public float timer;
    public GameObject[] gameObjects;
    void Start()
    {
        switch (type)
        {
            case 1:
                StartCoroutine(_ChangeTargetTransformSprite(transform));
                break;
            case 2: //江水
                StartCoroutine(_ChangeTargetTransformSprite(transform.Find("wave"), 0.5f));
                transform.DOLocalMove(Vector3.zero, 2);
                break;
            case 3: //小猫下落
                StartCoroutine(_ChangeTargetTransformPosXToTarget(transform, gameObjects[0].transform));
                break;
            case 4: //圆视界
                StartCoroutine(_ChangeTargetTransformSprite(transform.Find("baseImage"), 0.5f));
                action = UpdateMoveCircle;
                break;
            case 5: //浮游动画
                action = GameObjFloat;
                break;
            default:
                break;
        }
    }

    private void FixedUpdate()
    {
        if (action != null)
        {
            action();
        }
    }

    void ChangeTargetTransformSprite(Transform target)
    {
        // With children A, B, C, A is hidden, moved to the end and shown again, giving B, C, A, so
        // the next call acts on B.
        target.GetChild(0).gameObject.SetActive(false);
        target.GetChild(0).SetAsLastSibling();
        target.GetChild(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// 游戏对象精灵不停切换
    /// </summary>
    IEnumerator _ChangeTargetTransformSprite(Transform target, float time = 0.1f)
    {
        ChangeTargetTransformSprite(target);
        yield return new WaitForSeconds(time);
        // The coroutine restarts itself rather than looping, so cycling continues until the
        // component's coroutines stop.
        StartCoroutine(_ChangeTargetTransformSprite(target, time));
    }

    /// <summary>
    /// Velocity that SmoothDamp carries between calls; it must persist across coroutine runs.
    /// </summary>
    Vector3 speed;
    
    /// <summary>
    /// 物体的pos.x不断向指定transform悬停
    /// </summary>
    IEnumerator _ChangeTargetTransformPosXToTarget(Transform currentTransform, Transform targetTransform)
    {
        // Only x of the damped position is applied, so y and z stay where they are.
        currentTransform.SetPosX(Vector3.SmoothDamp(currentTransform.position, targetTransform.position, ref speed, 0.1f).x);
        yield return new WaitForSeconds(0.05f);
        StartCoroutine(_ChangeTargetTransformPosXToTarget(currentTransform, targetTransform));
    }

    /// <summary>
    /// 圆视界行走
    /// </summary>
    private void UpdateMoveCircle()
    {
        timer += Time.deltaTime;
        if (transform.position.x >= gameObjects[1].transform.position.x || transform.position.x <= gameObjects[0].transform.position.x)
        {
            moveSpeed = -moveSpeed;
            // The sign of moveSpeed and scale x flip together, so the object mirrors when it
            // turns.
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }

        transform.localPosition = new Vector3(transform.localPosition.x + moveSpeed, transform.localPosition.y, transform.localPosition.z);
    }

    /// <summary>
    /// 物体上下行走
    /// </summary>
    private void GameObjFloat()
    {
        timer += Time.fixedDeltaTime;
        // Each step adds amplitude times sin(timer) times 0.01; with amplitude 0.5 that peaks at
        // 0.005 units per step.
        float yy = transform.position.y + amplitude * Mathf.Sin(timer) * 0.01f;
        transform.position = new Vector3(transform.position.x, yy, transform.position.z);
    }
}
