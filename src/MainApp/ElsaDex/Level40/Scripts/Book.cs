/*
 * Empty marker component; BookArea looks for it to pick out books to rotate.
 */
namespace MAINAPP.ElsaDex.Level40.Scripts
{
    using HotFix.Common;
    using MainApp.Script.Drag2D;
    using UnityEngine;

    public class Book : MonoBehaviour
    {
        
    }
}
