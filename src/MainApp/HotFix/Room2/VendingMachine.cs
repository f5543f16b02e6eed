/*
 * Dispenses one random food per button tap. It plays the button clip, spawns a prefab under the
 * show point at zero local position and unit scale, and plays the generate clip. It then runs
 * AfterFoodGenerate. Subclasses can override the sound hooks and AfterFoodGenerate.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace HotFix.Room2
{
    public class VendingMachine : MonoBehaviour
    {
        [SerializeField]
        private bool _setParent = true;
        
        [SerializeField]
        private List<DragItem2D> _foodPrefabs;

        [SerializeField]
        private InteractButton _button;

        [SerializeField]
        private Transform _foodShowPoint;

        [SerializeField]
        private Transform _foodParent;
        
        [SerializeField]
        protected string _buttonClip;

        [SerializeField]
        private string _foodGenerateClip;

        protected virtual void Awake()
        {
            _button.OnTapEvent += HandleOnButtonClick;
        }

        private void HandleOnButtonClick()
        {
            TryToPlayButtonSound();

            //Generate random food
            int index = UnityEngine.Random.Range(0, _foodPrefabs.Count);
            var food = Instantiate(_foodPrefabs[index], _foodShowPoint);
            food.transform.localPosition = Vector3.zero;
            food.transform.localScale = Vector3.one;
            TryToPlayFoodGenerateSound();
            AfterFoodGenerate(food);
        }

        protected virtual void AfterFoodGenerate(DragItem2D food)
        {

            // SetParent's default keeps the world position, so the food moves to _foodParent but
            // stays where the show point placed it. With _setParent off or no parent set, it stays
            // under the show point.
            if (_setParent && _foodParent != null)
            { 
                food.transform.SetParent(_foodParent);
            }
            
            food.TriggerFallDownEffect(false);
        }

        protected virtual void TryToPlayButtonSound()
        {
            if (!string.IsNullOrEmpty(_buttonClip))
            {
                Util.PlaySoundName(_buttonClip);
            }
        }

        protected virtual void TryToPlayFoodGenerateSound()
        {
            if (!string.IsNullOrEmpty(_foodGenerateClip))
            {
                Util.PlaySoundName(_foodGenerateClip);
            }
        }
    }
}
