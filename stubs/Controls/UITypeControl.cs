// Stand-in for the host workbench framework: a control that edits one property of an object as text, with its type converter and type editor, and the folder handle converter.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Project;
using Adapter = Siemens.Welrator.Hmi.Utah.Common.UI.UITypeAdapter.UITypeAdapter;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.UITypeControl
{
    /// <summary>
    /// Edits one property of an object: a text box with the value as its type converter writes it,
    /// and a button that opens the property's type editor. When the text box loses focus the text
    /// is converted back and written to the property (<see cref="CheckValid"/>); if the object is
    /// an <see cref="IPropertyValid"/>, an invalid value is marked with its reason.
    /// </summary>
    public class UITypeControl : UserControl
    {
        private readonly TextBox editBox = new TextBox();
        private readonly Button editorButton = new Button();
        private readonly ErrorProvider errorProvider = new ErrorProvider();
        private object component;
        private string propertyName;
        private Adapter adapter;
        private UITypeEditor typeEditor;

        public UITypeControl()
        {
            editorButton.Text = "...";
            editorButton.Width = 24;
            editorButton.Dock = DockStyle.Right;
            editorButton.Click += OnEditorButtonClick;
            editBox.Dock = DockStyle.Fill;
            editBox.LostFocus += OnEditBoxLostFocus;
            Controls.Add(editBox);
            Controls.Add(editorButton);
            Height = editBox.PreferredHeight;
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            // The mark goes inside the right end of the edit box, beside the button: a mark outside
            // the control would be clipped (see ShowValidity).
            errorProvider.SetIconPadding(editBox, -errorProvider.Icon.Width - 2);
        }

        /// <summary>
        /// Whether the height follows the font (kept; the control is as high as set).
        /// </summary>
        public bool AutoHeight { get; set; }

        public BorderStyle BorderStyleFlat
        {
            get { return editBox.BorderStyle; }
            set { editBox.BorderStyle = value; }
        }

        /// <summary>
        /// Name of an editor to use instead of the property's own (empty: the property's).
        /// </summary>
        public string CustomUITypeEditor { get; set; }

        /// <summary>
        /// The text in the edit box.
        /// </summary>
        public string EditControlString
        {
            get { return editBox.Text; }
            set { editBox.Text = value ?? string.Empty; }
        }

        public bool EditEnabled
        {
            get { return !editBox.ReadOnly; }
            set { editBox.ReadOnly = !value; }
        }

        /// <summary>
        /// Whether the value is shown as text.
        /// </summary>
        public bool ShowValue
        {
            get { return editBox.Visible; }
            set { editBox.Visible = value; }
        }

        /// <summary>
        /// The type editor of the property (from its Editor attribute).
        /// </summary>
        public UITypeEditor TypeEditor
        {
            get { return typeEditor; }
        }

        /// <summary>
        /// The property being edited; its TypeConverter converts between the value and the text.
        /// </summary>
        public Adapter UITypeAdapter
        {
            get { return adapter; }
        }

        /// <summary>
        /// Binds the control to the property <paramref name="propertyName"/> of
        /// <paramref name="component"/> and shows its value.
        /// </summary>
        public void InitializeHmiData(object component, object[] components, string propertyName, IContext context)
        {
            this.component = component;
            this.propertyName = propertyName;
            adapter = new Adapter(components, context, component, propertyName);
            PropertyDescriptor descriptor = adapter.PropertyDescriptor;
            typeEditor = descriptor == null ? null : descriptor.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
            RefreshContent();
        }

        /// <summary>
        /// Shows the property's current value.
        /// </summary>
        public void RefreshContent()
        {
            if (adapter == null || adapter.PropertyDescriptor == null)
                return;
            object value = adapter.PropertyDescriptor.GetValue(component);
            TypeConverter converter = adapter.TypeConverter;
            EditControlString = converter != null ? converter.ConvertToString(adapter, CultureInfo.CurrentCulture, value) : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Converts the text back, writes it to the property and marks the control when the object
        /// says the value is not valid. Returns whether it is valid.
        /// </summary>
        public bool CheckValid()
        {
            if (adapter == null || adapter.PropertyDescriptor == null)
                return true;
            TypeConverter converter = adapter.TypeConverter;
            object value = converter != null ? converter.ConvertFromString(adapter, CultureInfo.CurrentCulture, EditControlString) : EditControlString;
            adapter.PropertyDescriptor.SetValue(component, value);
            return ShowValidity();
        }

        public void SetAutotestId(string autotestId)
        {
        }

        public void SetAutotestInfo(string autotestInfo)
        {
        }

        private bool ShowValidity()
        {
            IPropertyValid propertyValid = component as IPropertyValid;
            MultiLanguageStringData invalidReason = null;
            bool valid = propertyValid == null || propertyValid.IsValid(propertyName, out invalidReason);
            string reason = string.Empty;
            if (!valid)
                reason = invalidReason != null ? invalidReason.ToString() : propertyName;
            errorProvider.SetError(editBox, reason);
            // The provider puts its mark behind the edit box; it is brought to the front.
            foreach (Control mark in new System.Collections.ArrayList(Controls))
            {
                if (mark != editBox && mark != editorButton)
                    mark.BringToFront();
            }
            return valid;
        }

        /// <summary>
        /// The edit box losing focus is the control losing focus.
        /// </summary>
        private void OnEditBoxLostFocus(object sender, EventArgs e)
        {
            OnLostFocus(e);
        }

        private void OnEditorButtonClick(object sender, EventArgs e)
        {
            if (typeEditor == null || adapter == null || adapter.PropertyDescriptor == null)
                return;
            object oldValue = adapter.PropertyDescriptor.GetValue(component);
            object newValue = typeEditor.EditValue(adapter, adapter, oldValue);
            if (!object.Equals(newValue, oldValue))
            {
                adapter.PropertyDescriptor.SetValue(component, newValue);
                RefreshContent();
            }
            ShowValidity();
        }
    }

    /// <summary>
    /// Converts a folder handle to the folder's path below the project's root folder
    /// (e.g. <c>Screens\Pumps</c>; the root folder itself is its name) and back. A path that names
    /// no folder gives <see cref="HmiObjectHandle.Empty"/>. The folders are those of the project of
    /// the <see cref="IContext"/> that the descriptor context offers.
    /// </summary>
    public class HmiFolderHandleTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string path = value as string;
            if (path == null)
                return base.ConvertFrom(context, culture, value);
            IHmiFolder folder = HmiFolderPath.Find(GetContext(context), path);
            return folder == null ? HmiObjectHandle.Empty : folder.Handle;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType != typeof(string))
                return base.ConvertTo(context, culture, value, destinationType);
            HmiObjectHandle handle = value as HmiObjectHandle;
            IContext hmiContext = GetContext(context);
            if (handle == null || handle.IsEmpty)
                return string.Empty;
            if (hmiContext == null)
                return handle.ToString();
            return HmiFolderPath.GetPath(handle.GetHmiObject(hmiContext) as IHmiFolder, hmiContext);
        }

        /// <summary>
        /// The folder's path in the current language (folder names do not change with it here).
        /// </summary>
        public string ConvertToStringDuringCultureChanged(IContext context, HmiObjectHandle handle)
        {
            if (handle == null || handle.IsEmpty)
                return string.Empty;
            return HmiFolderPath.GetPath(handle.GetHmiObject(context) as IHmiFolder, context);
        }

        private static IContext GetContext(ITypeDescriptorContext context)
        {
            return context == null ? null : context.GetService(typeof(IContext)) as IContext;
        }
    }

    /// <summary>
    /// Folder paths below the root folder of the project.
    /// </summary>
    internal static class HmiFolderPath
    {
        internal const char Separator = '\\';

        /// <summary>
        /// The root folder of the context's project (or of <paramref name="project"/>).
        /// </summary>
        internal static IHmiFolder GetRootFolder(IContext context, IHmiObject project)
        {
            IHmiProject hmiProject = (project ?? (context == null ? null : context.Project)) as IHmiProject;
            IManagerHost managerHost = null;
            for (IContext current = context; current != null && managerHost == null; current = current.Parent)
                managerHost = current.GetService(typeof(IManagerHost)) as IManagerHost;
            if (hmiProject == null || managerHost == null || managerHost[TypeResolver.Folder] == null)
                return null;
            return managerHost[TypeResolver.Folder].GetHmiObject(hmiProject.GuidOfStartFolder) as IHmiFolder;
        }

        internal static string GetPath(IHmiFolder folder, IContext context)
        {
            if (folder == null)
                return string.Empty;
            if (folder.IsRoot)
                return folder.DisplayName;
            string path = folder.DisplayName;
            IHmiFolder parent = folder.Parent == null ? null : folder.Parent.GetHmiObject(context) as IHmiFolder;
            while (parent != null && !parent.IsRoot)
            {
                path = parent.DisplayName + Separator + path;
                parent = parent.Parent == null ? null : parent.Parent.GetHmiObject(context) as IHmiFolder;
            }
            return path;
        }

        /// <summary>
        /// The folder at <paramref name="path"/> (it may start with the root folder's name), or null.
        /// </summary>
        internal static IHmiFolder Find(IContext context, string path)
        {
            IHmiFolder root = GetRootFolder(context, null);
            if (root == null || path == null)
                return null;
            string[] names = path.Trim().Trim(Separator).Split(Separator);
            if (names.Length == 1 && names[0].Length == 0)
                return null;
            int first = 0;
            if (string.Equals(names[0], root.DisplayName, StringComparison.OrdinalIgnoreCase) && GetSubFolder(root, names[0]) == null)
                first = 1;
            IHmiFolder folder = root;
            for (int i = first; i < names.Length && folder != null; i++)
                folder = GetSubFolder(folder, names[i].Trim());
            return folder;
        }

        internal static IHmiFolder GetSubFolder(IHmiFolder folder, string name)
        {
            using (IHmiObjectCollection subFolders = folder.GetSubHmiObjects(TypeResolver.Folder))
            {
                foreach (IHmiFolder subFolder in subFolders)
                {
                    if (string.Equals(subFolder.DisplayName, name, StringComparison.OrdinalIgnoreCase))
                        return subFolder;
                }
            }
            return null;
        }
    }
}
