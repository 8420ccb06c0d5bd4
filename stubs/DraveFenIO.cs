// Stand-in for the DraveFen device SDK (DraveFen.SDK.DraveFenIO), a device that can't be had here.
// The attached devices live in the folder named by DRAVEFEN_DEVICES: devices.txt holds a line a
// device, "serial;description;password;direct|interface"; networks.txt holds "ssid;signal" a line,
// what the attached radio sees; Write stores the bytes in <serial>.cfg there. No folder: nothing attached.
using System;
using System.Collections.Generic;
using System.IO;

namespace DraveFen.SDK.DraveFenIO
{
    public class ScannedType
    {
        public bool IsInterface { get; internal set; }
    }

    public class DraveFenHandle
    {
        public string Serial { get; internal set; }
        public string Description { get; internal set; }
        public string Password { get; internal set; }

        public void Write(byte[] data)
        {
            File.WriteAllBytes(Path.Combine(DeviceScanner.Folder, Serial + ".cfg"), data);
        }
    }

    public static class DeviceScanner
    {
        internal static string Folder
        {
            get { return Environment.GetEnvironmentVariable("DRAVEFEN_DEVICES") ?? string.Empty; }
        }

        private static string[] Lines(string file)
        {
            string path = Path.Combine(Folder, file);
            return Folder.Length > 0 && File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }

        /// <summary>The attached devices, and beside each the way it is attached.</summary>
        public static DraveFenHandle[] Scan(out ScannedType[] types)
        {
            List<DraveFenHandle> devices = new List<DraveFenHandle>();
            List<ScannedType> found = new List<ScannedType>();
            foreach (string line in Lines("devices.txt"))
            {
                string[] fields = line.Split(';');
                if (fields.Length < 4)
                    continue;
                devices.Add(new DraveFenHandle { Serial = fields[0], Description = fields[1], Password = fields[2] });
                found.Add(new ScannedType { IsInterface = fields[3].Trim() == "interface" });
            }
            types = found.ToArray();
            return devices.ToArray();
        }

        /// <summary>The networks that the attached radio sees: SSID and signal.</summary>
        public static List<KeyValuePair<string, int>> Networks()
        {
            List<KeyValuePair<string, int>> networks = new List<KeyValuePair<string, int>>();
            foreach (string line in Lines("networks.txt"))
            {
                string[] fields = line.Split(';');
                int signal;
                if (fields.Length == 2 && int.TryParse(fields[1], out signal))
                    networks.Add(new KeyValuePair<string, int>(fields[0], signal));
            }
            return networks;
        }
    }
}
