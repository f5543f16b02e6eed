/// <summary>
/// Three deletion modes; None is zero, so default-initialized values mean None.
/// </summary>
public enum DelType
{
    None = 0,
    Destroy = 1,
    Replace = 2,
}
