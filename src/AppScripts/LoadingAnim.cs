// The loading scene's animation: PlayCompleteAni plays its closing part and calls back when it ends.
using System;
using System.Collections;
using UnityEngine;

public class LoadingAnim : MonoBehaviour
{
    const float CompleteTime = 1f;

    public void PlayCompleteAni(Action callback)
    {
        StartCoroutine(Complete(callback));
    }

    IEnumerator Complete(Action callback)
    {
        yield return new WaitForSeconds(CompleteTime);
        callback?.Invoke();
    }
}
