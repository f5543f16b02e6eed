/// <summary>
///   保存自定义的功能数据
/// </summary>
[System.Serializable]
public class FunctionParamData
{
  /// <summary>
  /// Text form of the argument, parsed by MyReflex.GetValueByStr according to mType.
  /// </summary>
  public string mValue;

  public DataType mType = DataType.Int;
}
