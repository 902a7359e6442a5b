/*
 * Gives each MonoBehaviour subclass a lazily found static Instance: while none is cached, each
 * access searches the scene, and it returns null if none exists.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance
    {
        get {
            if(instance==null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    private static T instance;
}
