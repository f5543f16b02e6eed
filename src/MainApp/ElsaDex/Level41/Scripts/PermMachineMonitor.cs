/*
 * Holds three lists of hair samples, one per character type, loads every sample through the hair
 * loader, and then lets the player browse the current type's list with previous and next buttons.
 * PermMachineV2 calls StartLoad once, which reveals the Adult sample and the buttons after
 * loading, and it calls SwitchCharacterType when a character attaches. Each type keeps its own
 * selected index, so switching to another type and back returns to the sample last chosen for that
 * type. CurrentSelectedHairData exposes the sample for the active type, and the perm machine
 * applies it to the character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using MainApp.Script.Interact;
using HotFix.Common;
using CharacterController = HotFix.Common.CharacterController;

namespace MAINAPP.ElsaDex.Level41.Scripts
{
    public class PermMachineMonitor : MonoBehaviour
    {
        [SerializeField] private InteractButton _previousButton;
        [SerializeField] private InteractButton _nextButton;
        [SerializeField] private PermMachineHairSample _adultHairSample;
        [SerializeField] private PermMachineHairSample _kidHairSample;
        [SerializeField] private PermMachineHairSample _babyHairSample;
        [SerializeField] private PermMachineHairLoader _permMachineHairLoader;
        [SerializeField] private List<PermMachineHairLoader.HairSampleData> _adultHairSampleData;
        [SerializeField] private List<PermMachineHairLoader.HairSampleData> _kidHairSampleData;
        [SerializeField] private List<PermMachineHairLoader.HairSampleData> _babyHairSampleData;
        [SerializeField] private string _buttonSoundName;
        /// <summary>
        /// Holds the enum's default value until SwitchCharacterType runs; StartLoad sets Adult once
        /// loading completes.
        /// </summary>
        private CharacterController.CharacterType _currentCharacterType;
        /// <summary>
        /// Selected positions into the matching sample lists. Each starts at 0 and is kept within 0
        /// to Count - 1 by the wrapping in the button handlers.
        /// </summary>
        private int _currentSelectedAdultHairIndex;
        private int _currentSelectedKidHairIndex;
        private int _currentSelectedBabyHairIndex;

        /// <summary>
        /// Returns the list entry at the active type's index. Any type outside the three handled
        /// ones yields null, which PermMachineV2 checks before changing hair. The active type's
        /// list must be non-empty, or indexing throws.
        /// </summary>
        public PermMachineHairLoader.HairSampleData CurrentSelectedHairData
        {
            get
            {
                switch (_currentCharacterType)
                {
                    case CharacterController.CharacterType.Adult:
                        return _adultHairSampleData[_currentSelectedAdultHairIndex];
                    case CharacterController.CharacterType.Kid:
                        return _kidHairSampleData[_currentSelectedKidHairIndex];
                    case CharacterController.CharacterType.Baby:
                        return _babyHairSampleData[_currentSelectedBabyHairIndex];
                }

                return null;
            }
        }

        /// <summary>
        /// Starts one load per sample across all three lists and counts the completion callbacks;
        /// the lambdas all share the single counter local, so the WaitUntil check sees their
        /// increments. For example, 4 adult, 3 kid and 2 baby samples need 9 callbacks before
        /// callback runs. If any load never calls back, callback is never invoked. With all lists
        /// empty the total is 0, and callback runs at once.
        /// </summary>
        public IEnumerator LoadAll(Action callback)
        {
            int totalCount = _adultHairSampleData.Count + _kidHairSampleData.Count + _babyHairSampleData.Count;
            int counter = 0;
            for (int i = 0; i < _adultHairSampleData.Count; i++)
            {
                _permMachineHairLoader.LoadHairData(_adultHairSampleData[i], () =>
                {
                    counter++;
                });
            }
            for (int i = 0; i < _kidHairSampleData.Count; i++)
            {
                _permMachineHairLoader.LoadHairData(_kidHairSampleData[i], () =>
                {
                    counter++;
                });
            }
            for (int i = 0; i < _babyHairSampleData.Count; i++)
            {
                _permMachineHairLoader.LoadHairData(_babyHairSampleData[i], () =>
                {
                    counter++;
                });
            }
            yield return new WaitUntil(() => totalCount == counter);
            callback?.Invoke();
        }

        /// <summary>
        /// Shows only the sample view for the given type and redraws it from that type's stored
        /// index, so the view matches CurrentSelectedHairData. A type other than the three handled
        /// cases only updates _currentCharacterType and leaves the views as they were.
        /// </summary>
        public void SwitchCharacterType(CharacterController.CharacterType characterType)
        {
            _currentCharacterType = characterType;
            switch (characterType)
            {
                case CharacterController.CharacterType.Adult:
                    _adultHairSample.gameObject.SetActive(true);
                    _kidHairSample.gameObject.SetActive(false);
                    _babyHairSample.gameObject.SetActive(false);
                    _adultHairSample.ChangeVisual(_permMachineHairLoader.GetHairData(_adultHairSampleData[_currentSelectedAdultHairIndex]));
                    break;
                case CharacterController.CharacterType.Kid:
                    _adultHairSample.gameObject.SetActive(false);
                    _kidHairSample.gameObject.SetActive(true);
                    _babyHairSample.gameObject.SetActive(false);
                    _kidHairSample.ChangeVisual(_permMachineHairLoader.GetHairData(_kidHairSampleData[_currentSelectedKidHairIndex]));
                    break;
                case CharacterController.CharacterType.Baby:
                    _adultHairSample.gameObject.SetActive(false);
                    _kidHairSample.gameObject.SetActive(false);
                    _babyHairSample.gameObject.SetActive(true);
                    _babyHairSample.ChangeVisual(_permMachineHairLoader.GetHairData(_babyHairSampleData[_currentSelectedBabyHairIndex]));
                    break;
            }
        }

        /// <summary>
        /// After every sample has loaded, selects Adult and reveals the browse buttons, then runs
        /// callback. PermMachineV2 uses that callback to enable its start button.
        /// </summary>
        public void StartLoad(Action callback)
        {
            StartCoroutine(LoadAll(() =>
            {
                SwitchCharacterType(CharacterController.CharacterType.Adult);
                _previousButton.gameObject.SetActive(true);
                _nextButton.gameObject.SetActive(true);
                callback?.Invoke();
            }));
        }

        private void HideAll()
        {
            _adultHairSample.gameObject.SetActive(false);
            _kidHairSample.gameObject.SetActive(false);
            _babyHairSample.gameObject.SetActive(false);
        }

        /// <summary>
        /// Buttons and sample views stay hidden until StartLoad finishes, so browsing cannot reach
        /// samples whose data has not loaded.
        /// </summary>
        private void Awake()
        {
            _previousButton.OnTapEvent += HandleOnPreviousButtonTap;
            _nextButton.OnTapEvent += HandleOnNextButtonTap;
            _previousButton.gameObject.SetActive(false);
            _nextButton.gameObject.SetActive(false);
            HideAll();
        }


        /// <summary>
        /// Advances the active type's index and wraps to 0 past the end, then redraws that type's
        /// view. Example with 3 samples: index 2 becomes 3, which wraps to 0.
        /// </summary>
        private void HandleOnNextButtonTap()
        {
            if (!string.IsNullOrEmpty(_buttonSoundName))
                Util.PlaySoundName(_buttonSoundName);
            switch (_currentCharacterType)
            {
                case CharacterController.CharacterType.Adult:
                    _currentSelectedAdultHairIndex++;
                    if (_currentSelectedAdultHairIndex >= _adultHairSampleData.Count)
                    {
                        _currentSelectedAdultHairIndex = 0;
                    }
                    _adultHairSample.ChangeVisual(_permMachineHairLoader.GetHairData(_adultHairSampleData[_currentSelectedAdultHairIndex]));
                    break;
                case CharacterController.CharacterType.Kid:
                    _currentSelectedKidHairIndex++;
                    if (_currentSelectedKidHairIndex >= _kidHairSampleData.Count)
                    {
                        _currentSelectedKidHairIndex = 0;
                    }
                    _kidHairSample.ChangeVisual(_permMachineHairLoader.GetHairData(_kidHairSampleData[_currentSelectedKidHairIndex]));
                    break;
                case CharacterController.CharacterType.Baby:
                    _currentSelectedBabyHairIndex++;
                    if (_currentSelectedBabyHairIndex >= _babyHairSampleData.Count)
                    {
                        _currentSelectedBabyHairIndex = 0;
                    }
                    _babyHairSample.ChangeVisual(_permMachineHairLoader.GetHairData(_babyHairSampleData[_currentSelectedBabyHairIndex]));
                    break;
            }
        }

        /// <summary>
        /// Steps the active type's index back and wraps below 0 to the last entry, then redraws.
        /// Example with 3 samples: index 0 becomes -1, which wraps to 2.
        /// </summary>
        private void HandleOnPreviousButtonTap()
        {
            if (!string.IsNullOrEmpty(_buttonSoundName))
                Util.PlaySoundName(_buttonSoundName);
            switch (_currentCharacterType)
            {
                case CharacterController.CharacterType.Adult:
                    _currentSelectedAdultHairIndex--;
                    if (_currentSelectedAdultHairIndex < 0)
                    {
                        _currentSelectedAdultHairIndex = _adultHairSampleData.Count - 1;
                    }
                    _adultHairSample.ChangeVisual(_permMachineHairLoader.GetHairData(_adultHairSampleData[_currentSelectedAdultHairIndex]));
                    break;
                case CharacterController.CharacterType.Kid:
                    _currentSelectedKidHairIndex--;
                    if (_currentSelectedKidHairIndex < 0)
                    {
                        _currentSelectedKidHairIndex = _kidHairSampleData.Count - 1;
                    }
                    _kidHairSample.ChangeVisual(_permMachineHairLoader.GetHairData(_kidHairSampleData[_currentSelectedKidHairIndex]));
                    break;
                case CharacterController.CharacterType.Baby:
                    _currentSelectedBabyHairIndex--;
                    if (_currentSelectedBabyHairIndex < 0)
                    {
                        _currentSelectedBabyHairIndex = _babyHairSampleData.Count - 1;
                    }
                    _babyHairSample.ChangeVisual(_permMachineHairLoader.GetHairData(_babyHairSampleData[_currentSelectedBabyHairIndex]));
                    break;
            }
        }
    }
}
