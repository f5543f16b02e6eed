/// <summary> 子组件关闭模式 </summary>
public enum CloseChildrenBoxType
{
    /// <summary>
    /// As value 0, None is what an unset field of this type holds.
    /// </summary>
    None = 0, //无效果。没有人打开箱子。
    CloseExceptLastOne = 1,//关闭除了最后一个组件内的其它， 使最后一个打开盒子里的碰撞体可以使用
    CloseAll = 2,//关闭所有
}
