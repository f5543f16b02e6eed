/*
 * Toggles a pulsing light on each button click. Switching on plays _open and starts an endless
 * yoyo fade of _light's alpha toward 1, half a second per leg. Switching off plays _close, kills
 * that tween and sets the alpha to 0 at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace MAINAPP
{
    public class LightFlicker : MonoBehaviour
    {
        public Button btn;
        public Image _light;
        public string _close;
        public string _open;
        bool ison;
        Tween tween;
        private void Awake()
        {
            if (btn == null)
            {
                btn = GetComponent<Button>();
            }
            btn.onClick.AddListener(OnClick);
        }

        void OnClick()
        {
            ison = !ison;
            if (ison)
            {
                if (_open != "")
                {
                    Util.PlaySoundName(_open);
                }
                tween = _light.DOFade(1,.5f).SetLoops(-1, LoopType.Yoyo);
            }
            else 
            {
                if (_close != "")
                {
                    Util.PlaySoundName(_close);
                }
                // Killing stops the loop at whatever alpha it had reached, so the zero-duration
                // fade that follows is what hides the light.
                tween.Kill();
                _light.DOFade(0, 0);
            }
        }
    }
}
