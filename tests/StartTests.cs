using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DraveFen.WifiWizard.Tests
{
    public class StartTests
    {
        [Fact]
        public void Smoke()
        {
            var form = new Mainform(new string[0]);
            form.Show();
            Application.DoEvents();
            form.Close();
        }
    }
}
