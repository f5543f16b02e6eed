/*
 * Image viewer: the left and right buttons step a wrapping index through _img's children and show
 * only the selected one, and the mask button hides _parent.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 描述 : 望远镜脚本
/// 创建时间 : 2022/12/20 11:53
/// 版本号 : v1.0
/// </summary>
namespace MAINAPP
{
    public class Telescope : MonoBehaviour
    {
        public GameObject _parent;
        public Button mask;
        public Button _left;
        public Button _right;

        public Transform _img;

        /// <summary>
        /// Index of the shown child, starting at 0; Start does not change which child is visible.
        /// </summary>
        private int _number;
 
        private void Start()
        {
            mask.onClick.AddListener(ClickMask);
            _left.onClick.AddListener(ClickLeft);
            _right.onClick.AddListener(ClickRight);
        }

        private void ClickMask()
        {
            _parent.SetActive(false);
        }
        private void ClickLeft()
        {
            Util.PlaySoundName("Click button");
            _number--;
            // Wraps below zero to the last child; with 4 children, 0 goes to 3. _img needs at
            // least one child.
            if (_number < 0)
            {
                _number = _img.childCount - 1;
            }
            // Hides every child before showing the chosen one, so exactly one is visible.
            CloseAllImg();
            _img.GetChild(_number).gameObject.SetActive(true);
        }


        private void ClickRight()
        {
            Util.PlaySoundName("Click button");
            _number++;
            // Wraps past the last child back to 0; with 4 children, 3 goes to 0.
            if (_number >= _img.childCount)
            {
                _number = 0;
            }
            CloseAllImg();
            _img.GetChild(_number).gameObject.SetActive(true);
        }

        private void CloseAllImg()
        {
            for (int i = 0; i < _img.childCount;i++)
            {
                _img.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
