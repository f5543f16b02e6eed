using UnityEngine;
using UnityEngine.UI;

/// <summary> 调试状态 </summary>
public enum DebugType
{
    /// <summary> 最终发布模式 </summary>
    FinalPublish,
    /// <summary> 编辑器上进行调试 </summary>
    DebugEditor,
    /// <summary> 在手机上面 </summary>
    DebugRelease,
    /// <summary>
    /// Values are implicit, so Disable is 3 and FinalPublish (0) is the default; reordering
    /// renumbers them.
    /// </summary>
    Disable,
}
