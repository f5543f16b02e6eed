/*
 * Turns a tappable box into a pill. A tap shrinks the box to nothing, spawns a pill prefab at the
 * box's spot and grows it from zero, then destroys the box once the pill is full size. The reset
 * parent and local position come from SetResetValues, or from the box's own placement in Awake,
 * and are handed on to the new pill.
 */
using DG.Tweening;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp.Level30.Scripts
{
    public class PillBox : MonoBehaviour
    {
        [SerializeField] private Pill _pillPrefab;
        [SerializeField] private InteractButton _button;
        
        private Transform _originParent;                    // 掉落时归属，也是重置时归属
        private Vector3? _originLocalPosition;               // 掉落时位置，也是重置时位置
        private Tweener _tweener;

        public void SetResetValues(Transform resetParent, Vector3 resetLocalPosition)
        {
            _originParent = resetParent;
            _originLocalPosition = resetLocalPosition;
        }

        private void Awake()
        {
            _button.OnTapEvent += OnTap;
            
            // Values passed to SetResetValues before Awake take precedence; the box's current
            // parent and position are only a fallback.
            if(_originParent == null)
                _originParent = transform.parent;
            
            if(_originLocalPosition == null)
                _originLocalPosition = transform.localPosition;
        }

        private void OnTap()
        {
            // Disabled first so repeated taps during the shrink cannot start another tween and
            // spawn extra pills.
            _button.ToggleInteractable(false);
            
            _tweener = transform.DOScale(Vector3.zero, 0.25f)
                .SetEase(Ease.InOutQuad)
                .OnComplete(() =>
                {
                    var pill = Instantiate(_pillPrefab, transform.parent);
                    pill.transform.localScale = Vector3.zero;
                    pill.transform.localPosition = transform.localPosition;
                    
                    pill.SetResetValues(_originParent, _originLocalPosition.Value);

                    pill.transform.DOScale(Vector3.one, 0.25f)
                        .SetEase(Ease.InOutQuad)
                        .OnComplete(() =>
                        {
                            // The box is destroyed only after the pill has finished growing, so
                            // the swap looks continuous.
                            Destroy(gameObject);
                        });
                });
        }

        private void OnDestroy()
        {
            if(_tweener != null)
                _tweener.Kill();
        }
    }
}
