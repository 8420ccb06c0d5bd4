using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DraveFen.WifiWizard.Tests
{
    public class ProfileTests
    {
        [Fact]
        public void TypedProfileIsSavedSelectedAndListedOnALaterPass()
        {
            using (Wiz wiz = new Wiz())
            {
                wiz.ToDevicePage("HomeNet", 1);
                string saved = File.ReadAllText(wiz.ProfilesFile);
                Assert.Contains("\"Ssid\":\"HomeNet\"", saved);
                Assert.Equal("HomeNet", wiz.Get<ComboBox>("PresetCombo").SelectedItem);
                // Closing and restarting keeps the data folder, so the saved profile loads again.
                wiz.Form.Close();
                wiz.Start();
                wiz.Next();
                wiz.Next();
                // With a saved profile, the Preset page appears instead of being skipped.
                wiz.WaitFor("PresetPage");
                Assert.Equal(new object[] { "HomeNet" }, wiz.Get<ComboBox>("PresetCombo").Items.Cast<object>());
                Assert.Equal("HomeNet", wiz.Get<Label>("PresetNameLabel").Text);
                // Choosing the saved preset leaves the file byte for byte unchanged.
                Assert.Equal(saved, File.ReadAllText(wiz.ProfilesFile));
            }
        }

        [Fact]
        public void EmptyPassphraseShowsTheMessageAndAddsNothing()
        {
            using (Wiz wiz = new Wiz())
            {
                wiz.Next();
                wiz.Type("ProfileSsidTextBox", "HomeNet");
                wiz.Get<Button>("AddProfileButton").PerformClick();
                // An empty passphrase leaves the profile list null and writes no file.
                Assert.Equal(Wiz.Static("NamePasswordMismatchText"), wiz.Get<Label>("PassphraseMismatchLabel").Text);
                Assert.Null(Wiz.Static("Profiles"));
                Assert.False(File.Exists(wiz.ProfilesFile));
            }
        }
    }
}
