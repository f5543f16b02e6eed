/// <summary> Level 46's holding animations: indices into ModelSpineManager's animation names (11/12/13 stand with left/right/both hands, 15/16/17 sit likewise, 19 reset). </summary>
public static class modelStatus
{
    public const int takeL = 11, takeR = 12, takeLShowR = 13, takeRShowL = 13, takeLHaveR = 11, takeRHaveL = 12, takeBbothlower = 19;
    public const int sittakeL = 15, sittakeR = 16, sittakeLShowR = 17, sittakeRShowL = 17, sittakeLHaveR = 15, sittakeRHaveL = 16;
}
