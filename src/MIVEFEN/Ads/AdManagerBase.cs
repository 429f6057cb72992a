using MIVEFEN.Core;

namespace MIVEFEN.Ads
{
    /// <summary>
    /// The ad plug-in's manager: one for the whole run, kept across scene loads; Init starts the
    /// ad network.
    /// </summary>
    public abstract class AdManagerBase<T> : Singleton<T> where T : AdManagerBase<T>
    {
        public bool loaderFinished;

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        public abstract void Init();

        public void MarkLoaderFinished() => loaderFinished = true;
    }
}
