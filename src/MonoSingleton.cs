// Base of the game's scene-wide managers.
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    /// <summary>
    /// The T of the scene, made on a new GameObject when there is none.
    /// </summary>
    public static T Instance
    {
        get
        {
            T instance = FindObjectOfType<T>();
            return instance != null ? instance : new GameObject(typeof(T).Name).AddComponent<T>();
        }
    }
}
