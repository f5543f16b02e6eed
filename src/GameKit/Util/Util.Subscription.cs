// The project's own helper class (GameKit's Util), its shop part: subscription state as MainAppUtil records it.
public static partial class Util
{
    public static bool IsSubscripted() { return MainAppUtil.Instance.isSubscription; }

    // A character outfit bought in the shop (the ".outfit.character." in-app purchases).
    public static bool IsCharacterSubscripted()
    {
        foreach (var iap in MainAppUtil.Instance.iaps)
            if (iap.id.Contains(".outfit.character.") && iap.isIaped) return true;
        return false;
    }
}
