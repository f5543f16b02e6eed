/*
 * When the shampoo's hover item enters a hover area, plays the ShampooEffect under that area,
 * creating one from the prefab at the area's centre if none exists yet. On exit, it stops that
 * effect. Reusing an existing child avoids spawning a second effect on repeated hovers.
 */
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace MainApp
{
    public class Shampoo : MonoBehaviour
    {
        [SerializeField] private ShampooEffect _shampooEffectPrefab;
        [SerializeField] private MainApp.Script.Drag2D.HoverItem2D _hoverItem2D;

        private void Awake()
        {
            _hoverItem2D.OnHoverEnterEvent += this.HandleOnHoverEnter;
            _hoverItem2D.OnHoverExitEvent += this.HandleOnHoverExit;
        }

        void HandleOnHoverExit(MainApp.Script.Drag2D.HoverArea2D obj)
        {
            ShampooEffect effect = obj.GetComponentInChildren<ShampooEffect>();
            if (effect != null)
            {
                effect.Stop();
            }
        }

        void HandleOnHoverEnter(MainApp.Script.Drag2D.HoverArea2D hoverArea)
        {
            ShampooEffect effect = hoverArea.GetComponentInChildren<ShampooEffect>();
            if (effect == null)
            {
                effect = GameObject.Instantiate(this._shampooEffectPrefab, hoverArea.transform);
                effect.transform.localPosition = Vector3.zero;
            }
            effect.Play();
        }
    }
}
