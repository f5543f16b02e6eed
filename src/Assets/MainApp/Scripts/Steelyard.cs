/*
 * Shows a weight reading when an item finishes attaching to the scale and clears the text on
 * detach. The value is random and unrelated to the item: Random.Range(0f, 100f) with two decimals
 * and "kg", such as 42.37kg, followed by the configured sound.
 */
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp
{
    public class Steelyard : MonoBehaviour
    {
        [SerializeField] private AttachArea2D _attachArea;
        [SerializeField] private Text _weightText;
        [SerializeField] private string _sound;

        private void Awake()
        {
            _attachArea.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
            _attachArea.OnDetachItemEvent += HandleOnDetachItem;
        }

        private void HandleOnDetachItem(Transform obj)
        {
            _weightText.text = "";
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D obj)
        {
            _weightText.text = UnityEngine.Random.Range(0f , 100f).ToString("F2") + "kg";

            Util.PlaySoundName(_sound);
        }
    }
}
