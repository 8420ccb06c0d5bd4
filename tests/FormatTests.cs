using System.IO;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;

namespace DraveFen.WifiWizard.Tests
{
    public class FormatTests
    {
        /// <summary>Automatic mode: the mode page with DF format checked, then the device page.</summary>
        private static Wiz DfFormat(string devices)
        {
            // With this option, Next leads to the mode page with DF format already checked.
            Wiz wiz = new Wiz("12708");
            File.WriteAllText(Path.Combine(wiz.Devices, "devices.txt"), devices);
            wiz.Next();
            Assert.Same(wiz.Get<WizardPage>("ModeSelectionPage"), wiz.Page);
            Assert.True(wiz.Get<RadioButton>("DfFormatRadio").Checked);
            wiz.Next();
            wiz.Check(0);
            wiz.Next();
            Assert.Same(wiz.Get<WizardPage>("ManualConfigPage"), wiz.Page);
            return wiz;
        }

        [Fact]
        public void DfFormatThroughAnInterfaceChecksPortAndNewSsid()
        {
            using (Wiz wiz = DfFormat("DF3003;Cradle;;interface\n"))
            {
                // 70000 lies above the largest TCP port, 65535; the page stays and the box falls
                // back to 8099.
                wiz.Type("PortTextBox", "70000");
                wiz.Next();
                Assert.Same(wiz.Get<WizardPage>("ManualConfigPage"), wiz.Page);
                Assert.Equal("8099", wiz.Get<TextBox>("PortTextBox").Text);
                wiz.Next();
                wiz.Type("NewSsidTextBox", "NewNet");
                // The confirmation differs by one letter, so the mismatch label shows.
                wiz.Type("NewSsidConfirmTextBox", "NewNat");
                wiz.Next();
                Assert.True(wiz.Get<Label>("SsidMismatchLabel").Visible);
                // 33 characters exceed the 32-octet SSID limit.
                wiz.Type("NewSsidTextBox", new string('x', 33));
                wiz.Type("NewSsidConfirmTextBox", new string('x', 33));
                wiz.Next();
                Assert.True(wiz.Get<Label>("ValidationLabel").Visible);
                wiz.Type("NewSsidTextBox", "NewNet");
                wiz.Type("NewSsidConfirmTextBox", "NewNet");
                wiz.Next();
                Assert.Same(wiz.Get<WizardPage>("ConnectingPage"), wiz.Page);
                wiz.Next();
                wiz.WaitFor("FinishPage");
                Assert.Contains("\"Mode\":\"WIFI_DF_FormatDevice\"", wiz.Config("DF3003"));
                // An interface device stores Direct false together with the new SSID.
                Assert.Contains("\"Port\":8099,\"Direct\":false,\"NewSsid\":\"NewNet\"", wiz.Config("DF3003"));
            }
        }

        [Fact]
        public void DirectDeviceGoesFromThePortStraightToApply()
        {
            using (Wiz wiz = DfFormat("DF1001;Office radio;;direct\n"))
            {
                // A direct device skips the SSID step and applies with the default port 8099.
                wiz.Next();
                wiz.WaitFor("FinishPage");
                Assert.Contains("\"Port\":8099,\"Direct\":true", wiz.Config("DF1001"));
            }
        }

        [Fact]
        public void BackFollowsTheHandlersRoutes()
        {
            using (Wiz wiz = new Wiz("12708"))
            {
                wiz.Next();
                wiz.Get<RadioButton>("UseExistingRadio").Checked = true;
                wiz.Next();
                Assert.Same(wiz.Get<WizardPage>("ConnectPage"), wiz.Page);
                wiz.Back();
                Assert.Same(wiz.Get<WizardPage>("DeviceSelectionPage"), wiz.Page);
                wiz.Back();
                Assert.Same(wiz.Get<WizardPage>("ModeSelectionPage"), wiz.Page);
                // After a jump straight to FinishPage, Back still returns to the mode page,
                // because the handlers choose Back's target rather than the page order.
                wiz.Wizard.SelectedPage = wiz.Get<WizardPage>("FinishPage");
                wiz.Back();
                Assert.Same(wiz.Get<WizardPage>("ModeSelectionPage"), wiz.Page);
            }
        }
    }
}
