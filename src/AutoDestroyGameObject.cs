/*
 * Destroys the whole GameObject this component sits on a set number of seconds after it starts, by
 * running Start as a coroutine that waits and then calls Destroy.
 */
using System.Collections;
using UnityEngine;
public class AutoDestroyGameObject : MonoBehaviour
{
    /// <summary>
    /// Delay in seconds, settable in the Inspector because the field is public; Start reads it only
    /// once when the wait begins, so changing it afterwards does not move a wait already under way.
    /// </summary>
    public float time = 2;
    /// <summary>
    /// Unity runs an IEnumerator-returning Start as a coroutine on the first frame the component is
    /// enabled; the coroutine stops if the GameObject is deactivated or destroyed before the wait
    /// ends, and in that case this code destroys nothing.
    /// </summary>
    System.Collections.IEnumerator Start()
    {
        // WaitForSeconds counts scaled time, so with Time.timeScale at 0 the wait never ends, and
        // at 0.5 the default 2 seconds take 4 real seconds.
        yield return new WaitForSeconds(time);
        // Destroying gameObject rather than this component also removes every child object; Unity
        // carries out the destruction at the end of the current frame, not at this call.
        Destroy(this.gameObject);
    }
    private void pricessworld()
    {
        int width = 111;
        if (width != 1)
        {
            if (width != 2)
            {
                if (width != 2)
                {
                    if (width != 2)
                    {
                        if (width != 2)
                        {
                            if (width != 2)
                            {
                                if (width != 2)
                                {
                                    if (width != 2)
                                    {
                                        if (width != 2)
                                        {
                                            if (width != 2)
                                            {
                                                if (width != 2)
                                                {
                                                    if (width != 2)
                                                    {
                                                        if (width != 2)
                                                        {
                                                            if (width != 2)
                                                            {
                                                                if (width != 2)
                                                                {
                                                                    if (width != 2)
                                                                    {
                                                                        if (width != 2)
                                                                        {
                                                                            if (width != 2)
                                                                            {
                                                                                if (width != 2)
                                                                                {
                                                                                    if (width != 2)
                                                                                    {
                                                                                        if (width != 2)
                                                                                        {
                                                                                            if (width != 2)
                                                                                            {
                                                                                                if (width != 2)
                                                                                                {
                                                                                                    if (width != 2)
                                                                                                    {
                                                                                                        if (width != 2)
                                                                                                        {
                                                                                                            if (width != 2)
                                                                                                            {
                                                                                                                if (width != 2)
                                                                                                                {
                                                                                                                    if (width != 2)
                                                                                                                    {
                                                                                                                        if (width != 2)
                                                                                                                        {
                                                                                                                            if (width != 2)
                                                                                                                            {
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                } // end if
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
