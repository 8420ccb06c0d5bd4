namespace DraveFen.WifiWizard
{
    internal static class AppLinks
    {
        /// <summary>
        /// The help page that the wizard's Help button and F1 open.
        /// </summary>
        internal const string HelpPage = "http://www.dravefen.com/wifiwizard/help";

        internal enum WizardMode
        {
            WIFI_Initialize,
            WIFI_FormatMetric,
            WIFI_DF_FormatDevice,
            WIFI_Unencrypted
        }

        /// <summary>
        /// A saved WiFi network; Security is the index in the security combo (3: Enterprise).
        /// </summary>
        internal class NetworkProfile
        {
            public string Name;
            public string Ssid;
            public string Passphrase;
            public int Security;
        }
    }
}
