/// <summary> Level 45's holding animations. </summary>
public class ModelSpine
{
    /// <summary> Indices into ModelSpineManager's animation names (11/12/13 stand with left/right/both hands, 14 sit, 15/16/17 sit with left/right/both hands, 19 reset). </summary>
    public enum AnimName
    {
        PutHandFromRightToLeft = 12,
        PutHandFromLeftToRight = 11,
        RobOtherHand = 13,
        SitPutDownBothHands = 14,
        SitPutHandFromRightToLeft = 16,
        SitPutHandFromLeftToRight = 15,
        SitRobOtherHand = 17,
        PutDownBothHands = 19,
    }
}
