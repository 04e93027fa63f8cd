using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    public partial class Form1 : Form, DORDADEXAsyncRequestCallback
    {
        public string RegisterKey;
        public bool shouldExit;

        private Version version = typeof(Form1).Assembly.GetName().Version;
        private CheckForUpdateForm updateForm;
        private InputForm inputForm;
        private Rectangle previewBounds;

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            using (RegistrationForm registration = new RegistrationForm(this))
                registration.ShowDialog();
            // Exit closed this form from inside the dialog, whose message loop took the quit, so
            // Application.Run would go on waiting.
            if (shouldExit)
                Environment.Exit(0);
            if (CheckForUpdateForm.isAutomaticUpdateEnabled())
                CheckForUpdateForm.CheckForUpdate("version=" + version, 0, this, false);
        }

        private void btnCheckForUpdates_Click(object sender, EventArgs e)
        {
            ShowUpdateForm();
            CheckForUpdateForm.CheckForUpdate("version=" + version, 1, this, true);
        }

        private void ShowUpdateForm()
        {
            if (updateForm == null || updateForm.IsDisposed)
                updateForm = new CheckForUpdateForm();
            updateForm.Show();
        }

        public void onRequestFinished(bool success, bool forceCheck, int requestID, StringBuilder data)
        {
            string answer = data.ToString();
            BeginInvoke(new Action(() => ShowUpdateResult(success, forceCheck, answer)));
        }

        /// <summary>
        /// Line 1 of the answer is the newest version, line 2 its version name and the rest what's
        /// new. Unless the check was asked for, only a newer version is shown.
        /// </summary>
        private void ShowUpdateResult(bool success, bool forceCheck, string answer)
        {
            string[] lines = answer.TrimEnd().Replace("\r", "").Split('\n');
            Version newest = null;
            bool newer = success && Version.TryParse(lines[0], out newest) && newest > version;
            if (!newer && !forceCheck)
                return;
            ShowUpdateForm();
            if (newer)
                updateForm.ShowDownloadLink(newest, lines.Length > 1 ? lines[1] : "", lines.Skip(2).ToArray());
            else if (success)
                updateForm.ShowUpToDate();
            else
                updateForm.ShowNoInternet();
        }

        /// <summary>
        /// A dialog loses its windows when it closes, and the tiles fill their lists only in their
        /// first Load; so the inputs are kept open but hidden, and this form waits while they show.
        /// </summary>
        private void btnInputs_Click(object sender, EventArgs e)
        {
            if (inputForm == null)
            {
                inputForm = new InputForm();
                inputForm.VisibleChanged += (s, a) => Enabled = !inputForm.Visible;
            }
            inputForm.Show(this);
        }

        private void btnOutputPreview_Click(object sender, EventArgs e)
        {
            previewBounds = glPreview.Bounds;
            btnOutputPreview.Enabled = false;
            new OutputForm(this, glPreview, glPreview.Width, glPreview.Height).Show();
        }

        /// <summary>
        /// Takes the preview back from OutputForm.
        /// </summary>
        public void enablePreview()
        {
            glPreview.Bounds = previewBounds;
            Controls.Add(glPreview);
            btnOutputPreview.Enabled = true;
        }
    }
}
