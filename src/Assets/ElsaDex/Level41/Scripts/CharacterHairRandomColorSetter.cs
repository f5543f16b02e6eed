/*
 * Picks each hair color uniformly at random from _colors instead of using the single serialized
 * color.
 */
using UnityEngine;

namespace MAINAPP.ElsaDex.Level41.Scripts
{
    public class CharacterHairRandomColorSetter : CharacterHairColorSetter
    {
        [SerializeField] private Color[] _colors;

        protected override Color GetColor()
        {
            return _colors[Random.Range(0, _colors.Length)];
        }
    }
}
