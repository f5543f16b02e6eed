/*
 * Fills a cup while a hover item is over it. Entering a hover area tints the cup that area belongs
 * to with the configured color. On each stay event, a cup that is not yet full gets water added
 * and, once it reports water, another drink layer.
 */
using MainApp;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level41.Scripts
{
    public class AddWaterOperator : MonoBehaviour
    {
        [SerializeField] private HoverItem2D _hoverItem;
        
        [SerializeField] private float _duration = 2;

        [SerializeField] private Color _waterColor = Color.white;

        private void Awake()
        {
            _hoverItem.OnHoverAreaStayEvent += HandleOnHoverAreaStayEvent;
            _hoverItem.OnHoverEnterEvent+= HandleOnHoverEnterEvent;
        }

        private void HandleOnHoverEnterEvent(HoverArea2D area)
        {
            if (area != null)
            {
                // The cup is found by searching upward from the area, so the hover area can sit on
                // a child of the cup.
                var waterCup = area.GetComponentInParent<WaterCup>();
                if (waterCup != null)
                {
                    waterCup.SetWaterColor(_waterColor);
                }
            }
        }

        private void HandleOnHoverAreaStayEvent(HoverArea2D area)
        {
            if (area != null)
            {
                var waterCup = area.GetComponentInParent<WaterCup>();
                if (waterCup != null)
                {
                    // This is checked on every stay callback, so a full cup gets no more AddWater
                    // or AddDrinkLayer calls.
                    if (!waterCup.IsWaterFull)
                    {
                        waterCup.AddWater(_duration);
                        if (waterCup.HasWater)
                        {
                            waterCup.AddDrinkLayer();
                        }
                    }
                }
            }
        }
    }
}
