// Stand-in for the host workbench framework: the WinForms controls that draw a grid's body and column header.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.DataBinding;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.TableControl
{
    /// <summary>
    /// Drawing helpers shared by body and header.
    /// </summary>
    internal static class CellDrawing
    {
        /// <summary>
        /// The visible column at x pixels from the grid's left edge, or null.
        /// </summary>
        public static Column ColumnAt(Grid grid, int x)
        {
            int left = 0;
            foreach (Column column in grid.Columns)
            {
                if (!column.Visible)
                {
                    continue;
                }
                if (x >= left && x < left + column.Width)
                {
                    return column;
                }
                left += column.Width;
            }
            return null;
        }

        private const TextFormatFlags TextFlags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;

        /// <summary>
        /// The text of a cell: the value through its member's type converter.
        /// </summary>
        public static string CellText(CellDescription cell, object value)
        {
            object owner = cell.Content.ReferringObject;
            if (owner != null && !string.IsNullOrEmpty(cell.Content.MemberName))
            {
                PropertyDescriptor property = TypeDescriptor.GetProperties(owner)[cell.Content.MemberName];
                if (property != null && property.Converter != null && property.Converter.CanConvertTo(typeof(string)))
                {
                    return property.Converter.ConvertToString(value);
                }
            }
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// Draws a cell's image (cells with an item table) or text.
        /// </summary>
        public static void DrawCell(Graphics graphics, CellDescription cell, Rectangle bounds, Font font, Color foreColor, bool center)
        {
            object value = cell.Content.ReadAttribute();
            if (cell.ItemHash != null)
            {
                Image image = cell.ItemHash.ItemFromValue(value) as Image;
                if (image != null)
                {
                    int size = Math.Min(Math.Min(image.Width, image.Height), bounds.Height - 2);
                    int x = center ? bounds.X + (bounds.Width - size) / 2 : bounds.X + 2;
                    graphics.DrawImage(image, new Rectangle(x, bounds.Y + (bounds.Height - size) / 2, size, size));
                }
                return;
            }
            Rectangle textBounds = new Rectangle(bounds.X + 2, bounds.Y, Math.Max(0, bounds.Width - 4), bounds.Height);
            TextRenderer.DrawText(graphics, CellText(cell, value), font, textBounds, foreColor, TextFlags);
        }
    }

    /// <summary>
    /// The body of a grid: draws the rows of its ViewData with indentation by hierarchy level,
    /// expand/collapse boxes, selection, sorting by the header's sort column and a vertical scroll bar.
    /// </summary>
    public class GridBodyControl : Control, IGridBody
    {
        #region Fields

        private const int IndentWidth = 16;

        private readonly Grid grid;
        private readonly VScrollBar scrollBar;
        private ViewData data;
        private int builtVersion = -1;
        private ArrayList shownRows = new ArrayList();
        private Hashtable childrenOf = new Hashtable();
        private readonly Hashtable expanded = new Hashtable();
        private ArrayList selectedAreas = new ArrayList();
        private object anchorRow;
        private int topIndex;
        private CellTextBox editBox;
        private CellDescription editCell;
        private string editText;
        private readonly Timer editTimer = new Timer();
        private object pendingEditRow;
        private string pendingEditColumn;

        #endregion

        #region Events

        /// <summary>
        /// Raised when the selection changes (by the user, CreateSelection or ClearSelection).
        /// </summary>
        public event SelectEventHandler SelectEvent;

        #endregion

        #region Constructors

        internal GridBodyControl(Grid grid)
        {
            this.grid = grid;
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            Dock = DockStyle.Fill;
            TabStop = true;
            scrollBar = new VScrollBar();
            scrollBar.Dock = DockStyle.Right;
            scrollBar.Visible = false;
            scrollBar.ValueChanged += new EventHandler(OnScrollBarValueChanged);
            Controls.Add(scrollBar);
            editTimer.Interval = SystemInformation.DoubleClickTime;
            editTimer.Tick += new EventHandler(OnEditTimerTick);
        }

        #endregion

        #region IGridBody

        /// <summary>
        /// The body control itself.
        /// </summary>
        public Control BaseControl
        {
            get { return this; }
        }

        /// <summary>
        /// The rows shown; setting it drops the selection and rebuilds.
        /// </summary>
        public ViewData GridData
        {
            get { return data; }
            set
            {
                if (data != null)
                {
                    data.MatrixChangedEvent -= new MatrixChangedEventHandler(OnMatrixChanged);
                }
                data = value;
                if (data != null)
                {
                    data.MatrixChangedEvent += new MatrixChangedEventHandler(OnMatrixChanged);
                }
                selectedAreas = new ArrayList();
                expanded.Clear();
                Rebuild();
            }
        }

        /// <summary>
        /// The columns of the grid.
        /// </summary>
        public ColumnCollection Columns
        {
            get { return grid.Columns; }
        }

        /// <summary>
        /// The rows shown now (children of collapsed rows are left out).
        /// </summary>
        public RowCollection Rows
        {
            get
            {
                EnsureBuilt();
                return new RowCollection(shownRows);
            }
        }

        /// <summary>
        /// Whether rows may be dragged out of the body.
        /// </summary>
        public bool AllowDrag { get; set; }

        /// <summary>
        /// Whether cells may be filled by dragging.
        /// </summary>
        public bool AllowAutoFillout { get; set; }

        /// <summary>
        /// What is selected after a cell edit.
        /// </summary>
        public SelectionAfterEditMode SelectionAfterEditMode { get; set; }

        /// <summary>
        /// Reads the rows again from the ViewData and redraws.
        /// </summary>
        public void Rebuild()
        {
            EndEdit(true, false);
            builtVersion = -1;
            EnsureBuilt();
            Invalidate();
        }

        /// <summary>
        /// Reads the rows again from the ViewData and redraws.
        /// </summary>
        public void Rebuild(RebuildModes modes)
        {
            Rebuild();
        }

        /// <summary>
        /// Shows the children of every row.
        /// </summary>
        public void ExpandAllRows()
        {
            EnsureBuilt();
            foreach (object row in childrenOf.Keys)
            {
                expanded[row] = true;
            }
            Rebuild();
        }

        /// <summary>
        /// Hides the children of every row.
        /// </summary>
        public void CollapseAllRows()
        {
            expanded.Clear();
            Rebuild();
        }

        /// <summary>
        /// Shows the children of one row.
        /// </summary>
        public void ExpandRow(object rowIdentifier)
        {
            if (rowIdentifier != null)
            {
                expanded[rowIdentifier] = true;
            }
            Rebuild();
        }

        /// <summary>
        /// Selects nothing.
        /// </summary>
        public void ClearSelection()
        {
            if (selectedAreas.Count == 0)
            {
                return;
            }
            SetSelection(new ArrayList());
        }

        /// <summary>
        /// Selects the cells of these columns and rows and scrolls the first row into view.
        /// </summary>
        public void CreateSelection(string[] columnIdentifiers, object[] rowIdentifiers)
        {
            ArrayList areas = new ArrayList();
            areas.Add(new AreaDescription(columnIdentifiers, rowIdentifiers));
            if (rowIdentifiers != null && rowIdentifiers.Length > 0)
            {
                anchorRow = rowIdentifiers[0];
                ScrollIntoView(anchorRow);
            }
            SetSelection(areas);
        }

        /// <summary>
        /// The cell at a point of the body, or null.
        /// </summary>
        public Cell HitTest(Point point)
        {
            EnsureBuilt();
            int index = RowIndexAt(point.Y);
            Column column = ColumnAt(point.X);
            if (index < 0 || column == null || data == null)
            {
                return null;
            }
            Row row = (Row)shownRows[index];
            CellDescription cell = data.RetrieveAreaData(new AreaDescription(new string[] { column.Identifier }, new object[] { row.Identifier }))[column.Identifier, row.Identifier];
            if (cell == null)
            {
                return null;
            }
            return new Cell(row, column, cell);
        }

        #endregion

        #region Row structure

        private void OnMatrixChanged(MatrixChangeEventArgs args)
        {
            Rebuild();
        }

        private void EnsureBuilt()
        {
            if (data == null)
            {
                shownRows = new ArrayList();
                childrenOf = new Hashtable();
                builtVersion = -1;
                UpdateScrollBar();
                return;
            }
            if (builtVersion == data.Version)
            {
                return;
            }
            BuildRows();
            builtVersion = data.Version;
            UpdateScrollBar();
        }

        /// <summary>
        /// Puts the rows into a tree (by GetParent), sorts siblings by the sort column and lists the rows
        /// whose ancestors are all expanded.
        /// </summary>
        private void BuildRows()
        {
            int count = data.GetRowCount();
            Hashtable present = new Hashtable();
            for (int i = 0; i < count; i++)
            {
                present[data.RowFromIndex(i)] = true;
            }
            Hashtable children = new Hashtable();
            ArrayList roots = new ArrayList();
            for (int i = 0; i < count; i++)
            {
                object row = data.RowFromIndex(i);
                object parent = data.ExplicitParent(row) ?? data.GetParent(row);
                if (parent != null && parent != row && present.ContainsKey(parent))
                {
                    ArrayList siblings = children[parent] as ArrayList;
                    if (siblings == null)
                    {
                        siblings = new ArrayList();
                        children[parent] = siblings;
                    }
                    siblings.Add(row);
                }
                else
                {
                    roots.Add(row);
                }
            }

            Column sortColumn = null;
            foreach (Column column in grid.Columns)
            {
                if (column.SortOrder != Column.ColumnSortOrder.None)
                {
                    sortColumn = column;
                    break;
                }
            }
            if (sortColumn != null)
            {
                SortRows(roots, sortColumn);
                foreach (ArrayList siblings in children.Values)
                {
                    SortRows(siblings, sortColumn);
                }
            }

            childrenOf = children;
            shownRows = new ArrayList();
            AddShownRows(roots, new Hashtable());
        }

        private void AddShownRows(ArrayList rows, Hashtable visited)
        {
            foreach (object row in rows)
            {
                if (visited.ContainsKey(row))
                {
                    continue;
                }
                visited[row] = true;
                ArrayList children = childrenOf[row] as ArrayList;
                bool isExpanded = expanded.ContainsKey(row);
                int indent = Math.Max(0, data.GetHierarchyLevel(row) - 1);
                shownRows.Add(new Row(row, indent, children != null, isExpanded));
                if (children != null && isExpanded)
                {
                    AddShownRows(children, visited);
                }
            }
        }

        /// <summary>
        /// Stable sort of sibling rows by the text (or image index) of the sort column.
        /// </summary>
        private void SortRows(ArrayList rows, Column column)
        {
            int direction = column.SortOrder == Column.ColumnSortOrder.Descending ? -1 : 1;
            object[] keys = new object[rows.Count];
            int[] order = new int[rows.Count];
            for (int i = 0; i < rows.Count; i++)
            {
                order[i] = i;
                CellDescription cell = data.RetrieveAreaData(new AreaDescription(new string[] { column.Identifier }, new object[] { rows[i] }))[column.Identifier, rows[i]];
                object value = cell == null ? null : cell.Content.ReadAttribute();
                keys[i] = (cell == null || cell.ItemHash != null) ? value : CellDrawing.CellText(cell, value);
            }
            object[] sorted = rows.ToArray();
            Array.Sort(order, delegate (int a, int b)
            {
                int result = CompareKeys(keys[a], keys[b]) * direction;
                return result != 0 ? result : a.CompareTo(b);
            });
            for (int i = 0; i < order.Length; i++)
            {
                rows[i] = sorted[order[i]];
            }
        }

        private static int CompareKeys(object a, object b)
        {
            if (a == null || b == null)
            {
                return (a == null ? 0 : 1) - (b == null ? 0 : 1);
            }
            string textA = a as string;
            string textB = b as string;
            if (textA != null && textB != null)
            {
                return string.Compare(textA, textB, StringComparison.CurrentCultureIgnoreCase);
            }
            IComparable comparable = a as IComparable;
            if (comparable != null && a.GetType() == b.GetType())
            {
                return comparable.CompareTo(b);
            }
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        #endregion

        #region Selection

        private void SetSelection(ArrayList areas)
        {
            selectedAreas = areas;
            Invalidate();
            if (SelectEvent != null)
            {
                SelectEvent(this, new SelectEventArgs(new Selection(selectedAreas)));
            }
        }

        private bool IsSelected(object row)
        {
            foreach (AreaDescription area in selectedAreas)
            {
                if (Array.IndexOf(area.RowIdentifiers, row) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        private void SelectRow(int index, string columnIdentifier, Keys modifiers)
        {
            object row = ((Row)shownRows[index]).Identifier;
            string[] columns = new string[] { columnIdentifier };
            ArrayList areas;
            if ((modifiers & Keys.Control) == Keys.Control)
            {
                areas = new ArrayList();
                bool removed = false;
                foreach (AreaDescription area in selectedAreas)
                {
                    if (Array.IndexOf(area.RowIdentifiers, row) >= 0)
                    {
                        removed = true;
                    }
                    else
                    {
                        areas.Add(area);
                    }
                }
                if (!removed)
                {
                    areas.Add(new AreaDescription(columns, new object[] { row }));
                }
                anchorRow = row;
            }
            else if ((modifiers & Keys.Shift) == Keys.Shift && anchorRow != null && IndexOfShown(anchorRow) >= 0)
            {
                int from = Math.Min(IndexOfShown(anchorRow), index);
                int to = Math.Max(IndexOfShown(anchorRow), index);
                object[] rows = new object[to - from + 1];
                for (int i = from; i <= to; i++)
                {
                    rows[i - from] = ((Row)shownRows[i]).Identifier;
                }
                areas = new ArrayList();
                areas.Add(new AreaDescription(columns, rows));
            }
            else
            {
                areas = new ArrayList();
                areas.Add(new AreaDescription(columns, new object[] { row }));
                anchorRow = row;
            }
            ScrollIntoView(row);
            SetSelection(areas);
        }

        private string CurrentColumnIdentifier()
        {
            foreach (AreaDescription area in selectedAreas)
            {
                if (area.ColumnIdentifiers.Length > 0)
                {
                    return area.ColumnIdentifiers[0];
                }
            }
            foreach (Column column in grid.Columns)
            {
                if (column.Visible)
                {
                    return column.Identifier;
                }
            }
            return null;
        }

        #endregion

        #region Layout

        private int VisibleRowCount
        {
            get { return Math.Max(1, ClientSize.Height / grid.RowHeight); }
        }

        private int IndexOfShown(object row)
        {
            for (int i = 0; i < shownRows.Count; i++)
            {
                if (((Row)shownRows[i]).Identifier == row)
                {
                    return i;
                }
            }
            return -1;
        }

        private int RowIndexAt(int y)
        {
            if (y < 0)
            {
                return -1;
            }
            int index = topIndex + y / grid.RowHeight;
            return index < shownRows.Count ? index : -1;
        }

        private Column ColumnAt(int x)
        {
            return CellDrawing.ColumnAt(grid, x);
        }

        private int ColumnLeft(Column wanted)
        {
            int left = 0;
            foreach (Column column in grid.Columns)
            {
                if (column == wanted)
                {
                    return left;
                }
                if (column.Visible)
                {
                    left += column.Width;
                }
            }
            return left;
        }

        private void ScrollIntoView(object row)
        {
            EnsureBuilt();
            int index = IndexOfShown(row);
            if (index < 0)
            {
                return;
            }
            if (index < topIndex)
            {
                SetTopIndex(index);
            }
            else if (index >= topIndex + VisibleRowCount)
            {
                SetTopIndex(index - VisibleRowCount + 1);
            }
        }

        private void SetTopIndex(int index)
        {
            EndEdit(true, false);
            int max = Math.Max(0, shownRows.Count - VisibleRowCount);
            topIndex = Math.Max(0, Math.Min(index, max));
            if (scrollBar.Visible && scrollBar.Value != topIndex)
            {
                scrollBar.Value = topIndex;
            }
            Invalidate();
        }

        private void UpdateScrollBar()
        {
            int visibleRows = VisibleRowCount;
            if (shownRows.Count <= visibleRows)
            {
                topIndex = 0;
                scrollBar.Visible = false;
                return;
            }
            scrollBar.Minimum = 0;
            scrollBar.Maximum = shownRows.Count - 1;
            scrollBar.LargeChange = visibleRows;
            scrollBar.SmallChange = 1;
            topIndex = Math.Min(topIndex, shownRows.Count - visibleRows);
            scrollBar.Value = topIndex;
            scrollBar.Visible = true;
        }

        private void OnScrollBarValueChanged(object sender, EventArgs e)
        {
            if (topIndex != scrollBar.Value)
            {
                topIndex = scrollBar.Value;
                Invalidate();
            }
        }

        /// <summary>
        /// Keeps the scroll range in step with the height.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBar();
        }

        #endregion

        #region Painting

        /// <summary>
        /// Draws the shown rows.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            EnsureBuilt();
            Graphics graphics = e.Graphics;
            graphics.Clear(BackColor);
            if (data == null)
            {
                return;
            }
            int rowHeight = grid.RowHeight;
            int right = ClientSize.Width - (scrollBar.Visible ? scrollBar.Width : 0);
            using (Pen gridPen = new Pen(Color.FromArgb(225, 225, 225)))
            {
                for (int i = topIndex, y = 0; i < shownRows.Count && y < ClientSize.Height; i++, y += rowHeight)
                {
                    Row row = (Row)shownRows[i];
                    bool selected = IsSelected(row.Identifier);
                    Color foreColor = ForeColor;
                    if (selected)
                    {
                        Color back = Focused ? SystemColors.Highlight : Color.FromArgb(205, 215, 230);
                        using (Brush brush = new SolidBrush(back))
                        {
                            graphics.FillRectangle(brush, 0, y, right, rowHeight);
                        }
                        if (Focused)
                        {
                            foreColor = SystemColors.HighlightText;
                        }
                    }
                    int left = 0;
                    foreach (Column column in grid.Columns)
                    {
                        if (!column.Visible)
                        {
                            continue;
                        }
                        Rectangle bounds = new Rectangle(left, y, column.Width, rowHeight);
                        PaintCell(graphics, row, column, bounds, foreColor);
                        left += column.Width;
                        graphics.DrawLine(gridPen, left - 1, y, left - 1, y + rowHeight - 1);
                    }
                    graphics.DrawLine(gridPen, 0, y + rowHeight - 1, right, y + rowHeight - 1);
                }
            }
        }

        private void PaintCell(Graphics graphics, Row row, Column column, Rectangle bounds, Color foreColor)
        {
            Rectangle content = bounds;
            if (column.DisplayHierarchy)
            {
                int offset = row.Indent * IndentWidth;
                if (row.HasChildren)
                {
                    PaintExpandBox(graphics, column.Painter, new Rectangle(bounds.X + offset + 4, bounds.Y + (bounds.Height - 9) / 2, 9, 9), row.Expanded);
                }
                offset += IndentWidth;
                content = new Rectangle(bounds.X + offset, bounds.Y, Math.Max(0, bounds.Width - offset), bounds.Height);
            }
            CellDescription cell = data.RetrieveAreaData(new AreaDescription(new string[] { column.Identifier }, new object[] { row.Identifier }))[column.Identifier, row.Identifier];
            if (cell == null)
            {
                return;
            }
            Region clip = graphics.Clip;
            graphics.SetClip(content);
            CellDrawing.DrawCell(graphics, cell, content, Font, foreColor, !(column.Painter is ImageCellPainter) || ((ImageCellPainter)column.Painter).Alignment == ImageCellPainter.ImageAlignment.Center);
            graphics.Clip = clip;
        }

        private static void PaintExpandBox(Graphics graphics, CellPainter painter, Rectangle box, bool isExpanded)
        {
            Color rectColor = painter != null ? painter.IndentRectColor : Color.Gray;
            Color signColor = painter != null ? painter.ExpandCollapseImageColor : Color.Black;
            using (Pen rectPen = new Pen(rectColor))
            using (Pen signPen = new Pen(signColor))
            {
                graphics.FillRectangle(Brushes.White, box);
                graphics.DrawRectangle(rectPen, box);
                int middleY = box.Y + box.Height / 2;
                int middleX = box.X + box.Width / 2;
                graphics.DrawLine(signPen, box.X + 2, middleY, box.Right - 2, middleY);
                if (!isExpanded)
                {
                    graphics.DrawLine(signPen, middleX, box.Y + 2, middleX, box.Bottom - 2);
                }
            }
        }

        #endregion

        #region Mouse and keys

        /// <summary>
        /// Toggles a row on its expand box, otherwise selects the cell; then raises MouseDown.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            EndEdit(true, false);
            editTimer.Stop();
            Focus();
            EnsureBuilt();
            int index = RowIndexAt(e.Y);
            Column column = ColumnAt(e.X);
            if (index >= 0 && column != null)
            {
                Row row = (Row)shownRows[index];
                int boxLeft = ColumnLeft(column) + row.Indent * IndentWidth;
                if (e.Button == MouseButtons.Left && column.DisplayHierarchy && row.HasChildren && e.X >= boxLeft && e.X < boxLeft + IndentWidth)
                {
                    ToggleRow(row);
                }
                else if (e.Button == MouseButtons.Left || !IsSelected(row.Identifier))
                {
                    bool wasCurrentCell = selectedAreas.Count == 1 && IsSelected(row.Identifier) && CurrentColumnIdentifier() == column.Identifier;
                    SelectRow(index, column.Identifier, e.Button == MouseButtons.Left ? ModifierKeys : Keys.None);
                    if (wasCurrentCell && e.Button == MouseButtons.Left && e.Clicks == 1 && ModifierKeys == Keys.None)
                    {
                        // A second click on the current cell edits it, unless it turns into a double click.
                        pendingEditRow = row.Identifier;
                        pendingEditColumn = column.Identifier;
                        editTimer.Start();
                    }
                }
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// A double click does not edit; then raises DoubleClick.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            editTimer.Stop();
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Scrolls three rows per notch.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            SetTopIndex(topIndex - Math.Sign(e.Delta) * 3);
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// The arrow keys belong to the body.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Moves the selection (Up, Down, Home, End, PageUp, PageDown), collapses (Left, -) or expands (Right, +),
        /// edits the current cell (F2); then raises KeyDown.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            EnsureBuilt();
            if (shownRows.Count > 0)
            {
                int current = anchorRow != null ? IndexOfShown(anchorRow) : -1;
                int target = -1;
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        target = Math.Max(0, current - 1);
                        break;
                    case Keys.Down:
                        target = Math.Min(shownRows.Count - 1, current + 1);
                        break;
                    case Keys.Home:
                        target = 0;
                        break;
                    case Keys.End:
                        target = shownRows.Count - 1;
                        break;
                    case Keys.PageUp:
                        target = Math.Max(0, current - VisibleRowCount);
                        break;
                    case Keys.PageDown:
                        target = Math.Min(shownRows.Count - 1, current + VisibleRowCount);
                        break;
                    case Keys.Left:
                    case Keys.Subtract:
                        if (current >= 0 && ((Row)shownRows[current]).Expanded)
                        {
                            ToggleRow((Row)shownRows[current]);
                        }
                        break;
                    case Keys.F2:
                        if (current >= 0)
                        {
                            BeginEdit(anchorRow, CurrentColumnIdentifier());
                        }
                        break;
                    case Keys.Right:
                    case Keys.Add:
                        if (current >= 0 && ((Row)shownRows[current]).HasChildren && !((Row)shownRows[current]).Expanded)
                        {
                            ToggleRow((Row)shownRows[current]);
                        }
                        break;
                }
                if (target >= 0)
                {
                    SelectRow(target, CurrentColumnIdentifier(), e.Shift ? Keys.Shift : Keys.None);
                }
            }
            base.OnKeyDown(e);
        }

        private void ToggleRow(Row row)
        {
            if (expanded.ContainsKey(row.Identifier))
            {
                expanded.Remove(row.Identifier);
            }
            else
            {
                expanded[row.Identifier] = true;
            }
            Rebuild();
        }

        /// <summary>
        /// Redraws the selection colour.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        /// <summary>
        /// Redraws the selection colour.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        #endregion

        #region In-place editing

        /// <summary>
        /// Puts a text box over the cell when its column has an editor and the cell is not read-only; Enter or
        /// leaving the box writes the text through the cell's member (its type converter turns the text into
        /// the member's type), Escape drops it. Returns whether the edit began.
        /// </summary>
        internal bool BeginEdit(object rowIdentifier, string columnIdentifier)
        {
            EndEdit(true, false);
            EnsureBuilt();
            Column column = columnIdentifier == null ? null : grid.Columns[columnIdentifier];
            if (data == null || column == null || column.Editor == null || !column.Visible || IndexOfShown(rowIdentifier) < 0)
            {
                return false;
            }
            CellDescription cell = data.RetrieveAreaData(new AreaDescription(new string[] { columnIdentifier }, new object[] { rowIdentifier }))[columnIdentifier, rowIdentifier];
            if (cell == null || cell.ItemHash != null || cell.cellRestriction == CellDescription.CellRestrictions.ReadOnly)
            {
                return false;
            }
            ScrollIntoView(rowIdentifier);
            Row row = (Row)shownRows[IndexOfShown(rowIdentifier)];
            int left = ColumnLeft(column);
            int width = column.Width;
            if (column.DisplayHierarchy)
            {
                int offset = (row.Indent + 1) * IndentWidth;
                left += offset;
                width -= offset;
            }
            editCell = cell;
            editText = CellDrawing.CellText(cell, cell.Content.ReadAttribute());
            editBox = new CellTextBox();
            editBox.BorderStyle = BorderStyle.FixedSingle;
            editBox.Font = Font;
            editBox.Text = editText;
            editBox.Bounds = new Rectangle(left, (IndexOfShown(rowIdentifier) - topIndex) * grid.RowHeight, Math.Max(20, width), grid.RowHeight);
            editBox.KeyDown += new KeyEventHandler(OnEditBoxKeyDown);
            editBox.LostFocus += new EventHandler(OnEditBoxLostFocus);
            Controls.Add(editBox);
            editBox.Focus();
            editBox.SelectAll();
            return true;
        }

        /// <summary>
        /// Ends the edit: writes the changed text (commit) or drops it. A text the member cannot take keeps the
        /// box open when <paramref name="keepOnError"/> (Enter), else it is dropped. Returns whether the edit ended.
        /// </summary>
        private bool EndEdit(bool commit, bool keepOnError)
        {
            if (editBox == null)
            {
                return true;
            }
            if (commit && editBox.Text != editText)
            {
                try
                {
                    editCell.Content.WriteAttribute(editBox.Text);
                }
                catch (Exception e) when (e is FormatException || e is NotSupportedException || e is ArgumentException || e is InvalidCastException)
                {
                    if (keepOnError)
                    {
                        System.Media.SystemSounds.Beep.Play();
                        editBox.SelectAll();
                        return false;
                    }
                }
            }
            CellTextBox box = editBox;
            editBox = null;
            editCell = null;
            box.KeyDown -= new KeyEventHandler(OnEditBoxKeyDown);
            box.LostFocus -= new EventHandler(OnEditBoxLostFocus);
            bool hadFocus = box.Focused;
            Controls.Remove(box);
            box.Dispose();
            if (hadFocus)
            {
                Focus();
            }
            Invalidate();
            return true;
        }

        private void OnEditBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                EndEdit(true, true);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                EndEdit(false, false);
            }
        }

        private void OnEditBoxLostFocus(object sender, EventArgs e)
        {
            EndEdit(true, false);
        }

        private void OnEditTimerTick(object sender, EventArgs e)
        {
            editTimer.Stop();
            BeginEdit(pendingEditRow, pendingEditColumn);
        }

        /// <summary>
        /// Releases the timer of the click-to-edit.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                editTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The edit box: Enter and Escape end the edit instead of pressing the dialog's buttons.
        /// </summary>
        private class CellTextBox : TextBox
        {
            protected override bool IsInputKey(Keys keyData)
            {
                Keys key = keyData & Keys.KeyCode;
                return key == Keys.Enter || key == Keys.Escape || base.IsInputKey(keyData);
            }
        }

        #endregion
    }

    /// <summary>
    /// The column header of a grid: draws the captions and sort marks; a click on a sortable column raises
    /// SortedChangeEvent, dragging a column border resizes it and raises ColumnChangedEvent.
    /// </summary>
    public class GridHeaderControl : Control, IGridColumnHeader
    {
        #region Fields

        private const int ResizeMargin = 3;

        private readonly Grid grid;
        private readonly CaptionItemCollection captionItems;
        private Column resizing;
        private int resizeStartX;
        private int resizeStartWidth;
        private Column pressed;

        #endregion

        #region Events

        /// <summary>
        /// Raised when a column is shown, hidden or resized; the sender is the column.
        /// </summary>
        public event ColumnChangedEventHandler ColumnChangedEvent;

        /// <summary>
        /// Raised when the user clicks a sortable column; the sender is the column.
        /// </summary>
        public event ColumnSortOrderHandler SortedChangeEvent;

        #endregion

        #region Constructors

        internal GridHeaderControl(Grid grid)
        {
            this.grid = grid;
            captionItems = new CaptionItemCollection(this);
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = SystemColors.Control;
            Dock = DockStyle.Top;
            Height = grid.RowHeight;
        }

        #endregion

        #region IGridColumnHeader

        /// <summary>
        /// The header control itself.
        /// </summary>
        public Control BaseControl
        {
            get { return this; }
        }

        /// <summary>
        /// The columns of the grid.
        /// </summary>
        public ColumnCollection Columns
        {
            get { return grid.Columns; }
        }

        /// <summary>
        /// The caption cells by column identifier.
        /// </summary>
        public CaptionItemCollection CaptionItems
        {
            get { return captionItems; }
        }

        internal void RaiseColumnChanged(Column column)
        {
            if (ColumnChangedEvent != null)
            {
                ColumnChangedEvent(column, new ColumnChangedEventArgs());
            }
        }

        #endregion

        #region Painting

        /// <summary>
        /// Draws the captions of the visible columns.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            graphics.Clear(BackColor);
            int left = 0;
            foreach (Column column in grid.Columns)
            {
                if (!column.Visible)
                {
                    continue;
                }
                Rectangle bounds = new Rectangle(left, 0, column.Width, Height);
                ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.Etched, Border3DSide.Right | Border3DSide.Bottom);
                Rectangle content = new Rectangle(bounds.X, bounds.Y, Math.Max(0, bounds.Width - (column.SortOrder != Column.ColumnSortOrder.None ? 14 : 0)), bounds.Height);
                CellDescription caption = captionItems[column.Identifier, 0];
                if (caption != null)
                {
                    Region clip = graphics.Clip;
                    graphics.SetClip(content);
                    CellDrawing.DrawCell(graphics, caption, content, Font, ForeColor, true);
                    graphics.Clip = clip;
                }
                if (column.SortOrder != Column.ColumnSortOrder.None)
                {
                    int x = bounds.Right - 12;
                    int y = bounds.Y + bounds.Height / 2;
                    Point[] arrow = column.SortOrder == Column.ColumnSortOrder.Ascending
                        ? new Point[] { new Point(x, y + 2), new Point(x + 8, y + 2), new Point(x + 4, y - 3) }
                        : new Point[] { new Point(x, y - 2), new Point(x + 8, y - 2), new Point(x + 4, y + 3) };
                    graphics.FillPolygon(Brushes.DimGray, arrow);
                }
                left += column.Width;
            }
        }

        #endregion

        #region Mouse

        private Column BorderAt(int x)
        {
            int left = 0;
            foreach (Column column in grid.Columns)
            {
                if (!column.Visible)
                {
                    continue;
                }
                left += column.Width;
                if (Math.Abs(x - left) <= ResizeMargin)
                {
                    return column;
                }
            }
            return null;
        }

        private Column ColumnAt(int x)
        {
            return CellDrawing.ColumnAt(grid, x);
        }

        /// <summary>
        /// Starts a resize on a column border or remembers the pressed column; then raises MouseDown.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                resizing = BorderAt(e.X);
                if (resizing != null)
                {
                    resizeStartX = e.X;
                    resizeStartWidth = resizing.Width;
                }
                else
                {
                    pressed = ColumnAt(e.X);
                }
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Resizes the column being dragged; shows the resize cursor over borders.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (resizing != null)
            {
                resizing.Width = resizeStartWidth + e.X - resizeStartX;
                Invalidate();
                grid.Body.Invalidate();
            }
            else
            {
                Cursor = BorderAt(e.X) != null ? Cursors.VSplit : Cursors.Default;
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Ends a resize (ColumnChangedEvent) or, on a click of a sortable column, raises SortedChangeEvent.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (resizing != null)
                {
                    Column column = resizing;
                    resizing = null;
                    grid.OnColumnChanged(column);
                }
                else if (pressed != null && pressed == ColumnAt(e.X))
                {
                    Column column = pressed;
                    pressed = null;
                    if (column.Sortable && SortedChangeEvent != null)
                    {
                        SortedChangeEvent(column, EventArgs.Empty);
                    }
                    Invalidate();
                }
                pressed = null;
            }
            base.OnMouseUp(e);
        }

        #endregion
    }
}
