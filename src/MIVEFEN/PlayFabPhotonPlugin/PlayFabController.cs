using UnityEngine;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    /// <summary>
    /// Hosts the plug-in's coroutines; kept across scene loads so pending resends survive them.
    /// </summary>
    public class PlayFabController : MonoBehaviour
    {
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
