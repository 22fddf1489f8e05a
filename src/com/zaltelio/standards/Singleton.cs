using UnityEngine;

namespace com.zaltelio.standards
{
    /// <summary>
    /// Base of the scene-wide managers: Instance finds the scene's live T, or creates one, and keeps it
    /// across scene loads.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        #region Variables

        private static T _instance;

        /// <summary>
        /// The one live T. A destroyed instance counts as gone (Unity's null), so the next access finds
        /// or creates it again.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    // Only a root object can be kept; one placed under a scene's UI stays with that scene.
                    if (_instance.transform.parent == null)
                    {
                        DontDestroyOnLoad(_instance.gameObject);
                    }
                }
                return _instance;
            }
        }

        #endregion
    }
}
