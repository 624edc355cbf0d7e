// Stand-in for the host workbench framework: combo boxes of the bars and dialogs and the toolbar item that hosts an editor.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar
{
    /// <summary>
    /// The workbench's combo box.
    /// </summary>
    public class ComboBoxX : ComboBoxEdit
    {
    }

    /// <summary>
    /// Settings of a combo box shown in a toolbar: its items (the history), its width and state,
    /// and the selection of the editor made from it.
    /// </summary>
    public class RepositoryItemComboBoxX : RepositoryItemComboBox
    {
        private int width = 100;
        private bool enabled = true;

        public int Width
        {
            get { return width; }
            set
            {
                width = value;
                foreach (Control editor in Editors)
                    editor.Width = value;
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                foreach (Control editor in Editors)
                    editor.Enabled = value;
            }
        }

        /// <summary>
        /// The selected item of the editors (-1: none); setting it selects the item in each editor.
        /// </summary>
        public int SelectedIndex
        {
            get { return Editors.Count > 0 ? ((ComboBox)Editors[0]).SelectedIndex : -1; }
            set
            {
                foreach (ComboBox editor in Editors)
                    editor.SelectedIndex = value;
            }
        }

        public override Control CreateEditor()
        {
            Control editor = base.CreateEditor();
            editor.Width = width;
            editor.Enabled = enabled;
            return editor;
        }
    }

    /// <summary>
    /// An editor hosted in a toolbar: made from a repository item; its value is the editor's text.
    /// </summary>
    public class ControlEditItem
    {
        private Control edit;

        public ControlEditItem(RepositoryItem repositoryItem)
        {
            edit = repositoryItem.CreateEditor();
            edit.TextChanged += OnEditTextChanged;
        }

        public event EventHandler EditValueChanged;

        /// <summary>
        /// The editor control (the toolbar shows it).
        /// </summary>
        public Control Edit
        {
            get { return edit; }
        }

        public object EditValue
        {
            get { return edit == null ? null : edit.Text; }
            set
            {
                if (edit != null)
                    edit.Text = value == null ? string.Empty : value.ToString();
            }
        }

        public bool Enabled
        {
            get { return edit != null && edit.Enabled; }
            set
            {
                if (edit != null)
                    edit.Enabled = value;
            }
        }

        /// <summary>
        /// Disposes the editor (the toolbar's RemoveControl takes it off the toolbar).
        /// </summary>
        public void Release()
        {
            if (edit == null)
                return;
            edit.TextChanged -= OnEditTextChanged;
            edit.Dispose();
            edit = null;
        }

        private void OnEditTextChanged(object sender, EventArgs e)
        {
            EventHandler handler = EditValueChanged;
            if (handler != null)
                handler(this, e);
        }
    }
}
