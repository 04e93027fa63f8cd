/*
 * Checks both buttons of RegistrationForm: Register stores the typed key on Form1, closes with OK
 * and the main window shows; Exit sets shouldExit, closes with Abort and leaves RegisterKey null.
 */
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

namespace StereoStitchLive_windows.Tests
{
    public class RegistrationTests
    {
        [Fact]
        public void RegisterKeepsTheKeyAndOpensTheMainWindow()
        {
            Ui.SetAutomaticUpdates(false);
            using (Form1 form = Ui.StartRegistered("ABCD-1234"))
            {
                Assert.Equal("ABCD-1234", form.RegisterKey);
                Assert.Equal(DialogResult.OK, Ui.Registration);
                Assert.True(form.Visible);
                Assert.False(form.shouldExit);
            }
        }

        [Fact]
        public void ExitSetsShouldExit()
        {
            using (Form1 form = new Form1())
            using (RegistrationForm dialog = new RegistrationForm(form))
            {
                // Shown modeless, so this thread clicks Exit directly instead of through
                // WhenShown; Form1 is never shown, so its Load does not run.
                dialog.Show();
                Ui.Find<Button>(dialog, "btnExit").PerformClick();
                Assert.True(form.shouldExit);
                Assert.Equal(DialogResult.Abort, dialog.DialogResult);
                Assert.Null(form.RegisterKey);
            }
        }
    }
}
