// Stand-in for the host workbench framework: the data source of a grid body (rows, columns, cells).
using System;
using System.Collections;
using Siemens.Welrator.Hmi.Utah.Common.Base.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.DataBinding
{
    /// <summary>
    /// The rows and columns of a grid. A row is identified by its row object; a column by its identifier and
    /// bound to a member of the row object. Derived classes give the hierarchy (GetHierarchyLevel, GetParent)
    /// and may adjust each cell (CellDescriptionFactory).
    /// </summary>
    public class ViewData : IDisposable
    {
        #region Events

        /// <summary>
        /// Raised by <see cref="FireOnMatrixChangeEvent"/> when rows were added or removed.
        /// </summary>
        public event MatrixChangedEventHandler MatrixChangedEvent;

        #endregion

        #region Fields

        /// <summary>
        /// Row identifier to the list of objects of that row (filled by the derived class after InsertRow).
        /// </summary>
        protected Hashtable rowCellAssoc = new Hashtable();

        private readonly Hashtable columnCellAssoc = new Hashtable();
        private readonly ArrayList columnIdentifiers = new ArrayList();
        private readonly ArrayList rows = new ArrayList();
        private readonly Hashtable explicitParents = new Hashtable();
        private int version;

        #endregion

        #region Constructors

        /// <summary>
        /// An empty table.
        /// </summary>
        public ViewData()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Row identifier to the list of objects of that row.
        /// </summary>
        public Hashtable RowCellAssoc
        {
            get { return rowCellAssoc; }
        }

        /// <summary>
        /// Column identifier to the column's cell description (its member name and item table).
        /// </summary>
        public Hashtable ColumnCellAssoc
        {
            get { return columnCellAssoc; }
        }

        /// <summary>
        /// Counts every change of the rows, so that a view can tell whether its picture is stale.
        /// </summary>
        internal int Version
        {
            get { return version; }
        }

        /// <summary>
        /// The explicit parent given to InsertRow, or null.
        /// </summary>
        internal object ExplicitParent(object row)
        {
            return explicitParents[row];
        }

        #endregion

        #region Columns

        /// <summary>
        /// Adds a column bound to the member <paramref name="memberName"/> of the row objects.
        /// </summary>
        public void AddColumn(string columnIdentifier, string memberName, ItemHashtable itemHash, int area = 0)
        {
            if (!columnIdentifiers.Contains(columnIdentifier))
            {
                columnIdentifiers.Add(columnIdentifier);
            }
            columnCellAssoc[columnIdentifier] = new CellDescription(new ObjectAttribute(null, memberName), itemHash);
            version++;
        }

        #endregion

        #region Rows

        /// <summary>
        /// Inserts the row <paramref name="rowIdentifier"/> after <paramref name="insertAfter"/>
        /// (<see cref="AreaDescription.TopRow"/>: as the first row; a row that is not there: as the last row).
        /// Returns the area of the new row.
        /// </summary>
        public IAreaData InsertRow(object insertAfter, bool isHeading, object rowIdentifier, object parentRow = null)
        {
            if (rows.Contains(rowIdentifier))
            {
                rows.Remove(rowIdentifier);
            }
            int index;
            if (insertAfter == null || insertAfter == AreaDescription.TopRow)
            {
                index = 0;
            }
            else
            {
                int afterIndex = rows.IndexOf(insertAfter);
                index = afterIndex < 0 ? rows.Count : afterIndex + 1;
            }
            rows.Insert(index, rowIdentifier);
            rowCellAssoc[rowIdentifier] = new ArrayList();
            if (parentRow != null)
            {
                explicitParents[rowIdentifier] = parentRow;
            }
            else
            {
                explicitParents.Remove(rowIdentifier);
            }
            version++;
            return RetrieveAreaData(new AreaDescription((string[])columnIdentifiers.ToArray(typeof(string)), new object[] { rowIdentifier }));
        }

        /// <summary>
        /// Removes the given rows (<see cref="AreaDescription.AllRows"/>: every row).
        /// </summary>
        public void DeleteRows(object[] rowIdentifiers)
        {
            if (rowIdentifiers == AreaDescription.AllRows)
            {
                rows.Clear();
                rowCellAssoc.Clear();
                explicitParents.Clear();
            }
            else
            {
                foreach (object row in rowIdentifiers)
                {
                    rows.Remove(row);
                    rowCellAssoc.Remove(row);
                    explicitParents.Remove(row);
                }
            }
            version++;
        }

        /// <summary>
        /// Removes every row.
        /// </summary>
        public void Clear()
        {
            DeleteRows(AreaDescription.AllRows);
        }

        /// <summary>
        /// The number of rows.
        /// </summary>
        public int GetRowCount()
        {
            return rows.Count;
        }

        /// <summary>
        /// The position of a row, or -1.
        /// </summary>
        public int IndexFromRow(object rowIdentifier)
        {
            return rows.IndexOf(rowIdentifier);
        }

        /// <summary>
        /// The row at a position, or null outside the table.
        /// </summary>
        public object RowFromIndex(int index)
        {
            if (index < 0 || index >= rows.Count)
            {
                return null;
            }
            return rows[index];
        }

        #endregion

        #region Cells

        /// <summary>
        /// The cells of an area.
        /// </summary>
        public IAreaData RetrieveAreaData(AreaDescription area)
        {
            return new AreaData(this, area);
        }

        /// <summary>
        /// The cell of one column and row.
        /// </summary>
        internal CellDescription GetCell(string columnIdentifier, object rowIdentifier)
        {
            CellDescription column = columnCellAssoc[columnIdentifier] as CellDescription;
            if (column == null || rowIdentifier == null)
            {
                return null;
            }
            return CellDescriptionFactory(new ObjectAttribute(rowIdentifier, column.Content.MemberName), column.ItemHash, columnIdentifier, rowIdentifier);
        }

        /// <summary>
        /// Makes the description of one cell; derived classes may restrict it.
        /// </summary>
        public virtual CellDescription CellDescriptionFactory(ObjectAttribute objAttribute, ItemHashtable itemHash, string colIdent, object rowIdent)
        {
            return new CellDescription(objAttribute, itemHash);
        }

        #endregion

        #region Hierarchy

        /// <summary>
        /// The hierarchy level of a row (0 = flat).
        /// </summary>
        public virtual int GetHierarchyLevel(object RowIdent)
        {
            return 0;
        }

        /// <summary>
        /// The parent row of a row, or null.
        /// </summary>
        public virtual object GetParent(object RowIdent)
        {
            return null;
        }

        #endregion

        #region Events

        /// <summary>
        /// Tells the views that rows changed.
        /// </summary>
        public void FireOnMatrixChangeEvent(MatrixChangeEventArgs args)
        {
            version++;
            if (MatrixChangedEvent != null)
            {
                MatrixChangedEvent(args);
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Drops every row and listener.
        /// </summary>
        public virtual void Dispose()
        {
            rows.Clear();
            rowCellAssoc.Clear();
            explicitParents.Clear();
            MatrixChangedEvent = null;
            version++;
        }

        #endregion

        #region AreaData

        /// <summary>
        /// The cells of one area, made on demand from the view data.
        /// </summary>
        private class AreaData : IAreaData
        {
            private readonly ViewData data;
            private readonly AreaDescription area;

            public AreaData(ViewData data, AreaDescription area)
            {
                this.data = data;
                this.area = area;
            }

            public AreaDescription ContainedArea
            {
                get { return area; }
            }

            public CellDescription this[string columnIdentifier, object rowIdentifier]
            {
                get { return data.GetCell(columnIdentifier, rowIdentifier); }
            }
        }

        #endregion
    }
}
