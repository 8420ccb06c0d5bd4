namespace Core
{
    internal static class AppSettings
    {
        /// <summary>
        /// The service that the devices report to; it is written into their configuration.
        /// </summary>
        internal static string ServiceId;

        /// <summary>
        /// A flag written into the devices' configuration too.
        /// </summary>
        internal static bool ia;
    }
}
