// Stand-in for the host workbench framework: the frames that show a snap-in's view (an editor tab, a docked frame).
using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.UI.CommonForms;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.CommonForms
{
    /// <summary>
    /// An editor tab of the workbench that shows one view.
    /// </summary>
    public interface IEditFrame
    {
        string ID { get; }
        string Text { get; set; }
        bool Visible { get; set; }

        /// <summary>
        /// The object the editor shows (null until set: the frame was not shown yet).
        /// </summary>
        object FolderFrame { get; set; }

        void SetView(IView view);
        void SelectTab();

        /// <summary>
        /// Closes the tab and disposes its view.
        /// </summary>
        void Release();
    }
}

namespace Siemens.Welrator.Hmi.Utah.Framework.Resources
{
    /// <summary>
    /// An editor tab in the workbench's EditorTabs. While its tab is selected, its view is the active view.
    /// </summary>
    public class EditFrame : TabPage, IEditFrame
    {
        private readonly Workbench workbench;
        private IView view;
        private bool released;

        public EditFrame(string id, string text, Workbench workbench) : base(text)
        {
            ID = id;
            this.workbench = workbench;
        }

        public string ID { get; private set; }

        public object FolderFrame { get; set; }

        public IView View
        {
            get { return view; }
        }

        /// <summary>
        /// Called when the frame is released: the resource set that keeps it forgets it.
        /// </summary>
        internal EventHandler Released;

        bool IEditFrame.Visible
        {
            get { return workbench.EditorTabs.TabPages.Contains(this); }
            set
            {
                if (value)
                    SelectTab();
                else if (workbench.EditorTabs.TabPages.Contains(this))
                {
                    workbench.EditorTabs.TabPages.Remove(this);
                    workbench.OnEditorTabsChanged();
                }
            }
        }

        /// <summary>
        /// Puts the new view's control into the frame in place of the old one; returns the new view.
        /// </summary>
        internal static IView ShowView(Control frame, IView oldView, IView newView)
        {
            if (oldView != null && oldView != newView && !oldView.Control.IsDisposed)
                frame.Controls.Remove(oldView.Control);
            if (newView != null && newView.Control.Parent != frame)
            {
                newView.Control.Dock = DockStyle.Fill;
                frame.Controls.Add(newView.Control);
                newView.Control.BringToFront();
            }
            return newView;
        }

        public void SetView(IView newView)
        {
            view = ShowView(this, view, newView);
            if (workbench.EditorTabs.SelectedTab == this)
                workbench.OnEditorTabsChanged();
        }

        public void SelectTab()
        {
            if (!workbench.EditorTabs.TabPages.Contains(this))
                workbench.EditorTabs.TabPages.Add(this);
            workbench.EditorTabs.SelectedTab = this;
            workbench.OnEditorTabsChanged();
        }

        public void Release()
        {
            if (released)
                return;
            released = true;
            if (workbench.EditorTabs.TabPages.Contains(this))
                workbench.EditorTabs.TabPages.Remove(this);
            if (view != null && !view.Control.IsDisposed)
                view.Control.Dispose();
            view = null;
            workbench.OnEditorTabsChanged();
            if (Released != null)
                Released(this, EventArgs.Empty);
            Dispose();
        }
    }

    /// <summary>
    /// A frame in the workbench's DockPanel with a title bar and a close button; closing it raises UserVisibleChanged.
    /// While it has the focus, its view is the active view.
    /// </summary>
    public class DockableFrame : Panel, IDockableFrame
    {
        private readonly Workbench workbench;
        private readonly Label title = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        private IView view;
        private bool shown;
        private bool released;

        public DockableFrame(string id, string text, Workbench workbench)
        {
            ID = id;
            this.workbench = workbench;
            Dock = DockStyle.Fill;
            Panel titleBar = new Panel { Dock = DockStyle.Top, Height = 22, BackColor = SystemColors.ActiveCaption };
            Button close = new Button { Text = "x", Dock = DockStyle.Right, Width = 24, FlatStyle = FlatStyle.Flat };
            close.Click += delegate { ((IDockableFrame)this).Visible = false; };
            title.ForeColor = SystemColors.ActiveCaptionText;
            titleBar.Controls.Add(title);
            titleBar.Controls.Add(close);
            Controls.Add(titleBar);
            Text = text;
            base.Visible = false;
            workbench.DockPanel.Controls.Add(this);
            Enter += delegate { workbench.ActivateView(view); };
        }

        public string ID { get; private set; }

        public event EventHandler<UserVisibleChangedEventArgs> UserVisibleChanged;

        /// <summary>
        /// Called when the frame is released: the resource set that keeps it forgets it.
        /// </summary>
        internal EventHandler Released;

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                title.Text = value;
            }
        }

        /// <summary>
        /// Floating frames are docked all the same in the stand-in.
        /// </summary>
        public bool Floating { get; set; }

        public bool AutoHide
        {
            get { return false; }
        }

        bool IDockableFrame.Visible
        {
            get { return shown && workbench.DockPanel.Visible; }
            set
            {
                if (value == shown)
                    return;
                shown = value;
                base.Visible = value;
                if (value)
                {
                    BringToFront();
                    workbench.DockPanel.Visible = true;
                }
                else
                    workbench.DockPanel.Visible = AnyFrameShown();
                if (UserVisibleChanged != null)
                    UserVisibleChanged(this, new UserVisibleChangedEventArgs(value));
            }
        }

        public void SetView(IView newView)
        {
            view = EditFrame.ShowView(this, view, newView);
        }

        public void Release()
        {
            if (released)
                return;
            released = true;
            shown = false;
            workbench.DockPanel.Controls.Remove(this);
            workbench.DockPanel.Visible = AnyFrameShown();
            if (view != null && !view.Control.IsDisposed)
                view.Control.Dispose();
            view = null;
            if (Released != null)
                Released(this, EventArgs.Empty);
            Dispose();
        }

        private bool AnyFrameShown()
        {
            foreach (Control control in workbench.DockPanel.Controls)
            {
                DockableFrame frame = control as DockableFrame;
                if (frame != null && frame.shown)
                    return true;
            }
            return false;
        }
    }
}
