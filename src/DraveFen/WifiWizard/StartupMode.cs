namespace DraveFen.WifiWizard
{
    internal enum StartupMode
    {
        /// <summary>
        /// None is the zero value, so an unset field of this type holds it.
        /// </summary>
        None,
        WIFI_DF_FormatDevice,
        WIFI_FormatMetric
    }
}
