/*
 * Base for singletons that survive scene loads. The first instance to reach Awake keeps the static
 * slot, and any later duplicate destroys its own GameObject.
 */
using UnityEngine;

// Глобальная одиночка: первая копия переживает загрузку сцен, вторая уничтожает себя
public class GlobalSingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T I
    {
        get
        {
            return instance;
        }
    }

    public static T Instance
    {
        get
        {
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance != null && instance != this)
        {
            // Destroy takes effect at the end of the frame, so an overriding Awake still runs
            // after this return.
            Destroy(gameObject);
            return;
        }
        instance = this as T;
        DontDestroyOnLoad(gameObject);
    }
}
