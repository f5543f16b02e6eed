/// <summary> Lv31 </summary>
public static class ConstLv31
{
    /// <summary> 玩家角色大小 (反正升级时需要用到，大小是一致的) </summary>
    public const float RoleScale = .9f;
    /// <summary> 掉落物的位置偏移时最大的偏移量(之前有个地方偏移到墙外去了) </summary>
    public const float MaxShakeDistance = 3f;
}
