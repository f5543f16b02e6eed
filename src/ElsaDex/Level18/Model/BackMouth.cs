/// <summary> Level 18's bone ids on the character's mouth (ModelSpineManager's bone list: 43 mouth). </summary>
public enum BackMouth
{
    ToothBrush = 43,
}
