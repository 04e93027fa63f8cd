using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// One CameraInputComponent tile per camera the engine reports, side by side.
    /// </summary>
    public class InputForm : Form
    {
        /// <summary>
        /// Camera index to the stream config ID in use.
        /// </summary>
        public Dictionary<int, int> StreamingConfigsList = new Dictionary<int, int>();

        public InputForm()
        {
            this.Text = "Inputs";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.InputForm_Load);
        }

        /// <summary>
        /// Camera i exists while the engine reports a first stream config for it.
        /// </summary>
        private void InputForm_Load(object sender, EventArgs e)
        {
            int i = 0, w, h, type, configID;
            float fps;
            for (; CameraInputComponent.getCameraStreamConfigs(i, 0, out w, out h, out type, out fps, out configID) > 0; i++)
            {
                CameraInputComponent tile = new CameraInputComponent(this, i, "Camera " + (i + 1));
                // Set before the tile is added: its Load keeps them as its normal place.
                tile.Bounds = new Rectangle(i * CameraInputComponent.w, 0, CameraInputComponent.w, CameraInputComponent.h);
                tile.SelectionChanged += Tile_SelectionChanged;
                this.Controls.Add(tile);
            }
            this.ClientSize = new Size(i * CameraInputComponent.w, CameraInputComponent.h);
        }

        /// <summary>
        /// Closing by the user only hides the form: its tiles keep their windows, so their Load,
        /// which fills their lists, runs once.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void Tile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Checked)
                ((CameraInputComponent)sender).setStreamingConfig(e.ConfigID);
            else
                StreamingConfigsList.Remove(e.Index);
        }
    }
}
