/// <summary> 机器上的材质 </summary>
public struct MechineMaterial
{
    /// <summary> 材质类型 </summary>
    public Room5Tools.MaterialType materialType;
    /// <summary> 材质颜色 </summary>
    public Room5Tools.MaterialColor materialColor;
}
