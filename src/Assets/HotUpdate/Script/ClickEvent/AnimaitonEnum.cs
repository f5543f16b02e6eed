/// <summary> Level 4's gym animations: indices into ModelSpineManager's animation names. </summary>
public enum AnimaitonEnum
{
    StandNormalLoop = 4,
    StepRightLoop = 23,
    RunLoop = 24,
    SearchLoop = 26,
    MopLoop = 25,
    RideLoop = 27,
    Bike = 28,
    Hold = 19,
}
