/*
 * Shared shower colors in orange and blue, parsed once from hex strings.
 */
using UnityEngine;

public static class ConstColorLv31
{
    public static Color ShowerOrange_56 = HKTools.HexToColor("ff8342ff");
    public static Color ShowerBlue_56 = HKTools.HexToColor("82eff5ff");
   
}
