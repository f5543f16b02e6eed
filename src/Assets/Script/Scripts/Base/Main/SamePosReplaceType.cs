/// <summary> 相同位置的替换方式 </summary>
public enum SamePosReplaceType
{
    /// <summary> 不组装，什么也不添加  (厨房机器一般用这个)</summary>
    NoneAdd = 0,
    /// <summary> 直接替换 (用在拿东西砸碎地上的物品这种情况)</summary>
    Replace = 1,
    /// <summary> 不作判断(相同方向，相同位置时) </summary>
    NoJudge = 2,
}
