/// <summary>
/// Chinese is 0, so an unset Language is Chinese.
/// </summary>
public enum Language
{
    /// <summary> 中 </summary>
    Chinese = 0,
    /// <summary> 英 </summary>
    English = 1,
}
