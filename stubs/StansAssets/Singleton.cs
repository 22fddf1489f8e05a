// Stand-in for Stan's Assets' SA.Common.Pattern.Singleton<T>: one component of a kind, kept across scenes.
using UnityEngine;

namespace SA.Common.Pattern
{
    /// <summary>Instance finds the scene's T or creates a GameObject with one; it is kept across scenes.</summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }
    }
}
