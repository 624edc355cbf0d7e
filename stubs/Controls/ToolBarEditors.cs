// Stand-in for the host workbench framework: the combo box that a snap-in puts on a toolbar and its edit item.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar
{
    /// <summary>
    /// The settings and items of a toolbar combo box; it makes the combo box the toolbar shows. As with any
    /// repository item, changing the items keeps the edited text; selecting an item makes it the edited text.
    /// </summary>
    public class RepositoryItemComboBoxX : RepositoryItemComboBox
    {
        private int width = 100;
        private bool enabled = true;

        /// <summary>
        /// Selects the item in every editor made from these settings; -1 when there is none.
        /// </summary>
        public int SelectedIndex
        {
            get { return Editors.Count == 0 ? -1 : ((ComboBoxEdit)Editors[0]).SelectedIndex; }
            set
            {
                foreach (ComboBoxEdit editor in Editors)
                    editor.SelectedIndex = value;
            }
        }

        public int Width
        {
            get { return width; }
            set
            {
                width = value;
                foreach (ComboBoxEdit editor in Editors)
                    editor.Width = value;
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                foreach (ComboBoxEdit editor in Editors)
                    editor.Enabled = value;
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
    /// The toolbar's link to a combo box: its edit control and the edited text.
    /// </summary>
    public class ControlEditItem
    {
        private readonly Control edit;

        public ControlEditItem(RepositoryItemComboBoxX item)
        {
            edit = item.CreateEditor();
        }

        public Control Edit
        {
            get { return edit; }
        }

        public object EditValue
        {
            get { return edit.Text; }
            set { edit.Text = value as string ?? string.Empty; }
        }

        public event EventHandler EditValueChanged
        {
            add { edit.TextChanged += value; }
            remove { edit.TextChanged -= value; }
        }

        public bool Enabled
        {
            get { return edit.Enabled; }
            set { edit.Enabled = value; }
        }

        /// <summary>
        /// Takes the combo box off its toolbar.
        /// </summary>
        public void Release()
        {
            if (!edit.IsDisposed && edit.Parent != null)
                edit.Parent.Controls.Remove(edit);
        }
    }
}
