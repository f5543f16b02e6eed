/*
 * Each tap on the cashier plays a sound and shakes it. It then spawns a random number of coin
 * copies under the coin parent, each at a random anchored point inside a configured rectangle.
 */
using DG.Tweening;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level29.Scripts
{
    public class CoinCashier : MonoBehaviour
    {
        [SerializeField]
        private InteractButton _interactButton;

        [SerializeField]
        private float _coinGenerateLeftBorder;

        [SerializeField]
        private float _coinGenerateRightBorder;

        [SerializeField]
        private float _coinGenerateTopBorder;

        [SerializeField]
        private float _coinGenerateBottomBorder;

        [SerializeField]
        private Coin _coinPrefab;

        [SerializeField]
        private Transform _CoinParent;

        [SerializeField]
        private int _coinMaxCount;

        [SerializeField]
        private int _coinMinCount;

        [SerializeField]
        private string _soundName = "Coin toss into piggy bank";

        private Tweener _tweener;

        private void Awake()
        {
            _interactButton.OnTapEvent += HandleOnTap;
        }

        private void HandleOnTap()
        {
            if (!string.IsNullOrEmpty(_soundName))
			{
				Util.PlaySoundName(_soundName, 1f, 0f, null);
			}

            // Killing the running shake first keeps repeated taps from stacking several shakes on
            // the same transform.
            _tweener?.Kill();
            // The shake lasts one second, with strength 10 and vibrato 10.
            _tweener = transform.DOShakePosition(1, 10, 10);
            // The int overload excludes the maximum, so with min 2 and max 5 the count is 2, 3 or
            // 4.
            var count = Random.Range(_coinMinCount, _coinMaxCount);
            for (var i = 0; i < count; i++)
            {
                GenerateCoin();
            }
        }

        private void GenerateCoin()
        {
            var coin = Instantiate(_coinPrefab, _CoinParent);
            var rectTransform = coin.GetComponent<RectTransform>();
            // The float overload includes both ends, so a coin may land exactly on a border. X
            // runs from left to right and y from bottom to top, in the parent's anchored space.
            rectTransform.anchoredPosition =
                new Vector2(Random.Range(_coinGenerateLeftBorder, _coinGenerateRightBorder),
                    Random.Range(_coinGenerateBottomBorder, _coinGenerateTopBorder));
        }
    }
}
