// Stand-in for OpenTK's GLControl, which is not served: a UserControl holding a real OpenTK
// GraphicsContext on the control's own X window (Mono's Windows Forms on X11).
using System;
using System.Reflection;
using System.Windows.Forms;
using OpenTK.Graphics;
using OpenTK.Platform;

namespace OpenTK
{
    public class GLControl : UserControl
    {
        private GraphicsContext context;
        private IWindowInfo windowInfo;

        public GLControl()
        {
            // Shows where the picture goes until something is drawn there.
            BackColor = System.Drawing.Color.Black;
        }

        public IGraphicsContext Context
        {
            get
            {
                CreateContext();
                return context;
            }
        }

        public IWindowInfo WindowInfo
        {
            get
            {
                CreateContext();
                return windowInfo;
            }
        }

        public void MakeCurrent()
        {
            Context.MakeCurrent(WindowInfo);
        }

        public void SwapBuffers()
        {
            Context.SwapBuffers();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && context != null)
                context.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reading Handle creates the control's X window, so this also works before it is shown.
        /// </summary>
        private void CreateContext()
        {
            if (context != null)
                return;
            Type x11 = Type.GetType("System.Windows.Forms.XplatUIX11, System.Windows.Forms");
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
            windowInfo = Utilities.CreateX11WindowInfo(
                (IntPtr)x11.GetField("DisplayHandle", flags).GetValue(null),
                (int)x11.GetField("ScreenNo", flags).GetValue(null),
                Handle,
                (IntPtr)x11.GetField("RootWindow", flags).GetValue(null),
                IntPtr.Zero);
            context = new GraphicsContext(GraphicsMode.Default, windowInfo);
            // No GL call may come before the context is current and its entry points are loaded.
            context.MakeCurrent(windowInfo);
            context.LoadAll();
        }
    }
}
