// Stand-in for DOTween's DOTweenAnimation component: one tween set up on the object (as the scene sets its fields), played on start when autoPlay is on, and by DOPlay/DOPause.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public Vector3 endValueV3;
        public float endValueFloat;
        public float duration = 1f, delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool isRelative, autoPlay = true, autoKill = true;

        Tween m_Tween;

        void Start() { if (autoPlay) DOPlay(); }

        public void DOPlay()
        {
            // A killed tween is rebuilt here, so a finished auto-killed tween plays again;
            // DOTween's DOPlay only plays tweens it already made.
            if (m_Tween == null || !m_Tween.active) m_Tween = Create();
            m_Tween?.Play();
        }

        public void DOPause() { m_Tween?.Pause(); }

        Tween Create()
        {
            Tweener t;
            switch (animationType)
            {
                case DOTweenAnimationType.LocalMove: t = transform.DOLocalMove(endValueV3, duration); break;
                case DOTweenAnimationType.LocalRotate: t = transform.DOLocalRotate(endValueV3, duration); break;
                case DOTweenAnimationType.Scale: t = transform.DOScale(endValueV3, duration); break;
                case DOTweenAnimationType.Fade:
                    var g = GetComponent<Graphic>();
                    var cg = GetComponent<CanvasGroup>();
                    if (g != null) t = g.DOFade(endValueFloat, duration);
                    else if (cg != null) t = cg.DOFade(endValueFloat, duration);
                    else return null;
                    break;
                // Other types give no tween here; DOTween's component supports many more.
                default: return null;
            }
            return t.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetRelative(isRelative).SetAutoKill(autoKill);
        }
    }
}
