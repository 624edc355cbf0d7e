// Stand-in for the host workbench framework: the date picker and the object (folder) picker that edit property values.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Project;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.UITypeEditorInPlace
{
    /// <summary>
    /// How a date is formatted.
    /// </summary>
    public enum DateTimeFormatType
    {
        None,
        Custom
    }

    /// <summary>
    /// A date picker with display and edit formats.
    /// </summary>
    public class DateTimePickerControl : DateTimePicker
    {
        private DateTimeFormatType displayFormatType;
        private string displayFormatString = string.Empty;
        private string editMask = string.Empty;
        private bool useMaskAsDisplayFormat;

        /// <summary>
        /// The picked date.
        /// </summary>
        public DateTime DateTime
        {
            get { return Value; }
            set { Value = value > MaxDate ? MaxDate : value < MinDate ? MinDate : value; }
        }

        /// <summary>
        /// The latest date that can be picked.
        /// </summary>
        public DateTime MaxValue
        {
            get { return MaxDate; }
            set { MaxDate = value; }
        }

        public DateTimeFormatType DisplayFormatType
        {
            get { return displayFormatType; }
            set
            {
                displayFormatType = value;
                ApplyFormat();
            }
        }

        /// <summary>
        /// A .NET date format string, used when <see cref="DisplayFormatType"/> is Custom.
        /// </summary>
        public string DisplayFormatString
        {
            get { return displayFormatString; }
            set
            {
                displayFormatString = value ?? string.Empty;
                ApplyFormat();
            }
        }

        public DateTimeFormatType EditFormatType { get; set; }

        public string EditFormatString { get; set; }

        /// <summary>
        /// The edit mask, a .NET date format string; shown when <see cref="UseMaskAsDisplayFormat"/> is set.
        /// </summary>
        public string EditMask
        {
            get { return editMask; }
            set
            {
                editMask = value ?? string.Empty;
                ApplyFormat();
            }
        }

        public bool UseMaskAsDisplayFormat
        {
            get { return useMaskAsDisplayFormat; }
            set
            {
                useMaskAsDisplayFormat = value;
                ApplyFormat();
            }
        }

        public CultureInfo MaskCulture { get; set; }

        /// <summary>
        /// Whether the time can be edited in the calendar (the picker edits dates only).
        /// </summary>
        public bool CalendarTimeEditing { get; set; }

        private void ApplyFormat()
        {
            string format = useMaskAsDisplayFormat && editMask.Length > 0 ? editMask
                : displayFormatType == DateTimeFormatType.Custom ? displayFormatString : string.Empty;
            if (format.Length > 0)
            {
                Format = DateTimePickerFormat.Custom;
                CustomFormat = format;
            }
            else
            {
                Format = DateTimePickerFormat.Short;
            }
        }
    }

    /// <summary>
    /// Which objects an object picker offers.
    /// </summary>
    public enum ObjectPickerTypes
    {
        Any,
        Object
    }

    /// <summary>
    /// The types an object picker offers for a property (type names separated by ';', empty: the property's own).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ApplicableTypesAttribute : Attribute
    {
        public ApplicableTypesAttribute(string typeNames, ObjectPickerTypes pickerType)
        {
            TypeNames = typeNames;
            PickerType = pickerType;
        }

        public string TypeNames { get; private set; }

        public ObjectPickerTypes PickerType { get; private set; }
    }

    /// <summary>
    /// Picks a folder of the project for a folder handle property: a tree of the project's folders;
    /// it opens on the value's folder, else on the first folder holding objects of
    /// <see cref="DefaultType"/>. The project comes from the edited object's services
    /// (<see cref="IHmiObject"/>), else from the <see cref="IContext"/> of the descriptor context.
    /// </summary>
    public class UIObjectPickerEditor : UITypeEditor
    {
        public Type DefaultType { get; set; }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IContext hmiContext = context == null ? null : context.GetService(typeof(IContext)) as IContext;
            IHmiObject project = provider == null ? null : provider.GetService(typeof(IHmiObject)) as IHmiObject;
            IHmiFolder root = UITypeControl.HmiFolderPath.GetRootFolder(hmiContext, project);
            if (root == null)
                return value;

            using (Form form = new Form())
            using (TreeView tree = new TreeView())
            using (Button okButton = new Button())
            using (Button cancelButton = new Button())
            {
                HmiObjectHandle current = value as HmiObjectHandle;
                TreeNode selected = null;
                TreeNode rootNode = AddFolder(tree.Nodes, root, current, ref selected);
                tree.ExpandAll();
                tree.SelectedNode = selected ?? rootNode;
                tree.HideSelection = false;
                tree.Dock = DockStyle.Fill;
                tree.NodeMouseDoubleClick += delegate { form.DialogResult = DialogResult.OK; };
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
                okButton.Text = "OK";
                okButton.DialogResult = DialogResult.OK;
                cancelButton.Text = "Cancel";
                cancelButton.DialogResult = DialogResult.Cancel;
                buttons.Controls.Add(cancelButton);
                buttons.Controls.Add(okButton);
                form.Text = root.DisplayName;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowInTaskbar = false;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.Size = new Size(320, 420);
                form.Controls.Add(tree);
                form.Controls.Add(buttons);
                form.AcceptButton = okButton;
                form.CancelButton = cancelButton;
                if (form.ShowDialog() == DialogResult.OK && tree.SelectedNode != null)
                    return ((IHmiFolder)tree.SelectedNode.Tag).Handle;
            }
            return value;
        }

        private TreeNode AddFolder(TreeNodeCollection nodes, IHmiFolder folder, HmiObjectHandle current, ref TreeNode selected)
        {
            TreeNode node = nodes.Add(folder.DisplayName);
            node.Tag = folder;
            if (current != null && !current.IsEmpty && folder.Handle == current)
                selected = node;
            else if (selected == null && DefaultType != null && !folder.IsRoot && folder.SourceHmiType == DefaultType)
                selected = node;
            using (IHmiObjectCollection subFolders = folder.GetSubHmiObjects(TypeResolver.Folder))
            {
                foreach (IHmiFolder subFolder in subFolders)
                    AddFolder(node.Nodes, subFolder, current, ref selected);
            }
            return node;
        }
    }
}
