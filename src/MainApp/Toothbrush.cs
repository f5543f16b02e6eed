/*
 * Makes the toothbrush react when it hovers over character areas. Entering an area under a
 * CharacterController sets emoji 1, plays a foam particle (made from _paopao at offset _Trs if the
 * area has none) and starts the looping _audio. Leaving stops the particle and the sound and
 * restores emoji 0. nowHover records the last area entered, so entering a different area first
 * runs the exit handling for the previous one.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using MainApp.Script.Interact;
using UnityEngine.EventSystems;
using MainApp.Script.Drag2D;
using HotFix.Common;
using CharacterController = HotFix.Common.CharacterController;

namespace MAINAPP
{
    /// <summary>
    /// 牙刷 
    /// </summary>
    public class Toothbrush : MonoBehaviour
    {
        /// <summary>
        /// Hover source whose enter and exit events, subscribed in Start, drive this component.
        /// </summary>
        [SerializeField] private HoverItem2D _hoverItem;
        public paopao _paopao;
        public ParticleSystem _effect;
        public string _audio;
        public Vector3 _Trs;

        /// <summary>
        /// GUID of the brushing sound, filled in by the PlayMusic callback.
        /// </summary>
        private string audioID;
        public HoverArea2D nowHover;

        void Start()
        {
            _hoverItem.OnHoverEnterEvent += HandleOnHoverEnter;
            _hoverItem.OnHoverExitEvent += _hoverItem_OnHoverExitEvent;
        }

        private void _hoverItem_OnHoverExitEvent(HoverArea2D obj)    //鼠标退出效果
        {
            // Areas that are not under a character are ignored. The DragToolPlayer is searched
            // among children of the area's grandparent.
            if (obj.GetComponentInParent<CharacterController>() != null)
            {
                paopao p = obj.GetComponentInChildren<paopao>();
                DragToolPlayer dragTool = obj.transform.parent.parent.GetComponentInChildren<DragToolPlayer>();
                if (p != null)
                {
                    _effect = p.GetComponent<ParticleSystem>();
                    _effect?.Stop();
                }
                if (!string.IsNullOrEmpty(audioID))
                    AudioManager.Instance.StopMusicByGUID(audioID);
                dragTool.PlayEmoji(0, true);
            }
        }

       

        private void HandleOnHoverEnter(HoverArea2D obj)
        {
            if (nowHover == null)
            {
                nowHover = obj;
            }
            else
            {
                // Moving straight from area A to area B runs the exit handling for A before B
                // becomes nowHover. Re-entering the same area does not.
                if (obj != nowHover)
                {
                    _hoverItem_OnHoverExitEvent(nowHover);
                    nowHover = obj;
                }
            }

            if (obj.GetComponentInParent<CharacterController>() != null)
            { 
                paopao p = obj.GetComponentInChildren<paopao>();
                DragToolPlayer dragTool = obj.transform.parent.parent.GetComponentInChildren<DragToolPlayer>();
                dragTool.PlayEmoji(1, true);

                if (p == null)
                {
                    p = Instantiate(_paopao, obj.transform);
                    p.transform.localPosition = _Trs;
                    _effect = p.GetComponent<ParticleSystem>();
                    _effect?.Play();
                }
                else
                {
                    _effect = p.GetComponent<ParticleSystem>();
                    _effect?.Play();
                }
                // An empty _audio plays nothing and leaves audioID from any earlier play.
                if (!string.IsNullOrEmpty(_audio))
                {
                    Util.PlayMusic(_audio, (a) =>
                    {
                        audioID = a;
                    }, 1f, true);
                }
            }
        }

    }
}
