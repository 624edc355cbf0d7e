// Stand-in for the host workbench framework: the adapter that sets a grid up the workbench's way (columns, captions, body context menu).
using System;
using System.Resources;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.inPlaceEditors;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.UtahGridAdapter
{
    /// <summary>
    /// One column to set up: identifier (as in the ViewData), painter, editor, width.
    /// </summary>
    public class ColumnDescription
    {
        /// <summary>
        /// A column description; <paramref name="displayHierarchy"/> makes it the column that shows the row hierarchy.
        /// </summary>
        public ColumnDescription(string identifier, CellPainter painter, CellEditor editor, int width, bool displayHierarchy)
        {
            Identifier = identifier;
            Painter = painter;
            Editor = editor;
            Width = width;
            DisplayHierarchy = displayHierarchy;
            Hideable = true;
        }

        internal string Identifier { get; private set; }

        internal CellPainter Painter { get; private set; }

        internal CellEditor Editor { get; private set; }

        internal int Width { get; private set; }

        internal bool DisplayHierarchy { get; private set; }

        /// <summary>
        /// Whether the user may hide the column.
        /// </summary>
        public bool Hideable { get; set; }

        /// <summary>
        /// Whether a click on the column header raises the sort event.
        /// </summary>
        public bool Sortable { get; set; }
    }

    /// <summary>
    /// Context help for the column headers (no help system in the stand-in).
    /// </summary>
    public class ColumnHeaderHelpSupport
    {
        /// <summary>
        /// Help for the columns of <paramref name="header"/>, texts from <paramref name="resources"/>.
        /// </summary>
        public ColumnHeaderHelpSupport(IGridColumnHeader header, System.Resources.ResourceManager resources, object prototype)
        {
        }
    }

    /// <summary>
    /// Sets a grid up from column descriptions and gives its body a workbench context menu.
    /// </summary>
    public class UtahGridAdapter : IDisposable
    {
        /// <summary>
        /// When a context menu opens.
        /// </summary>
        public enum ContextMenuModes
        {
            Disabled,
            NoEntry,
            MouseClick
        }

        private readonly ColumnDescription[] columnDescriptions;
        private readonly IContextMenuResource bodyContextMenu;
        private Grid grid;

        /// <summary>
        /// An adapter for these columns; the body context menu is made by the workbench's resource manager.
        /// </summary>
        public UtahGridAdapter(IContext context, ColumnDescription[] columnDescriptions, string autoTestId)
        {
            this.columnDescriptions = columnDescriptions;
            IResourceManager resourceManager = context != null ? context.GetService(typeof(IResourceManager)) as IResourceManager : null;
            if (resourceManager != null)
            {
                bodyContextMenu = resourceManager.CreateEmptyContextMenu();
            }
        }

        /// <summary>
        /// The context menu of the body (shown on a right click while BodyContextMenuMode is MouseClick).
        /// </summary>
        public IContextMenuResource BodyContextMenu
        {
            get { return bodyContextMenu; }
        }

        /// <summary>
        /// When the body context menu opens.
        /// </summary>
        public ContextMenuModes BodyContextMenuMode { get; set; }

        /// <summary>
        /// When the column header context menu opens (the views build their own).
        /// </summary>
        public ContextMenuModes ColumnHeaderContextMenuMode { get; set; }

        /// <summary>
        /// Whether the layout is saved (not in the stand-in).
        /// </summary>
        public bool Persistency { get; set; }

        /// <summary>
        /// Whether the body menu gets expand/collapse entries (the views add their own).
        /// </summary>
        public bool ExpandCollapseMenuItems { get; set; }

        /// <summary>
        /// Context help of the column headers.
        /// </summary>
        public ColumnHeaderHelpSupport HelpSupportColumnHeader { get; set; }

        /// <summary>
        /// Recording support (not in the stand-in).
        /// </summary>
        public object ReproductionSupport { get; set; }

        /// <summary>
        /// Adds the described columns to <paramref name="grid"/> and hooks the body context menu.
        /// </summary>
        public void Setup(IGrid grid, object layout, System.Resources.ResourceManager resources, HmiObjectHandle owner, object persistencyKey)
        {
            this.grid = (Grid)grid;
            foreach (ColumnDescription description in columnDescriptions)
            {
                Column column = new Column(description.Identifier, description.Width);
                column.Painter = description.Painter;
                column.Editor = description.Editor;
                column.DisplayHierarchy = description.DisplayHierarchy;
                column.Sortable = description.Sortable;
                column.Hideable = description.Hideable;
                this.grid.AddColumn(column);
            }
            this.grid.Body.MouseUp += new MouseEventHandler(OnBodyMouseUp);
            this.grid.DoOperation();
        }

        private void OnBodyMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && BodyContextMenuMode == ContextMenuModes.MouseClick && bodyContextMenu != null)
            {
                Control body = (Control)sender;
                bodyContextMenu.Show(body, body.PointToScreen(e.Location));
            }
        }

        /// <summary>
        /// Unhooks from the grid and releases the body context menu.
        /// </summary>
        public void Dispose()
        {
            if (grid != null)
            {
                grid.Body.MouseUp -= new MouseEventHandler(OnBodyMouseUp);
                grid = null;
            }
            if (bodyContextMenu != null)
            {
                bodyContextMenu.Release();
            }
        }
    }
}
