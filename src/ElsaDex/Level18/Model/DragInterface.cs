/// <summary> Level 18's saved bone ids: the keys "&lt;character&gt;_&lt;id&gt;" ModelSpineManager restores (43 mouth, 46 blush). </summary>
public enum DragInterface
{
    staticBackMouth = 43,
    backBlush = 46,
}
