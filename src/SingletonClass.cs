/*
 * Lazily creates one shared T on the first read of Instance. A double-checked lock makes
 * concurrent first reads create it only once, and Exists checks for the instance without creating
 * it.
 */
using UnityEngine;

public class SingletonClass<T> where T : new()
{
    private static readonly object _lock = new object();
    private static T _instance;

    protected SingletonClass() { }

    public static bool Exists 
    {  
        get { return _instance != null; } 
    }

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null) _instance = default(T) == null ? new T() : default(T);
                }
            }
            return _instance;
        }
    }
}
