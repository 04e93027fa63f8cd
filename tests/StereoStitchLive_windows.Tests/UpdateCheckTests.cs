/*
 * Checks the update flow against the local servers: a newer version asked for gives a download
 * link and the what's-new lines; an equal version says up-to-date; an absent, silent or broken
 * server says no internet. The automatic check at start opens the update window only for a newer
 * version, and update.bin switches that check. Versions are built from the assembly's own, so the
 * tests hold for any build.
 */
using System;
using System.IO;
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

namespace StereoStitchLive_windows.Tests
{
    public class UpdateCheckTests
    {
        static readonly Version Own = typeof(Form1).Assembly.GetName().Version;

        /// <summary>
        /// Waits for the answer on the shown CheckForUpdateForm, then closes it.
        /// </summary>
        static string Answer(out LinkArea link)
        {
            // Waits first for the window, then for its status to leave the checking text.
            Ui.Pump(() => Ui.Open<CheckForUpdateForm>() != null);
            CheckForUpdateForm updates = Ui.Open<CheckForUpdateForm>();
            LinkLabel status = Ui.Find<LinkLabel>(updates, "llStatus");
            Ui.Pump(() => !status.Text.StartsWith("Checking"));
            string text = status.Text;
            link = status.LinkArea;
            // A closed modeless form is disposed, so the next ShowUpdateForm makes a fresh one and
            // Answer reads its status, not this one's.
            updates.Close();
            return text;
        }

        static string CheckOnDemand(Form1 form)
        {
            LinkArea link;
            return CheckOnDemand(form, out link);
        }

        static string CheckOnDemand(Form1 form, out LinkArea link)
        {
            Ui.Click(form, "btnCheckForUpdates");
            return Answer(out link);
        }

        [Fact]
        public void CheckForUpdatesShowsTheDownloadLinkOfANewerVersion()
        {
            Ui.SetAutomaticUpdates(false);
            using (ReleaseServer server = new ReleaseServer((Own.Major + 1) + ".0\n_beta\nFaster stitching\nGrößere Vorschau\n"))
            using (Form1 form = Ui.StartRegistered())
            {
                LinkArea area;
                string text = CheckOnDemand(form, out area);
                string link = server.Address + "/software/StereoStitchLive_v" + (Own.Major + 1) + ".0_beta.zip";
                Assert.Equal(link, text.Substring(area.Start, area.Length));
                Assert.Contains("What's New\n----------------\nFaster stitching\nGrößere Vorschau\n", text);
                // Only the check asked for reached the server, the automatic one being off.
                Assert.Equal(1, server.Requests);
            }
        }

        [Fact]
        public void CheckForUpdatesSaysUpToDateOrNoInternet()
        {
            Ui.SetAutomaticUpdates(false);
            using (Form1 form = Ui.StartRegistered())
            {
                using (new ReleaseServer(Own + "\r\n\r\n"))
                    Assert.Equal("Your version is up-to-date", CheckOnDemand(form));
                // The server is gone: nothing listens at the address any more.
                Assert.StartsWith("No internet connection", CheckOnDemand(form));

                // A server that never answers: the check gives up, and one asked meanwhile asks nothing more.
                using (BrokenServer silent = new BrokenServer(null))
                {
                    // This first check stays hanging on the silent server.
                    Ui.Click(form, "btnCheckForUpdates");
                    Ui.Pump(() => silent.Connections == 1);
                    // The second check opens no connection of its own, the count staying 1, and
                    // still ends with no internet.
                    Assert.StartsWith("No internet connection", CheckOnDemand(form));
                    Assert.Equal(1, silent.Connections);
                }
                // A connection lost in the middle of the answer.
                using (new BrokenServer("HTTP/1.1 200 OK\r\nContent-Length: 100\r\n\r\n" + Own))
                    Assert.StartsWith("No internet connection", CheckOnDemand(form));
            }
        }

        [Fact]
        public void AutomaticCheckShowsOnlyANewerVersion()
        {
            Ui.SetAutomaticUpdates(true);
            using (ReleaseServer server = new ReleaseServer(Own + "\n"))
            using (Form1 form = Ui.StartRegistered())
            {
                // After the automatic request, one more second of pumping gives any result time to
                // open a window.
                Ui.Pump(() => server.Requests == 1);
                DateTime end = DateTime.Now.AddSeconds(1);
                Ui.Pump(() => DateTime.Now > end);
                Assert.Null(Ui.Open<CheckForUpdateForm>());
            }
            // A newer version: the automatic check opens the window with no click.
            using (ReleaseServer server = new ReleaseServer((Own.Major + 1) + ".0\n"))
            using (Form1 form = Ui.StartRegistered())
            {
                LinkArea area;
                Assert.StartsWith("A newer version", Answer(out area));
            }
        }

        [Fact]
        public void UpdateBinSwitchesTheAutomaticCheck()
        {
            // With no file the check counts as enabled; a 0 byte turns it off.
            Ui.SetAutomaticUpdates(null);
            Assert.True(CheckForUpdateForm.isAutomaticUpdateEnabled());
            Ui.SetAutomaticUpdates(false);
            Assert.False(CheckForUpdateForm.isAutomaticUpdateEnabled());
            using (CheckForUpdateForm updates = new CheckForUpdateForm())
            {
                updates.Show();
                CheckBox box = Ui.Find<CheckBox>(updates, "checkBox1");
                Assert.False(box.Checked);
                // Ticking the box writes byte 1 to the file.
                box.Checked = true;
                Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(Ui.UpdateBin));
                Assert.True(CheckForUpdateForm.isAutomaticUpdateEnabled());
            }
        }
    }
}
