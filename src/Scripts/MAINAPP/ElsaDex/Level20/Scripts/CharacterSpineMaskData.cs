/// <summary> Bone ids of a character's skeleton that masks and colour setters reach (ModelSpineManager's bone list: 43 mouth). </summary>
public class CharacterSpineMaskData
{
    public enum SpineIndex
    {
        mouth_logo1_image = 43,
    }
}
