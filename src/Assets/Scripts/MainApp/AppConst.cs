// The app's build settings: no hot update, no debug mode, the shell's bundle version.
public static class AppConst
{
    public static int wrapVersion = 1;
    public static bool UpdateMode = false;
    public static bool DebugMode = false;
}
