using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;

// This script is a utility for playing image animations by switching between child objects.
// It can be used for simple flipbook effects, UI transitions and flip effects.
// 此脚本是一个 通过切换子对象播放图片动画的工具。
// 他可用于简单的手动动画翻页 ， UI过渡动画和翻转特效等
public class Anim9 : MonoBehaviour
{
    public float time = 0.2f;
    public int type = 1; // 1:frame animation. 2: alpha animation. 3: flip X animation

    public bool isPlaying; // Flag to indicate if the animation is playing
    Coroutine cor; // Coroutine for managing animation playback
    int index; // Current frame index for the flipbook animation


    private void OnEnable()
    {
        // Check if the game object has more than one child (to support frame animations)
        if (transform.childCount > 1 || type == 3)
        {
            cor = StartCoroutine(Cor()); // Start the animation coroutine
            isPlaying = true;
        }
    }

    private void OnDisable()
    {
        // Stop the animation when the object is disabled
        if (cor != null)
        {
            StopCoroutine(cor);
            isPlaying = false;
            cor = null;
        }
    }

    /// <summary>
    /// Starts only when not already running. The frame index is kept, so playback resumes where it
    /// stopped.
    /// </summary>
    public void Play()
    {
        if (cor == null)
        {
            cor = StartCoroutine(Cor()); // Start the animation coroutine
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

            // Reset all children to inactive and enable the first child
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }

            // Runs only if a coroutine was running, and index is not reset.
            if (transform.childCount > 0) transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    IEnumerator Cor()
    {
        while (true)
        {
            // Frame animation logic
            if (type == 1)
            {
                // Activate only the current frame and deactivate others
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

                // Reset to the first frame if the last frame is reached
                if (index > transform.childCount - 1)
                {
                    index = 0;
                }

                yield return new WaitForSeconds(time);
            }
            // Alpha animation logic
            else if (type == 2)
            {
                // Fade out the previous frame
                if (index - 1 < 0)
                {
                    // At index 0 the previous frame wraps to the last child.
                    transform.GetChild(transform.childCount - 1).GetComponent<Image>().DOFade(0, time / 2).SetEase(Ease.Linear);
                }
                else
                {
                    transform.GetChild(index - 1).GetComponent<Image>().DOFade(0, time / 2).SetEase(Ease.Linear);
                }

                // Fade in the current frame
                transform.GetChild(index).GetComponent<Image>().DOFade(1, time / 2).SetEase(Ease.Linear);
                // Fades last time/2 but each step waits time*2, so at 0.2 the fades finish in 0.1s
                // and the next step starts 0.4s after this one.
                yield return new WaitForSeconds(time * 2);

                index++;

                // Reset to the first frame if the last frame is reached
                if (index > transform.childCount - 1)
                {
                    index = 0;
                }
            }
            // Flip X animation logic
            else if (type == 3)
            {
                // The wait comes first, so the first flip happens only after one interval.
                yield return new WaitForSeconds(time);
                // Only an x of exactly 1 flips to -1. Any other x goes back to one. Both branches
                // also set y and z to 1.
                if(transform.localScale.x == 1)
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
