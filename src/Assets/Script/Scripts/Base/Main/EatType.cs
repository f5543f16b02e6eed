#region ====================== Lv31 ========================
/// <summary>
/// Numbers differ from EatType for the same names (Drink is 100 here, 4 there), so casting through
/// int does not map one to the other.
/// </summary>
public enum EatType32
{
    None = 0, //无（探头爱心）
    EatReplace = 1,//吃替换(吃掉替换)
    EatDestroy = 2, //吃销毁
    EatChildren = 3,//吃背包(吃掉它替换它内部的物体，以前只有枪在，现在香烟也会这样)
    EatHide = 4,//吃隐藏（玩家装备显示的枪隐藏）

    Drink = 100,//喝（饮品和酒。　吃掉它，掉落个空杯子。）
    DrinkFullWater = 101,//喝饮用水（喝掉它，掉落个道具杯子）
    DrinkReplaceFull = 102, //喝替换装满道具。（新增去水房，玩家拿杯子去接道具水，然后点击喝可以替换手里的道具杯子）
    DrinkNoWater = 103, //无水情况下，喝道具，掉落一个无水的道具杯子
}
#endregion 

#region ====================== Lv30AA ========================
public enum EatType
{
    None = 0, //无（探头爱心）
    EatReplace = 1,//吃替换(吃掉替换)
    EatDestroy = 2, //吃销毁
    EatChildren = 3,//吃背包(吃掉它替换它内部的物体，以前只有枪在，现在香烟也会这样)
    Drink = 4,//喝（饮品和酒。　吃掉它，掉落个空杯子。）
    DrinkFullWater = 5,//喝饮用水（喝掉它，掉落个道具杯子）
    DrinkReplaceFull = 6, //喝替换装满道具。（新增去水房，玩家拿杯子去接道具水，然后点击喝可以替换手里的道具杯子）
    DrinkNoWater = 7, //无水情况下，喝道具，掉落一个无水的道具杯子
}
#endregion 
