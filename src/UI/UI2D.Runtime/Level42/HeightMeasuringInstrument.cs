/*
 * Measures a character dropped on the attach area by running a height line up to the top of its
 * spine and back. The coroutine converts the spine's top-left corner into the line parent's local
 * space and disables dragging on the character. It moves the line there over _measureDuration with
 * the move sound, punch-scales it with the measure sound, and holds for two seconds. It then
 * returns the line to _originLocalPositionY and re-enables dragging. _tweener and _moveSoundGuid
 * track the active tween and the playing move sound.
 */
using System.Collections;
using DG.Tweening;
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level42.Scripts
{
    public class HeightMeasuringInstrument : MonoBehaviour
    {
        [SerializeField] 
        private RectTransform _heightLine;

        [SerializeField] 
        private AttachArea2D _attachArea;

        [SerializeField] 
        private float _originLocalPositionY;

        [SerializeField] 
        private string _moveSound;

        [SerializeField]
        private float _measureDuration = 1;
        
        [SerializeField]
        private string _measureSound;

        private HotFix.Common.CharacterController _curCharacterController;

        private Tweener _tweener;

        private string _moveSoundGuid;
        
        private void Awake()
        {
            _attachArea.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D obj)
        {
            // Items whose DragParent has no CharacterController are ignored. The field is
            // overwritten on every attach.
            _curCharacterController = obj.DragParent.GetComponent<HotFix.Common.CharacterController>();
            if (_curCharacterController != null)
            {
                StartCoroutine(MeasureHeight());
            }
        }

        IEnumerator MeasureHeight()
        {
            // Aligning the RectTransform with the mesh first makes the top-left corner read next
            // match the drawn spine.
            _curCharacterController.MatchRectTransformWithMesh();
            Vector3 topLeft = _curCharacterController.GetSpineTopLeftWorldPosition();
            
            Camera camera = Camera.main;
            // The world point is projected to the screen with the main camera, then mapped into
            // the line parent's rectangle so its y can serve as the line's local y. The x value is
            // unused.
            Vector2 topLeftScreen = RectTransformUtility.WorldToScreenPoint(camera, topLeft);
            
            RectTransform parentRect = _heightLine.parent.GetComponent<RectTransform>();
            Vector2 topLeftLocal;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, topLeftScreen, camera, out topLeftLocal);

            float newLocalY = topLeftLocal.y;
            _curCharacterController.ToggleDrag(false);
            _tweener?.Kill();
            if (!string.IsNullOrEmpty(_moveSound))
            {
                // The GUID arrives through a callback and is kept so the move sound can be stopped
                // once the tween ends. If no GUID has arrived, nothing is stopped.
                Util.PlayMusic(_moveSound, (guid) =>
                {
                    _moveSoundGuid = guid;
                });
            }
            
            _tweener = _heightLine.DOLocalMoveY(newLocalY, _measureDuration).SetEase(Ease.Linear);
            yield return _tweener.WaitForCompletion();
            if (!string.IsNullOrEmpty(_moveSoundGuid))
            {
                AudioManager.Instance.StopMusicByGUID(_moveSoundGuid);
                _moveSoundGuid = null;
            }
            // A punch of (0.2, -0.2) briefly widens and flattens the line over 0.5 s with 10
            // vibrations.
            _tweener = _heightLine.DOPunchScale(new Vector3(0.2f,-0.2f,0), 0.5f, 10, 1).SetEase(Ease.InOutBounce);
            if (!string.IsNullOrEmpty(_measureSound))
            {
                Util.PlaySoundName(_measureSound);
            }
            // Holds the line at the measured height for two seconds before it returns.
            yield return new WaitForSeconds(2);
            if (!string.IsNullOrEmpty(_moveSound))
            {
                Util.PlayMusic(_moveSound, (guid) =>
                {
                    _moveSoundGuid = guid;
                });
            }
            _tweener = _heightLine.DOLocalMoveY(_originLocalPositionY, _measureDuration).SetEase(Ease.Linear);
            yield return _tweener.WaitForCompletion();
            if (!string.IsNullOrEmpty(_moveSoundGuid))
            {
                AudioManager.Instance.StopMusicByGUID(_moveSoundGuid);
                _moveSoundGuid = null;
            }
            _curCharacterController.ToggleDrag(true);
        }

        private void OnDestroy()
        {
            _tweener?.Kill();
        }
    }
}
