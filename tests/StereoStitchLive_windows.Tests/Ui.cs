using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StereoStitchLive_windows.Tests
{
    /// <summary>
    /// Drives the program's forms the way a user would, on the test's own thread.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// The automatic-update switch, kept in a folder of the tests' own.
        /// </summary>
        public static readonly string UpdateBin = Path.Combine(Path.GetTempPath(), "StereoStitchLive.Tests", "update.bin");

        static Ui()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(UpdateBin));
            typeof(CheckForUpdateForm).GetField("AutoUpdateFile", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, UpdateBin);
        }

        public static void SetAutomaticUpdates(bool? enabled)
        {
            if (enabled == null)
                File.Delete(UpdateBin);
            else
                File.WriteAllBytes(UpdateBin, new byte[] { enabled.Value ? (byte)1 : (byte)0 });
        }

        /// <summary>
        /// Handles messages until the condition holds, failing after a few seconds.
        /// </summary>
        public static void Pump(Func<bool> until, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!until())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        public static T Open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().SingleOrDefault();
        }

        /// <summary>
        /// Runs the action on the first open form of type T, as soon as one is shown; for modal
        /// dialogs, whose loop the caller is blocked in.
        /// </summary>
        public static void WhenShown<T>(Action<T> action) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T form = Open<T>();
                if (form == null || !form.Visible)
                    return;
                timer.Stop();
                action(form);
            };
            timer.Start();
        }

        public static DialogResult Registration;

        /// <summary>
        /// Starts the main window as Program does and answers its registration dialog.
        /// </summary>
        public static Form1 StartRegistered(string key = "KEY-1234")
        {
            Form1 form = new Form1();
            WhenShown<RegistrationForm>(dialog =>
            {
                Find<TextBox>(dialog, "txtRegistrationKey").Text = key;
                Find<Button>(dialog, "btnRegister").PerformClick();
                Registration = dialog.DialogResult;
            });
            form.Show();
            return form;
        }

        public static void Click(Form form, string button)
        {
            Find<Button>(form, button).PerformClick();
        }

        /// <summary>
        /// Raises an input event as Windows Forms does, through the control's protected On method.
        /// </summary>
        public static void Raise(Control control, string onMethod, EventArgs e)
        {
            typeof(Control).GetMethod(onMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// Clicks the button and returns the form of type T that it shows.
        /// </summary>
        public static T Show<T>(Form form, string button) where T : Form
        {
            Click(form, button);
            Pump(() => Open<T>() != null && Open<T>().Visible);
            return Open<T>();
        }
    }
}
