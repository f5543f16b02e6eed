// The app's resource locations: the streaming-assets folder as a file URL, to which callers append their "/..." paths.
using UnityEngine;

public static class ResManager
{
    /// <summary>
    /// Rebuilt from Application.streamingAssetsPath on every read.
    /// </summary>
    public static string streamingAssetPath { get { return "file://" + Application.streamingAssetsPath; } }
}
