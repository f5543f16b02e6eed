/*
 * Moves boxes along a chain of waypoint transforms while playback is on, and reparents each box
 * into the drag area of the segment it is travelling on. Each box carries a GetBoxMove whose
 * destPoint holds the index of the waypoint it is heading for; -1 means unknown, and then the two
 * nearest waypoints pick the segment through SetDestPoint. Init seeds destPoint for boxes already
 * placed, and Update advances every box not being dragged. The left, right and toggle buttons set
 * the direction and playback, and boxes fade out or in near waypoints 0 and 3 depending on
 * direction.
 */
using System.Collections.Generic;
using UnityEngine;
using MainApp.Script.Drag2D;
using DG.Tweening;
using UnityEngine.UI;
namespace MAINAPP
{
    public class BoxObjectMove : MonoBehaviour
    {
        /// <summary>
        /// Waypoints in path order. Going forward a box moves toward _Trs[destPoint]; going
        /// backward it moves toward _Trs[destPoint - 1].
        /// </summary>
        public Transform[] _Trs;
       
        public Transform[] _deTrs;
        /// <summary>
        /// Parents of the movable boxes, one per segment: a box with destPoint d (d &gt;= 1) is
        /// reparented to _dragArea[d - 1], so there must be an entry for every destPoint value
        /// above zero.
        /// </summary>
        public Transform[] _dragArea;

        /// <summary>
        /// Boxes that Update moves. Init, Update and the hover handler add to it, and CloseList
        /// removes a box when its drag begins.
        /// </summary>
        public List<Transform> _TrsList;

        public HoverArea2D hover;
        public Button leftBtn;
        public Button rightBtn;
        public Button clickBtn;

        /// <summary>
        /// isPlay gates all movement in Update; isSwitch true moves boxes toward higher waypoint
        /// indices, false toward lower ones.
        /// </summary>
        public bool isPlay;
        public bool isSwitch;
        public float _speed;
        public Image redLight;

        /// <summary>
        /// Scratch index of the nearest waypoint, reset before each nearest-point search in Init
        /// and Update.
        /// </summary>
        int _number;

        public string _leftAudio;
        public string _rightAudio;
        public string _clickAudio;

        /// <summary>
        /// Distance to the end waypoint below which a box's CanvasGroup alpha falls.
        /// </summary>
        public float _zeng;
         
        /// <summary>
        /// Distance threshold above which a box's alpha rises; the alpha steps in Update show which
        /// waypoint it is measured from.
        /// </summary>
        public float _jian;

        /// <summary>
        /// Alpha change per second while fading.
        /// </summary>
        public float _Dspeed;
         
        private void Start()
        {
            // A hovered item counts only when its parent carries a GetBoxMove, and the parent, not
            // the hovered item, goes into _TrsList.
            hover.OnHoverEnterEvent += Hover_OnHoverEnterEvent;
            hover.OnHoverExitEvent += Hover_OnHoverExitEvent;

            // Left and right both start playback and set the direction; the centre button only
            // toggles playback.
            leftBtn.onClick.AddListener(() =>
            {
                isPlay = true;
                isSwitch = false;
                Util.PlaySoundName(_leftAudio);
            });
            rightBtn.onClick.AddListener(() =>
            {
                isPlay = true;
                isSwitch = true;
                Util.PlaySoundName(_rightAudio);
            });
            clickBtn.onClick.AddListener(() =>
            {
                Util.PlaySoundName(_clickAudio);
                isPlay = !isPlay;
                // A zero duration makes the fade instant, so the light's alpha tracks isPlay at
                // once.
                redLight.DOFade(isPlay?1:0,0);
            }); 
            Init();
        }

        private void Hover_OnHoverEnterEvent(HoverItem2D obj)
        {
            if (obj.transform.parent.GetComponent<GetBoxMove>())
            {
                AddList(obj.transform.parent);
            }

        }

        private void Hover_OnHoverExitEvent(HoverItem2D obj)
        {
        }

       

