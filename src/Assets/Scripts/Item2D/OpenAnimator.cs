/*
 * The button toggles an Animator on and off, starting music when it turns on and stopping it by
 * the stored GUID when it turns off.
 */
using UnityEngine;

namespace MAINAPP
{
    public class OpenAnimator : MonoBehaviour
    {
        public Animator animator;
        public UnityEngine.UI.Button btn;
        public string _audio;
        string audioID;
        private void Start()
        {
            // The listener is added in Start with no fallback lookup, so btn must be set in the
            // inspector.
            btn.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            // Disabling the Animator halts its playback where it is.
            animator.enabled = !animator.enabled;
            if (animator.enabled && !string.IsNullOrEmpty(_audio))
            {             
                    Util.PlayMusic(_audio, (str) =>
                    {
                        audioID = str;
                    });             
            }
            if (!animator.enabled&&!string.IsNullOrEmpty(audioID))
            {
                AudioManager.Instance.StopMusicByGUID(audioID);
            }
        }
        private void Update()
        {

        }
    }
}
