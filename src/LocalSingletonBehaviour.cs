/*
 * Base for per-scene singletons. Awake always overwrites the static slot with the newest instance
 * and then calls DoAwake; OnDestroy calls DoDestroy.
 */
using UnityEngine;

// Одиночка сцены: живёт, пока жива сцена, в которой лежит
public class LocalSingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T I { get; internal set; }

    public static T Instance
    {
        get
        {
            return I;
        }
    }

    void Awake()
    {
        I = this as T;
        // Subclasses hook DoAwake and DoDestroy, because Awake and OnDestroy here are private.
        DoAwake();
    }

    void OnDestroy()
    {
        DoDestroy();
    }

    public virtual void DoAwake()
    {
    }

    public virtual void DoDestroy()
    {
    }
}
