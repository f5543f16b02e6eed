/*
 * Loops one of three animations on a coroutine, picked by `type`. Mode 1 shows one child at a time
 * in turn every `time` seconds. Mode 2 cross-fades the Image alpha of neighbouring children with
 * DOTween. Mode 3 mirrors the object horizontally every `time` seconds. The coroutine starts on
 * enable or through Play and stops on disable or through Stop; `cor` and `isPlaying` record
 * whether it is running, and `index` is never reset, so a restart resumes at the same child.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Anim48 : MonoBehaviour
{
    public float time = 0.2f;
    public int type = 1;//1 fromstart 2 ani 3 ani2
    public bool isPlaying = false;

    Coroutine cor;
    void OnEnable()
    {
        // Mode 3 animates the object itself, so it needs no children; the other modes only
        // autostart with at least two children to alternate between.
        if (transform.childCount > 1 || type == 3)
        {
            cor = StartCoroutine(Cor());
            isPlaying = true;
        }
    }
    void OnDisable()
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
        if (cor == null)
        {
            cor = StartCoroutine(Cor());
            isPlaying = true;
        }
    }
    public void Stop()
    {
        if (cor != null)
        {
            StopCoroutine(cor);
            isPlaying = false;
            cor = null;
            // Only when a loop was running does Stop reset the visible frame: it hides every
            // child, then shows the first.
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            if (transform.childCount > 0) transform.GetChild(0).gameObject.SetActive(true);
        }
    }
    int index = 0;
    System.Collections.IEnumerator Cor()
    {
        while (true)
        {
            if (type == 1)
            {
                for (int i = 0; i < this.transform.childCount; i++)
                {
                    if (i != index)
                    {
                        this.transform.GetChild(i).gameObject.SetActive(false);

                    }
                    else
                    {
                        this.transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
                index++;
                if (index > this.transform.childCount - 1)
                {
                    index = 0;
                }
                yield return new WaitForSeconds(time);
            }
            else if (type == 2)
            {
                // The previous child wraps to the last one: with 3 children and index 0, child 2
                // fades out while child 0 fades in. Each fade takes time/2, and the step then
                // waits time*2.
                if (index - 1 < 0)
                {
                    this.transform.GetChild(this.transform.childCount - 1).GetComponent<Image>().DOFade(0, time / 2).SetEase(Ease.Linear);

                }
                else
                {
                    this.transform.GetChild(index - 1).GetComponent<Image>().DOFade(0, time / 2).SetEase(Ease.Linear);

                }
                this.transform.GetChild(index).GetComponent<Image>().DOFade(1, time / 2).SetEase(Ease.Linear);
                yield return new WaitForSeconds(time * 2);
                index++;
                if (index > this.transform.childCount - 1)
                {
                    index = 0;
                }
            }
            else if (type == 3)
            {
                yield return new WaitForSeconds(time);
                // Flips x between 1 and -1; any other x value is set back to one.
                if (transform.localScale.x == 1)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
                else
                    transform.localScale = Vector3.one;
            }
        }
    }
}
