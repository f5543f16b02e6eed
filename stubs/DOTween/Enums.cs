// Stand-in for DOTween's enums and callback delegate (DG.Tweening): the easings, loop, rotate and path kinds the project uses.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Unset (the default of a serialized field) plays as OutQuad, DOTween's default easing.
    public enum Ease { Unset, Linear, InOutSine, InOutQuad, OutQuad, OutCubic, InOutCubic, OutQuart, OutExpo, InBack, OutBack, InOutBounce }
    /// <summary>
    /// Lacks DOTween's Incremental; Restart and Yoyo keep its numbers.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }
}
