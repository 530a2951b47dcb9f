/*
 * Analytics settings asset that holds one serialized group per configured provider, each under its
 * own inspector header. The analytics module hands the asset to each service at Init. The HBI
 * service builds its client from its group. The AppsFlyer service takes the debug flag and dev key
 * from its own group, and takes the app ID from the build rather than from this asset.
 */
using System;
using UnityEngine;
using dorrania;

namespace H.Framework.Config
{
    [CreateAssetMenu(fileName = "AnalyticsConfig.asset", menuName = "Dorrania/Config/AnalyticsConfig")]
    public class AnalyticsConfig : AbstractConfig
    {
        [Header("HBI")]
        [SerializeField]
        private HbiAnalyticsConfig hbiConfig;
        [Header("AppsFlyer")]
        [SerializeField]
        private AppsFlyerAnalyticsConfig appsFlyerConfig;

        public HbiAnalyticsConfig HbiConfig
        {
            get
            {
                return hbiConfig;
            }
        }

        public AppsFlyerAnalyticsConfig AppsFlyerConfig
        {
            get
            {
                return appsFlyerConfig;
            }
        }
    }

    /// <summary>
    /// A plain serializable class, so it is edited inline inside the asset rather than as a
    /// separate asset.
    /// </summary>
    [Serializable]
    public class HbiAnalyticsConfig
    {
        [SerializeField]
        private string projectName = string.Empty;
        [SerializeField]
        private string sku = string.Empty;
        /// <summary>
        /// Debug mode is on by default, so a newly created asset stays in debug mode until the flag
        /// is cleared.
        /// </summary>
        [SerializeField]
        private bool isDebugMode = true;
        [SerializeField]
        private LogLevel logLevel = LogLevel.WARN;

        public string ProjectName
        {
            get
            {
                return projectName;
            }
        }

        public string Sku
        {
            get
            {
                return sku;
            }
        }

        public bool IsDebugMode
        {
            get
            {
                return isDebugMode;
            }
        }

        public LogLevel LogLevel
        {
            get
            {
                return logLevel;
            }
        }
    }

    [Serializable]
    public class AppsFlyerAnalyticsConfig
    {
        [SerializeField]
        private string devKey = string.Empty;
        /// <summary>
        /// This group also starts with debug mode on.
        /// </summary>
        [SerializeField]
        private bool isDebugMode = true;
        [SerializeField]
        private string iOSAppID = string.Empty;

        public bool IsDebugMode
        {
            get
            {
                return isDebugMode;
            }
        }

        public string DevKey
        {
            get
            {
                return devKey;
            }
        }

        public string IOSAppID
        {
            get
            {
                return iOSAppID;
            }
        }
    }
}
