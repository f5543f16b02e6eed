/*
 * Button-driven spawner. Each click creates a random prefab under _Parent at _point, animates it
 * to _move and then starts its fall-down effect, up to MaxNumber items.
 */
using DG.Tweening;
using MainApp.Script.Drag2D;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class InstanceObject : MonoBehaviour
    {
        public Button paper;
        public GameObject[] _prefab;
        /// <summary>
        /// Items are added but never removed here, so Count is the total spawned since start.
        /// </summary>
        public List<DragItem2D> paperList = new List<DragItem2D>();
        public int MaxNumber;
        public string _audioName;
        public bool isDestroy;
        public Transform _Parent;//生成物的父物体
        public Vector3 _point;//生成后的位置
        public Vector3 _move;//生成后的移动动画
        private void Awake()
        {
            if (paper!=null)
            {
                paper.onClick.AddListener(OnClick);
            }
        }

        private void OnClick()
        {
            // MaxNumber of -1 means no limit. With MaxNumber 3, the fourth click spawns nothing
            // and destroys the spawner when isDestroy is set.
            if (paperList.Count < MaxNumber || MaxNumber == -1)
            {
                if (_audioName != "")
                {
                    Util.PlaySoundName(_audioName);
                }
                int i = 0;
                if (_prefab.Length > 1)
                {
                    // Random.Range with ints excludes the upper bound, so any index from 0 to
                    // Length-1 can be picked.
                    i = Random.Range(0, _prefab.Length);
                }
                DragItem2D paperchilrd = GameObject.Instantiate(_prefab[i]).GetComponent<DragItem2D>();
                paperList.Add(paperchilrd);
                paperchilrd.transform.SetParent(_Parent);
                paperchilrd.transform.localPosition = _point;
                // SetParent keeps the world transform by default, which changes the local values,
                // so position and scale are set again afterward.
                paperchilrd.transform.localScale = Vector3.one;
                // The last sibling draws on top of the other UI children.
                paperchilrd.transform.SetAsLastSibling();
                paperchilrd.GetComponent<RectTransform>().DOLocalMove(_move, 0.5f).OnComplete(() =>
                {
                    paperchilrd.TriggerFallDownEffect(false);
                }
                );

            }
            else
            {
                if (isDestroy)
                {
                    Destroy(gameObject);
                }

            }
        }
    }
}
