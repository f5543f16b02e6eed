/// <summary> Level 31's character animations: indices into ModelSpineManager's animation names (14 "14sit", 19 "19reset", 2 as DragToolPlayer plays on the way to the pool). </summary>
public static class DragToolModelSpine
{
    public const int SitAnim = 14, WaterAnim = 19, WashAnim = 2;
}
