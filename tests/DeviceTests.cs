using System.IO;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;

namespace DraveFen.WifiWizard.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void CheckedDevicesAreWrittenAfterTheRightPassword()
        {
            using (Wiz wiz = new Wiz())
            {
                wiz.ToDevicePage("HomeNet", 1);
                // Next with no device checked keeps the device page.
                wiz.Next();
                Assert.Same(wiz.Get<WizardPage>("DeviceSelectionPage"), wiz.Page);
                wiz.Check(0);
                wiz.Check(1);
                wiz.Next();
                wiz.WaitFor("ConfirmPage");
                // The timer answers the modal Password dialogs, so it has to be armed before the
                // Next that opens them.
                wiz.AnswerPasswords("pass42");
                wiz.Next();
                wiz.WaitFor("FinishPage");
                Assert.Contains("\"Ssid\":\"HomeNet\"", wiz.Config("DF1001"));
                // Both checked devices receive the identical configuration file.
                Assert.Equal(wiz.Config("DF1001"), wiz.Config("DF2002"));
                string result = wiz.Get<Label>("ResultLabel").Text;
                Assert.Contains("DF1001", result);
                Assert.Contains("DF2002", result);
                Assert.False((bool)Wiz.Static("IsRetryNeeded"));
            }
        }

        [Fact]
        public void DeclinedPasswordSkipsTheDeviceAndShowsTheFailure()
        {
            using (Wiz wiz = new Wiz())
            {
                wiz.ToConfirmPage(1, 1);
                // null cancels every dialog, so DF2002 stays unwritten and a retry is flagged.
                wiz.AnswerPasswords(null);
                wiz.Next();
                wiz.WaitFor("FinishPage");
                Assert.Null(wiz.Config("DF2002"));
                Assert.True((bool)Wiz.Static("IsRetryNeeded"));
                Assert.Equal("Not every device was written; check them and try again.", wiz.Get<Label>("DescriptionLabel").Text);
            }
        }

        [Fact]
        public void UnpluggedDeviceSendsTheWizardBackToTheDevicePage()
        {
            using (Wiz wiz = new Wiz())
            {
                wiz.ToConfirmPage(1, 0);
                // Rewriting devices.txt with only DF2002 unplugs DF1001, the device that was
                // checked.
                File.WriteAllText(Path.Combine(wiz.Devices, "devices.txt"), "DF2002;Lab radio;pass42;interface\n");
                // Resetting LastProbeTime forces a fresh probe, so the change is seen at once.
                Wiz.Static("LastProbeTime", System.DateTime.MinValue);
                wiz.Next();
                Assert.Same(wiz.Get<WizardPage>("DeviceSelectionPage"), wiz.Page);
                Assert.Single(wiz.Get<Panel>("DeviceScrollPanel").Controls);
            }
        }

        [Fact]
        public void PasswordDialogAcceptsOnlyTheRightPasswordAndAbortsWhenClosed()
        {
            // Accepted passwords gather in a static list, so it is reset to keep earlier tests out
            // of the count.
            Mainform.AcceptedPasswords = new System.Collections.Generic.List<string>();
            foreach (string attempt in new[] { "pass42", "pass42" })
            {
                using (Password dialog = new Password("pass42", "Lab radio", "DF2002"))
                {
                    dialog.Show();
                    Wiz.Field<TextBox>(dialog, "passwordTextBox").Text = "wrong";
                    Wiz.Field<Button>(dialog, "okButton").PerformClick();
                    // A wrong password keeps the dialog open and shows the error label.
                    Assert.True(dialog.Visible);
                    Assert.True(Wiz.Field<Label>(dialog, "errorLabel").Visible);
                    Wiz.Field<TextBox>(dialog, "passwordTextBox").Text = attempt;
                    Wiz.Field<Button>(dialog, "okButton").PerformClick();
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                }
            }
            // The same right password, accepted twice, is recorded once.
            Assert.Equal(new[] { "pass42" }, Mainform.AcceptedPasswords);
            using (Password dialog = new Password("pass42", "Lab radio", "DF2002"))
            {
                dialog.Show();
                // Closing without a button gives Abort, not Cancel.
                dialog.Close();
                Assert.Equal(DialogResult.Abort, dialog.DialogResult);
            }
        }
    }
}
