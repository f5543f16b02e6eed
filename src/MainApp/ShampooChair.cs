/*
 * Runs a three-second hair wash for a character attached to the chair. Attaching records the
 * character's controller; a tap then starts the wash only if a character is present and no wash is
 * running. The wash plays the sound and particle effects and stops blinking. After three seconds
 * it stops them, tags the head hover area with HeadWashTag and restores blinking. Detaching clears
 * the character and cancels a wash in progress.
 */
using System.Collections;
using DG.Tweening;
using HotFix.Common;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp
{
    public class ShampooChair : MonoBehaviour
    {
        [SerializeField] private AttachArea2D _attachArea2D;
        [SerializeField] private InteractButton _interactButton;
        [SerializeField] private Particle2DUGUI _waterEffect;
        [SerializeField] private ParticleSystem _smokeEffect;
        [SerializeField] private string _washSound;

        private HotFix.Common.CharacterController _characterController;
        private Coroutine _washCoroutine;
        /// <summary>
        /// Id of the wash sound returned by the music callback; used to stop it both at the normal
        /// end and on cancel.
        /// </summary>
        private string _guid;

        void Awake()
        {
            _attachArea2D.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
            _attachArea2D.OnDetachItemEvent += this.HandleOnDetachItem;
            _interactButton.OnTapEvent += this.HandleOnTap;
        }

        private void HandleOnTap()
        {
            if (_characterController != null && _washCoroutine == null)
            {
                this.StartWash();
            }
        }

        void HandleOnDetachItem(Transform obj)
        {
            if (_characterController != null)
            {
                // Blinking is re-enabled here because a cancelled coroutine never reaches its own
                // restore step.
                _characterController.SpineManager.Blink(true);
                _characterController = null;
                StopWash();
            }
        }

        void HandleOnAttachItemFinishAttach(MainApp.Script.Drag2D.AttachItem2D item)
        {
            // Reads the controller from the attached item's drag parent; if that object has none,
            // the value is null and taps are ignored.
            _characterController = item.DragParent.GetComponent<HotFix.Common.CharacterController>();
        }


        IEnumerator WashCoroutine()
        {
            if (!string.IsNullOrEmpty(this._washSound))
            {
                Util.PlayMusic(this._washSound, (guid) =>
                {
                    this._guid = guid;
                });
            }
            
            if (_characterController != null)
            {
                _characterController.GetComponent<DragToolPlayer>().isBlink = false;
                _characterController.SpineManager.Blink(false);
            }

            _waterEffect.Play();
            _smokeEffect.Play();
            yield return new WaitForSeconds(3);
            _waterEffect.Stop();
            _smokeEffect.Stop();
            if (!string.IsNullOrEmpty(_guid))
            {
                AudioManager.Instance.StopMusicByGUID(_guid);
            }
            if (_characterController != null)
            {
                var hoverArea = _characterController.GetHeadHoverArea();
                if (hoverArea != null)
                {
                    // Adds the tag once, so repeated washes leave a single HeadWashTag on the
                    // area.
                    if (hoverArea.GetComponent<HeadWashTag>() == null)
                    {
                        hoverArea.gameObject.AddComponent<HeadWashTag>();
                    }
                }
                _characterController.SpineManager.Blink(true);
                _characterController.GetComponent<DragToolPlayer>().isBlink = true;
            }
            // Clearing the handle lets the next tap start another wash.
            _washCoroutine = null;
        }

        void StartWash()
        {
            // Cancels any running wash first, so only one coroutine drives the effects and sound.
            StopWash();
            _washCoroutine = this.StartCoroutine(this.WashCoroutine());
        }

        void StopWash()
        {
            if (_washCoroutine != null)
            {
                this.StopCoroutine(_washCoroutine);
                _washCoroutine = null;
                _waterEffect.Stop();
                _smokeEffect.Stop();
                if (!string.IsNullOrEmpty(_guid))
                {
                    AudioManager.Instance.StopMusicByGUID(_guid);
                }
            }
        }
    }
}
