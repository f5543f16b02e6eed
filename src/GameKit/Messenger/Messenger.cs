// The project's own event bus: listeners added under an event name, called when that event is dispatched.
using System;
using System.Collections.Generic;

public static class Messenger
{
    static readonly Dictionary<string, List<Delegate>> s_Listeners = new Dictionary<string, List<Delegate>>();
    static string s_Folder;

    // A new data folder (a fresh start of the player, EngineHost.Setup) starts with no listeners, as a new process would.
    static void Fresh()
    {
        string folder = UnityEngine.Application.persistentDataPath;
        if (s_Folder != folder) { s_Folder = folder; s_Listeners.Clear(); }
    }

    static void Add(string eventName, Delegate listener)
    {
        if (listener == null) return;
        Fresh();
        if (!s_Listeners.TryGetValue(eventName, out var list)) s_Listeners[eventName] = list = new List<Delegate>();
        list.Add(listener);
    }

    static void Remove(string eventName, Delegate listener)
    {
        if (listener != null && s_Listeners.TryGetValue(eventName, out var list)) list.Remove(listener);
    }

    static Delegate[] Listeners(string eventName)
    {
        Fresh();
        return s_Listeners.TryGetValue(eventName, out var list) ? list.ToArray() : new Delegate[0];
    }

    public static void AddListener(string eventName, Action listener) { Add(eventName, listener); }
    public static void AddListener<T>(string eventName, Action<T> listener) { Add(eventName, listener); }
    public static void RemoveListener(string eventName, Action listener) { Remove(eventName, listener); }
    public static void RemoveListener<T>(string eventName, Action<T> listener) { Remove(eventName, listener); }

    public static void DispatchEvent(string eventName)
    {
        foreach (var d in Listeners(eventName)) if (d is Action a) a();
    }

    public static void DispatchEvent<T>(string eventName, T arg)
    {
        foreach (var d in Listeners(eventName)) if (d is Action<T> a) a(arg);
    }
}
