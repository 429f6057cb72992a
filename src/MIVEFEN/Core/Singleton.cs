using UnityEngine;

namespace MIVEFEN.Core
{
    /// <summary>
    /// The plug-ins' scene singleton: the instance in the scene, or one made on first use.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        static T instance;

        public static T Instance => instance ? instance : instance = new GameObject(typeof(T).Name).AddComponent<T>();

        protected virtual void Awake() => instance = (T)this;
    }
}
