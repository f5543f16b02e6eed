/*
 * Clears the isClean flag once it has stayed true for 30 seconds of accumulated frame time.
 */
using UnityEngine;

public class CheckHairClean : MonoBehaviour
{
    public bool isClean;
    float time;

    void Start()
    {
    }

    void Update()
    {
        if (isClean)
        {
            time += Time.deltaTime;
            if (time >= 30f)
            {
                time = 0;
                isClean = false;
            }
        }
    }
}
