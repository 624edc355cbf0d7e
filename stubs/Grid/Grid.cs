// Stand-in for the host workbench framework: the grid control (a column header over one body that shows the rows of a ViewData).
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.DataBinding;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.inPlaceEditors;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.TableControl;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.GridControl
{
    #region Enums and delegates

    /// <summary>
    /// Preset looks of a grid.
    /// </summary>
    public enum StockLayout
    {
        Standard,
        ListView
    }

    /// <summary>
    /// What a body rebuild refreshes.
    /// </summary>
    [Flags]
    public enum RebuildModes
    {
        RefreshNoInvalidation = 1,
        ChildRowStructure = 2
    }

    /// <summary>
    /// What is selected after a cell edit.
    /// </summary>
    public enum SelectionAfterEditMode
    {
        SelectCurrentCellDirect
    }

    /// <summary>
    /// Handler of <see cref="IGridBody.SelectEvent"/>.
    /// </summary>
    public delegate void SelectEventHandler(object sender, SelectEventArgs e);

    /// <summary>
    /// Handler of <see cref="IGridColumnHeader.ColumnChangedEvent"/>; the sender is the column.
    /// </summary>
    public delegate void ColumnChangedEventHandler(object sender, ColumnChangedEventArgs e);

    /// <summary>
    /// Handler of <see cref="IGridColumnHeader.SortedChangeEvent"/>; the sender is the clicked column.
    /// </summary>
    public delegate void ColumnSortOrderHandler(object sender, EventArgs args);

    #endregion

    #region Interfaces

    /// <summary>
    /// A grid: column headers over bodies.
    /// </summary>
    public interface IGrid : IDisposable
    {
        Control BaseControl { get; }
        IGridBody[] Bodies { get; }
        GridColumnHeaderCollection ColumnHeaders { get; }
        ColumnCollection Columns { get; }
        ViewData GridData { get; set; }
        int RowHeight { get; set; }
        StockLayout StockLayout { get; set; }
        Color ForeColor { get; set; }
        void DoOperation();
    }

    /// <summary>
    /// The layout of a grid.
    /// </summary>
    public interface IGridLayout
    {
        int RowHeight { get; }
    }

    /// <summary>
    /// The rows part of a grid.
    /// </summary>
    public interface IGridBody
    {
        event SelectEventHandler SelectEvent;

        Control BaseControl { get; }
        ViewData GridData { get; set; }
        ColumnCollection Columns { get; }
        RowCollection Rows { get; }
        bool AllowDrag { get; set; }
        bool AllowAutoFillout { get; set; }
        SelectionAfterEditMode SelectionAfterEditMode { get; set; }

        void Rebuild();
        void Rebuild(RebuildModes modes);
        void ExpandAllRows();
        void CollapseAllRows();
        void ExpandRow(object rowIdentifier);
        void ClearSelection();
        void CreateSelection(string[] columnIdentifiers, object[] rowIdentifiers);
        Cell HitTest(Point point);
    }

    /// <summary>
    /// The column header of a grid.
    /// </summary>
    public interface IGridColumnHeader
    {
        event ColumnChangedEventHandler ColumnChangedEvent;
        event ColumnSortOrderHandler SortedChangeEvent;

        Control BaseControl { get; }
        ColumnCollection Columns { get; }
        CaptionItemCollection CaptionItems { get; }
    }

    #endregion

    /// <summary>
    /// The grid control: a panel with the column header on top and the body below.
    /// </summary>
    public class Grid : IGrid, IGridLayout
    {
        #region Fields

        private readonly GridPanel baseControl;
        private readonly GridBodyControl body;
        private readonly GridHeaderControl header;
        private readonly ColumnCollection columns = new ColumnCollection();
        private readonly IGridBody[] bodies;
        private readonly GridColumnHeaderCollection columnHeaders;
        private StockLayout stockLayout = StockLayout.Standard;
        private int rowHeight = 20;

        #endregion

        #region Constructors

        /// <summary>
        /// An empty grid without columns.
        /// </summary>
        public Grid()
        {
            baseControl = new GridPanel();
            baseControl.BorderStyle = BorderStyle.FixedSingle;
            body = new GridBodyControl(this);
            header = new GridHeaderControl(this);
            // The body is added first so that the header, behind it in z-order, docks first at the top.
            baseControl.Controls.Add(body);
            baseControl.Controls.Add(header);
            bodies = new IGridBody[] { body };
            columnHeaders = new GridColumnHeaderCollection(header);
        }

        #endregion

        #region IGrid

        /// <summary>
        /// The grid's frame: invalidating it repaints the body and the header too (a repaint of the view
        /// shows the current cell values).
        /// </summary>
        private class GridPanel : Panel
        {
            protected override void OnInvalidated(InvalidateEventArgs e)
            {
                base.OnInvalidated(e);
                foreach (Control child in Controls)
                    child.Invalidate();
            }
        }

        /// <summary>
        /// The control to place in a form.
        /// </summary>
        public Control BaseControl
        {
            get { return baseControl; }
        }

        /// <summary>
        /// The bodies (one).
        /// </summary>
        public IGridBody[] Bodies
        {
            get { return bodies; }
        }

        /// <summary>
        /// The column headers (one).
        /// </summary>
        public GridColumnHeaderCollection ColumnHeaders
        {
            get { return columnHeaders; }
        }

        /// <summary>
        /// The columns, in display order.
        /// </summary>
        public ColumnCollection Columns
        {
            get { return columns; }
        }

        /// <summary>
        /// The data of the (first) body.
        /// </summary>
        public ViewData GridData
        {
            get { return body.GridData; }
            set { body.GridData = value; }
        }

        /// <summary>
        /// Height of a row and of the header, in pixels.
        /// </summary>
        public int RowHeight
        {
            get { return rowHeight; }
            set
            {
                rowHeight = Math.Max(8, value);
                header.Height = rowHeight;
                body.Rebuild();
            }
        }

        /// <summary>
        /// The preset look.
        /// </summary>
        public StockLayout StockLayout
        {
            get { return stockLayout; }
            set { stockLayout = value; }
        }

        /// <summary>
        /// Text colour.
        /// </summary>
        public Color ForeColor
        {
            get { return baseControl.ForeColor; }
            set { baseControl.ForeColor = value; }
        }

        /// <summary>
        /// Applies every pending change: rebuilds the rows and redraws.
        /// </summary>
        public void DoOperation()
        {
            body.Rebuild();
            header.Invalidate();
        }

        /// <summary>
        /// Disposes the controls.
        /// </summary>
        public void Dispose()
        {
            baseControl.Dispose();
        }

        #endregion

        #region Internal

        /// <summary>
        /// The header control.
        /// </summary>
        internal GridHeaderControl Header
        {
            get { return header; }
        }

        /// <summary>
        /// The body control.
        /// </summary>
        internal GridBodyControl Body
        {
            get { return body; }
        }

        /// <summary>
        /// Appends a column with its caption (the identifier until a caption is written).
        /// </summary>
        internal void AddColumn(Column column)
        {
            column.Owner = this;
            columns.Add(column);
            header.CaptionItems.Set(column.Identifier, new CellDescription(new ObjectAttribute(new ColumnCaption(column.Identifier), "Caption"), null));
            header.Invalidate();
            body.Invalidate();
        }

        /// <summary>
        /// A column was shown, hidden or resized.
        /// </summary>
        internal void OnColumnChanged(Column column)
        {
            header.Invalidate();
            body.Invalidate();
            header.RaiseColumnChanged(column);
        }

        #endregion

        /// <summary>
        /// The caption of one column header cell.
        /// </summary>
        private class ColumnCaption
        {
            private object caption;

            public ColumnCaption(object caption)
            {
                this.caption = caption;
            }

            public object Caption
            {
                get { return caption; }
                set { caption = value; }
            }
        }
    }

    #region Columns

    /// <summary>
    /// One column of a grid, shared by header and body.
    /// </summary>
    public class Column
    {
        /// <summary>
        /// Sort direction shown in the column header.
        /// </summary>
        public enum ColumnSortOrder
        {
            None,
            Ascending,
            Descending
        }

        private readonly string identifier;
        private bool visible = true;
        private int width;
        private ColumnSortOrder sortOrder = ColumnSortOrder.None;

        internal Column(string identifier, int width)
        {
            this.identifier = identifier;
            this.width = width;
        }

        /// <summary>
        /// The column identifier (as in the ViewData).
        /// </summary>
        public string Identifier
        {
            get { return identifier; }
        }

        /// <summary>
        /// Shown or hidden; a change raises the header's ColumnChangedEvent.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value)
                {
                    return;
                }
                visible = value;
                if (Owner != null)
                {
                    Owner.OnColumnChanged(this);
                }
            }
        }

        /// <summary>
        /// A locked column cannot be hidden by the user.
        /// </summary>
        public bool Lock { get; set; }

        /// <summary>
        /// The sort direction; the body sorts sibling rows by this column on its next rebuild.
        /// </summary>
        public ColumnSortOrder SortOrder
        {
            get { return sortOrder; }
            set
            {
                sortOrder = value;
                if (Owner != null)
                {
                    Owner.Header.Invalidate();
                }
            }
        }

        /// <summary>
        /// This column shows the row hierarchy (indentation and expand/collapse boxes).
        /// </summary>
        public bool DisplayHierarchy { get; set; }

        /// <summary>
        /// The painter of the column's cells.
        /// </summary>
        public CellPainter Painter { get; set; }

        internal CellEditor Editor { get; set; }

        internal bool Sortable { get; set; }

        internal bool Hideable { get; set; }

        internal Grid Owner { get; set; }

        /// <summary>
        /// Width in pixels; a change by the user raises ColumnChangedEvent.
        /// </summary>
        internal int Width
        {
            get { return width; }
            set { width = Math.Max(8, value); }
        }
    }

    /// <summary>
    /// The columns of a grid in display order, by identifier.
    /// </summary>
    public class ColumnCollection : IEnumerable
    {
        private readonly ArrayList columns = new ArrayList();

        /// <summary>
        /// The column with that identifier, or null.
        /// </summary>
        public Column this[string identifier]
        {
            get
            {
                foreach (Column column in columns)
                {
                    if (column.Identifier == identifier)
                    {
                        return column;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The number of columns.
        /// </summary>
        public int Count
        {
            get { return columns.Count; }
        }

        internal void Add(Column column)
        {
            columns.Add(column);
        }

        /// <summary>
        /// The columns in display order.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return columns.GetEnumerator();
        }
    }

    /// <summary>
    /// Arguments of <see cref="IGridColumnHeader.ColumnChangedEvent"/>.
    /// </summary>
    public class ColumnChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The caption cells of a column header, by column identifier and header row.
    /// </summary>
    public class CaptionItemCollection
    {
        private readonly Hashtable items = new Hashtable();
        private readonly Control owner;

        internal CaptionItemCollection(Control owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// The caption cell of a column (header row 0), or null.
        /// </summary>
        public CellDescription this[string columnIdentifier, int row]
        {
            get { return items[columnIdentifier] as CellDescription; }
            set
            {
                Set(columnIdentifier, value);
            }
        }

        internal void Set(string columnIdentifier, CellDescription description)
        {
            items[columnIdentifier] = description;
            owner.Invalidate();
        }
    }

    /// <summary>
    /// The column headers of a grid.
    /// </summary>
    public class GridColumnHeaderCollection
    {
        private readonly IGridColumnHeader[] headers;

        internal GridColumnHeaderCollection(IGridColumnHeader header)
        {
            headers = new IGridColumnHeader[] { header };
        }

        /// <summary>
        /// The number of headers.
        /// </summary>
        public int Count
        {
            get { return headers.Length; }
        }

        /// <summary>
        /// A header by position.
        /// </summary>
        public IGridColumnHeader this[int index]
        {
            get { return headers[index]; }
        }
    }

    #endregion

    #region Rows, cells, selection

    /// <summary>
    /// One shown row of a body.
    /// </summary>
    public class Row
    {
        internal Row(object identifier, int indent, bool hasChildren, bool expanded)
        {
            Identifier = identifier;
            Indent = indent;
            HasChildren = hasChildren;
            Expanded = expanded;
        }

        /// <summary>
        /// The row identifier (the row object of the ViewData).
        /// </summary>
        public object Identifier { get; private set; }

        internal int Indent { get; private set; }

        internal bool HasChildren { get; private set; }

        internal bool Expanded { get; private set; }
    }

    /// <summary>
    /// The shown rows of a body (children of collapsed rows are not shown).
    /// </summary>
    public class RowCollection : IEnumerable
    {
        private readonly ArrayList rows;

        internal RowCollection(ArrayList rows)
        {
            this.rows = rows;
        }

        /// <summary>
        /// The number of shown rows.
        /// </summary>
        public int Count
        {
            get { return rows.Count; }
        }

        /// <summary>
        /// A shown row by position.
        /// </summary>
        public Row this[int index]
        {
            get { return (Row)rows[index]; }
        }

        /// <summary>
        /// The shown rows top to bottom.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return rows.GetEnumerator();
        }
    }

    /// <summary>
    /// One cell found by a hit test.
    /// </summary>
    public class Cell
    {
        internal Cell(Row row, Column column, CellDescription cellData)
        {
            AssociatedRow = row;
            AssociatedColumn = column;
            CellData = cellData;
        }

        /// <summary>The row of the cell.</summary>
        public Row AssociatedRow { get; private set; }

        /// <summary>The column of the cell.</summary>
        public Column AssociatedColumn { get; private set; }

        /// <summary>What the cell shows.</summary>
        public CellDescription CellData { get; private set; }
    }

    /// <summary>
    /// The selected areas of a body.
    /// </summary>
    public class Selection : IEnumerable
    {
        private readonly ArrayList areas;

        internal Selection(ArrayList areas)
        {
            this.areas = new ArrayList(areas);
        }

        /// <summary>
        /// The number of selected areas.
        /// </summary>
        public int Count
        {
            get { return areas.Count; }
        }

        /// <summary>
        /// A selected area by position.
        /// </summary>
        public AreaDescription this[int index]
        {
            get { return (AreaDescription)areas[index]; }
        }

        /// <summary>
        /// The selected areas (AreaDescription).
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return areas.GetEnumerator();
        }
    }

    /// <summary>
    /// Arguments of <see cref="IGridBody.SelectEvent"/>.
    /// </summary>
    public class SelectEventArgs : EventArgs
    {
        internal SelectEventArgs(Selection selectedAreas)
        {
            SelectedAreas = selectedAreas;
        }

        /// <summary>
        /// The selection after the change.
        /// </summary>
        public Selection SelectedAreas { get; private set; }
    }

    #endregion
}
