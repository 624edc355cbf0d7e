// Stand-in for the host workbench framework: the host's own WinForms controls (the autotest ids they take
// are not used by the stand-in), the timer and the autotest id registry.
using System;
using System.Drawing;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Controls
{
    /// <summary>
    /// A button; IsSelectable is not used by the stand-in.
    /// </summary>
    public class Button : System.Windows.Forms.Button
    {
        public bool IsSelectable { get; set; }

        public void SetAutotestId(string id)
        {
        }

        public void SetAutotestInfo(string info)
        {
        }
    }

    /// <summary>
    /// A check box.
    /// </summary>
    public class CheckBox : System.Windows.Forms.CheckBox
    {
        public void SetAutotestId(string id)
        {
        }

        public void SetAutotestInfo(string info)
        {
        }
    }

    /// <summary>
    /// A combo box.
    /// </summary>
    public class ComboBox : System.Windows.Forms.ComboBox
    {
        /// <summary>
        /// The selected item. As in the host's combo box, a value that is not in the list leaves the
        /// selection as it is (Mono's combo box would clear it and raise SelectedIndexChanged).
        /// </summary>
        public new object SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                if (value == null || Items.IndexOf(value) >= 0)
                    base.SelectedItem = value;
            }
        }
    }

    /// <summary>
    /// A label; its scroll settings are not used by the stand-in.
    /// </summary>
    public class Label : System.Windows.Forms.Label
    {
        /// <summary>
        /// The text. As with the host's (Win32) controls, setting it from another thread is carried out
        /// on the control's own thread.
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                if (IsHandleCreated && InvokeRequired)
                    Invoke((System.Windows.Forms.MethodInvoker)delegate { base.Text = value; });
                else
                    base.Text = value;
            }
        }

        /// <summary>
        /// Repaints at once; from another thread the repaint is carried out on the control's own thread.
        /// </summary>
        public override void Refresh()
        {
            if (IsHandleCreated && InvokeRequired)
                Invoke((System.Windows.Forms.MethodInvoker)delegate { base.Refresh(); });
            else
                base.Refresh();
        }

        public bool AutoScroll { get; set; }

        public Size AutoScrollMargin { get; set; }

        public Size AutoScrollMinSize { get; set; }
    }

    /// <summary>
    /// A link label.
    /// </summary>
    public class LinkLabel : System.Windows.Forms.LinkLabel
    {
    }

    /// <summary>
    /// A numeric up-down; DoNotCheckConstraints is not used by the stand-in.
    /// </summary>
    public class NumericUpDown : System.Windows.Forms.NumericUpDown
    {
        public bool DoNotCheckConstraints { get; set; }

        public void SetAutotestId(string id)
        {
        }

        public void SetAutotestInfo(string info)
        {
        }
    }

    /// <summary>
    /// A radio button.
    /// </summary>
    public class RadioButton : System.Windows.Forms.RadioButton
    {
        public void SetAutotestId(string id)
        {
        }

        public void SetAutotestInfo(string info)
        {
        }
    }

    /// <summary>
    /// A user control.
    /// </summary>
    public class UserControl : System.Windows.Forms.UserControl
    {
        public void SetAutotestId(string id)
        {
        }

        public void SetAutotestInfo(string info)
        {
        }
    }

    /// <summary>
    /// A timer on the UI thread.
    /// </summary>
    public class UtahTimer : IDisposable
    {
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private EventHandler tick;

        public UtahTimer()
        {
            timer.Tick += OnTick;
        }

        public int Interval
        {
            get { return timer.Interval; }
            set { timer.Interval = value; }
        }

        public event EventHandler Tick
        {
            add { tick += value; }
            remove { tick -= value; }
        }

        /// <summary>
        /// Raises Tick; a tick whose handler stops on a cancelled operation ends quietly.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            try
            {
                if (tick != null)
                    tick(sender, e);
            }
            catch (OperationCanceledException)
            {
            }
        }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}

namespace Siemens.Welrator.Hmi.Utah.Common.UI.ControlID
{
    /// <summary>
    /// The registry of autotest ids by window handle (not kept by the stand-in).
    /// </summary>
    public static class ControlID
    {
        public static void SetID(IntPtr handle, string id)
        {
        }

        public static void SetTestInfo(IntPtr handle, string info)
        {
        }

        public static void RemoveID(IntPtr handle)
        {
        }

        public static void RemoveTestInfo(IntPtr handle)
        {
        }
    }
}

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Controls
{
    /// <summary>
    /// The background of a snap-in view with its headline painted at the top.
    /// </summary>
    public class SnapInBackground : System.Windows.Forms.Control
    {
        private string headLineText = string.Empty;

        public SnapInBackground()
        {
            HeadLineFont = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 11f, System.Drawing.FontStyle.Bold);
        }

        public System.Drawing.Font HeadLineFont { get; private set; }

        public string HeadLineText
        {
            get { return headLineText; }
            set { headLineText = value ?? string.Empty; Invalidate(); }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(ForeColor))
                e.Graphics.DrawString(headLineText, HeadLineFont, brush, 4, 4);
        }
    }
}
