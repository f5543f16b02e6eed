/// <summary> 反射参数的数据类型: the kinds MyReflex maps to type names (KeyType/KeyWord) and parses values of </summary>
public enum DataType
{
    None,
    Bool,
    Byte,
    Short,
    Int,
    Long,
    Float,
    Double,
    String,
    Enum,
    Vector2,
    Vector3,
    Array,
    List,
    Dictionary,
}
