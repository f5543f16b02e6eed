/*
 * Groups fixed data for level 32: skeleton paths to a character's hand, face and head bones, and
 * timings and display ranges for cash-register and POS machine effects. It also holds tuning for a
 * flying-paper effect, fruit UI colours and numeric IDs for containers. The const members are
 * fixed at compile time, while the public static fields can be reassigned at runtime by any
 * caller.
 */
using UnityEngine;


public class Level32Const
{
    // key
    public const string AdultBoneHandLPath = "Anim/SkeletonUtility-SkeletonRoot/root/ren/body_1/arm_l/forearm_l/hand_l";

    public const string AdultBoneHandRPath = "Anim/SkeletonUtility-SkeletonRoot/root/ren/body_1/arm_r_1/forearm_r_0/hand_r";

    // 洗盘子时间
    public const float WashWaterDuration = 2f;

    // 最高高度机器
    public const int MaxHeightMachine = 200;

    public const float ToothCleanAddAlpha = 0.02f;

    /// <summary>
    /// POS机- 收银机
    /// </summary>

    // 数字UI-间隔时间
    public static float CreamMachineUpDownSec = 1f;

    // 数字UI-摇晃时间
    public static float CreamMachineShakeSec = 2f;

    // 数字UI-摇晃时的偏移量
    public static float ClockShakeDistance = 2f;

    /// <summary>
    /// Together with CashMachineMaxShowValue, this sets the cash machine's display range to 3
    /// through 100.
    /// </summary>
    public static int CashMachineMinShowValue = 3;

    public static int CashMachineMaxShowValue = 100;


    /// <summary>
    /// POS机
    /// </summary>

    // POS机- 完成打印小票需要时间
    public static float PosMachineTicketSec = 1f;

    // POS机- 小票在出口 向玩家滑动的时间
    public static float PosMachineSwipeSec = 0.3f;

    // POS机- 最小值
    public static int PosMachineMinShowValue = 100;

    // POS机- 最大值
    public static int PosMachineMaxShowValue = 9999;


    // 打印机 与 飞纸
    public static float PaperRanRate = 0.8f;        // 结束为总时间的80%开小点

    public static float PaperDuration = 1.5f;

    public static float PaperDurationRanRate = 0.3f;

    public static int PaperXMove = 20;  // 向左移动20,      20 - 40 之间

    public static int PaperYMove = 40;  // 向左右移动 40,       30 - 50 之间

    // 店名尾页/升级页 水果UI颜色
    public static readonly string[] FruitsColor = new string[] {
        "FFFFFFFF", "633929FF", "E8427AFF", "F33800FF", "FF9A15FF",
        "DD2E20FF", "FEC021FF", "004CE1FF", "A15DC5FF", "FEDA00FF"
    };

}


public class RolePartName
{
    // 人物眯眼部件 
   private const string RoleUpFace = "Anim/SkeletonUtility-SkeletonRoot/root/ren/body_1/face_0/upface/mask";

    // 手
    public const string RoleHandL = "Anim/SkeletonUtility-SkeletonRoot/root/ren/body_1/arm_l/forearm_l/hand_l";   // 左手

    public const string RoleHandR= "Anim/SkeletonUtility-SkeletonRoot/root/ren/body_1/arm_r_1/forearm_r_0/hand_r";       // 右手

    // 头
    private const string RoleHead = "Anim/SkeletonUtility-SkeletonRoot/root/ren/body_1/face_0/upface/head";
}

/// <summary>
/// The IDs are distinct but not consecutive, so they cannot be treated as one contiguous range.
/// </summary>
public class BeCollideID
{
    // 32关 冰淇淋 
    public const int IceCreamDressContainer = 1;   // 倒冰
    public const int CreamContainer = 2;           // 奶油
    public const int FruitContainer = 3;           // 水果
    public const int CreamBitContainer = 5;        // 喷奶油

    // 饼干
    public const int CookieContainer = 6;          // 放饼干

    // 做蛋糕
    public const int SweetRackContainer = 7;       //  蛋糕架

    // 冰淇淋柜子
    public const int IceCreamBoxContainer = 11;     // 冰激凌 柜中
}
