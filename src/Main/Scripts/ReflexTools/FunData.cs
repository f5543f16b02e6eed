/*
 * Serializable method name plus typed argument strings. Invoke resolves the method by reflection
 * and calls it on the given component.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///   源函数结构
/// </summary>
[System.Serializable]
public class FunData
{
  [Header("函数名")]
  public string mFunName;

  [Header("参数")]
  public List<FunctionParamData> mParams;

  public bool HaveFun()
  {
    return !HKTools.IsEmpty(mFunName);
  }

  public void Invoke(Component source)
  {
    // An empty name makes Invoke do nothing.
    if (HaveFun())
    {
      MyReflex.InitFunction(source, this).Invoke();
    }
  }
}
