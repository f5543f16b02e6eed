/// <summary> 注册替换的方式 </summary>
public enum ReplaceType
{
    /// <summary>默认PosPoint</summary> 
    PosPoint = 0,
    /// <summary>以前就有的，按顺序排列</summary> 
    Order = 1,
    /// <summary> 不参与替换 </summary>
    NotPlace = 10,
}
