/*
 * Loops an animation while the object is enabled: type 1 shows one child at a time, type 2
 * cross-fades the children's Images with DOTween, and type 3 mirrors the object horizontally. The
 * single cor handle keeps Play from starting a second loop. OnDisable stops the loop, and Stop
 * also resets the children so only the first one shows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AnimFrame2 : MonoBehaviour
{
    public float time = 0.2f;
    public bool isPlaying;
    public int type = 1;
    Coroutine cor;
    int index;
    private void OnEnable()
    {
        // Starts automatically when there is more than one child to switch, in flip mode, or when
        // isPlaying was already set, for example in the inspector.
        if (transform.childCount > 1 || type == 3 || isPlaying)
        {
            cor = StartCoroutine(Cor());
            isPlaying = true;
        }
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
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            // The guard avoids GetChild(0) failing on an object that has no children.
            if (transform.childCount > 0) transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    IEnumerator Cor()
    {
        // The loop never ends on its own; only StopCoroutine through Stop or OnDisable ends it.
        while (true)
        {
            //逐一切换
            if (type == 1)
            {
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
            //淡入淡出
            else if (type == 2)
            {
                // Fades out the previous child, wrapping to the last child when index is 0, and
                // fades in the current one; time 0.2 gives 0.1 s fades and a 0.4 s step, and every
                // child needs an Image.
                if (index - 1 < 0)
                {
                    transform.GetChild(transform.childCount - 1).GetComponent<Image>().DOFade(0, this.time / 2).SetEase(Ease.Linear);
                }
                else
                {
                    transform.GetChild(index - 1).GetComponent<Image>().DOFade(0, this.time / 2).SetEase(Ease.Linear);
                }
                transform.GetChild(index).GetComponent<Image>().DOFade(1, this.time / 2).SetEase(Ease.Linear);
                yield return new WaitForSeconds(this.time * 2);
                index++;
                if (index > transform.childCount - 1)
                {
                    index = 0;
                }
            }
            //反转
            else if(type == 3)
            {
                yield return new WaitForSeconds(time);
                // Any x other than exactly 1, including -1, resets the scale to one, so the object
                // flips every time seconds.
                if (transform.localScale.x == 1)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
                else
                {
                    transform.localScale = Vector3.one;
                }
            }

         
        }
    }
}
