/// <summary> A kid's animations by their number in ModelSpineManager's animation names (_14 "14sit", _15 "15left hand\sit"...). </summary>
public static class e_amin_kid_normal
{
    public const int _11 = 11, _12 = 12, _13 = 13, _14 = 14, _15 = 15, _16 = 16, _17 = 17, _19 = 19;
}
