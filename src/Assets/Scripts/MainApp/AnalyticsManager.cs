// Stand-in for the analytics service: events and user properties are logged, nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AnalyticsManager
{
    public static void SendEvent(string eventName, Dictionary<string, string> parameters = null, bool allChannels = true)
    {
        string args = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
        Debug.Log("[Analytics] " + eventName + " {" + args + "}");
    }

    public static void SetUserProperty(string name, string value)
    {
        Debug.Log("[Analytics] user property " + name + "=" + value);
    }
}
