/*
 * Fills the cup placed under _parent with the colour held by Fruit. On interaction it disables the
 * cup's dragging and hover collider, tints its water image, and calls TryAddLayer(100) on its
 * attach item. It then animates the fill to full over _time seconds. Start also disables the hover
 * collider of a cup already present.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class ShuiBei : InteractBase
    {

        public Transform _parent;
        public FruitColor Fruit;
        public Image _img;
        public float _time;
        public AttachItem2D attach;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            if (_parent.childCount > 0)
            {
                _img = _parent.GetChild(0).Find("water").GetComponent<Image>();
                attach = _parent.GetChild(0).Find("AttachItem").GetComponent<AttachItem2D>();
                // Dragging stays blocked during the fill, and the OnComplete callback turns it
                // back on.
                _parent.GetChild(0).GetComponent<UGUIDrag>().enabled = false;
                attach.TryAddLayer(100);
                _img.color = Fruit.GetColor();
                _parent.GetChild(0).Find("hoverArea").GetComponent<BoxCollider2D>().enabled = false;
                _img.DOFillAmount(1, _time).OnComplete(() =>
                {
                    _parent.GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                });
            }
        }
        protected override void Start()
        {
            base.Start();
            if (_parent.childCount > 0)
            {
                _parent.GetChild(0).Find("hoverArea").GetComponent<BoxCollider2D>().enabled = false;
            }
        }

    }
}
