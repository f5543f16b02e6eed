/*
 * Rebuilds a character's 2D attach area from the drag items already placed under its attach
 * points, optionally capping each attach interaction at two items when it wakes. Each item found
 * is linked back to this area and, if a CharacterItemHolder is on the same object, handed to it.
 */
using MainApp.Script.Drag2D;
using UnityEngine;

namespace HotFix.Common
{
    public class CharacterAttachArea2D : AttachArea2D
    {
        [SerializeField]
        private bool _lockMaxAttachCount = true;

        protected override void Awake()
        {
            // The cap is written before base.Awake runs.
            if (_lockMaxAttachCount)
            {
                for (int i = 0; i < _attachInteracts.Count; i++)
                {
                    _attachInteracts[i].MaxAttachCount = 2;
                }
            }
            base.Awake();
        }

        public override void Refresh()
        {
            CharacterItemHolder characterHolder = GetComponent<CharacterItemHolder>();
            // Clearing first lets Refresh run repeatedly without duplicating entries.
            _colliderLayer.Clear();
            _attachCountDic.Clear();
            _attachedItems.Clear();
            for (int i = 0; i < _attachInteracts.Count; i++)
            {
                _colliderLayer.Add(_attachInteracts[i].Layer);
                _attachCountDic.Add(_attachInteracts[i].Layer, 0);
                Transform attachTf = _attachInteracts[i].AttachPoint;
                if (attachTf != null)
                {
                    for (int c = 0; c < attachTf.childCount; c++)
                    {
                        DragItem2D dragItem = attachTf.GetChild(c).GetComponent<DragItem2D>();
                        // Only direct children with a DragItem2D and a non-null AttachItem count;
                        // three children, one lacking DragItem2D, add 2 to that layer.
                        if (dragItem != null && dragItem.AttachItem != null)
                        {
                            dragItem.AttachItem.AttachedArea = this;
                            _attachedItems.Add(dragItem.AttachItem);
                            _attachCountDic[_attachInteracts[i].Layer]++;
                            dragItem.AttachItem.AddAttachedArea(this);
                            if (characterHolder != null)
                            {
                                characterHolder.AttachItem(dragItem.AttachItem);
                            }
                        }
                    }
                }
            }
        }
    }
}
