/*
 * Exposes a fixed list of eight assembly file names, in a set order, through a static field typed
 * as IReadOnlyList, so callers see it without Add or Remove; RefMethods has an empty body.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AOT泛型引用列表
/// </summary>
public class AOTGenericReferences : MonoBehaviour
{
    /// <summary>
    /// 补充元数据dll列表
    /// </summary>
    public static readonly IReadOnlyList<string> PatchedAOTAssemblyList = new List<string>()
    {
            "DOTween.dll", "GameKit.dll", "System.Core.dll", "UnityEngine.AssetBundleModule.dll", "UnityEngine.CoreModule.dll", "UnityEngine.JSONSerializeModule.dll", "UnityEngine.Purchasing.dll", "mscorlib.dll",
    };

    public void RefMethods()
    {
    }
}
