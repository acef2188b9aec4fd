/*
 * Instance lazily finds an active T in the scene on first use, caches it, and logs an error if
 * none exists.
 */
using UnityEngine;

public class Singleton<T>:MonoBehaviour where T:MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                // When nothing is found, the cache stays null and the search runs again on every
                // later access.
                if (_instance == null)
                {
                    Debug.LogError("ERROR");
                }
            }

            return _instance;
        }
    }
}
