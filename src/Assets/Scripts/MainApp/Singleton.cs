/*
 * Provides two lazy singletons: Singeleton<T> creates a GameObject named after T and adds T on the
 * first GetInstance call, while Singleton<T> creates a plain new T on first Instance access.
 */
using UnityEngine;

public class Singeleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    public static T GetInstance()
    {
        if (instance == null)
        {
            GameObject g = new GameObject();
            g.name = typeof(T).ToString();
            instance = g.AddComponent<T>();
        }

        return instance;
    }
}

public class Singleton<T> where T : Singleton<T>, new()
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new T();
            }
            return s_instance;
        }
    }
}
