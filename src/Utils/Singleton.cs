using UnityEngine;

namespace Fillwords.Utils
{
    /// <summary>
    /// Base for a component that lives once: Instance finds it among the loaded objects or makes
    /// it on a new object.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    Object[] found = FindObjectsOfType(typeof(T));
                    instance = found.Length > 0 ? (T)found[0] : new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }
}
