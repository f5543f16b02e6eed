/*
 * Holds a random number from 1 to 16, since the integer Random.Range excludes 17, and rerolls it
 * once each time the close child becomes active.
 */
using UnityEngine;

public class Shark : MonoBehaviour
{
    public int number;
    private bool IsChange = new bool();
    void Start()
    {

    }

    void Update()
    {
        if (number == 0)
        {
            number=Random.Range(1, 17);
        }

        if (transform.Find("close").gameObject.activeSelf==true&&!IsChange)
        {
            number = 0;
            IsChange = true;
        }
        if (transform.Find("close").gameObject.activeSelf == false)
        {
           
            IsChange = false;
        }
    }
}
