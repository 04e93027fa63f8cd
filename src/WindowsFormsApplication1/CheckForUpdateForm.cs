/*
 * Shows the state of an update check in a borderless, topmost dialog and stores whether checks run
 * automatically. CheckForUpdate sends the request to the update server through
 * DORDADEXAsyncRequest. The caller's callback then chooses ShowDownloadLink, ShowUpToDate or
 * ShowNoInternet to fill the status label. The automatic-check choice is kept as one byte in a
 * file under the common application data folder. A missing file counts as enabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using ObraLia;

namespace WindowsFormsApplication1
{
    public class CheckForUpdateForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds a single byte: 1 means automatic checks are on, anything else means off.
        /// </summary>
        private static string AutoUpdateFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\StereoStitchLive\\update.bin";
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.LinkLabel llStatus;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.CheckBox checkBox1;

        public CheckForUpdateForm()
        {
            InitializeComponent();
            // Mono's LinkLabel draws text of several lines whole only when it is aligned top left.
            if (Type.GetType("Mono.Runtime") != null)
                this.llStatus.TextAlign = ContentAlignment.TopLeft;
            this.Padding = new Padding(2);
            this.llStatus.Text = "Checking for updates.\n\nPlease wait...";
            // An empty link area, so no part of the waiting text is clickable.
            this.llStatus.LinkArea = new LinkArea(0, 0);
        }

        public static bool isAutomaticUpdateEnabled()
        {
            return isCheckForUpdatesEnabled();
        }

        /// <summary>
        /// Returns at once while a request is still loading, so overlapping checks are dropped. The
        /// version string is appended as is after "&amp;" in the query.
        /// </summary>
        public static void CheckForUpdate(string version, int requestID, DORDADEXAsyncRequestCallback callback, bool forceCheck)
        {
            if (DORDADEXAsyncRequest.IsLoading)
                return;

            new DORDADEXAsyncRequest().Load(StereoStitchLive_windows.Properties.Settings.Default.UpdateServer + "/php/update.php?api=2&" +  version, requestID, callback, forceCheck);
        }

        public void ShowDownloadLink(System.Version serverVersion, string versionName, string[] whatsNew)
        {
            llStatus.Text = "A newer version of StereoStitch Live v" + serverVersion.ToString() + " is now available for download\n\n";
            string link = StereoStitchLive_windows.Properties.Settings.Default.UpdateServer + "/software/StereoStitchLive_v" + serverVersion.ToString() + versionName + ".zip";
            llStatus.Text += link;
            // The link area is computed right after the link is appended, so it starts at its
            // first character. Example: a 60-character header and a 50-character link give a text
            // of 110 and an area of (60, 50). Text added later goes after the link and does not
            // move it.
            llStatus.LinkArea = new LinkArea(llStatus.Text.Length - link.Length,
                              link.Length);
            llStatus.Text += "\n\nClose and uninstall the current version before installing the new one";
            if (whatsNew != null && whatsNew.Length > 0)
            {
                llStatus.Text += "\n\n\nWhat's New";
                llStatus.Text += "\n----------------";
                for (int i = 0; i < whatsNew.Length; i++)
                    llStatus.Text += "\n" + whatsNew[i];
                llStatus.Text += "\n\n";
            }

            llStatus.Refresh();
        }
        public void ShowUpToDate()
        {
            llStatus.Text = "Your version is up-to-date";
            llStatus.LinkArea = new LinkArea(0,
                              0);
            llStatus.Refresh();
        }

        public void ShowNoInternet()
        {
            llStatus.Text = "No internet connection. Please try again later";
            llStatus.LinkArea = new LinkArea(0,
                              0);
            llStatus.Refresh();
        }

        private void CheckForUpdateForm_Load(object sender, EventArgs e)
        {
            checkBox1.Checked = isCheckForUpdatesEnabled();
        }

        private void llStatus_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Passes the linked text, the download address, to the shell and closes the dialog.
            System.Diagnostics.Process.Start(llStatus.Text.Substring(e.Link.Start, e.Link.Length));
            Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// An empty file makes ReadByte return -1, which counts as disabled.
        /// </summary>
        private static bool isCheckForUpdatesEnabled()
        {
            bool value = true;

            if (!File.Exists(AutoUpdateFile))
                return value;

            FileStream fs = File.OpenRead(AutoUpdateFile);
            value = (fs.ReadByte() == 1);
            fs.Close();

            return value;
        }

        /// <summary>
        /// File.Create overwrites any earlier value; it throws if the StereoStitchLive folder does
        /// not exist.
        /// </summary>
        private static void setCheckForUpdatesEnabled(bool status)
        {
            FileStream sw = File.Create(AutoUpdateFile);
            sw.WriteByte(status == true ? (byte)1 : (byte)0);
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// Load also triggers this handler when it checks the box from the stored value, which
        /// writes the same value back.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            setCheckForUpdatesEnabled(checkBox1.Checked);
        }

        private void CheckForUpdateForm_Paint(object sender, PaintEventArgs e)
        {
            // The form has no border, so a 2 px black frame is drawn around the display area.
            using (Pen pen = new Pen(Color.Black, 2))
                e.Graphics.DrawRectangle(pen, this.DisplayRectangle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The control box and border are hidden, so the dialog closes only through the Close
        /// button or a link click.
        /// </summary>
        private void InitializeComponent()
        {
            this.llStatus = new System.Windows.Forms.LinkLabel();
            this.btnClose = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // llStatus
            // 
            this.llStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.llStatus.LinkArea = new System.Windows.Forms.LinkArea(23, 23);
            this.llStatus.Location = new System.Drawing.Point(0, 0);
            this.llStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.llStatus.Name = "llStatus";
            this.llStatus.Size = new System.Drawing.Size(551, 241);
            this.llStatus.TabIndex = 0;
            this.llStatus.Text = "Checking For Updates...";
            this.llStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.llStatus.UseCompatibleTextRendering = true;
            this.llStatus.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llStatus_LinkClicked);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(462, 209);
            this.btnClose.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(78, 21);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(11, 213);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(215, 17);
            this.checkBox1.TabIndex = 2;
            this.checkBox1.Text = "Automatically check for updates on start";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // CheckForUpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(551, 241);
            this.ControlBox = false;
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.llStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CheckForUpdateForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Check For Updates";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.CheckForUpdateForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CheckForUpdateForm_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
