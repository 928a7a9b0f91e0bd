/*
 * Holds one instance of T, created through Activator when Singleton<T> is first initialized, so T
 * needs a public parameterless constructor. Instance returns it cast to T.
 */
using System;

internal class Singleton<T>
{
    static object _sInstance = Activator.CreateInstance(typeof(T));

    internal static T Instance
    {
        get
        {
            return (T)Singleton<T>._sInstance;
        }
    }

    protected Singleton()
    {
        if (Singleton<T>._sInstance != null)
        {
            throw new Exception("instance already exist");
        }

        Singleton<T>._sInstance = this;

        if (Singleton<T>._sInstance == null)
        {
            throw new Exception("instance creation failed");
        }
    }
}
