/// <summary>
/// 厨房卖场，溢出的食物的掉落方式
/// </summary>
public enum OverflowType
{
    /// <summary>
    /// 默认无改动，不添加
    /// </summary>
    NotAdd,
    
    /// <summary>
    /// 替换最先掉落的
    /// </summary>
    ReplaceFirstFall
}
