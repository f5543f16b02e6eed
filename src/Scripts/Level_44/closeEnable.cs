/*
 * Turns off one attach target on _attach, chosen by _layer, while an item sits under _parent, and
 * turns it back on the moment that item starts being dragged. Start arms this after 0.5 s if
 * _parent has a child, and each interaction arms it again. The begin-drag handler unsubscribes
 * itself, so every arming re-enables the target once.
 */
using MainApp;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MainApp.Script.Interact;
using MainApp.Script.Drag2D;

namespace MAINAPP
{
    public class closeEnable : InteractBase
    {
        public Transform _parent;
        public DragItem2D _item;
        public AttachArea2D _attach;

        public int _layer;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            // Unlike the delayed setup in Start, this path takes child 0 without a count check, so
            // _parent must already have a child when the interaction runs.
            _item = _parent.GetChild(0).GetComponent<DragItem2D>();
            _item.OnBeginDragEvent+=_item_OnBeginDragEvent;
            AttachArea2D.AttachInteract attachInteract = _attach.GetTargetAttachInteract(_layer);
            if (attachInteract != null)
            {
                attachInteract.Enable = false;
            }
        }

        /// <summary>
        /// Runs once per arming. It re-enables the attach target for _layer and removes itself from
        /// the item's begin-drag event.
        /// </summary>
        private void _item_OnBeginDragEvent(DragItem2D obj)
        {
            AttachArea2D.AttachInteract attachInteract = _attach.GetTargetAttachInteract(_layer);
            if (attachInteract != null)
            {
                attachInteract.Enable = true;
            }
            _item.OnBeginDragEvent -= _item_OnBeginDragEvent;
        }

        protected override void Start()
        {
            base.Start();
            StartCoroutine(yan());
        }

        IEnumerator yan()
        {
            // The 0.5 s wait gives _parent's first child time to appear before it is looked up.
            yield return new WaitForSeconds(0.5f);
            if (_parent.childCount > 0)
            {
                _item = _parent.GetChild(0).GetComponent<DragItem2D>();
                _item.OnBeginDragEvent += _item_OnBeginDragEvent;
                AttachArea2D.AttachInteract attachInteract = _attach.GetTargetAttachInteract(_layer);
                if (attachInteract != null)
                {
                    attachInteract.Enable = false;
                }
            }
        }
    }
}