        /// <summary>
        /// Seeds destPoint for every box already under a drag area, using the same nearest and
        /// second-nearest search that Update runs for boxes whose destPoint is -1.
        /// </summary>
        private void Init()
        {
            for (int i = 0; i < _dragArea.Length; i++)
            {
                for (int j = 0; j < _dragArea[i].childCount; j++)
                {
                    float min = float.MaxValue;
                    Transform _minTrs = null;// 最近点
                    Transform _minTrs2 = null;// 最近点
                    _number = 0;

                    _TrsList.Add(_dragArea[i].GetChild(j));
                    for (int k = 0; k < _Trs.Length; k++)
                    {
                        float dis = Vector3.Distance(_dragArea[i].GetChild(j).position, _Trs[k].position);
                        if (dis < min)
                        { 
                            min = dis;
                            // A new nearest waypoint pushes the old nearest into second place.
                            // Otherwise a waypoint closer than the current second replaces it, and
                            // the first waypoint that is not nearest fills an empty second slot.
                            _minTrs2 = _minTrs;
                            _minTrs = _Trs[k];
                            _number = k;
                        }
                        else if (_minTrs2 == null || dis < Vector3.Distance(_dragArea[i].GetChild(j).position, _minTrs2.position))
                        {
                            _minTrs2 = _Trs[k];
                        }
                    }

                    // Every child of every drag area needs a GetBoxMove; the stored value is the
                    // upper end of the segment the box lies on.
                    _dragArea[i].GetChild(j).GetComponent<GetBoxMove>().destPoint = SetDestPoint(_minTrs, _minTrs2, _number);
                }
            }
        }

        public void AddList(Transform _tr)
        {
            if (!_TrsList.Contains(_tr))
            {
                _TrsList.Add(_tr);
            }
        }
        public void CloseList(Transform _tr)
        {
            if (_TrsList.Contains(_tr))
            {
                _TrsList.Remove(_tr);
            } 
        }

        /// <summary>
        /// Turns the nearest waypoint index (sum) and the second-nearest waypoint (lastTrs) into
        /// the waypoint the box heads for, the upper end of its segment; nowTrs is not read.
        /// Example: if the nearest is _Trs[2] and the second-nearest is _Trs[1], the box is on
        /// segment 1-2 and gets 2; otherwise it gets 3. Nearest 0 gives 1, nearest 3 gives 3, and
        /// any other index falls back to 1.
        /// </summary>
        public int SetDestPoint(Transform nowTrs,Transform lastTrs,int sum)
        {
            switch (sum)
            {
                case 0:
                    return 1;
                case 1:
                    if (_Trs[sum - 1] == lastTrs)
                    {
                        return 1;
                    }
                    return 2;
 
                case 2:
                    if (_Trs[sum - 1] == lastTrs)
                    {
                        return 2;
                    }
                    return 3;
                case 3:
                        return 3;
                default:
                    return 1;
            }
            
        }

