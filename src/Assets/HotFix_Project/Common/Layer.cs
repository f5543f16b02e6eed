namespace HotFix.Common
{
    /// <summary> Attach layer ids of the rooms' Drag2D areas that the room's code checks. </summary>
    public static class Layer
    {
        public const int SittableFurniture = 1;
    }
}
