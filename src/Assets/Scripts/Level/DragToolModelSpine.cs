/// <summary> Level 31's character animations: indices into ModelSpineManager's animation names (14 "14sit", 18 "18lie", 23 "23manpao"). </summary>
public static class DragToolModelSpine
{
    public const int SitAnim = 14, WaterAnim = 18, WashAnim = 23;
}
