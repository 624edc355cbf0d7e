/*
 * Keeps a two-level grid (parent items with their child items below them) in step with a
 * cross-reference object. The constructor subscribes to the object's four create/delete events,
 * registers the columns and builds every row through FillDataFromCrossRefObj. After that, the four
 * event handlers insert or delete single rows and raise a matrix-change event and DataChanged.
 * When the view's show-empty checkbox exists and is unchecked, parents that have no children are
 * kept out of the grid. Row icons are integer indices into two static tables shared by all
 * instances, and those tables are emptied only when the last instance is disposed.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.DataBinding;

namespace Siemens.Welrator.Hmi.Utah.CrossReference
{
    using System.ComponentModel;
    using Siemens.Welrator.Hmi.Utah.Common.Base.ComponentModel;

    /// <summary>
    /// Rows are identified by the CrossRefParentItem or CrossRefChildItem object itself, so the
    /// same item reference is passed to InsertRow, DeleteRows, IndexFromRow and the matrix-change
    /// identifiers.
    /// </summary>
    public class CrossRefGridViewData : ViewData
    {
        #region Events

        /// <summary>
        /// Event fired when something is changed in this control and the parent controls can be informed about
        /// this change.
        /// </summary>
        public event EventHandler DataChanged;

        #endregion

        #region Constructors
        /// <summary>
        /// The handlers are attached before the first fill and detached again in Dispose; between
        /// those points the view's CrossRefObject must not be null.
        /// </summary>
        public CrossRefGridViewData(IContext context, CrossRefGridView crossRefGridView)
            : base()
        {
            liveInstanceCount++;
            this.context = context;
            this.crossRefGridView = crossRefGridView;

            this.crossRefGridView.CrossRefObject.ChildItemCreated += new ChildItemChangedEventHandler(OnChildItemCreated);
            this.crossRefGridView.CrossRefObject.ChildItemDeleted += new ChildItemChangedEventHandler(OnChildItemDeleted);
            this.crossRefGridView.CrossRefObject.ChildItemsCreated += new ChildItemsChangedEventHandler(OnChildItemsCreated);
            this.crossRefGridView.CrossRefObject.ChildItemsDeleted += new ChildItemsChangedEventHandler(OnChildItemsDeleted);
             
            // Must run before the Icon column is added, so that the shared image table already
            // holds the resource type icon under index 1.
            AddResources();

            this.AddColumn("Name", "Name", null);
            this.AddColumn("Path", "Path", null);
            this.AddColumn("Comment", "Comment", null);
            this.AddColumn("InfoText", "InfoText", null);
            this.AddColumn("RewireTo", "RewireTo", null);
            this.AddColumn("ObjectType", "ObjectType", null);
            this.AddColumn("NameOfProperty", "NameOfProperty", null);
            // The Icon column gets the shared image table as its item hash, so an item's Icon
            // value is read as an index into imageItemHash.
            this.AddColumn("Icon", "Icon", imageItemHash);
            // Registers the row-header column in the Rows area with RowCaption as its content; the
            // other columns above use null for the item hash.
            this.AddColumn(("_rowheadercolumn_"), "RowCaption", null, AreaDescription.Rows);

            // Fills the grid last, after the handlers and columns are set up.
            this.FillDataFromCrossRefObj();

        }

        #endregion

        #region Destructor
        public override void Dispose()
        {
            // Guards against decrementing liveInstanceCount twice, which would free shared images while other
            // instances still use them.
            if (isDisposed)
                return;
            // Counts down the instances that share the static image tables; the isDisposed check
            // above keeps one instance from counting down twice.
            liveInstanceCount--;
            
            if (crossRefGridView != null)
            {
                if (crossRefGridView.CrossRefObject != null)
                {
                    crossRefGridView.CrossRefObject.ChildItemCreated -= OnChildItemCreated;
                    crossRefGridView.CrossRefObject.ChildItemDeleted -= OnChildItemDeleted;
                    crossRefGridView.CrossRefObject.ChildItemsCreated -= OnChildItemsCreated;
                    crossRefGridView.CrossRefObject.ChildItemsDeleted -= OnChildItemsDeleted;
                    crossRefGridView = null;
                }
            }
            context = null;

            // Only the last live instance frees the images. Once the tables are cleared, the next
            // constructor's AddResources finds no value 1 and loads the type icon again.
            if (liveInstanceCount == 0)
            {
                foreach (Image image in imageItemHash.Keys)
                {
                    image.Dispose();
                }
                imageItemHash.Clear();
                typeToImageHash.Clear();
            }
            base.Dispose();
            isDisposed = true;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Gives 1 for parent rows, 2 for child rows and 0 for any other identifier, including
        /// null.
        /// </summary>
        public override int GetHierarchyLevel(object RowIdent)
        {
            int level = 0;

            if (RowIdent is CrossRefParentItem)
                level = 1;
            else if (RowIdent is CrossRefChildItem)
                level = 2;

            return level;
        }
        /// <summary>
        /// Returns the parent item only for child rows; parent rows, unknown identifiers and null
        /// all give null.
        /// </summary>
        public override object GetParent(object RowIdent)
        {
            if (RowIdent != null)
            {
                // Reads the row's association list and checks its first entry; when that entry is
                // not a CrossRefChildItem, the method falls through to null.
                ArrayList list = rowCellAssoc[RowIdent] as ArrayList;
                if (list != null)
                {
                    object rowObject = list[0];
                    if (rowObject is CrossRefChildItem)
                        return (rowObject as CrossRefChildItem).Parent;
                }
            }
            return null;
        }
        #endregion
        
        #region Private methods
        /// <summary>
        /// Adds the resource type icon under index 1 at most once across all instances, because the
        /// value-1 check looks at the static table. A missing resource manager or resource leaves
        /// index 1 unregistered.
        /// </summary>
        private void AddResources()
        {
            if (!(imageItemHash.ContainsValue(1)) && (this.crossRefGridView != null) && this.crossRefGridView.myResourceManager != null)
            {
                object typeIcon = crossRefGridView.myResourceManager.GetObject("TypeIcon");
                if (typeIcon != null)
                    imageItemHash.Add(typeIcon, 1);
            }
        }
        /// <summary>
        /// Rebuilds the whole grid from ItemList: it removes all rows and row associations, then
        /// inserts each shown parent followed by its children.
        /// </summary>
        internal void FillDataFromCrossRefObj()
        {
            // Rows and their association lists are cleared together, so no stale item stays
            // reachable through RowCellAssoc or GetParent.
            DeleteRows(AreaDescription.AllRows);
            this.RowCellAssoc.Clear();

            object rowIdent = AreaDescription.TopRow;

            // While this flag is set, all four cross-reference event handlers return at once, so
            // events raised during the rebuild do not insert or delete rows a second time.
            this.inFillData = true;
            try
            {
                if (crossRefGridView.checkBoxShowEmptyRef != null)
                {
                    if (crossRefGridView.checkBoxShowEmptyRef.Checked == false)
                    {
                        // In order to optimize performance in case the user only wants to show the cross references of the root object.
                        foreach (CrossRefParentItem item in crossRefGridView.CrossRefObject.ItemList)
                        {
                            item.GetCrossReferenceInfo();
                        }
                    }
                }

                foreach (CrossRefParentItem parent in crossRefGridView.CrossRefObject.ItemList)
                {
                    // A parent is shown when there is no checkbox, when the checkbox is checked,
                    // or when the parent has children. The GetCrossReferenceInfo pass above runs
                    // before this count is read.
                    if ((crossRefGridView.checkBoxShowEmptyRef == null) || crossRefGridView.checkBoxShowEmptyRef.Checked == true || parent.SubItems.Count != 0)
                    {
                        // For the icon
                        FillIconIndex(parent);

                        // Each insert is anchored on the identifier of the previous row, so rows
                        // come out in list order. For example, parents A(a1, a2) and B(b1) give A,
                        // a1, a2, B, b1.
                        rowIdent = InsertRow(rowIdent, true, parent, null).ContainedArea.RowIdentifiers[0];
                        ArrayList rowobjects = (ArrayList)this.RowCellAssoc[parent];
                        if (rowobjects != null)
                            rowobjects.Add(parent);

                        foreach (CrossRefChildItem child in parent.SubItems)
                        {
                            // For the icon
                            FillIconIndex(child);

                            rowIdent = InsertRow(rowIdent, true, child, null).ContainedArea.RowIdentifiers[0];
                            rowobjects = (ArrayList)this.RowCellAssoc[child];
                            if (rowobjects != null)
                                rowobjects.Add(child);
                        }
                    }
                }
            }
            finally
            {
                // Reset in finally, so an exception during the fill cannot leave the handlers
                // switched off.
                this.inFillData = false;
            }

        }
        #endregion
        #region Private methods on find Icons

        /// <summary>
        /// Gives the item an icon index and caches it per type name in typeToImageHash, so each
        /// type's icon is fetched and scaled only once across instances. Index 1 is the fallback
        /// for empty handles, missing objects and types without an icon.
        /// </summary>
        internal void FillIconIndex(CrossRefItem item)
        {
            // A positive ImageIndex is taken as already resolved, and nothing is changed.
            if (item.ImageIndex > 0)
                return;
            HmiObjectHandle handle = item.HmiObjectHandle;
            System.Drawing.Icon icon = null;



            // No object can be resolved from an empty handle, so the item gets the fallback index
            // 1 without a cache entry.
            if (handle == HmiObjectHandle.Empty)
            {
                item.Icon = 1;
                return;
            }

            // The first cache lookup uses the item's own ObjectType string, which avoids resolving
            // the object when that type is already known.
            if (typeToImageHash.ContainsKey(item.ObjectType))
            {
                item.Icon = (int)typeToImageHash[item.ObjectType];
                return;
            }
            // The object is resolved only on a cache miss, because resolving and fetching its icon
            // are the costly steps.
            IHmiObject hmiObject = handle.GetHmiObject(context);
            if (hmiObject != null)
            {
                // For child items whose recorded type differs from the resolved object's type, the
                // object chosen by GetObjectToShowUser supplies the icon; the cache is then
                // checked again under that object's type name.
                if (item is CrossRefChildItem && item.ObjectType != hmiObject.HmiType.FullName)
                    hmiObject = CrossRefObject.GetObjectToShowUser(hmiObject, context);
                if (typeToImageHash.ContainsKey(hmiObject.HmiType.FullName))
                {
                    item.Icon = (int)typeToImageHash[hmiObject.HmiType.FullName];
                    return;
                }
                IHmiObjectResources hmiObjectResources = hmiObject.BaseHmiObject as IHmiObjectResources;
                if (hmiObjectResources != null)
                {
                    try
                    {
                        icon = hmiObjectResources.GetInstanceIcon();
                    }
                    catch (OutOfMemoryException)
                    {
                        // Out-of-memory errors propagate to the caller. Any other failure is
                        // passed to HandleException and leaves icon null, so the fallback branch
                        // below runs.
                        throw;
                    }
                    catch (Exception e)
                    {
                        CrossRefGridView.HandleException(this, e);
                    }
                }

                Image image;

                // The fallback is cached under the type name too, so later items of that type stop
                // at the cache lookup instead of asking for the icon again.
                if (icon == null)
                {
                    item.Icon = 1;
                    typeToImageHash.Add(hmiObject.HmiType.FullName, 1);
                    return;
                }

                // Before we add the icon to our list we need to make sure that the size of the
                // icon is 16x16, the user might have a custom theme with larger icons, and they will be
                // displayed untidy in the table.
                if (icon != null)
                {
                    // The temporary bitmap is disposed at once; the scaled copy stays in the
                    // shared table until the last instance is disposed.
                    using (Bitmap iconBitmap = icon.ToBitmap())
                        image = new Bitmap(iconBitmap, SystemInformation.SmallIconSize);
                    // The new index is Count + 1, and after the Add, Count equals that index. For
                    // example, with only the type icon present (Count 1), the image gets 2, Count
                    // becomes 2, and both the type entry and item.Icon become 2.
                    imageItemHash.Add(image, imageItemHash.Count + 1);
                    typeToImageHash.Add(hmiObject.HmiType.FullName, imageItemHash.Count);
                    item.Icon = imageItemHash.Count;
                }
            }
            else
                item.Icon = 1;

        }
        #endregion

        /// <summary>
        /// Removes only the rows; RowCellAssoc is kept, and neither a matrix-change event nor
        /// DataChanged is raised.
        /// </summary>
        internal void Clear()
        {
            DeleteRows(AreaDescription.AllRows);
        }


        /// <summary>
        /// Looks up the column's cell description by column identifier and returns the member name
        /// bound to its content.
        /// </summary>
        internal string MemberNameFromColumnID(string colID)
        {
            return ((CellDescription)this.ColumnCellAssoc[colID]).Content.MemberName;
        }

        #region Listening events from cross reference object

        private void OnChildItemsCreated(object sender, ChildItemsChangedEventArgs eventArgs)
        {
            // Batch events are ignored during a full fill, because that fill already builds the
            // rows from ItemList.
            if (inFillData)
                return;
            HandleItemsCreated(eventArgs);
        }
        /// <summary>
        /// Inserts the listed children below their parent and also inserts the parent when it is
        /// not yet in the grid. One matrix-change event lists every added row, and DataChanged
        /// follows it.
        /// </summary>
        private void HandleItemsCreated(ChildItemsChangedEventArgs eventArgs)
        {
            CrossRefParentItem parentItem = eventArgs.ParentItem;
            if (eventArgs.ChildItems == null || eventArgs.ChildItems.Count == 0)
                return;

            MatrixChangeEventArgs argsMatrix = new MatrixChangeEventArgs();
            argsMatrix.EventType = MatrixChangeEventArgs.MatrixChangeType.RowsReplaced;

            int parentIndex = IndexFromRow(parentItem);

            ArrayList addedRows = new ArrayList();

            object rowIdentifier = parentItem;
            // A negative index means the parent row is not shown yet (for example, an empty parent
            // hidden by the checkbox), so the parent is inserted first.
            if (parentIndex < 0)
            {
                object top = AreaDescription.TopRow;
                // The parent is placed after the last row of the next-to-last parent in ItemList.
                // For ItemList [A(a1, a2), B], B goes after a2, or after A when A has no children.
                // With a single item it goes at TopRow.
                if (crossRefGridView.CrossRefObject.ItemList.Count > 1)
                {
                    CrossRefParentItem item = (CrossRefParentItem)crossRefGridView.CrossRefObject.ItemList[crossRefGridView.CrossRefObject.ItemList.Count - 2];
                    if (item.SubItems.Count > 0)
                        top = item.SubItems[item.SubItems.Count - 1];
                    else
                        top = item;
                }

                IAreaData insertedArea = InsertRow(top, true, parentItem);
                argsMatrix.NumOfElements = 1;
                addedRows.Add(parentItem);

                rowIdentifier = insertedArea.ContainedArea.RowIdentifiers[0];

                ArrayList rowobjects = (ArrayList)this.RowCellAssoc[parentItem];
                if (rowobjects != null)
                    rowobjects.Add(parentItem);
            }
            // The children are chained one after another, starting at the parent's row, so they
            // keep the order of eventArgs.ChildItems.
            foreach (CrossRefChildItem item in eventArgs.ChildItems)
            {
                FillIconIndex(item);
                addedRows.Add(item);
                rowIdentifier = InsertRow(rowIdentifier, true, item).ContainedArea.RowIdentifiers[0];
                ArrayList rowobjects = (ArrayList)this.RowCellAssoc[item];
                if (rowobjects != null)
                    rowobjects.Add(item);
            }

            // This overrides the 1 set when the parent was inserted, so the count covers the
            // parent and all children; for a new parent with three children it is 4.
            argsMatrix.NumOfElements = addedRows.Count;
            argsMatrix.Identifiers = new Object[addedRows.Count];
            addedRows.CopyTo(argsMatrix.Identifiers);
            FireOnMatrixChangeEvent(argsMatrix);

            if (DataChanged != null)
                DataChanged(this, new EventArgs());
        }

        private void OnChildItemsDeleted(object sender, ChildItemsChangedEventArgs eventArgs)
        {
            if (inFillData)
                return;
            HandleItemsDeleted(eventArgs);
        }
        /// <summary>
        /// Deletes the listed child rows and reports a negative element count. For example,
        /// removing three children reports -3 with those three identifiers.
        /// </summary>
        private void HandleItemsDeleted(ChildItemsChangedEventArgs eventArgs)
        {
            if (eventArgs.ChildItems == null || eventArgs.ChildItems.Count == 0)
                return;

            MatrixChangeEventArgs argsMatrix = new MatrixChangeEventArgs();
            argsMatrix.EventType = MatrixChangeEventArgs.MatrixChangeType.RowsReplaced;
            argsMatrix.NumOfElements = -(eventArgs.ChildItems.Count);

            Object[] items = new object[eventArgs.ChildItems.Count];
            eventArgs.ChildItems.CopyTo(items);
            // The rows are removed before the event fires, so listeners already see the grid
            // without them.
            DeleteRows(items);

            argsMatrix.Identifiers = new Object[eventArgs.ChildItems.Count];
            eventArgs.ChildItems.CopyTo(argsMatrix.Identifiers);

            FireOnMatrixChangeEvent(argsMatrix);
            if (DataChanged != null)
                DataChanged(this, new EventArgs());
        }
        private void OnChildItemCreated(object sender, ChildItemChangedEventArgs eventArgs)
        {
            if (inFillData)
                return;
            HandleItemCreated(eventArgs);
        }

        /// <summary>
        /// Handles a single-item notification. A null ChildItem refers to the parent alone, and the
        /// parent row is then removed or added depending on the checkbox. Otherwise the child row
        /// is inserted after its previous sibling, or directly after the parent when the child is
        /// the first one.
        /// </summary>
        private void HandleItemCreated(ChildItemChangedEventArgs eventArgs)
        {
            IAreaData insertedArea = null;

            CrossRefParentItem parentItem = eventArgs.ParentItem;
            CrossRefChildItem childItem = eventArgs.ChildItem;

            MatrixChangeEventArgs argsMatrix = new MatrixChangeEventArgs();
            argsMatrix.EventType = MatrixChangeEventArgs.MatrixChangeType.RowsReplaced;

            
            
            // With a null child, the hidden-empty-parents mode deletes a shown parent that has
            // become empty. Any other mode adds the parent when it is missing. When nothing
            // changes, no event is raised.
            if (childItem == null)
            {
                if (crossRefGridView.checkBoxShowEmptyRef != null && crossRefGridView.checkBoxShowEmptyRef.Checked == false)
                {
                    // We have removed the last subitem, it is time to remove the parent too.
                    if (parentItem.SubItems.Count == 0 && IndexFromRow(parentItem) >= 0)
                    {
                        DeleteRows(new object[] { parentItem });

                        argsMatrix.NumOfElements = -1;
                        argsMatrix.Identifiers = new Object[] { parentItem };
                        FireOnMatrixChangeEvent(argsMatrix);
                        if (DataChanged != null)
                            DataChanged(this, new EventArgs());
                    }
                }
                // We did not have to remove something.
                else
                {
                    // Uses the same placement rule as in HandleItemsCreated: after the last row of
                    // ItemList's next-to-last parent, otherwise at TopRow.
                    if (IndexFromRow(parentItem) < 0)
                    {
                        object top = AreaDescription.TopRow;
                        if (crossRefGridView.CrossRefObject.ItemList.Count > 1)
                        {
                            CrossRefParentItem item = (CrossRefParentItem)crossRefGridView.CrossRefObject.ItemList[crossRefGridView.CrossRefObject.ItemList.Count - 2];
                            if (item.SubItems.Count > 0)
                                top = item.SubItems[item.SubItems.Count - 1];
                            else
                                top = item;
                        }
                        insertedArea = InsertRow(top, true, parentItem);
                        argsMatrix.NumOfElements = 1;
                        argsMatrix.Identifiers = new Object[] { parentItem };

                        object rowIdentifier = insertedArea.ContainedArea.RowIdentifiers[0];

                        ArrayList rowobjects = (ArrayList)this.RowCellAssoc[parentItem];
                        if (rowobjects != null)
                            rowobjects.Add(parentItem);

                        FireOnMatrixChangeEvent(argsMatrix);
                        if (DataChanged != null)
                            DataChanged(this, new EventArgs());
                    }
                }
                return;
            }

            // For the icon
            FillIconIndex(childItem);

            // This is the previous sibling's position. For SubItems [x, y] and new item y, index
            // is 0, so y goes after x; for new item x, index is -1.
            int index = parentItem.SubItems.IndexOf(childItem) - 1;

            // With a previous sibling, the row goes right after that sibling's row. This assumes
            // the sibling row is in the grid.
            if (index >= 0)
            {
                CrossRefChildItem insertAfterItem = (CrossRefChildItem)parentItem.SubItems[index];
                insertedArea = InsertRow(insertAfterItem, true, childItem);
                argsMatrix.NumOfElements = 1;
                argsMatrix.Identifiers = new Object[] { childItem };

                object rowIdentifier = insertedArea.ContainedArea.RowIdentifiers[0];

                ArrayList rowobjects = (ArrayList)this.RowCellAssoc[childItem];
                if (rowobjects != null)
                    rowobjects.Add(childItem);
            }
            else if (crossRefGridView.checkBoxShowEmptyRef != null)
            {
                if (crossRefGridView.checkBoxShowEmptyRef.Checked == false)
                {
                    // A first child in the hidden-empty-parents mode may belong to a parent that
                    // was hidden while it was empty, so the parent's row is checked first.
                    int parentIndex = IndexFromRow(parentItem);

                    object rowIdentifier = AreaDescription.TopRow;
                    ArrayList rowobjects;
                    if (parentIndex < 0)
                    {
                        FillIconIndex(parentItem);
                        // The hidden parent is inserted at TopRow, with its icon filled first and
                        // false as the second argument, unlike the other placements, which pass
                        // true.
                        insertedArea = InsertRow(rowIdentifier, false, parentItem);
                        rowIdentifier = insertedArea.ContainedArea.RowIdentifiers[0];
                        rowobjects = (ArrayList)this.RowCellAssoc[parentItem];
                        if (rowobjects != null)
                            rowobjects.Add(parentItem);

                        // Reports both new rows, parent first, when the parent had to be added as
                        // well.
                        argsMatrix.NumOfElements = 2;
                        argsMatrix.Identifiers = new Object[] { parentItem, childItem };
                    }
                    else
                    {
                        argsMatrix.NumOfElements = 1;
                        argsMatrix.Identifiers = new Object[] { childItem };
                    }
                    // The first child always goes directly after its parent's row.
                    insertedArea = InsertRow(parentItem, true, childItem);
                    rowIdentifier = insertedArea.ContainedArea.RowIdentifiers[0];
                    rowobjects = (ArrayList)this.RowCellAssoc[childItem];
                    if (rowobjects != null)
                        rowobjects.Add(childItem);

                }
                else
                {
                    insertedArea = InsertRow(parentItem, true, childItem);
                    argsMatrix.NumOfElements = 1;
                    argsMatrix.Identifiers = new Object[] { childItem };

                    object rowIdentifier = insertedArea.ContainedArea.RowIdentifiers[0];

                    ArrayList rowobjects = (ArrayList)this.RowCellAssoc[childItem];
                    if (rowobjects != null)
                        rowobjects.Add(childItem);

                }
            }
            else
            {
                insertedArea = InsertRow(parentItem, true, childItem);
                argsMatrix.NumOfElements = 1;
                argsMatrix.Identifiers = new Object[] { childItem };

                object rowIdentifier = insertedArea.ContainedArea.RowIdentifiers[0];

                ArrayList rowobjects = (ArrayList)this.RowCellAssoc[childItem];
                if (rowobjects != null)
                    rowobjects.Add(childItem);
            }

            FireOnMatrixChangeEvent(argsMatrix);

            if (DataChanged != null)
                DataChanged(this, new EventArgs());
        }
        private void OnChildItemDeleted(object sender, ChildItemChangedEventArgs eventArgs)
        {
            if (inFillData)
                return;
            HandleItemDeleted(eventArgs);
        }
        /// <summary>
        /// Deletes a parent row (null ChildItem) or a child row, and reports -1. In the
        /// hidden-empty-parents mode, a parent left with no children is removed too and -2 is
        /// reported, with the parent listed before the child.
        /// </summary>
        private void HandleItemDeleted(ChildItemChangedEventArgs eventArgs)
        {
            MatrixChangeEventArgs argsMatrix = new MatrixChangeEventArgs();
            argsMatrix.EventType = MatrixChangeEventArgs.MatrixChangeType.RowsReplaced;
            argsMatrix.NumOfElements = -1;

            if (eventArgs.ChildItem == null)
            {
                DeleteRows(new object[] { eventArgs.ParentItem });
                argsMatrix.Identifiers = new Object[] { eventArgs.ParentItem };
            }
            else
            {
                DeleteRows(new object[] { eventArgs.ChildItem });
                if (crossRefGridView.checkBoxShowEmptyRef != null)
                {
                    if (crossRefGridView.checkBoxShowEmptyRef.Checked == false)
                    {
                        // SubItems is read after the deletion, so a count of 0 here means the
                        // deleted child was the last one.
                        if (eventArgs.ParentItem.SubItems.Count == 0)
                        {
                            DeleteRows(new object[] { eventArgs.ParentItem });

                            argsMatrix.NumOfElements = -2;
                            argsMatrix.Identifiers = new Object[] { eventArgs.ParentItem, eventArgs.ChildItem };
                        }
                        else
                        {
                            argsMatrix.Identifiers = new Object[] { eventArgs.ChildItem };
                        }
                    }
                    else
                    {
                        argsMatrix.Identifiers = new Object[] { eventArgs.ChildItem };
                    }
                }
                else
                {
                    argsMatrix.Identifiers = new Object[] { eventArgs.ChildItem };
                }
            }


            FireOnMatrixChangeEvent(argsMatrix);
            if (DataChanged != null)
                DataChanged(this, new EventArgs());
        }

        #endregion

        #region ViewData methods
        /// <summary>
        /// Exposes the static image table that is shared by every instance and by the Icon column;
        /// its integer values are the icon indices stored on items.
        /// </summary>
        public static ItemHashtable ImageItemHash
        {
            get
            {
                return imageItemHash;
            }
        }
        /// <summary>
        /// Returns an adjusted cell description for a certain column and row. The RewireTo cell is made read-only
        /// for child items without a property name and for parent items none of whose children has one.
        /// </summary>
        public override CellDescription CellDescriptionFactory(ObjectAttribute objAttribute, ItemHashtable itemHash, string colIdent, object rowIdent)
        {
            // Columns other than RewireTo, and row identifiers that are not CrossRefItems, get an
            // unrestricted description.
            CrossRefItem item = rowIdent as CrossRefItem;
            if (item == null || colIdent != "RewireTo")
                return new CellDescription(objAttribute, itemHash);
            CellDescription desc = new CellDescription(objAttribute, itemHash);

            if (item is CrossRefChildItem)
            {
                if ((item as CrossRefChildItem).NameOfProperty == string.Empty)
                    desc.cellRestriction = CellDescription.CellRestrictions.ReadOnly;
            }
            else
            {
                CrossRefParentItem parentItem = item as CrossRefParentItem;
                // Starts as read-only and is cleared at the first child that has a property name,
                // so a parent with no children stays read-only.
                bool readonlyCombEdit = true;
                foreach (CrossRefChildItem childItem in parentItem.SubItems)
                    if (childItem.NameOfProperty != string.Empty)
                    {
                        readonlyCombEdit = false;
                        break;
                    }
                if (readonlyCombEdit)
                    desc.cellRestriction = CellDescription.CellRestrictions.ReadOnly;
            }

            return desc;
        }
        #endregion



        #region Private memebers

        /// <summary>
        /// Number of constructed instances that have not been disposed; Dispose frees the shared
        /// images when this reaches 0.
        /// </summary>
        private static int liveInstanceCount = 0;
        internal bool inCleanUpBuffer = false;
        /// <summary>
        /// Set only for the duration of FillDataFromCrossRefObj; the four event handlers check it.
        /// </summary>
        bool inFillData = false;
        private const UInt32 Size = 1000;

        private IContext context;
        private CrossRefGridView crossRefGridView;
        /// <summary>
        /// Maps a type's full name to its icon index in imageItemHash, including the fallback index
        /// 1 for types that have no icon.
        /// </summary>
        internal static Hashtable typeToImageHash = new Hashtable();
        /// <summary>
        /// Maps each image to its icon index. Index 1 is the resource type icon, and scaled type
        /// icons get the following numbers in the order they are added.
        /// </summary>
        internal static ItemHashtable imageItemHash = new ItemHashtable();
        internal bool inGridUpdate = false;
        private bool isDisposed = false;

        #endregion

    }

}
