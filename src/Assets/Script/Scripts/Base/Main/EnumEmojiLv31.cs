#region ====================== lv31表情的枚举值 ========================
/// <summary> lv31表情 </summary>
public enum EnumEmojiLv31
{
    /// <summary> 气泡表情：手性病 </summary>
    BubbleHandL = 1000,
    /// <summary> 气泡表情：手性病 </summary>
    BubbleHandR = 1001,

    /// <summary> 气泡表情：橙色人体 </summary>
    BubbleBodyOrange = 1002,
    /// <summary> 气泡表情：蓝色人体 </summary>
    BubbleBodyBlue = 1003,

    /// <summary> 紫色药水瓶子头套 </summary>
    PotionToHeadPurple = 1004,
    /// <summary> 橙色药水瓶子头套 </summary>
    PotionToHeadOrange = 1005,
    /// <summary> 绿色药水瓶子头套 </summary>
    PotionToHeadGreen = 1006,
}
#endregion
