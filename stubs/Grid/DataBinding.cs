// Stand-in for the host workbench framework: the grid's data side (cells, areas, matrix changes).
using System;
using Siemens.Welrator.Hmi.Utah.Common.Base.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.DataBinding
{
    /// <summary>
    /// What one cell shows: the bound member and, for image columns, the table of images.
    /// </summary>
    public class CellDescription
    {
        /// <summary>
        /// What the user may do with a cell.
        /// </summary>
        public enum CellRestrictions
        {
            None,
            ReadOnly
        }

        /// <summary>
        /// The restriction of this cell.
        /// </summary>
        public CellRestrictions cellRestriction = CellRestrictions.None;

        private ObjectAttribute content;
        private ItemHashtable itemHash;

        /// <summary>
        /// A cell bound to <paramref name="content"/>; <paramref name="itemHash"/> maps images to cell values (or null).
        /// </summary>
        public CellDescription(ObjectAttribute content, ItemHashtable itemHash)
        {
            this.content = content;
            this.itemHash = itemHash;
        }

        /// <summary>
        /// The bound member.
        /// </summary>
        public ObjectAttribute Content
        {
            get { return content; }
        }

        /// <summary>
        /// Images by cell value, or null for a text cell.
        /// </summary>
        public ItemHashtable ItemHash
        {
            get { return itemHash; }
            set { itemHash = value; }
        }
    }

    /// <summary>
    /// A rectangular area of the grid: column identifiers by row identifiers.
    /// </summary>
    public class AreaDescription
    {
        /// <summary>
        /// Area kind passed to <see cref="ViewData.AddColumn"/> for the row-header caption column.
        /// </summary>
        public const int Rows = 1;

        /// <summary>
        /// Stands for every row (DeleteRows).
        /// </summary>
        public static readonly object[] AllRows = new object[0];

        /// <summary>
        /// The insertion point before the first row (InsertRow).
        /// </summary>
        public static readonly object TopRow = new object();

        private readonly string[] columnIdentifiers;
        private readonly object[] rowIdentifiers;

        /// <summary>
        /// The area of these columns and rows.
        /// </summary>
        public AreaDescription(string[] columnIdentifiers, object[] rowIdentifiers)
        {
            this.columnIdentifiers = columnIdentifiers ?? new string[0];
            this.rowIdentifiers = rowIdentifiers ?? new object[0];
        }

        /// <summary>
        /// The column identifiers.
        /// </summary>
        public string[] ColumnIdentifiers
        {
            get { return columnIdentifiers; }
        }

        /// <summary>
        /// The row identifiers.
        /// </summary>
        public object[] RowIdentifiers
        {
            get { return rowIdentifiers; }
        }
    }

    /// <summary>
    /// The cells of an area.
    /// </summary>
    public interface IAreaData
    {
        AreaDescription ContainedArea { get; }
        CellDescription this[string columnIdentifier, object rowIdentifier] { get; }
    }

    /// <summary>
    /// Arguments of <see cref="ViewData.MatrixChangedEvent"/>: which rows changed and how.
    /// </summary>
    public class MatrixChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Kind of change.
        /// </summary>
        public enum MatrixChangeType
        {
            RowsReplaced
        }

        private MatrixChangeType eventType;
        private object[] identifiers;
        private int numOfElements;

        /// <summary>
        /// The kind of change.
        /// </summary>
        public MatrixChangeType EventType
        {
            get { return eventType; }
            set { eventType = value; }
        }

        /// <summary>
        /// The rows concerned.
        /// </summary>
        public object[] Identifiers
        {
            get { return identifiers; }
            set { identifiers = value; }
        }

        /// <summary>
        /// Rows added (positive) or removed (negative).
        /// </summary>
        public int NumOfElements
        {
            get { return numOfElements; }
            set { numOfElements = value; }
        }
    }

    /// <summary>
    /// Handler of <see cref="ViewData.MatrixChangedEvent"/>.
    /// </summary>
    public delegate void MatrixChangedEventHandler(MatrixChangeEventArgs args);
}
