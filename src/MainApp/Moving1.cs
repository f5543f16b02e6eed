/*
 * Every frame, pins each child after the first to local position (250, 200, 0), so added children
 * stack on one spot; child 0 is left alone.
 */
using UnityEngine;

namespace MainApp
{
    public class Moving1 : MonoBehaviour
    {
        void Start()
        {
            
        }

        void Update()
        {
            if (transform.childCount != 1)
            {
                for (int i = 1; i < transform.childCount; i++)
                {
                    transform.GetChild(i).localPosition=new Vector3(250,200,0);
                }
            }                    
        }
    }
}
