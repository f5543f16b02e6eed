using MainApp.Script.Anim;
using UnityEngine;
using MainApp.Script.Ana;
using MainApp.Script.Drag2D;

namespace MAINAPP
{
    public class locateSleep : MonoBehaviour
    {

    }
}
