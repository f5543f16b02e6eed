/*
 * Empty marker component; PlayEmoji looks for it to find an existing sleep particle.
 */
using UnityEngine;
using MainApp.Script.Drag2D;

namespace MAINAPP
{
    public class locateSleep : MonoBehaviour
    {

    }
}
