// Stand-in for the Anzu SDK (in-game ad service): starts and stops, and records the consent it was
// given; no ad service is contacted and no ad is served.
namespace anzu
{
    public static class AnzuCore
    {
        public static SDKState State { get; private set; } = SDKState.NotInitialized;

        /// <summary>The settings of the last Initialize (null when none were given).</summary>
        public static AppSettings Settings { get; private set; }

        public static bool HasGdprConsent { get; private set; }

        public static string GdprConsentString { get; private set; }

        public static void Initialize(AppSettings appSettings)
        {
            Settings = appSettings;
            State = SDKState.Initialized;
        }

        public static void Uninitialize()
        {
            Settings = null;
            State = SDKState.NotInitialized;
        }

        public static void SetGDPRConsent(bool hasConsent, string consentString)
        {
            HasGdprConsent = hasConsent;
            GdprConsentString = consentString;
        }
    }
}
