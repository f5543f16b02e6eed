/// <summary>
/// Holds level 46 tuning values for cream, cash and POS machine animations, display amount ranges,
/// paper motion, a sound name and fruit colours; every field except the const and the readonly
/// array is a mutable static.
/// </summary>
public class Level46Const
{
    public static float CreamMachineUpDownSec = 1f;//升降时间
    public static float CreamMachineShakeSec = 2f;//晃动持续时间
    public static float CreamMachineShakeDistance = 5f;//晃动距离
    public const string FallDownFloorSound = "Drag2";//水果落下声音
    public static int CashMachineMinShowValue = 3;//最小显示金额
    public static int CashMachineMaxShowValue = 100;//最大显示金额
    public static float PosMachineTicketSec = 1f;//小票显示时间
    public static float PosMachineSwipeSec = 0.3f;//刷卡时间
    public static int PosMachineMinShowValue = 100;//最小显示金额
    public static int PosMachineMaxShowValue = 9999;//最大显示金额
    public static float PaperRanRate = 0.8f;//风吹压缩比
    public static float PaperDuration = 1.5f;//持续时间
    public static float PaperDurationRanRate = 0.3f;//持续时间随机比例
    public static int PaperXMove = 20;//横向移动大小
    public static int PaperYMove = 40;//纵向移动大小

    /// <summary>
    /// Ten colours, each written as eight hex digits whose last pair is FF.
    /// </summary>
    public static readonly string[] FruitsColor = { "FFF69CFF", "633929FF", "E8427AFF", "F33800FF", "FF9A15FF", "DD2E20FF", "FEC021FF", "004CE1FF", "A15DC5FF", "FEDA00FF"};
}
