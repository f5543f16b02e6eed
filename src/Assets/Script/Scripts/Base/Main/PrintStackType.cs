/// <summary> Log输出时，栈覆盖中调用它的类型 </summary>
public enum PrintStackType
{
    /// <summary>
    /// None is 0, so an unset value prints no stack.
    /// </summary>
    None = 0,
    OnlyLastFun = 1,
    All = 2,
}
