/*
 * Declares an empty MonoBehaviour with no fields, events or behavior of its own.
 */
namespace MAINAPP.ElsaDex.Level41.Scripts
{
    using HotFix.Common;
    using MainApp.Script.Drag2D;
    using MainApp.Script.Interact;
    using UnityEngine;
    using HotFix.Room1;
    using UnityEngine.UI;
    
    public class WaterDispenserV2 : MonoBehaviour
    {
    }
}
