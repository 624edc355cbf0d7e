// Stand-in for the host workbench: the editor that "Project.ObjectEdit" opens, a plain table of the Name and
// Comment of an object (or of a folder's objects). Text find/replace searches it; a replace writes through the
// project object and so raises the object events.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Project;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// A table of Name and Comment, one row per object. Edited cells (by the user or by a replace) are written to the
    /// object; the table follows the object events.
    /// </summary>
    public class ObjectTableEditor : UserControl, IView, IServiceProvider, ITransactionHost, IFindReplaceBase, IFindReplaceRegular
    {
        private static readonly string[] PropertyNames = { "Name", "Comment" };
        private readonly Workbench workbench;
        private readonly ISnapIn snapIn;
        private readonly IHmiObject edited;
        private readonly ArrayList rows = new ArrayList();
        private readonly DataGridView table = new DataGridView();
        private readonly EventHandler projectChanged;
        private SearchPosition position = new SearchPosition(0, -1, 0);
        private bool ownChange;
        private IContext context;

        public ObjectTableEditor(Workbench workbench, ISnapIn snapIn, IHmiObject edited)
        {
            this.workbench = workbench;
            this.snapIn = snapIn;
            this.edited = edited;
            table.Dock = DockStyle.Fill;
            table.AllowUserToAddRows = false;
            table.AllowUserToDeleteRows = false;
            table.RowHeadersVisible = false;
            table.SelectionMode = DataGridViewSelectionMode.CellSelect;
            table.MultiSelect = false;
            table.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            foreach (string name in PropertyNames)
                table.Columns.Add(name, name);
            table.CellClick += OnCellClick;
            table.CellEndEdit += OnCellEndEdit;
            Controls.Add(table);
            Fill();
            projectChanged = OnProjectChanged;
            foreach (string eventName in new string[] { "ObjectChanged", "ObjectDeleted", "ObjectRenamed", "ObjectCreated" })
                EventManager[eventName].Targets += projectChanged;
        }

        /// <summary>
        /// The object the editor was opened for.
        /// </summary>
        public IHmiObject EditedObject
        {
            get { return edited; }
        }

        #region IView

        public Control Control
        {
            get { return this; }
        }

        public ISnapIn SnapIn
        {
            get { return snapIn; }
        }

        public IServiceProvider ServiceProvider
        {
            get { return this; }
        }

        public bool CanClose()
        {
            return true;
        }

        public bool Close()
        {
            return true;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(ITransactionHost))
                return this;
            return workbench.GetService(serviceType);
        }

        public IContext Context
        {
            get { return context ?? workbench; }
            set { context = value; }
        }

        #endregion

        #region Find and replace

        public event StringSetEventHandler StringSet;

        public event EventHandler DataChanged;

        /// <summary>
        /// The cell last highlighted or clicked (the search goes on after it); (0, -1, 0) before the first.
        /// </summary>
        public SearchPosition SearchStartPosition
        {
            get { return position; }
        }

        public object[] GetSearchObjects()
        {
            return rows.ToArray();
        }

        public string[] GetPropertyNames()
        {
            return (string[])PropertyNames.Clone();
        }

        public bool CanReplace(object obj, int propertyIndex)
        {
            return true;
        }

        public void HighLightString(SearchPosition searchPosition, int length)
        {
            position = searchPosition;
            if (searchPosition.CurrentObjectIndex < 0 || searchPosition.CurrentObjectIndex >= table.Rows.Count ||
                searchPosition.CurrentPropertyIndex < 0 || searchPosition.CurrentPropertyIndex >= PropertyNames.Length)
                return;
            table.CurrentCell = table.Rows[searchPosition.CurrentObjectIndex].Cells[searchPosition.CurrentPropertyIndex];
        }

        public bool ReplaceString(SearchPosition searchPosition, int length, string newString)
        {
            if (searchPosition.CurrentObjectIndex < 0 || searchPosition.CurrentObjectIndex >= rows.Count ||
                searchPosition.CurrentPropertyIndex < 0 || searchPosition.CurrentPropertyIndex >= PropertyNames.Length)
                return false;
            HmiObject obj = (HmiObject)rows[searchPosition.CurrentObjectIndex];
            string propertyName = PropertyNames[searchPosition.CurrentPropertyIndex];
            string value = Read(obj, propertyName);
            int start = searchPosition.CurrentStringPosition;
            if (start < 0 || start + length > value.Length)
                return false;
            Write(obj, propertyName, value.Substring(0, start) + newString + value.Substring(start + length));
            return true;
        }

        #endregion

        #region Table

        private void Fill()
        {
            rows.Clear();
            IHmiFolder folder = edited as IHmiFolder;
            if (folder != null)
            {
                foreach (HmiObject child in workbench.Data.GetChildren(folder.Handle))
                {
                    if (!child.Deleted)
                        rows.Add(child);
                }
            }
            else if (!((HmiObject)edited).Deleted)
                rows.Add(edited);
            table.Rows.Clear();
            foreach (HmiObject obj in rows)
                table.Rows.Add(Read(obj, "Name"), Read(obj, "Comment"));
        }

        private static string Read(HmiObject obj, string propertyName)
        {
            return propertyName == "Name" ? obj.Name : obj.Comment;
        }

        /// <summary>
        /// Writes through the object: the Name setter, or the property indexer for the comment.
        /// </summary>
        private void Write(HmiObject obj, string propertyName, string value)
        {
            ownChange = true;
            try
            {
                if (propertyName == "Name")
                    obj.Name = value;
                else
                    obj[propertyName] = value;
            }
            finally
            {
                ownChange = false;
            }
        }

        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            position = new SearchPosition(e.RowIndex, e.ColumnIndex, 0);
            string text = Read((HmiObject)rows[e.RowIndex], PropertyNames[e.ColumnIndex]);
            if (text.Length > 0 && StringSet != null)
                StringSet(this, new StringSetEventArgs(text));
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }

        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            HmiObject obj = (HmiObject)rows[e.RowIndex];
            string propertyName = PropertyNames[e.ColumnIndex];
            string value = table.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as string ?? string.Empty;
            if (value != Read(obj, propertyName))
                Write(obj, propertyName, value);
        }

        /// <summary>
        /// The project changed: the rows are read again and the search is told. A change written here (a replace or
        /// an edited cell) only refreshes the cells, so the search keeps its place, and the search is told once
        /// the change is done (after the running command, as the workbench's buffered refresh does).
        /// </summary>
        private void OnProjectChanged(object sender, EventArgs e)
        {
            if (IsDisposed)
                return;
            if (ownChange)
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    for (int j = 0; j < PropertyNames.Length; j++)
                        table.Rows[i].Cells[j].Value = Read((HmiObject)rows[i], PropertyNames[j]);
                }
                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(RaiseDataChanged));
                return;
            }
            if (table.IsCurrentCellInEditMode)
                table.CancelEdit();
            Point current = table.CurrentCellAddress;
            Fill();
            if (current.Y >= 0 && current.Y < table.Rows.Count && current.X >= 0)
                table.CurrentCell = table.Rows[current.Y].Cells[current.X];
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }

        private void RaiseDataChanged()
        {
            if (!IsDisposed && DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }

        private IEventManager EventManager
        {
            get { return (IEventManager)workbench.GetService(typeof(IEventManager)); }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && projectChanged != null)
            {
                foreach (string eventName in new string[] { "ObjectChanged", "ObjectDeleted", "ObjectRenamed", "ObjectCreated" })
                    EventManager[eventName].Targets -= projectChanged;
            }
            base.Dispose(disposing);
        }
    }
}
