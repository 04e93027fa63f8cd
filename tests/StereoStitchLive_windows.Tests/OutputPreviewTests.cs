/*
 * Checks that the Output Preview button moves Form1's glPreview into a new OutputForm and disables
 * itself, and that closing OutputForm gives the control back through enablePreview at its old
 * bounds. Also checks that F11 toggles between borderless full-screen and the earlier windowed
 * bounds.
 */
using System.Drawing;
using System.Windows.Forms;
using OpenTK;
using WindowsFormsApplication1;
using Xunit;

namespace StereoStitchLive_windows.Tests
{
    public class OutputPreviewTests
    {
        [Fact]
        public void OutputPreviewBorrowsThePreviewAndGivesItBack()
        {
            Ui.SetAutomaticUpdates(false);
            using (Form1 form = Ui.StartRegistered())
            {
                GLControl preview = Ui.Find<GLControl>(form, "glPreview");
                Button button = Ui.Find<Button>(form, "btnOutputPreview");
                Rectangle place = preview.Bounds;

                OutputForm output = Ui.Show<OutputForm>(form, "btnOutputPreview");
                // The same GLControl instance is reparented, not a copy.
                Assert.Same(output, preview.Parent);
                Assert.False(button.Enabled);

                output.Close();
                Assert.Same(form, preview.Parent);
                Assert.Equal(place, preview.Bounds);
                Assert.True(button.Enabled);
                // Once closed no OutputForm is left open.
                Assert.Null(Ui.Open<OutputForm>());
            }
        }

        [Fact]
        public void F11GoesFullscreenAndBack()
        {
            Ui.SetAutomaticUpdates(false);
            using (Form1 form = Ui.StartRegistered())
            using (OutputForm output = Ui.Show<OutputForm>(form, "btnOutputPreview"))
            {
                Rectangle windowed = output.Bounds;
                Ui.Raise(output, "OnKeyUp", new KeyEventArgs(Keys.F11));
                Assert.Equal(FormBorderStyle.None, output.FormBorderStyle);
                // Full-screen means the bounds of the screen holding the form.
                Assert.Equal(Screen.FromControl(output).Bounds, output.Bounds);

                Ui.Raise(output, "OnKeyUp", new KeyEventArgs(Keys.F11));
                Assert.Equal(FormBorderStyle.Sizable, output.FormBorderStyle);
                // The second F11 restores the sizable border and the bounds saved before going
                // full-screen.
                Assert.Equal(windowed, output.Bounds);
                output.Close();
            }
        }
    }
}
