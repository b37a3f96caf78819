using UnityEngine;

namespace Jalsarix.Network
{
    [CreateAssetMenu(menuName = "Config/NetworkConfig")]
    public class NetworkConfig : ScriptableObject
    {
        public bool SimulateOffline;
        public string AndroidClientName;
        public string iOSClientName;
        public string EditorClientName;

        /// <summary>
        /// Values saved on the asset in the inspector take precedence over these field
        /// initializers.
        /// </summary>
        [SerializeField]
        private string domain_development = "http://dev-api.example:8010";

        [SerializeField]
        private string domain_production = "https://api.game-backend.example";

        /// <summary>
        /// This is read on every access, so changing DebugManager's development flag switches the
        /// host for the next request without reloading the asset.
        /// </summary>
        public string Domain
        {
            get { return DebugManager.Instance.IsDevelopmentServer ? domain_development : domain_production; }
        }
        public string ClientName
        {
            get
            {
#if UNITY_EDITOR
                return EditorClientName;
#elif UNITY_IOS
                return iOSClientName;
#else
                return AndroidClientName;
#endif
            }
        }

        public int RequestTimeout = 30;
        public int ConnectTimeout = 10;
    }
}
