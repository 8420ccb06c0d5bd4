using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Core
{
    internal static class Telemetry
    {
        /// <summary>
        /// Requests http://host/file?version=... in the background; a failure is ignored.
        /// </summary>
        internal static void SendVersion(string file, Version version, string host)
        {
            // The task is never awaited, so the caller returns at once and never sees the outcome;
            // the empty catch swallows every failure.
            Task.Run(async delegate
            {
                try
                {
                    using (HttpClient client = new HttpClient())
                    {
                        await client.GetAsync("http://" + host + "/" + file + "?version=" + version);
                    }
                }
                catch
                {
                }
            });
        }
    }
}
