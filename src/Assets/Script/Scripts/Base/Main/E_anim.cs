/// <summary> 角色的动画类型 </summary>
public enum E_anim
{
    /// <summary>
    /// Implicit values run from state = 0 to move = 4; inserting a member renumbers those after it.
    /// </summary>
    state,
    state0,
    color,
    direction,
    move,
}
