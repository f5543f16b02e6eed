/// <summary> bool 变成3种 </summary>
public enum ReturnType
{
    /// <summary>
    /// NotJudge is 0 and False is 1, so a bool cast to int does not line up with these values.
    /// </summary>
    NotJudge = 0, //无需判断
    False = 1,//判断并返回假的
    True = 2,//判断并返回真的
}
