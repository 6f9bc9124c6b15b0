// Stand-in for Produktivkeller.SimpleCodePatterns (outside library): a component of which one lives.
// Instance keeps the live one (or finds it); a second one destroys its object in Awake; the one kept
// survives scene loads unless ShouldDestroyOnLoad() says true; Initialize() runs once.
// A subclass that writes its own Awake must call base.Awake().
using UnityEngine;

namespace Produktivkeller.SimpleCodePatterns.Singleton
{
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;
        private bool _initialized;

        public static T Instance
        {
            get
            {
                if (_instance == null) _instance = FindObjectOfType<T>();
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }

            _instance = this as T;
            if (!ShouldDestroyOnLoad()) DontDestroyOnLoad(gameObject);
            if (_initialized) return;
            _initialized = true;
            Initialize();
        }

        protected virtual bool ShouldDestroyOnLoad()
        {
            return false;
        }

        protected virtual void Initialize()
        {
        }
    }
}
