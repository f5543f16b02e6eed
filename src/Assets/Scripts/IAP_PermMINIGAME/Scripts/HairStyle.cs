/*
 * Whenever the hover item enters an area, plays that area's PerfumeEffect at once. The first time,
 * it creates the effect from the prefab at the area's centre; later entries reuse the existing
 * one.
 */
using UnityEngine;
using MainApp.Script.Drag2D;

namespace MainApp
{
    public class HairStyle : MonoBehaviour
    {
        [SerializeField] private PerfumeEffect      _perfumeEffectPrefab;
        [SerializeField] private HoverItem2D        _hoverItem2D;

        private void Awake()
        {
            _hoverItem2D.OnHoverEnterEvent += HandleOnHoverEnter;
        }

        private void HandleOnHoverEnter(HoverArea2D obj)
        {
            var effect = obj.GetComponentInChildren<PerfumeEffect>();
            if(effect == null)
            {
                effect = Instantiate(_perfumeEffectPrefab, obj.transform);
                effect.transform.localPosition = Vector3.zero;
            }
            effect.Play();
        }
    }
}
