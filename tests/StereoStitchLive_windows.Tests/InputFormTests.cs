/*
 * Drives the inputs window through Form1 as a user would, with automatic updates off. The first
 * test checks one tile per camera, each tile's format list and the form's width, how the format
 * box and checkbox change StreamingConfigsList, and that closing hides the same InputForm for
 * reuse. The second checks that clicking a tile's preview fills the form and a second click
 * restores the tile. Camera names and formats are whatever getCameraStreamConfigs reports.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

namespace StereoStitchLive_windows.Tests
{
    public class InputFormTests
    {
        /// <summary>
        /// Each tile has exactly one ComboBox, else Single throws; its items' text is the tile's
        /// format list.
        /// </summary>
        static string[] Formats(CameraInputComponent tile)
        {
            return tile.Controls.OfType<ComboBox>().Single().Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        [Fact]
        public void InputsShowATilePerCameraAndRecordTheChosenFormats()
        {
            // Off, so Form1_Load starts no check whose window could open during the test.
            Ui.SetAutomaticUpdates(false);
            using (Form1 form = Ui.StartRegistered())
            {
                InputForm inputs = Ui.Show<InputForm>(form, "btnInputs");
                CameraInputComponent[] tiles = inputs.Controls.OfType<CameraInputComponent>().ToArray();
                Assert.Equal(new[] { "Camera 1", "Camera 2" }, tiles.Select(t => t.DeviceName));
                Assert.Equal(new[] { "1280x720 29.97 fps (YUY2)", "1920x1080 30 fps (MJPG)", "640x480 60 fps (RGB32)" }, Formats(tiles[0]));
                Assert.Equal("800x600 15 fps (RGB32)", Formats(tiles[1])[2]);
                // InputForm_Load sets the width to i * w after its loop, and i ends at 2 here.
                Assert.Equal(new Size(2 * CameraInputComponent.w, CameraInputComponent.h), inputs.ClientSize);

                // Choosing a format records it; checking a camera records its format, unchecking drops it.
                tiles[1].Controls.OfType<ComboBox>().Single().SelectedIndex = 2;
                // Picking a format records its config ID under the camera index even while the
                // camera is unchecked.
                Assert.Equal(6, inputs.StreamingConfigsList[1]);
                tiles[0].Controls.OfType<CheckBox>().Single().Checked = true;
                Assert.Equal(1, inputs.StreamingConfigsList[0]);
                tiles[1].Controls.OfType<CheckBox>().Single().Checked = true;
                // Unchecking raises SelectionChanged with Checked false, so Tile_SelectionChanged
                // removes key 1 while key 0 stays.
                tiles[1].Controls.OfType<CheckBox>().Single().Checked = false;
                Assert.False(inputs.StreamingConfigsList.ContainsKey(1));
                Assert.True(inputs.StreamingConfigsList.ContainsKey(0));

                // Closed, the inputs are kept for the next click; the main window waits while they show.
                Assert.False(form.Enabled);
                // Close reports UserClosing, so OnFormClosing cancels and hides, and the
                // VisibleChanged handler re-enables Form1.
                inputs.Close();
                Assert.True(form.Enabled);
                // Form1 keeps its inputForm and only calls Show again, so the same instance comes
                // back.
                Assert.Same(inputs, Ui.Show<InputForm>(form, "btnInputs"));
                // Still three formats: the tiles' Load, which fills the lists, did not run a
                // second time.
                Assert.Equal(3, Formats(tiles[0]).Length);
                // Disposed here because closing only hides it and it is not in a using.
                inputs.Dispose();
            }
        }

        [Fact]
        public void ClickingAPreviewFillsTheFormAndClickingAgainRestoresTheTile()
        {
            Ui.SetAutomaticUpdates(false);
            using (Form1 form = Ui.StartRegistered())
            using (InputForm inputs = Ui.Show<InputForm>(form, "btnInputs"))
            {
                CameraInputComponent tile = inputs.Controls.OfType<CameraInputComponent>().Last();
                Rectangle normal = tile.Bounds;
                // The last tile is camera index 1, so its normal place starts at x = w.
                Assert.Equal(new Rectangle(CameraInputComponent.w, 0, CameraInputComponent.w, CameraInputComponent.h), normal);
                Ui.Raise(tile.OGLControl, "OnClick", System.EventArgs.Empty);
                // After one click the tile covers the whole client area and its format box shrinks
                // to width 0.
                Assert.Equal(new Rectangle(Point.Empty, inputs.ClientSize), tile.Bounds);
                Assert.Equal(0, tile.Controls.OfType<ComboBox>().Single().Width);

                Ui.Raise(tile.OGLControl, "OnClick", System.EventArgs.Empty);
                Assert.Equal(normal, tile.Bounds);
                Assert.Equal(CameraInputComponent.w - 20, tile.OGLControl.Width);

                // An 800x600 preview, too tall at the form's width, fills the form's height.
                tile.Controls.OfType<ComboBox>().Single().SelectedIndex = 2;
                Ui.Raise(tile.OGLControl, "OnClick", System.EventArgs.Empty);
                // Index 2 is 800x600, a 4:3 picture, so at the form's height H the preview is H *
                // 4 / 3 wide.
                Assert.Equal(new Size(inputs.ClientSize.Height * 4 / 3, inputs.ClientSize.Height), tile.OGLControl.Size);
            }
        }
    }
}
