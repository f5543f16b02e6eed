/// <summary>
/// Lists three options, Restart, Replace and None, for adding a same timer.
/// </summary>
public enum AddSameTimerOperateType {
    Restart, Replace, None
}