        // Update is called once per frame
        void Update()
        {
            if (isPlay)
            { 
                for (int i = 0; i < _dragArea.Length; i++)
                {
                    for (int j = 0; j < _dragArea[i].childCount; j++)
                    {
                        // While playing, boxes placed under a drag area by any means are picked up
                        // here each frame.
                        if (!_TrsList.Contains( _dragArea[i].GetChild(j)))
                        {
                            _TrsList.Add(_dragArea[i].GetChild(j));
                        }
                    }
                }

                for (int i = 0; i < _TrsList.Count; i++)
                {
                    // A dragged box stays where the pointer holds it; GetBoxMove has already reset
                    // its destPoint to -1.
                    if (_TrsList[i].GetComponent<GetBoxMove>().isDrag)
                    {
                        continue;
                    }

                    int sum = _TrsList[i].GetComponent<GetBoxMove>().destPoint;

                    // A value of -1 means the box has no segment yet, because it is new or was
                    // just dropped. Its segment is computed from its current position before it
                    // moves.
                    if (sum==-1)
                    {
                        float min = float.MaxValue;
                        Transform _minTrs = null;// 最近点
                        Transform _minTrs2 = null;// 最近点
                        _number = 0;

                        for (int k = 0; k < _Trs.Length; k++)
                        {
                            float dis = Vector3.Distance(_TrsList[i].position, _Trs[k].position);
                            if (dis < min)
                            {
                                min = dis;
                                _minTrs2 = _minTrs;
                                _minTrs = _Trs[k];
                                _number = k;
                            }
                            else if (_minTrs2 == null || dis < Vector3.Distance(_TrsList[i].position, _minTrs2.position))
                            {
                                _minTrs2 = _Trs[k];
                            }
                        }

                         sum= SetDestPoint(_minTrs, _minTrs2, _number);

                        _TrsList[i].GetComponent<GetBoxMove>().destPoint =sum ;
                    }

                    // Destination 0 has no segment before it, so the box keeps its parent.
                    // Otherwise it moves under the area of the segment ending at waypoint sum and
                    // keeps its world position, and that area re-sorts its children by anchored Y.
                    if (sum != 0)
                    {
                        Vector3 _vect = _TrsList[i].transform.position;

                        Transform _trans = _TrsList[i].transform;
                        _TrsList[i].transform.SetParent(_dragArea[sum-1]);
                        _trans.position = _vect;
                        _TrsList[i].transform.parent.GetComponent<DragArea2D>().SortChildrenSiblingByAnchoredPositionY();
                    }


                    if (isSwitch)
                    {
                        // Forward: steps toward _Trs[sum] at _speed units per second.
                        _TrsList[i].position = Vector3.MoveTowards(_TrsList[i].position, _Trs[sum].position, _speed * Time.deltaTime);

                        // Approaching waypoint 3, the box fades out once it is within _zeng.
                        if (sum==3)
                        {
                            if (Vector3.Distance(_TrsList[i].position, _Trs[sum].position) < _zeng)
                            {
                                _TrsList[i].GetComponent<CanvasGroup>().alpha -= Time.deltaTime*_Dspeed;
                            } 
                        }
                        // On the segment from waypoint 0 to 1, the box fades in once it is more
                        // than _jian from waypoint 0.
                        if (sum == 1)
                        {
                            if (Vector3.Distance(_TrsList[i].position, _Trs[0].position) > _jian)
                            {
                                _TrsList[i].GetComponent<CanvasGroup>().alpha += Time.deltaTime * _Dspeed;

                            }
                        }
                        Debug.Log((Vector3.Distance(_TrsList[i].position, _Trs[sum].position)).ToString()+ string.Format($"****i为:{i},sum为{sum}"));
                        if (Vector3.Distance(_TrsList[i].position, _Trs[sum].position) < 0.001f)
                        {
                            // On arrival the target advances and wraps. With four waypoints, 3
                            // becomes 0; the box then heads to _Trs[0] without being reparented
                            // and continues to 1.
                            sum = (sum + 1) % _Trs.Length;
                            _TrsList[i].GetComponent<GetBoxMove>().destPoint = sum;
                        }
                    }
                    else
                    {
                        // Backward, the target is _Trs[sum - 1], and destination 0 wraps to the
                        // last waypoint; with four waypoints the box heads to _Trs[3].
                        if (sum - 1 < 0)
                        {
                            sum = _Trs.Length;
                        }
                        _TrsList[i].position = Vector3.MoveTowards(_TrsList[i].position, _Trs[sum - 1].position, _speed * Time.deltaTime);

                        // Approaching waypoint 0, the box fades out once it is within _zeng.
                        if (sum == 1)
                        {
                            if (Vector3.Distance(_TrsList[i].position, _Trs[sum - 1].position) < _zeng)
                            {
                                  _TrsList[i].GetComponent<CanvasGroup>().alpha -= Time.deltaTime * _Dspeed;
                            }
                        }
                        // Heading from waypoint 3 toward 2, the box fades in while it is still
                        // more than _jian from waypoint 2.
                        if (sum == 3)
                        {
                            if (Vector3.Distance(_TrsList[i].position, _Trs[sum - 1].position) > _jian)
                            {
                                 _TrsList[i].GetComponent<CanvasGroup>().alpha += Time.deltaTime * _Dspeed;

                            }
                        }
                        if (Vector3.Distance(_TrsList[i].position, _Trs[sum - 1].position) < 0.001f)
                        {
                            // On arrival the destination drops by one, e.g. 2 becomes 1, so the
                            // next target is _Trs[0]. A 1 becomes 0, which the wrap above turns
                            // into a run to the last waypoint, and reaching that waypoint stores
                            // Length - 1.
                            sum = (sum - 1) % _Trs.Length;
                            _TrsList[i].GetComponent<GetBoxMove>().destPoint = sum;
                        }
                    }
                }
            }

        }

    }
}
