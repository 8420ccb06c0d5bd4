using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Core;
using Telerik.WinControls.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DraveFen.WifiWizard.Tests
{
    /// <summary>
    /// Starts the wizard as Program does, on a copy of the sample devices and an empty user data
    /// folder, and drives it through its own buttons.
    /// </summary>
    internal sealed class Wiz : IDisposable
    {
        internal Mainform Form;
        internal readonly string Devices;
        /// <summary>
        /// A WinForms timer ticks on the UI thread, including inside a modal dialog's message loop.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        /// <summary>
        /// Each wizard gets its own folder, so tests share no files; Dispose deletes it.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "wizard-" + Guid.NewGuid().ToString("N"));

        internal Wiz(params string[] options)
        {
            Devices = Path.Combine(root, "devices");
            Directory.CreateDirectory(Devices);
            foreach (string file in Directory.GetFiles(Path.Combine(Repo, "stubs", "devices"), "*.txt"))
                File.Copy(file, Path.Combine(Devices, Path.GetFileName(file)));
            // These variables point the devices and user data into root; ProfilesFile relies on
            // this data folder.
            Environment.SetEnvironmentVariable("DRAVEFEN_DEVICES", Devices);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "data"));
            // ia is static, so it is reset here to keep a value set by an earlier test from
            // leaking in.
            AppSettings.ia = false;
            // A WinForms context lets awaits in the form resume on this thread, where DoEvents
            // pumps them.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Start(options);
        }

        /// <summary>A new wizard, as at the program's start; the folders stay.</summary>
        internal void Start(params string[] options)
        {
            // Statics outlive a Mainform instance, so they are cleared to mimic a fresh process.
            foreach (string name in new[] { "Profiles", "ScanCache" })
                Static(name, null);
            Static("LastProbeTime", DateTime.MinValue);
            Form = new Mainform(options);
            Form.Show();
            // DoEvents lets Load and the first layout run before the tests read any controls.
            Application.DoEvents();
        }

        private static string Repo
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                // This walks up from the output folder until stubs is found; at the drive root
                // GetDirectoryName returns null and Path.Combine throws.
                while (!Directory.Exists(Path.Combine(dir, "stubs")))
                    dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }

        internal static object Static(string name)
        {
            // A name that is not a private static field of Mainform gives null from GetField and
            // throws here.
            return typeof(Mainform).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        internal static void Static(string name, object value)
        {
            typeof(Mainform).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        internal T Get<T>(string name)
        {
            return (T)typeof(Mainform).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        internal RadWizard Wizard
        {
            get { return Get<RadWizard>("Wizard"); }
        }

        internal WizardPage Page
        {
            get { return Wizard.SelectedPage; }
        }

        internal string ProfilesFile
        {
            get { return Path.Combine(root, "data", "DraveFen", "WifiWizard", "profiles.json"); }
        }

        internal string Config(string serial)
        {
            string file = Path.Combine(Devices, serial + ".cfg");
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        internal void Type(string box, string text)
        {
            Get<TextBox>(box).Text = text;
        }

        internal void Next()
        {
            Wizard.NextButton.PerformClick();
            // DoEvents runs the work that the click handlers posted.
            Application.DoEvents();
        }

        internal void Back()
        {
            Wizard.BackButton.PerformClick();
            Application.DoEvents();
        }

        /// <summary>Pumps messages, the modal Password dialog's included, until the page shows.</summary>
        internal void WaitFor(string page)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (Page != Get<WizardPage>(page))
            {
                // After 20 seconds the test fails and names the page it got stuck on.
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20), "waited for " + page+ ", not " + Page.Title);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Answers each Password dialog that opens: the password and OK, or Cancel when null.</summary>
        internal void AnswerPasswords(string password)
        {
            // Each call adds another handler, and the timer runs until Dispose.
            timer.Tick += delegate
            {
                // The copy is needed because clicking closes the dialog and changes OpenForms
                // during the loop.
                foreach (Password dialog in Application.OpenForms.OfType<Password>().ToArray())
                {
                    if (password != null)
                        Field<TextBox>(dialog, "passwordTextBox").Text = password;
                    Field<Button>(dialog, password != null ? "okButton" : "cancelButton").PerformClick();
                }
            };
            timer.Start();
        }

        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Welcome, Connect with a new profile, which skips Preset, and the device page.</summary>
        internal void ToDevicePage(string ssid, int security)
        {
            Next();
            Type("ProfileSsidTextBox", ssid);
            Type("ProfilePassphraseTextBox", "secret");
            // SecurityCombo holds four items, so the index lies between 0 and 3.
            Get<ComboBox>("SecurityCombo").SelectedIndex = security;
            Next();
            WaitFor("DeviceSelectionPage");
        }

        /// <summary>On to the device page, then Next with the devices checked, to the Confirm page.</summary>
        internal void ToConfirmPage(int security, params int[] devices)
        {
            ToDevicePage("HomeNet", security);
            foreach (int device in devices)
                Check(device);
            Next();
            WaitFor("ConfirmPage");
        }

        internal void Check(int device)
        {
            ((CheckBox)Get<Panel>("DeviceScrollPanel").Controls[device]).Checked = true;
        }

        public void Dispose()
        {
            // The timer goes first so that no tick touches a closed form.
            timer.Dispose();
            Form.Close();
            Form.Dispose();
            Directory.Delete(root, true);
        }
    }
}
