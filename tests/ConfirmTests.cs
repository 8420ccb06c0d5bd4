using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DraveFen.WifiWizard.Tests
{
    public class ConfirmTests
    {
        [Fact]
        public void EnterpriseProfileNeedsEapMethodAndIdentity()
        {
            using (Wiz wiz = new Wiz())
            {
                // Security index 3 selects the enterprise profile that needs the EAP fields.
                wiz.ToConfirmPage(3, 0);
                // Each scan label starts with its SSID; the sample data yields exactly these two
                // networks, in this order.
                Assert.Equal(new[] { "HomeNet", "HomeNet-Guest" }, wiz.Get<Panel>("ScanScrollPanel").Controls.Cast<Control>().Select(label => label.Text.Split(' ')[0]));
                ToolTip tips = wiz.Get<ToolTip>("Tooltips");
                Label warning = wiz.Get<Label>("EapIdentityWarningLabel");
                wiz.Get<ComboBox>("EapMethodCombo").Text = "PEAP";
                wiz.Next();
                Assert.Equal("Enter the EAP method and the identity.", tips.GetToolTip(warning));
                Assert.True(warning.Visible && wiz.Get<Label>("EapMethodWarningLabel").Visible);
                // "bob" (3 characters) fails and "alice" (5) passes, so the shortest accepted
                // identity has 4 or 5 characters.
                wiz.Type("EapIdentityTextBox", "bob");
                wiz.Next();
                Assert.Equal("The EAP method or the identity is too short.", tips.GetToolTip(warning));
                wiz.Type("EapIdentityTextBox", "alice");
                wiz.Next();
                wiz.WaitFor("FinishPage");
                Assert.Contains("\"Eap\":\"PEAP\",\"Identity\":\"alice\"", wiz.Config("DF1001"));
            }
        }

        [Fact]
        public void FilterThatMatchesNothingShowsTheHint()
        {
            using (Wiz wiz = new Wiz())
            {
                wiz.ToConfirmPage(1, 0);
                // The hint starts empty and appears only once the filter leaves no network listed.
                Assert.Equal("", wiz.Get<Label>("HintLabel").Text);
                wiz.Type("ScanFilterTextBox", "Nowhere");
                Assert.Empty(wiz.Get<Panel>("ScanScrollPanel").Controls);
                Assert.Equal("No network found: click the icon to change the filter.", wiz.Get<Label>("HintLabel").Text);
                Assert.True(wiz.Get<PictureBox>("HintIconPictureBox").Visible);
            }
        }
    }
}
