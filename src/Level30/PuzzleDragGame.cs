/*
 * Runs one drag-to-place puzzle page. Awake records each piece's starting local position and
 * subscribes to its drag events. A released piece snaps onto its area's target point when that
 * area accepts it. The back button plays sounds, puts every piece back where it started and calls
 * the callback set by the owner. Pieces released outside an accepting area stay where they were
 * dropped.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp.Level30.Scripts
{
    public class PuzzleDragGame : MonoBehaviour
    {
        [SerializeField] private PuzzleDragItem[] _puzzleItems;
        [SerializeField] private PuzzleAttachArea[] _attachAreas;
        [SerializeField] private InteractButton _backButton;
        [SerializeField] private string _clickSound;
        [SerializeField] private string _backSound;
        [SerializeField] private string _dragSound;

        private System.Action _backCallback;
        /// <summary>
        /// Filled once in Awake, so ResetGame restores the positions pieces had at that moment, not
        /// any later layout.
        /// </summary>
        private List<DragItemInitData> _initData = new List<DragItemInitData>();

        public class DragItemInitData
        {
            public PuzzleDragItem Item;
            public Vector3 LocalPosition;
        }

        public void SetBackCallback(System.Action callback)
        {
            _backCallback = callback;
        }

        public void ResetGame()
        {
            foreach (var initData in _initData)
            {
                initData.Item.transform.localPosition = initData.LocalPosition;
            }
        }

        private void Awake()
        {
            foreach (var puzzleItem in _puzzleItems)
            {
                _initData.Add(new DragItemInitData()
                {
                    Item = puzzleItem,
                    LocalPosition = puzzleItem.transform.localPosition
                });
                
                puzzleItem.OnRelease += HandleOnPuzzleItemRelease;
                puzzleItem.OnBeginDragEvent += () =>
                {
                    if (!string.IsNullOrEmpty(_dragSound))
                    {
                        Util.PlaySoundName(_dragSound);
                    }
                };
            }

            _backButton.OnTapEvent += HandleOnBackButtonTap;
        }

        private void HandleOnPuzzleItemRelease(PuzzleAttachArea area, PuzzleDragItem obj)
        {
            // area is null when the piece was over no accepting zone at release.
            if (area != null && area.CanItemCanAttach(obj))
            {
                // Snaps by world position, so the piece and its target point need not share a
                // parent.
                obj.transform.position = area.TargetPosition.position;
            }
        }

        private void HandleOnBackButtonTap()
        {
            if (!string.IsNullOrEmpty(_backSound))
            {
                Util.PlaySoundName(_backSound);
            }

            if (!string.IsNullOrEmpty(_clickSound))
            {
                Util.PlaySoundName(_clickSound);
            }
            
            // The reset runs before the callback, so the owner hides a page that is already
            // restored.
            ResetGame();
            _backCallback?.Invoke();
        }
    }
}
