/*
 * Replaces this object with a new prefab instance when its button is tapped: an optional sound
 * plays, the instance spawns under the same parent at the same position, and this object is
 * destroyed.
 */
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level22.Scripts
{
    public class ChangeItem : MonoBehaviour
    {
        [SerializeField] private InteractButton _button;
        [SerializeField] private GameObject _newItemPrefab;
        [SerializeField] private string _soundName;

        private void Awake()
        {
            _button.OnTapEvent += HandleOnButtonTapEvent;
        }

        private void HandleOnButtonTapEvent()
        {
            if (string.IsNullOrEmpty(_soundName) is false)
                _soundName.PlaySoundName();
            var newItem = Instantiate(_newItemPrefab, transform.parent);
            newItem.transform.position = transform.position;
            Destroy(gameObject);
        }
    }
}
