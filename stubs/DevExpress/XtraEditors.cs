// Stand-in for the DevExpress controls: the combo box editor, its repository items (settings shared by editors) and editor enums, on WinForms.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A combo box whose settings live in <see cref="Properties"/>; items put into
    /// <c>Properties.Items</c> are shown in the list as well as those put into <c>Items</c>.
    /// </summary>
    public class ComboBoxEdit : ComboBox
    {
        private readonly RepositoryItemComboBox properties;
        private BorderStyles borderStyle;
        private string reportedText = string.Empty;

        public ComboBoxEdit() : this(new RepositoryItemComboBox())
        {
        }

        public ComboBoxEdit(RepositoryItemComboBox properties)
        {
            this.properties = properties;
            properties.PropertiesChanged += OnPropertiesChanged;
            properties.Items.CollectionChanged += OnPropertiesItemsChanged;
            properties.AddEditor(this);
            ApplyProperties();
            if (properties.Items.Count > 0)
                OnPropertiesItemsChanged(this, EventArgs.Empty);
        }

        public RepositoryItemComboBox Properties
        {
            get { return properties; }
        }

        public BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                FlatStyle = value == BorderStyles.Simple ? FlatStyle.Flat : FlatStyle.Standard;
            }
        }

        /// <summary>
        /// The edited text. With a case-sensitive search, a text that matches an item only when case is ignored is
        /// kept as it is (a WinForms combo box would select that item and show its text instead).
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                if (value == null || properties == null || !properties.CaseSensitiveSearch ||
                    DropDownStyle == ComboBoxStyle.DropDownList || FindStringExact(value) < 0 || HasItem(value))
                {
                    base.Text = value;
                    RaiseMissedTextChanged();
                    return;
                }
                object[] items = new object[base.Items.Count];
                base.Items.CopyTo(items, 0);
                BeginUpdate();
                base.Items.Clear();
                base.Text = value;
                base.Items.AddRange(items);
                EndUpdate();
                RaiseMissedTextChanged();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            reportedText = base.Text;
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Raises TextChanged where the text changed without it (a WinForms combo box that selects the item of
        /// the new text does not raise it); the editor reports every change of its text.
        /// </summary>
        private void RaiseMissedTextChanged()
        {
            if (base.Text != reportedText)
                OnTextChanged(EventArgs.Empty);
        }

        private bool HasItem(string text)
        {
            foreach (object item in base.Items)
            {
                if (GetItemText(item) == text)
                    return true;
            }
            return false;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            RaiseMissedTextChanged();
            properties.RaiseSelectedIndexChanged(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                properties.PropertiesChanged -= OnPropertiesChanged;
                properties.Items.CollectionChanged -= OnPropertiesItemsChanged;
                properties.RemoveEditor(this);
            }
            base.Dispose(disposing);
        }

        private void OnPropertiesChanged(object sender, EventArgs e)
        {
            ApplyProperties();
        }

        private void ApplyProperties()
        {
            MaxLength = properties.MaxLength;
            ComboBoxStyle style = properties.TextEditStyle == TextEditStyles.HideTextEditor ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            if (DropDownStyle != style)
                DropDownStyle = style;
        }

        /// <summary>
        /// Shows the repository's items; the edited text is kept.
        /// </summary>
        private void OnPropertiesItemsChanged(object sender, EventArgs e)
        {
            string text = Text;
            BeginUpdate();
            base.Items.Clear();
            foreach (object item in properties.Items)
                base.Items.Add(item);
            EndUpdate();
            if (DropDownStyle != ComboBoxStyle.DropDownList && Text != text)
                Text = text;
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// Border of an editor.
    /// </summary>
    public enum BorderStyles
    {
        Default,
        Simple
    }

    /// <summary>
    /// Kind of an editor button.
    /// </summary>
    public enum ButtonPredefines
    {
        DropDown
    }

    /// <summary>
    /// Whether the text of an editor can be typed.
    /// </summary>
    public enum TextEditStyles
    {
        Standard,
        HideTextEditor
    }

    /// <summary>
    /// A button of an editor (the combo box draws its own drop-down button).
    /// </summary>
    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; private set; }
    }

    /// <summary>
    /// The buttons of an editor.
    /// </summary>
    public class EditorButtonCollection : CollectionBase
    {
        public int Add(EditorButton button)
        {
            return List.Add(button);
        }
    }

    /// <summary>
    /// An item of a combo box with a value.
    /// </summary>
    public class ComboBoxItem
    {
        public ComboBoxItem(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }

        public override string ToString()
        {
            return Value == null ? string.Empty : Value.ToString();
        }
    }

    /// <summary>
    /// The items of a combo box repository item; tells its editors when it changes.
    /// </summary>
    public class ComboBoxItemCollection : CollectionBase
    {
        public event EventHandler CollectionChanged;

        public object this[int index]
        {
            get { return List[index]; }
            set { List[index] = value; }
        }

        public int Add(object item)
        {
            return List.Add(item);
        }

        public void Insert(int index, object item)
        {
            List.Insert(index, item);
        }

        public void Remove(object item)
        {
            List.Remove(item);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            OnCollectionChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            OnCollectionChanged();
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            OnCollectionChanged();
        }

        protected override void OnClearComplete()
        {
            OnCollectionChanged();
        }

        private void OnCollectionChanged()
        {
            EventHandler handler = CollectionChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Settings of an editor, shared by the editors made from it.
    /// </summary>
    public abstract class RepositoryItem : Component, ISupportInitialize
    {
        internal event EventHandler PropertiesChanged;

        /// <summary>
        /// Makes an editor control that uses these settings (a toolbar hosts it).
        /// </summary>
        public abstract Control CreateEditor();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            OnPropertiesChanged();
        }

        protected void OnPropertiesChanged()
        {
            EventHandler handler = PropertiesChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Settings of a text editor.
    /// </summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private int maxLength;

        public int MaxLength
        {
            get { return maxLength; }
            set
            {
                maxLength = value;
                OnPropertiesChanged();
            }
        }

        public override Control CreateEditor()
        {
            return new TextBox { MaxLength = maxLength };
        }
    }

    /// <summary>
    /// Settings of a combo box editor: its items, typing and search behaviour.
    /// </summary>
    public class RepositoryItemComboBox : RepositoryItemTextEdit
    {
        private readonly ComboBoxItemCollection items = new ComboBoxItemCollection();
        private readonly EditorButtonCollection buttons = new EditorButtonCollection();
        private readonly ArrayList editors = new ArrayList();
        private TextEditStyles textEditStyle;

        /// <summary>
        /// Raised when the selection of one of the editors changes; the sender is that editor.
        /// </summary>
        public event EventHandler SelectedIndexChanged;

        public ComboBoxItemCollection Items
        {
            get { return items; }
        }

        public EditorButtonCollection Buttons
        {
            get { return buttons; }
        }

        /// <summary>
        /// Whether a text that matches an item only when case is ignored is kept as typed (see Text).
        /// </summary>
        public bool CaseSensitiveSearch { get; set; }

        /// <summary>
        /// Whether typing completes from the items (kept; the stand-in offers no completion).
        /// </summary>
        public bool AutoComplete { get; set; }

        public TextEditStyles TextEditStyle
        {
            get { return textEditStyle; }
            set
            {
                textEditStyle = value;
                OnPropertiesChanged();
            }
        }

        /// <summary>
        /// The editors made from these settings.
        /// </summary>
        protected IList Editors
        {
            get { return editors; }
        }

        public override Control CreateEditor()
        {
            return new ComboBoxEdit(this);
        }

        internal void AddEditor(ComboBoxEdit editor)
        {
            editors.Add(editor);
        }

        internal void RemoveEditor(ComboBoxEdit editor)
        {
            editors.Remove(editor);
        }

        internal void RaiseSelectedIndexChanged(ComboBoxEdit editor)
        {
            EventHandler handler = SelectedIndexChanged;
            if (handler != null)
                handler(editor, EventArgs.Empty);
        }
    }
}
