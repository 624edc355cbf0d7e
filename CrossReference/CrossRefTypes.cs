using System;
using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.CrossReference
{
    #region Enumerations

    /// <summary>
    /// The kinds of views that show a cross-reference result. TargetView is the cross-reference
    /// editor, SourceView (Find) the found list of "find in project", RewireView the rewire wizard.
    /// </summary>
    [Flags]
    public enum CrossRefGridViewTypes
    {
        TargetView = 0,
        SourceView = 1,
        Find = SourceView,
        UsedBy = 2,
        DetailedInfo = 4,
        RewireView = UsedBy | DetailedInfo
    }

    /// <summary>
    /// The column a cross-reference result is sorted by.
    /// </summary>
    public enum SortByColumn
    {
        ColumnNames,
        ColumnIcon,
        ColumnPath
    }

    /// <summary>
    /// The direction of a sort: FolderFirst sorts ascending with folders on top, FolderLast sorts
    /// descending with folders at the end.
    /// </summary>
    public enum SortOrder
    {
        FolderFirst,
        FolderLast
    }

    #endregion

    #region Event arguments and delegates

    /// <summary>
    /// The progress of a cross-reference run in percent (0..100).
    /// </summary>
    public class CrossReferenceProgressEventArgs : EventArgs
    {
        private readonly int percentage;

        public CrossReferenceProgressEventArgs(int percentage)
        {
            this.percentage = percentage;
        }

        public int Percentage
        {
            get { return percentage; }
        }
    }

    public delegate void CrossReferenceProgressEventHandler(object sender, CrossReferenceProgressEventArgs args);

    /// <summary>
    /// One usage of a parent item was added or removed. A null ChildItem stands for the parent
    /// entry itself.
    /// </summary>
    public class ChildItemChangedEventArgs : EventArgs
    {
        private readonly CrossRefParentItem parentItem;
        private readonly CrossRefChildItem childItem;

        public ChildItemChangedEventArgs(CrossRefParentItem parentItem, CrossRefChildItem childItem)
        {
            this.parentItem = parentItem;
            this.childItem = childItem;
        }

        public CrossRefParentItem ParentItem
        {
            get { return parentItem; }
        }

        public CrossRefChildItem ChildItem
        {
            get { return childItem; }
        }
    }

    public delegate void ChildItemChangedEventHandler(object sender, ChildItemChangedEventArgs args);

    /// <summary>
    /// Several usages of a parent item were added or removed at once.
    /// </summary>
    public class ChildItemsChangedEventArgs : EventArgs
    {
        private readonly CrossRefParentItem parentItem;
        private readonly ArrayList childItems;

        public ChildItemsChangedEventArgs(CrossRefParentItem parentItem, ArrayList childItems)
        {
            this.parentItem = parentItem;
            this.childItems = childItems;
        }

        public CrossRefParentItem ParentItem
        {
            get { return parentItem; }
        }

        public ArrayList ChildItems
        {
            get { return childItems; }
        }
    }

    public delegate void ChildItemsChangedEventHandler(object sender, ChildItemsChangedEventArgs args);

    #endregion
}

namespace Siemens.Welrator.Hmi.Utah.CrossReference.Common
{
}
