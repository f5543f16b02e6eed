/*
 * Shows the water image whenever the HoverItem2D enters a hover area. Nothing here hides it again,
 * so it stays visible afterwards.
 */
using MainApp.Script.Drag2D;
using UnityEngine;
namespace MAINAPP
{
    /// <summary>
    /// 水容器，用于装水，盛水图片的显示隐藏
    /// </summary>
    public class WaterContainer : MonoBehaviour
    {
        [SerializeField] private GameObject _water;
        [SerializeField] private HoverItem2D _hoverItem2D;

        private void Awake()
        {
            _hoverItem2D.OnHoverEnterEvent += HandleOnHoverEnterEvent;
        }

        private void HandleOnHoverEnterEvent(HoverArea2D obj)
        {
            _water.SetActive(true);
        }
    }
}
