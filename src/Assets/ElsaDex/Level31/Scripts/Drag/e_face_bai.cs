/// <summary> Emotion effects by their number (DragToolPlayer.PlayEmoji shows effect/&lt;n&gt;). </summary>
public static class e_face_bai
{
    public const int _6 = 6, _10 = 10, _15 = 15;
}
