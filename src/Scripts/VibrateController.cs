// Stand-in for the phone's vibration: each request is logged.
using UnityEngine;

public class VibrateController
{
    public const int Click = 1;
    public static readonly VibrateController Instance = new VibrateController();

    public void vibrate(int pattern)
    {
        Debug.Log("[Native] vibrate " + pattern);
    }
}
