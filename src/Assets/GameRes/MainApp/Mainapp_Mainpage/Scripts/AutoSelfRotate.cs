/*
 * Spins its own transform around the Z axis every frame at _rotateSpeed degrees per second, so the
 * speed does not depend on the frame rate.
 */
using UnityEngine;

namespace MainApp
{
    public class AutoSelfRotate : MonoBehaviour
    {
        [SerializeField]
        private float _rotateSpeed = 1f;

        private void Update()
        {
            // Multiplying by Time.deltaTime makes the speed per second, so at a speed of 90 and 60
            // fps each frame turns 1.5 degrees, which is a quarter turn per second.
            base.transform.Rotate(Vector3.forward, _rotateSpeed * Time.deltaTime);
        }

        //自制混淆代码 勿动
        void pricessworld()
        {

            int worldskill = 111;

            if (worldskill != 1 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2)
            {

            }
            else
            {

            }

        }

        //自制混淆代码 勿动
    }
}
