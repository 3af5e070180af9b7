/*
 * Gives each class T one shared instance, created by the static constructor on first use of
 * Singleton<T>; Clear swaps in a new one.
 */
using UnityEngine;

public class Singleton<T> where T : class, new()
{
    public static T _instence { get; private set; }

    static Singleton()
    {
        if(_instence == null)
            _instence = new T();
    }

    public virtual void Clear()
    {
        _instence = null;
        _instence = new T();
    }
}
