/*
 * Shows a preview window around an OpenTK GLControl supplied by the parent and repeatedly asks the
 * native stitching engine to draw into it. The constructor captures the control's GL context and
 * window handle and then releases the context. Load attaches mouse handlers and starts a 30 ms
 * WinForms timer; each tick makes the context current, draws between lockOutput and unlockOutput,
 * swaps buffers and releases the context. Drags and the wheel update h, p and f, which every draw
 * call passes on. Closing detaches the handlers, sends a last call with drawing disabled, waits
 * for the engine, then re-enables the parent's preview.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security;
using OpenTK;
using OpenTK.Graphics;
using System.Threading;
using System.Drawing.Imaging;
using OpenTK.Graphics.OpenGL;

namespace WindowsFormsApplication1
{
    public partial class OutputForm : Form
    {
        #region Dll imports
        /// <summary>
        /// Receives the window handle and context captured in the constructor; drawEnabled is 1
        /// from the timer tick and 0 on close, and mode is 1 while the Interactive Viewer box is
        /// checked.
        /// </summary>
        [DllImport("StereoStitchEngine.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void drawStitchedFrame(IntPtr HWND, IntPtr ctx, int drawEnabled, int mode, int anaglyphMode, float asp, float F, float H, float P);

        /// <summary>
        /// Polled after the final disabled draw call; any value above zero keeps the close path
        /// waiting.
        /// </summary>
        [DllImport("StereoStitchEngine.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int isDrawingStitchedFrame();

        /// <summary>
        /// Called only by the close wait loop, with 16 * 1000 as the duration.
        /// </summary>
        [DllImport("StereoStitchEngine.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void csleep_for(int duration);

        /// <summary>
        /// Paired with unlockOutput around each draw and buffer swap in the timer tick.
        /// </summary>
        [DllImport("StereoStitchEngine.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void lockOutput();

        [DllImport("StereoStitchEngine.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void unlockOutput();

        /// <summary>
        /// Returns the context current on the calling thread, which is why the constructor calls it
        /// right after making the output control current.
        /// </summary>
        [DllImport("OpenGL32.dll", EntryPoint = "wglGetCurrentContext", ExactSpelling = true, SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern IntPtr wglGetCurrentContext();

        [DllImport("OpenGL32.dll", EntryPoint = "wglShareLists", ExactSpelling = true, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern bool wglShareLists(IntPtr hrcSrvShare, IntPtr hrcSrvSource);
        #endregion

        /// <summary>
        /// Changed by horizontal drags: dragging across the full control width subtracts π.
        /// </summary>
        private float h;
        /// <summary>
        /// Changed by vertical drags: dragging across the full control height subtracts π/2.
        /// </summary>
        private float p;
        /// <summary>
        /// Starts at 1 and is moved by the mouse wheel, always kept within 0.5 to 2.
        /// </summary>
        private float f = 1;
        /// <summary>
        /// Width-to-height ratio from the constructor arguments, used only to size the form; draw
        /// calls compute their own ratio from the control's current size.
        /// </summary>
        private float asp = 1;
        private OpenTK.GLControl outputControl;
        private Form1 myParent;
        /// <summary>
        /// Form bounds saved on entering fullscreen and restored on leaving it.
        /// </summary>
        private Rectangle originBounds;
        private IntPtr ctx = IntPtr.Zero;
        private IntPtr hwnd = IntPtr.Zero;
        private Thread paintingThread;
        /// <summary>
        /// A WinForms timer raises Tick on the UI thread, so all drawing runs there.
        /// </summary>
        private System.Windows.Forms.Timer paintingTimer;

        /// <summary>
        /// Drag state: set on mouse down, cleared on mouse up, with oldX and oldY holding the last
        /// pointer position.
        /// </summary>
        private bool isMouseDown = false;
        private int oldX;
        private int oldY;

        private bool isFullscreen = false;

        /// <summary>
        /// Mirrors the combo box index: 0 for Normal Mode, 1 for red-cyan anaglyph.
        /// </summary>
        private int anaglyphMode = 0;

        List<EventHandler> handlers = new List<EventHandler>();

        /// <summary>
        /// The parameter h hides the field of the same name. The top 40 pixels are kept for the
        /// mode controls, so with w = 1920 and h = 1080 (asp ≈ 1.778) a form width of 1000 gives a
        /// height of 40 + 562 = 602.
        /// </summary>
        public OutputForm(Form1 parent, OpenTK.GLControl control, int w, int h)
        {
            this.InitializeComponent();
            this.KeyPreview = true;
            this.outputControl = control;
            // The context is current only long enough to read its handle; releasing it afterwards
            // lets each timer tick make it current again.
            this.outputControl.MakeCurrent();
            this.ctx = wglGetCurrentContext();
            this.hwnd = this.outputControl.WindowInfo.Handle;
            this.outputControl.Context.MakeCurrent(null);
            this.myParent = parent;
            asp = (float)w / h;
            this.Height = 40 + (int)(this.Width / asp);
        }

        /// <summary>
        /// Left empty; frames come from the timer tick.
        /// </summary>
        private void outputControl_Paint(object sender, PaintEventArgs args)
        {
        }

        /// <summary>
        /// Only drags change the view. On an 800 px wide control, a 200 px move right lowers h by
        /// 200/800·π ≈ 0.785; on a 400 px tall one, 100 px down lowers p by 0.25·π/2 ≈ 0.393.
        /// </summary>
        private void outputControl_MouseMove(object sender, MouseEventArgs args)
        {
            if (this.isMouseDown == false)
            {
                return;
            }
            float deltaX = args.X - this.oldX;
            float deltaY = args.Y - this.oldY;
            h -= (float)((deltaX / this.outputControl.Width) * Math.PI);
            p -= (float)((deltaY / this.outputControl.Height) * Math.PI * 0.5f);
            // Storing the position makes the next move measure only its own delta.
            this.oldX = args.X;
            this.oldY = args.Y;
        }

        private void outputControl_MouseDown(object sender, MouseEventArgs args)
        {
            this.isMouseDown = true;
            this.oldX = args.X;
            this.oldY = args.Y;
        }

        private void outputControl_MouseUp(object sender, MouseEventArgs args)
        {
            this.isMouseDown = false;
        }

        /// <summary>
        /// One wheel notch with a Delta of 120 adds 0.12, taking f from 1 to 1.12.
        /// </summary>
        private void outputControl_MouseWheel(object sender, MouseEventArgs args)
        {
            f += args.Delta * 0.001f;
            if (f < 0.5)
            {
                f = 0.5f;
            }
            if (f > 2)
            {
                f = 2.0f;
            }
        }

        private void OutputForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The control comes from the parent, so the handlers attached in Load are removed
            // before this form lets it go.
            this.outputControl.Paint -= new System.Windows.Forms.PaintEventHandler(this.outputControl_Paint);
            this.outputControl.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.outputControl_MouseMove);
            this.outputControl.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.outputControl_MouseDown);
            this.outputControl.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.outputControl_MouseUp);
            this.outputControl.MouseWheel -= new System.Windows.Forms.MouseEventHandler(this.outputControl_MouseWheel);

            // Leaving fullscreen first restores the saved bounds and the taskbar.
            if (isFullscreen)
            {
                this.toggleFullscreen();
            }
            if (paintingThread != null)
            {
                paintingThread.Join();
                paintingThread = null;
            }
            // Stopping the timer keeps any further tick from drawing after the final call below.
            if (paintingTimer != null)
            {
                paintingTimer.Stop();
            }
            // Sends one more call with drawEnabled 0, then polls isDrawingStitchedFrame and sleeps
            // between polls until it reports zero.
            drawStitchedFrame(this.hwnd, this.ctx, 0, chkbox2D3D.Checked ? 1 : 0, this.anaglyphMode, (float)this.outputControl.Width / this.outputControl.Height, f, h, p);
            while (isDrawingStitchedFrame() > 0)
            {
                csleep_for(16 * 1000);
            }

            this.myParent.enablePreview();
            // Clearing Controls detaches the borrowed GL control, so disposing this form does not
            // dispose it.
            this.Controls.Clear();
            this.Close();
        }

        /// <summary>
        /// Returns early while no control is held, then lays it out again.
        /// </summary>
        private void resize()
        {
            if (this.outputControl == null)
            {
                return;
            }
            this.resizePreview();
        }

        private void OutputForm_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Flips the flag, then either saves the bounds, drops the border and fills a screen, or
        /// restores the saved bounds with a sizable border; both paths end by laying out the
        /// control.
        /// </summary>
        public void toggleFullscreen()
        {
            if (this.outputControl == null)
            {
                return;
            }

            this.isFullscreen = !this.isFullscreen;
            if (this.isFullscreen)
            {
                originBounds = this.Bounds;

                Taskbar.Hide();
            
                this.WindowState = System.Windows.Forms.FormWindowState.Normal;
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                // Picks the screen containing the window's top-left corner, so fullscreen covers
                // the monitor the window sits on.
                this.Bounds = Screen.FromPoint(new System.Drawing.Point(this.Bounds.Left, this.Bounds.Top)).Bounds;
                this.outputControl.BringToFront();
            }
            else
            {
                Taskbar.Show();
                this.WindowState = System.Windows.Forms.FormWindowState.Normal;
                this.Bounds = originBounds;
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
                this.Focus();
            }
            this.resizePreview();
        }

        /// <summary>
        /// Fullscreen gives the control the whole form; otherwise it sits below a 40 px strip
        /// holding the combo box and check box. Both use the form's outer Width and Height.
        /// </summary>
        private void resizePreview()
        {
            if (isFullscreen)
            {
                this.outputControl.Top = 0;
                this.outputControl.Left = 0;
                this.outputControl.Width = this.Width;
                this.outputControl.Height = this.Height;
            }
            else
            {
                this.outputControl.Top = 40;
                this.outputControl.Left = 0;
                this.outputControl.Width = this.Width;
                this.outputControl.Height = this.Height - 40;
            }
        }

        /// <summary>
        /// Selecting index 0 raises SelectedIndexChanged, which sets anaglyphMode to 0 before any
        /// drawing starts.
        /// </summary>
        private void OutputForm_Load(object sender, EventArgs e)
        {
            this.chkbox2D3D.Text = "Interactive Viewer";
            this.cbAnaglyphMode.SelectedIndex = 0;
            this.outputControl.Paint += new System.Windows.Forms.PaintEventHandler(this.outputControl_Paint);
            this.outputControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.outputControl_MouseMove);
            this.outputControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.outputControl_MouseDown);
            this.outputControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.outputControl_MouseUp);
            this.outputControl.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.outputControl_MouseWheel);

            this.outputControl.Top = 40;
            this.outputControl.Left = 0;
            this.outputControl.Width = this.Width;
            this.outputControl.Height = this.Height - 40;
            this.Controls.Add(this.outputControl);

            // The timer is created only when no painting thread is held.
            if (paintingThread == null)
            {
                paintingTimer = new System.Windows.Forms.Timer();
                paintingTimer.Tick += new EventHandler(T_Tick);
                // A 30 ms interval allows at most about 33 frames per second.
                paintingTimer.Interval = 30;
                paintingTimer.Start();
            }
        }

        private void T_Tick(object sender, EventArgs e)
        {
            outputControl.MakeCurrent();
            // Resetting the viewport each tick makes a resize take effect on the next frame.
            OpenTK.Graphics.OpenGL.GL.Viewport(0, 0, outputControl.Width, outputControl.Height);
            
            lockOutput();
            // The aspect is taken from the control each tick; a 1416 × 731 control gives about
            // 1.937.
            drawStitchedFrame(this.hwnd, this.ctx, 1, chkbox2D3D.Checked ? 1 : 0, this.anaglyphMode, (float)this.outputControl.Width / this.outputControl.Height, f, h, p);
            this.outputControl.SwapBuffers();
            unlockOutput();
            // Releasing the context leaves it free until the next tick.
            this.outputControl.Context.MakeCurrent(null);
        }

        private void OutputForm_ResizeEnd(object sender, EventArgs e)
        {
        }

        private void cbAnaglyphMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.anaglyphMode = this.cbAnaglyphMode.SelectedIndex;
        }

        private void OutputForm_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// KeyPreview, set in the constructor, lets the form see F11 even while a child control has
        /// focus.
        /// </summary>
        private void OutputForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F11)
            {
                this.toggleFullscreen();
            }
        }

        private void chkbox2D3D_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Keeps the GL control matched to the form on every size change, including fullscreen
        /// switches.
        /// </summary>
        private void OutputForm_SizeChanged(object sender, EventArgs e)
        {
            this.resize();
        }
    }
}
