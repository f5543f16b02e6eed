/*
 * A selectable nail option: a tap on its TapChecker raises OnFingernailButtonClicked with this
 * button. A listener such as FingernailButtonGroup can then handle the selection, read
 * FingernailSprite and set the indicator through ToggleSelectedIndicator.
 */
using System;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level29.Scripts
{
    public class FingernailButton : MonoBehaviour
    {
        [SerializeField]
        private TapChecker _tapChecker;

        [SerializeField]
        private Sprite _fingernailSprite;

        [SerializeField]
        private GameObject _selectedIndicator;

        public Sprite FingernailSprite => _fingernailSprite;
        public Action<FingernailButton> OnFingernailButtonClicked;

        public void ToggleSelectedIndicator(bool selected)
        {
            _selectedIndicator.SetActive(selected);
        }

        private void Awake()
        {
            _tapChecker.onClick.AddListener(HandleOnFingernailButtonClicked);
        }

        private void HandleOnFingernailButtonClicked()
        {
            OnFingernailButtonClicked?.Invoke(this);
        }
    }
}
