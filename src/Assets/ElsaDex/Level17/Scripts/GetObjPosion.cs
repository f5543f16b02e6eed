/*
 * Logs the world position of obj, followed by asterisks, on each frame the space key goes down.
 */
using UnityEngine;

namespace MAINAPP
{
    public class GetObjPosion : MonoBehaviour
    {
        public GameObject obj;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Debug.Log(obj.transform.position.ToString() + "*******");
            }
        }
    }
}
