/*
 * Base class for singletons. Instance returns the cached object, or finds the first T in the
 * scene. Awake destroys any later copy, keeps the first one, and can make it survive scene loads.
 */
using UnityEngine;

namespace Utils
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        protected virtual bool IsPersistent => false;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                _instance = FindFirstObjectByType<T>();
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            // A duplicate destroys its whole GameObject, not just the component, and is never
            // registered.
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }

            if (IsPersistent)
            {
                DontDestroyOnLoad(gameObject);
            }

            _instance = this as T;
        }

        protected virtual void OnDestroy()
        {
            // Only the registered instance clears the cache, so the next Instance call searches
            // again.
            if (_instance == this)
                _instance = null;
        }
    }
}
