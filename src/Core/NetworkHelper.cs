using System.Collections.Generic;
using System.Net.NetworkInformation;
using DraveFen.SDK.DraveFenIO;
using Telerik.WinControls.UI;

namespace Core
{
    internal static class NetworkHelper
    {
        /// <summary>
        /// True when this PC is itself on a WiFi network: an operational wireless interface.
        /// </summary>
        internal static bool IsOnWifi()
        {
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 && adapter.OperationalStatus == OperationalStatus.Up)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null cache is filled from the devices' network scan; returns the cached networks whose
        /// SSID holds the filter box's text, all of them when it is empty.
        /// </summary>
        internal static List<SessionState> FindNetworks(RadTextBoxControl filterBox, ref List<SessionState> cache)
        {
            if (cache == null)
            {
                cache = new List<SessionState>();
                foreach (KeyValuePair<string, int> network in DeviceScanner.Networks())
                {
                    cache.Add(new SessionState { Label = network.Key, LastResult = network.Value, IsActive = true });
                }
            }
            return cache.FindAll(network => network.Label.Contains(filterBox.Text));
        }
    }
}
