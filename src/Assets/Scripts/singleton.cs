using UnityEngine;

// The scene's one T, set when it awakes
public class singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this as T;
    }
}
