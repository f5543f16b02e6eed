using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    /// <summary>
    /// 不被RectTransformScaller控制的Scaller脚本
    /// </summary>
    public class RectTransformScallerIgnore : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
