/// <summary>
/// A single backslash character; it is written escaped in the string literal.
/// </summary>
public static class ConstStr
{
    /// <summary> 小数点 </summary>
    public const string Point = ".";

    /// <summary> 文件夹标志 </summary>
    public const string DirFlag = "\\";
}
