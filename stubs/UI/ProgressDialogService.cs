// Stand-in for the host workbench framework: progress dialogs (a small modeless window per name).
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Dialog
{
    /// <summary>
    /// Shows the progress of a long operation in steps, by name.
    /// </summary>
    public interface IProgressDialogService
    {
        void Create(string name, string caption);
        void Init(string name, int steps);
        void Update(string name, int step, string text);
        void Close(string name);
    }

    /// <summary>
    /// One modeless window per name with the text of the current step and the percentage done.
    /// </summary>
    public class ProgressDialogService : IProgressDialogService
    {
        private readonly Hashtable dialogs = new Hashtable();
        private readonly IWin32Window owner;

        public ProgressDialogService(IWin32Window owner)
        {
            this.owner = owner;
        }

        public void Create(string name, string caption)
        {
            Close(name);
            ProgressForm form = new ProgressForm(caption);
            dialogs[name] = form;
            form.Show(owner);
            form.Refresh();
        }

        public void Init(string name, int steps)
        {
            ProgressForm form = dialogs[name] as ProgressForm;
            if (form != null)
                form.Steps = Math.Max(1, steps);
        }

        public void Update(string name, int step, string text)
        {
            ProgressForm form = dialogs[name] as ProgressForm;
            if (form != null)
                form.ShowStep(step, text);
        }

        public void Close(string name)
        {
            ProgressForm form = dialogs[name] as ProgressForm;
            if (form != null)
            {
                dialogs.Remove(name);
                form.Close();
                form.Dispose();
            }
        }

        /// <summary>
        /// The window: the step's text, a bar and the percentage.
        /// </summary>
        private class ProgressForm : Form
        {
            private readonly Label text = new Label { Dock = DockStyle.Top, Height = 40, TextAlign = ContentAlignment.MiddleLeft };
            private readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Top, Height = 20, Minimum = 0, Maximum = 100 };
            private readonly Label percent = new Label { Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleCenter };

            public ProgressForm(string caption)
            {
                Text = caption;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                ControlBox = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterParent;
                ClientSize = new Size(380, 90);
                Padding = new Padding(8);
                Controls.Add(percent);
                Controls.Add(bar);
                Controls.Add(text);
                Steps = 1;
            }

            public int Steps { get; set; }

            public void ShowStep(int step, string stepText)
            {
                int value = Math.Max(0, Math.Min(100, step * 100 / Steps));
                text.Text = stepText;
                bar.Value = value;
                percent.Text = value + "%";
                Refresh();
            }
        }
    }
}
