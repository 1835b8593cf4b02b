using UnityEngine;

/// <summary>
/// Be aware this will not prevent a non singleton constructor
///   such as `T myT = new T();`
/// To prevent that, add `protected T () {}` to your singleton class.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

    private static T _instance;

    private static object _lock = new object();

    private static bool applicationIsQuitting = false;

    public static T Instance
    {
        get
        {
            // Once the kept instance's OnDestroy has run, this returns null for the rest of the
            // session. The flag is never reset.
            if (applicationIsQuitting)
            {
                Debug.LogWarning("[Singleton] Instance '" + typeof(T) +
                    "' already destroyed on application quit." +
                    " Won't create again - returning null.");
                return null;
            }


            lock (_lock)
            {
                if (_instance == null)
                {
                    // This only finds an instance already in the scene. Nothing is created, so it
                    // stays null when no T exists.
                    _instance = (T)FindObjectOfType(typeof(T));
				}
                return _instance;
            }
        }
    }

    void Awake()
    {

        // Only the first instance to wake is kept across scene loads.
        if(_instance == null)
        {
            //If I am the first instance, make me the Singleton
            _instance = this as T;
            //Sets this to not be destroyed when reloading scene
            DontDestroyOnLoad(this);
        }

    }
    public void OnDestroy()
    {
        // A destroyed duplicate leaves the kept instance in place.
        if (_instance == this)
            applicationIsQuitting = true;
    }
}
