// Stand-in for the host workbench framework: the combo box that a snap-in puts on a toolbar and its edit item.
using System;
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar
{
    /// <summary>
    /// The settings and items of a toolbar combo box; it makes the combo box the toolbar shows.
    /// </summary>
    public class RepositoryItemComboBoxX : IDisposable
    {
        private readonly System.Windows.Forms.ComboBox comboBox = new System.Windows.Forms.ComboBox { DropDownStyle = ComboBoxStyle.DropDown };

        public System.Windows.Forms.ComboBox.ObjectCollection Items
        {
            get { return comboBox.Items; }
        }

        public int SelectedIndex
        {
            get { return comboBox.SelectedIndex; }
            set { comboBox.SelectedIndex = value; }
        }

        public event EventHandler SelectedIndexChanged
        {
            add { comboBox.SelectedIndexChanged += value; }
            remove { comboBox.SelectedIndexChanged -= value; }
        }

        public int Width
        {
            get { return comboBox.Width; }
            set { comboBox.Width = value; }
        }

        public bool Enabled
        {
            get { return comboBox.Enabled; }
            set { comboBox.Enabled = value; }
        }

        /// <summary>
        /// Case-sensitive auto completion (not used by the stand-in).
        /// </summary>
        public bool CaseSensitiveSearch { get; set; }

        internal System.Windows.Forms.ComboBox ComboBox
        {
            get { return comboBox; }
        }

        public void Dispose()
        {
            comboBox.Dispose();
        }
    }

    /// <summary>
    /// The toolbar's link to a combo box: its edit control and the edited text.
    /// </summary>
    public class ControlEditItem
    {
        private readonly RepositoryItemComboBoxX item;

        public ControlEditItem(RepositoryItemComboBoxX item)
        {
            this.item = item;
        }

        public Control Edit
        {
            get { return item.ComboBox; }
        }

        public object EditValue
        {
            get { return item.ComboBox.Text; }
            set { item.ComboBox.Text = value as string ?? string.Empty; }
        }

        public event EventHandler EditValueChanged
        {
            add { item.ComboBox.TextChanged += value; }
            remove { item.ComboBox.TextChanged -= value; }
        }

        public bool Enabled
        {
            get { return item.ComboBox.Enabled; }
            set { item.ComboBox.Enabled = value; }
        }

        /// <summary>
        /// Takes the combo box off its toolbar.
        /// </summary>
        public void Release()
        {
            Control edit = item.ComboBox;
            if (!edit.IsDisposed && edit.Parent != null)
                edit.Parent.Controls.Remove(edit);
        }
    }
}
