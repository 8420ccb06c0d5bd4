using System.Windows.Forms;
using Core;
using Telerik.WinControls.UI;
using Xunit;

namespace DraveFen.WifiWizard.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheWelcomePageUnderTheLogoHeader()
        {
            using (Wiz wiz = new Wiz())
            {
                Assert.Same(wiz.Get<WizardPage>("WelcomePage"), wiz.Page);
                // The logo header sits inside the first child of the header element.
                Assert.IsType<PageHeader>(wiz.Wizard.PageHeaderElement.Children[0].Controls[0]);
                Assert.Equal(4, wiz.Get<ComboBox>("SecurityCombo").Items.Count);
                Assert.Equal(3, wiz.Get<ComboBox>("BandCombo").Items.Count);
                // The version label carries the assembly's own version.
                Assert.Contains(typeof(Mainform).Assembly.GetName().Version.ToString(), wiz.Get<Label>("VersionInfoLabel").Text);
            }
        }

        [Fact]
        public void OptionsSetLaunchModeServiceFlagsAndPassphrase()
        {
            // The constructor parses the options; the last one carries the passphrase in brackets.
            using (Wiz wiz = new Wiz("12473", "12507", "12699", "12708", "12734[secret]"))
            {
                Assert.Equal(StartupMode.WIFI_DF_FormatDevice, Mainform.LaunchMode);
                Assert.Equal("12516", AppSettings.ServiceId);
                Assert.True(AppSettings.ia);
                Assert.True((bool)Wiz.Static("IsAutomatic"));
                Assert.Equal("secret", wiz.Get<TextBox>("ProfilePassphraseTextBox").Text);
            }
        }
    }
}
