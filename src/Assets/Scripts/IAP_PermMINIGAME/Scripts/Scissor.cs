/*
 * While the scissor hovers a head area, it tints its particle effect to the character's hair
 * colour, plays it, and flips between two visuals every 0.1s. Leaving stops the flipping, restores
 * the first visual and stops the effect.
 */
using System.Collections;
using UnityEngine;
using MainApp.Script.Drag2D;
using UnityEngine.UI;
using HotFix.Common;
using CharacterController = HotFix.Common.CharacterController;

namespace MainApp
{
    public class Scissor : MonoBehaviour
    {
        [SerializeField] private HoverItem2D            _hoverItem2D;
        [SerializeField] private Particle2DUGUI         _effect;
        [SerializeField] private GameObject             _visualOne;
        [SerializeField] private GameObject             _visualTwo;

        private CharacterController                     _characterController;

        private Coroutine                               _cutCoroutine;

        private void Awake()
        {
            _hoverItem2D.OnHoverEnterEvent += HandleOnHoverEnter;
            _hoverItem2D.OnHoverExitEvent += HandleOnHoverExit;
        }

        private void HandleOnHoverExit(HoverArea2D obj)
        {
            StopCut();
        }

        private void HandleOnHoverEnter(HoverArea2D area)
        {
            // The character is looked up exactly two parents above the area. If no
            // CharacterController is found there, nothing happens and no cut starts.
            _characterController = area.transform.parent.parent.GetComponent<CharacterController>();
            if (_characterController != null)
            {
                _effect.color = _characterController.SpineManager.GetHairColor();
                _effect.Play();
                StartCut();
            }
        }

        private IEnumerator CutCoroutine()
        {
            WaitForSeconds interaval = new WaitForSeconds(.1f);
            while (true)
            {
                // Both visuals toggle together, so starting from one on and one off they
                // alternate; StopCut restores that pair.
                _visualOne.SetActive(!_visualOne.activeSelf);
                _visualTwo.SetActive(!_visualTwo.activeSelf);
                yield return interaval;
            }
        }

        private void StopCut()
        {
            // Cleanup runs only if a cut was running, since an enter without a character never
            // started one.
            if(_cutCoroutine != null)
            {
                StopCoroutine(_cutCoroutine);
                _cutCoroutine = null;
                _visualOne.SetActive(true);
                _visualTwo.SetActive(false);
                _effect.Stop();
            }
        }

        private void StartCut()
        {
            if(_cutCoroutine == null)
            {
                _cutCoroutine = StartCoroutine(CutCoroutine());
            }
        }
    }
}
