/*
 * Shows a random amount on the first tap: the int Random.Range excludes its top, so the text is 0
 * to 9999. The handler then unsubscribes, so later taps change nothing.
 */
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace HotFix.Room2
{
    public class Cashier : MonoBehaviour
    {
        [SerializeField]
        private InteractButton _interactButton;

        [SerializeField]
        private Text _moneyText;

        private void Awake()
        {
            _interactButton.OnTapEvent += HandleOnTap;
        }

        private void HandleOnTap()
        {
            _moneyText.text = Random.Range(0, 10000).ToString();
            _interactButton.OnTapEvent -= HandleOnTap;
        }
    }
}
