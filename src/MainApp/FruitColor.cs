/*
 * Stores one colour that other components set and read through SetColor and GetColor.
 */
using UnityEngine;

namespace MAINAPP
{
    public class FruitColor : MonoBehaviour
    {
        public Color _color;
        public void SetColor(Color co)
        {
            _color = co;
        }

        public Color GetColor()
        {
            return _color;
        }
    }
}
