/// <summary>
///   反射函数信息
/// </summary>
public class ReflexMethodData
{
  /// <summary>
  ///   希望调用的类函数
  /// </summary>
  public readonly CallbackSysMethod mMethod;

  /// <summary>
  ///   所在类的默认参数
  /// </summary>
  public readonly object mAuthor;

  /// <summary>
  ///   函数参数
  /// </summary>
  public readonly object[] mMethodParams;

  public ReflexMethodData(CallbackSysMethod callback, object author, object[] param)
  {
    mMethod = callback;
    mAuthor = author;
    mMethodParams = param;
  }

  /// <summary>
  /// Runs the stored callback with mAuthor and mMethodParams exactly as they were captured at
  /// construction.
  /// </summary>
  public void Invoke()
  {
    mMethod(mAuthor, mMethodParams);
  }
}
