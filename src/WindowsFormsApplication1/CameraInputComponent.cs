/*
 * Hosts one camera preview: an OpenTK GL surface, a checkbox that selects the camera, and a
 * dropdown of the stream configurations reported by the native engine. On Load it creates the GL
 * context, shares its lists with a hidden context and fills the dropdown with one entry per
 * configuration. The size of each configuration is stored so that the preview keeps the camera's
 * aspect ratio. Picking a configuration pushes it to the engine and records it in the parent
 * InputForm. Clicking the preview toggles between the normal tile and a view that fills the form.
 * Checkbox changes and preview clicks are reported to subscribers through SelectionChanged and
 * PreviewClicked.
 */
using OpenTK;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using WindowsFormsApplication1;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Dropdown entry: Value holds the engine's configuration ID, and ToString returns Text so the
    /// ComboBox shows the label.
    /// </summary>
    public class DropDownListItem
    {
        public string Text { get; set; }
        public int Value { get; set; }

        public DropDownListItem(int ID, string Name)
        {
            Text = Name;
            Value = ID;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    public class CameraInputComponent : UserControl
    {
        private GLControl glControl;
        /// <summary>
        /// Native WGL handle of glControl's context, taken in Load; it stays IntPtr.Zero before
        /// Load runs.
        /// </summary>
        private IntPtr glContext;
        /// <summary>
        /// True while the preview fills the parent form.
        /// </summary>
        bool Enlarged;
        CheckBox chkBox;
        ComboBox ddlBox;

        string name;
        int index;

        /// <summary>
        /// Normal-layout position saved before enlarging, so that Position can restore it.
        /// </summary>
        int l, t;
        InputForm parent;

        const int chkHeight = 30;
        const int ddlHeight = 30;

        /// <summary>
        /// Configuration in use; it selects the entry of cameraSizes that drives the aspect ratio.
        /// </summary>
        int currentConfID;
        /// <summary>
        /// Hidden GL control whose context shares lists with glContext; it is kept so the Dispose
        /// override can release it.
        /// </summary>
        GLControl dummy;
        /// <summary>
        /// Set by SetChecked so that setting the checkbox from code raises no SelectionChanged.
        /// </summary>
        bool ignoreManualEvent;

        [DllImport("OpenGL32.dll", EntryPoint = "wglGetCurrentContext", ExactSpelling = true, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern IntPtr wglGetCurrentContext();

        [DllImport("OpenGL32.dll", EntryPoint = "wglShareLists", ExactSpelling = true, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern bool wglShareLists(IntPtr hrcSrvShare, IntPtr hrcSrvSource);

        [DllImport("StereoStitchEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int getCameraStreamConfigs(
            int monikerID,
            int next,
            out int w,
            out int h,
            out int type,
            out float fps,
            out int confID);

        [DllImport("StereoStitchEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void setCameraStreamConfig(
           int monikerID,
           int configID);

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<PreviewClickedEventArgs> PreviewClicked;

        public GLControl OGLControl
        {
            get
            {
                return glControl;
            }
        }
        public IntPtr OGLContext
        {
            get
            {
                return glContext;
            }
        }

        public int Index
        {
            get
            {
                return index;
            }
        }

        public string DeviceName
        {
            get
            {
                return name;
            }
        }


        /// <summary>
        /// Maps the engine's media type code to a short label; codes outside 0 to 10 give
        /// "Unknown".
        /// </summary>
        string getTypeName(int type)
        {
            switch(type)
            {
                case -1: // UNKNOWN MEDIATYPE
                return "Unknown";

                case 0: // Video - MEDIASUBTYPE_NV12
                return "NV12";

                case 1: // Video - MEDIASUBTYPE_YV12
                return "YV12";

                case 2: // Video - MEDIASUBTYPE_YUY2
                return "YUY2";

                case 3: // Video - MEDIASUBTYPE_HDYC
                return "HDYC";

                case 4: // Video - MEDIASUBTYPE_UYVY
                return "UYVY";

                case 5: // Video - MEDIASUBTYPE_YVYU
                return "YVYU";

                case 6: // Video - MEDIASUBTYPE_I420
                return "I420";

                case 7: // Video - MEDIASUBTYPE_RGB24
                return "RGB24";                

                case 8: // Video - MEDIASUBTYPE_RGB32
                return "RGB32";                

                case 9: // Video - MEDIASUBTYPE_ARGB32
                return "ARGB";                

                case 10: // Video - MEDIASUBTYPE_MJPG
                return "MJPG";                

                default: // UNKNOWN MEDIATYPE
                return "Unknown";
            }
        }

        /// <summary>
        /// Frame size for each configuration ID, filled in Load; Position and resizeGLControl do
        /// nothing for an ID not found here.
        /// </summary>
        Dictionary<int, Size> cameraSizes = new Dictionary<int, Size>();

        public CameraInputComponent(InputForm parent, int index, string name)
        {
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            InitializeComponent();
            Enlarged = false;
            this.index = index;
            this.name = name;
            this.glControl = null;
            this.chkBox = null;
            this.parent = parent;
        }

        public void CameraRender()
        {
            
        }

        /// <summary>
        /// Marks the wheel event handled so that scrolling over the dropdown cannot change the
        /// selection and, through it, the camera's stream configuration.
        /// </summary>
        private void DdlBox_MouseWheel(object sender, MouseEventArgs e)
        {
            ((HandledMouseEventArgs)e).Handled = true;
        }

        private void CameraInputComponent_Load(object sender, EventArgs e)
        {
            this.BackColor = Color.LightGray;
            this.Click += GlControl_Click;

            dummy = new GLControl();
            dummy.MakeCurrent();
            // Handle of the hidden context, read while it is current and then released before the
            // visible context is made current.
            IntPtr dummyContext = wglGetCurrentContext();
            dummy.Context.MakeCurrent(null);

            glControl = new GLControl();
           
            glControl.MakeCurrent();
            glContext = wglGetCurrentContext();


            this.glControl.Click += GlControl_Click;
            this.glControl.Cursor = System.Windows.Forms.Cursors.Hand;
            
            // Shares the lists of the hidden context with the preview context, which needs both
            // contexts to exist.
            wglShareLists(dummyContext, glContext);
            this.Controls.Add(glControl);

            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(this.glControl, "Click to maximize / minimize preview");

            chkBox = new CheckBox();
            chkBox.Text = name;
            chkBox.Checked = false;

            chkBox.CheckedChanged += ChkBox_CheckedChanged;

            this.Controls.Add(chkBox);

            ddlBox = new ComboBox();
            ddlBox.DropDownStyle = ComboBoxStyle.DropDownList;
            ddlBox.MouseWheel += DdlBox_MouseWheel;
            // Find all resolution, and fill the ddlBox
            int r = 0;
            int w;
            int h;
            int type = -1;
            float fps;
            int configID;
            bool firstItem = true;
            // Asks the engine for configuration r until it returns 0 or less; r counts the entries
            // found, so 0 afterwards means the camera reported none.
            while (getCameraStreamConfigs(Index, r, out w, out h, out type, out fps, out configID) > 0)
            {
                // Truncates to two decimals for the label, e.g. 29.97003 becomes 2997 and then
                // 29.97.
                fps = (int)(fps * 100) / 100.0f;
                ddlBox.Items.Add(new DropDownListItem(configID, w + "x" + h + " " + fps + " fps (" + this.getTypeName(type) + ")"));
                // Add throws if the engine reports the same configuration ID twice.
                cameraSizes.Add(configID, new Size(w, h));

                r++;
                if(firstItem)
                {
                    firstItem = false;
                    currentConfID = configID;
                }
            }

            // The handler is attached only after this selection, so selecting the first entry here
            // does not send a configuration to the engine.
            if (r > 0)
                ddlBox.SelectedIndex = 0;
            else
                ddlBox.Visible = false;

            ddlBox.SelectedIndexChanged += DdlBox_SelectedIndexChanged;
            ddlBox.DropDownClosed += DdlBox_DropDownClosed;
            this.Controls.Add(ddlBox);

            // In this method w and h are the locals declared above, so these two lines leave the
            // static w and h that Position uses unchanged.
            l = this.Left;
            t = this.Top;
            w = this.Width;
            h = this.Height;

            Position();
            glControl.Context.MakeCurrent(null); // After Opentk 4.1.0, Context must be freed. Because it is problem within multiple threads
        }

        private void DdlBox_DropDownClosed(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Enlarged is set to false first, so the method always restores the normal layout and
        /// reports the preview as not enlarged.
        /// </summary>
        public void closeCam()
        {
            Enlarged = false;
            if (Enlarged)
            {
                l = this.Left;
                t = this.Top;
                w = this.Width;
                h = this.Height;
            }
            this.Position();

            if (this.PreviewClicked != null)
            {
                PreviewClickedEventArgs eventArgs = new PreviewClickedEventArgs(index, name, Enlarged);
                this.PreviewClicked(this, eventArgs);
            }
        }
        /// <summary>
        /// Before enlarging, the current bounds are stored in l, t and the static w and h, which
        /// every instance shares, so that the normal layout can be restored later.
        /// </summary>
        private void GlControl_Click(object sender, EventArgs e)
        {
            Enlarged = !Enlarged;
            if (Enlarged)
            {
                l = this.Left;
                t = this.Top;
                w = this.Width;
                h = this.Height;
            }
            this.Position();

            if (this.PreviewClicked != null)
            {
                PreviewClickedEventArgs eventArgs = new PreviewClickedEventArgs(index, name, Enlarged);
                this.PreviewClicked(this, eventArgs);
            }
        }

        private void ChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Raises the event only when ignore is false, there is a subscriber and the change did
            // not come from SetChecked; in any other case ignore is reset to false.
            if (false == this.ignore && null != this.SelectionChanged && !ignoreManualEvent)
            {
                // When nothing is selected, for example when the camera reported no configurations
                // and the dropdown is hidden, currentConfID is sent instead.
                SelectionChangedEventArgs eventArgs = new SelectionChangedEventArgs(index, name, chkBox.Checked, ddlBox.SelectedItem == null ? currentConfID : ((DropDownListItem)ddlBox.SelectedItem).Value);
                this.SelectionChanged(this, eventArgs);
            }
            else
                this.ignore = false;
        }

        /// <summary>
        /// Selecting a new index raises SelectedIndexChanged, which applies the configuration; an
        /// unknown ID, or the entry already selected, changes nothing.
        /// </summary>
        public void setDropDownListSelectionFor(int configID)
        {
            // Finding the format(size) and update the ddlBox and currentsize
            for (int i = 0; i < ddlBox.Items.Count; i++)
            {
                if (((DropDownListItem)ddlBox.Items[i]).Value == configID)
                {
                    ddlBox.SelectedIndex = i; // Which will make the preview screen resize
                    break;
                }
            }
        }

        /// <summary>
        /// Runs synchronously on the UI thread; the wait cursor and the disabled dropdown cover the
        /// native call. The parent's map is keyed by camera index and gets one entry per camera,
        /// added or overwritten.
        /// </summary>
        public void setStreamingConfig(int configID)
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            ddlBox.Enabled = false;
            setCameraStreamConfig(Index, configID);
            if (parent.StreamingConfigsList.ContainsKey(Index))
                parent.StreamingConfigsList[Index] = configID;
            else
                parent.StreamingConfigsList.Add(Index, configID);
            currentConfID = configID;
            resizeGLControl();

            ddlBox.Enabled = true;
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        private void DdlBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            DropDownListItem dditem = (DropDownListItem)ddlBox.SelectedItem;
            this.setStreamingConfig(dditem.Value);
        }

        /// <summary>
        /// Lays the GL surface out as in the normal layout: 10 px margins, full width less the
        /// margins, and a height taken from the aspect ratio.
        /// </summary>
        void resizeGLControl()
        {
            if (!this.cameraSizes.ContainsKey(currentConfID))
                return;

            int cameraHeight = this.cameraSizes[currentConfID].Height;
            float ratio = (float)this.cameraSizes[currentConfID].Width / cameraHeight;


            int glT = 10,
                glL = 10;

            glControl.Left = glL;
            glControl.Top = glT;
            glControl.Width = Width - 2 * glL;
            glControl.Height = (int)(glControl.Width / ratio);
        }

        bool ignore = false;
        public void SetChecked(bool isChecked)
        {
            this.ignoreManualEvent = true;
            this.chkBox.Checked = isChecked;
            this.ignoreManualEvent = false;
        }

        public bool GetChecked()
        {
            return chkBox.Checked;
        }

        /// <summary>
        /// Shared by all instances: the size of a normal tile, overwritten with the current size
        /// whenever a preview is enlarged by a click.
        /// </summary>
        public static int w = 234, h = 312;
        /// <summary>
        /// Lays out the whole tile for the current state and needs the current configuration's size
        /// for the aspect ratio.
        /// </summary>
        public void Position()
        {
            if (cameraSizes.Count == 0)
                return;

            if (!cameraSizes.ContainsKey(currentConfID))
                return;

            int cameraHeight;
            float ratio;

            cameraHeight = this.cameraSizes[currentConfID].Height;
            ratio = (float)this.cameraSizes[currentConfID].Width / cameraHeight;

            #region Preview Enlarged
            if (Enlarged == true)
            {
                Form f = this.FindForm();

                int top = 0,
                    left = 0;

                Top = top;
                Left = left;
                Height = f.ClientSize.Height - top * 2;
                Width = f.ClientSize.Width - left * 2;

                // Fits the surface by width and, if it is then too tall, by height. Example: a
                // 1280x720 client area and 16:9 give 1260x708 at left 10 and top 6. With 4:3 the
                // height is first 945, so it becomes 720 and the width 960 at left 160.
                int glW = Width - 2 * glControl.Left;
                int glH = (int)(glW / ratio);

                if (glH > Height)
                {
                    glH = Height;
                    glW = (int)(glH * ratio);
                }

                glControl.Left = (Width - glW) / 2;
                glControl.Width = glW;
                glControl.Height = glH;

                glControl.Top = (Height - glControl.Height) / 2;

                // The checkbox and dropdown are shrunk to zero size so that only the preview
                // shows.
                chkBox.Top = 0;
                chkBox.Height = 0;
                chkBox.Left = 0;
                chkBox.Width = 0;

                ddlBox.Top = 0;
                ddlBox.Height = 0;
                ddlBox.Left = 0;
                ddlBox.Width = 0;

                // Puts the enlarged tile above the other previews on the form.
                BringToFront();
            }
            #endregion
            #region Preview normal
            else
            {
                Left = l;
                Top = t;
                Width = w;
                Height = h;

                int glT = 10,
                     glL = 10;

                // Example with 234x312: the surface is 214 wide (120 high at 16:9), the dropdown
                // sits at top 272 and the checkbox at top 232, 10 px above it.
                glControl.Left = glL;
                glControl.Top = glT;
                glControl.Width = Width - 2 * glL;
                glControl.Height = (int)(glControl.Width / ratio);

                int ddlTop = Height - ddlHeight - 10;
                ddlBox.Top = ddlTop;
                ddlBox.Height = ddlHeight;
                ddlBox.Left = glL;
                ddlBox.Width = glControl.Width;

                chkBox.Top = ddlTop - 10 - chkHeight;
                chkBox.Height = chkHeight;
                chkBox.Left = glL;
                chkBox.Width = glControl.Width;
            }
            #endregion



        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The hidden GL control is not in Controls, so it is disposed here.
            if (disposing && dummy != null)
                dummy.Dispose();
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CameraInputComponent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CameraInputComponent";
            this.Size = new System.Drawing.Size(373, 490);
            this.Load += new System.EventHandler(this.CameraInputComponent_Load);
            this.ResumeLayout(false);

        }
    }

    /// <summary>
    /// Sent when the checkbox changes: the camera's index and name, the new checked state and the
    /// configuration to use.
    /// </summary>
    public class SelectionChangedEventArgs: EventArgs
    {
        public SelectionChangedEventArgs(int index, string name, bool isChecked, int configID)
        {
            Index = index;
            Name = name;
            Checked = isChecked;
            ConfigID = configID;
        }

        public int Index { get; set; }
        public string Name { get; set; }
        public int ConfigID { get; set; }
        public bool Checked { get; set; }
    }

    /// <summary>
    /// Sent when the preview is clicked or closeCam runs; Enlarged is the state after the change.
    /// </summary>
    public class PreviewClickedEventArgs : EventArgs
    {
        public PreviewClickedEventArgs(int index, string name, bool isEnlarged)
        {
            Index = index;
            Name = name;
            Enlarged = isEnlarged;
        }
        
        public int Index { get; set; }
        public string Name { get; set; }
        public bool Enlarged { get; set; }
    }
}
