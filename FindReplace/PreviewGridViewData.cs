/*
 * Builds the grid data for a preview of cross-reference child items. The constructor registers a
 * fixed set of columns, and the fill method rebuilds every row from a list of child items. Column
 * IDs can later be turned back into the member names behind them.
 */
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.DataBinding;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.FindReplace;

public class PreviewGridViewData : ViewData
{
    private IContext context;
    private ISnapIn snapIn;
    private PreviewGridView previewGridView;

    public PreviewGridViewData(IContext context, ISnapIn snapIn, PreviewGridView previewGridView)
    {
        this.context = context;
        this.snapIn = snapIn;
        this.previewGridView = previewGridView;
        AddColumn("Name", "Name", null, 0);
        AddColumn("Path", "Path", null, 0);
        AddColumn("Comment", "Comment", null, 0);
        AddColumn("InfoText", "InfoText", null, 0);
        AddColumn("RewireTo", "RewireTo", null, 0);
        AddColumn("Original", "Original", null, 0);
        AddColumn("ObjectType", "ObjectType", null, 0);
        AddColumn("NameOfProperty", "NameOfProperty", null, 0);
        AddColumn("Icon", "Icon", CrossRefGridViewData.ImageItemHash, 0);
        AddColumn("_rowheadercolumn_", "RowCaption", null, 1);
    }

    public override void Dispose()
    {
        previewGridView = null;
        context = null;
        snapIn = null;
        base.Dispose();
    }

    internal void FillDataFromListOfChildItems(ArrayList childItemList)
    {
        // Clears all existing rows first, so filling twice does not stack old rows under new ones.
        DeleteRows(AreaDescription.AllRows);
        object insertionPoint = AreaDescription.TopRow;
        // Each element is cast to CrossRefChildItem, so any other element type throws an
        // InvalidCastException.
        foreach (CrossRefChildItem childItem in childItemList)
        {
            // The insertion point moves to the row just inserted, so each item is placed relative
            // to the previous one.
            insertionPoint = InsertRow(insertionPoint, isHeading: true, childItem, null).ContainedArea.RowIdentifiers[0];
            // When the row has an entry in this association, the item and the row-header column ID
            // are added to that entry.
            ArrayList rowObjects = (ArrayList)base.RowCellAssoc[childItem];
            if (rowObjects != null)
            {
                rowObjects.Add(childItem);
                rowObjects.Add("_rowheadercolumn_");
            }
        }
    }

    internal string MemberNameFromColumnID(string colID)
    {
        // colID must be an ID that the constructor registered, such as "Path".
        return ((CellDescription)base.ColumnCellAssoc[colID]).Content.MemberName;
    }
}
