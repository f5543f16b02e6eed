/*
 * On each button click, optionally plays a random clip from _audio and steps through the children
 * of _parent, showing at most one of children 1 and up at a time. Child 0 is never touched.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace MAINAPP
{
    public class ChangeScreen : MonoBehaviour
    {
        public Button btn;
        public Transform _parent;

        public bool isopen;

        public string[] _audio;

        public int _number;
        private void Awake()
        {
            if (btn == null)
            {
                btn = GetComponent<Button>();
            }
            btn.onClick.AddListener(OnClick);
        }

        void OnClick()
        {
            _number += 1;
            // Sound plays only if the array is non-empty and its first entry is not empty; the int
            // Range upper bound is exclusive, so any entry can be picked.
            if (_audio.Length!=0 && _audio[0] != "")
            {
                int rand = Random.Range(0, _audio.Length);
                Util.PlaySoundName(_audio[rand]);
            }
            if (_number>= _parent.childCount)
            {
                _number = 0;
            }
            // Starts at 1, so child 0 keeps whatever state it has.
            for (int i = 1; i < _parent.childCount ; i++)
            {
                _parent.GetChild(i).gameObject.SetActive(false);
            }
            // Example with four children, starting from 0: clicks show 1, 2, 3, then wrap. With
            // isopen, the wrap shows child 1 and sets _number to 1. Otherwise all stay hidden and
            // the next click shows child 1.
            if (_number == 0)
            {
                _parent.GetChild(_number + 1).gameObject.SetActive(isopen);
                _number = isopen?1:0;
            }
            else 
            {
               _parent.GetChild(_number).gameObject.SetActive(true);
            }
        }
    }
}
