using System;
using System.Collections;

using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Scripting;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Project;

namespace Siemens.Welrator.Hmi.Utah.CrossReference
{
    /// <summary>
    /// The result of a cross-reference run: for each given object a parent item, and under it one
    /// child item per usage (the using object and the property that holds the reference).
    /// The result follows the project: object events are buffered while HandleObjectEvent is
    /// false and applied by ClearObjectEventsBuffer, which reports the row changes by the
    /// ChildItem* events.
    /// </summary>
    public class CrossRefObject : IDisposable
    {
        #region Events

        /// <summary>
        /// The whole result changed (new run, sort); the views fill their rows again.
        /// </summary>
        public event EventHandler DataChanged;

        /// <summary>
        /// Display values of rows changed (rename, comment, culture).
        /// </summary>
        public event EventHandler ItemNameChanged;

        public event ChildItemChangedEventHandler ChildItemCreated;

        public event ChildItemChangedEventHandler ChildItemDeleted;

        public event ChildItemsChangedEventHandler ChildItemsCreated;

        public event ChildItemsChangedEventHandler ChildItemsDeleted;

        public event CrossReferenceProgressEventHandler CrossReferenceProgress;

        #endregion

        #region Members

        private enum ObjectEventKind
        {
            Changed,
            Deleted,
            Renamed,
            Created
        }

        /// <summary>
        /// An object event waiting in the buffer.
        /// </summary>
        private class BufferedObjectEvent
        {
            internal BufferedObjectEvent(ObjectEventKind kind, IHmiObject hmiObject)
            {
                Kind = kind;
                HmiObject = hmiObject;
            }

            internal ObjectEventKind Kind { get; private set; }

            internal IHmiObject HmiObject { get; private set; }
        }

        private ArrayList itemList = new ArrayList();
        private ArrayList startingObjects = new ArrayList();
        private ArrayList selectedHmiObjectList = new ArrayList();
        private ArrayList objectEventsBuffer = new ArrayList();
        private Hashtable folderDisplayNameHash = new Hashtable();
        private CrossRefGridViewTypes crossRefGridViewType = CrossRefGridViewTypes.TargetView;
        private CrossReferenceManager crossRefManager;
        private ITransactionHost transactionHost;
        private MultiLanguageString multiLangStringRename;
        private CrossRefChildItem protoTypeObject;
        private bool handleObjectEvent = true;
        private bool isSorted;
        private SortByColumn sortColumn = SortByColumn.ColumnNames;
        private SortOrder sortOrder = SortOrder.FolderFirst;
        private bool disposed;

        #endregion

        #region Properties

        /// <summary>
        /// The parent items (CrossRefParentItem), one per cross-referenced object.
        /// </summary>
        public ArrayList ItemList
        {
            get { return itemList; }
        }

        /// <summary>
        /// The objects (and folders) the user started the cross-reference from.
        /// </summary>
        public IList StartingObjects
        {
            get { return startingObjects; }
        }

        /// <summary>
        /// The object the result started from (the first starting object).
        /// </summary>
        public HmiObjectHandle Parent
        {
            get
            {
                IHmiObject first = startingObjects.Count > 0 ? startingObjects[0] as IHmiObject : null;
                return first == null ? HmiObjectHandle.Empty : first.Handle;
            }
        }

        public CrossRefGridViewTypes CrossRefGridViewType
        {
            get { return crossRefGridViewType; }
            set { crossRefGridViewType = value; }
        }

        public CrossReferenceManager CrossRefManager
        {
            get { return crossRefManager; }
            set { crossRefManager = value; }
        }

        /// <summary>
        /// Where renames of items run their transactions.
        /// </summary>
        public ITransactionHost TransactionHost
        {
            get { return transactionHost; }
            set { transactionHost = value; }
        }

        /// <summary>
        /// The name of the transaction of a rename.
        /// </summary>
        public MultiLanguageString MultiLangStringRename
        {
            get { return multiLangStringRename; }
            set { multiLangStringRename = value; }
        }

        /// <summary>
        /// An item without an object, for the column help of the grids.
        /// </summary>
        public object ProtoTypeObject
        {
            get
            {
                if (protoTypeObject == null)
                    protoTypeObject = new CrossRefChildItem(null, null, HmiObjectHandle.Empty, string.Empty);
                return protoTypeObject;
            }
        }

        /// <summary>
        /// Whether the result is sorted; a new run keeps the last sort while it is set.
        /// </summary>
        public bool IsSorted
        {
            get { return isSorted; }
            set { isSorted = value; }
        }

        /// <summary>
        /// Handles of objects: when not empty, only usages by these objects (or by objects inside
        /// them) are listed (rewire).
        /// </summary>
        public ArrayList SelectedHmiObjectList
        {
            get { return selectedHmiObjectList; }
        }

        /// <summary>
        /// The usages whose RewireTo names another tag than the original one.
        /// </summary>
        public ArrayList RewiredChildItems
        {
            get
            {
                ArrayList rewired = new ArrayList();
                foreach (CrossRefParentItem parent in itemList)
                {
                    foreach (CrossRefChildItem child in parent.SubItems)
                    {
                        if (child.IsRewired)
                            rewired.Add(child);
                    }
                }
                return rewired;
            }
        }

        /// <summary>
        /// True: object events are applied at once; false: they wait in the buffer.
        /// </summary>
        public bool HandleObjectEvent
        {
            get { return handleObjectEvent; }
            set { handleObjectEvent = value; }
        }

        public int CountOfEventsInBuffer
        {
            get { return objectEventsBuffer.Count; }
        }

        internal IContext Context
        {
            get
            {
                if (crossRefManager != null && crossRefManager.Context != null)
                    return crossRefManager.Context;
                return transactionHost == null ? null : transactionHost.Context;
            }
        }

        #endregion

        #region Cross reference

        /// <summary>
        /// Adds to the result one parent item per object (in order, skipping objects already
        /// listed) with its usages; callers Clear first for a new result. Raises
        /// CrossReferenceProgress while it runs and DataChanged at the end.
        /// </summary>
        /// <param name="hmiObjects">the objects (IHmiObject) to cross-reference</param>
        public void DoCrossReference(ArrayList hmiObjects)
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().Name);

            Hashtable done = new Hashtable();
            foreach (CrossRefParentItem listed in itemList)
                done[listed.HmiObjectHandle] = true;
            int count = hmiObjects == null ? 0 : hmiObjects.Count;
            int lastPercentage = 0;
            RaiseProgress(0);
            for (int i = 0; i < count; i++)
            {
                IHmiObject hmiObject = hmiObjects[i] as IHmiObject;
                if (hmiObject != null && !done.ContainsKey(hmiObject.Handle))
                {
                    done[hmiObject.Handle] = true;
                    CrossRefParentItem parent = new CrossRefParentItem(this, hmiObject);
                    parent.Update();
                    itemList.Add(parent);
                }
                int percentage = (i + 1) * 100 / count;
                if (percentage != lastPercentage && percentage < 100)
                {
                    lastPercentage = percentage;
                    RaiseProgress(percentage);
                }
            }
            if (isSorted)
                SortItems();
            RaiseProgress(100);
            RaiseDataChanged();
        }

        public void DoCrossReference(IHmiObject[] hmiObjects)
        {
            DoCrossReference(hmiObjects == null ? null : new ArrayList(hmiObjects));
        }

        /// <summary>
        /// Empties the result and the starting objects.
        /// </summary>
        public void Clear()
        {
            itemList.Clear();
            startingObjects.Clear();
            objectEventsBuffer.Clear();
        }

        /// <summary>
        /// Sorts the parent items and the usages of each by the column; FolderFirst ascending with
        /// folders first, FolderLast descending with folders last. Raises DataChanged.
        /// </summary>
        public void Sort(SortByColumn column, SortOrder order)
        {
            sortColumn = column;
            sortOrder = order;
            isSorted = true;
            SortItems();
            RaiseDataChanged();
        }

        private void SortItems()
        {
            itemList.Sort(new ItemComparer(itemList, sortColumn, sortOrder));
            foreach (CrossRefParentItem parent in itemList)
                parent.SubItems.Sort(new ItemComparer(parent.SubItems, sortColumn, sortOrder));
        }

        /// <summary>
        /// Sets RewireTo on the usages of a tag to the tag named newName (searched inside the
        /// folder when one is given); usages that cannot be redirected keep their tag.
        /// </summary>
        /// <param name="tag">the tag whose usages are to be rewired</param>
        /// <param name="newName">name of the new tag</param>
        /// <param name="folder">folder to search the new tag in, or empty for the whole project</param>
        /// <param name="keepChanges">keep RewireTo values that the user edited by hand</param>
        public void PutRewireToTagString(HmiObjectHandle tag, string newName, HmiObjectHandle folder, bool keepChanges)
        {
            CrossRefParentItem parent = FindParent(tag);
            if (parent == null)
                return;

            HmiObjectHandle newTag = FindTag(newName, folder);
            foreach (CrossRefChildItem child in parent.SubItems)
            {
                if (child.NameOfProperty.Length == 0)
                    continue;
                if (keepChanges && child.RewireToChangedByHand)
                    continue;
                child.SetRewireTo(newTag == null ? child.Original : newTag);
            }
        }

        private HmiObjectHandle FindTag(string name, HmiObjectHandle folder)
        {
            IContext context = Context;
            IManagerHost managerHost = context == null ? null : context.GetService(typeof(IManagerHost)) as IManagerHost;
            IHmiObjectManagerDataAccess tags = managerHost == null ? null : managerHost[TypeResolver.Tag] as IHmiObjectManagerDataAccess;
            if (tags == null || string.IsNullOrEmpty(name))
                return null;
            foreach (IHmiObject tag in tags.LoadObjects(0, 0, Selector.Create(), false, false, true))
            {
                if (tag.Name == name && (folder == null || folder.IsEmpty || IsInside(tag, folder)))
                    return tag.Handle;
            }
            return null;
        }

        #endregion

        #region Object events

        public void OnObjectChanged(object sender, ObjectChangedEventArgs args)
        {
            HandleEvent(ObjectEventKind.Changed, args);
        }

        public void OnObjectDeleted(object sender, HmiObjectEventArgs args)
        {
            HandleEvent(ObjectEventKind.Deleted, args);
        }

        public void OnObjectRenamed(object sender, ObjectRenamedEventArgs args)
        {
            HandleEvent(ObjectEventKind.Renamed, args);
        }

        public void OnObjectCreated(object sender, HmiObjectEventArgs args)
        {
            HandleEvent(ObjectEventKind.Created, args);
        }

        /// <summary>
        /// The culture changed: folder and type names are read again.
        /// </summary>
        public void OnCultureChanged(object sender, HmiObjectEventArgs args)
        {
            ClearFolderDisplayNameHash();
            if (RefreshDisplayValues(null))
                RaiseItemNameChanged();
        }

        /// <summary>
        /// Forgets the cached display names of folders (used for Path).
        /// </summary>
        public void ClearFolderDisplayNameHash()
        {
            folderDisplayNameHash.Clear();
        }

        /// <summary>
        /// Applies the buffered object events to the result, raising the ChildItem* and
        /// ItemNameChanged events; returns whether anything changed.
        /// </summary>
        public bool ClearObjectEventsBuffer()
        {
            ArrayList events = objectEventsBuffer;
            objectEventsBuffer = new ArrayList();
            bool changed = false;
            foreach (BufferedObjectEvent objectEvent in events)
            {
                if (ApplyObjectEvent(objectEvent))
                    changed = true;
            }
            return changed;
        }

        private void HandleEvent(ObjectEventKind kind, HmiObjectEventArgs args)
        {
            if (disposed || args == null || args.HmiObject == null)
                return;
            BufferedObjectEvent objectEvent = new BufferedObjectEvent(kind, args.HmiObject);
            if (handleObjectEvent)
                ApplyObjectEvent(objectEvent);
            else
                objectEventsBuffer.Add(objectEvent);
        }

        private bool ApplyObjectEvent(BufferedObjectEvent objectEvent)
        {
            switch (objectEvent.Kind)
            {
                case ObjectEventKind.Renamed:
                    return ApplyRename(objectEvent.HmiObject);
                case ObjectEventKind.Deleted:
                    return ApplyDelete(objectEvent.HmiObject);
                case ObjectEventKind.Created:
                    return ApplyCreate(objectEvent.HmiObject);
                default:
                    return ApplyChange(objectEvent.HmiObject);
            }
        }

        private bool ApplyRename(IHmiObject hmiObject)
        {
            if (TypeResolver.IsFolder(hmiObject.HmiType))
                ClearFolderDisplayNameHash();
            // A renamed folder or screen changes the path of the objects inside it too.
            if (!RefreshDisplayValues(null))
                return false;
            RaiseItemNameChanged();
            return true;
        }

        private bool ApplyDelete(IHmiObject hmiObject)
        {
            bool changed = false;
            HmiObjectHandle handle = hmiObject.Handle;
            foreach (CrossRefParentItem parent in (ArrayList)itemList.Clone())
            {
                if (parent.HmiObjectHandle == handle)
                {
                    RemoveParent(parent);
                    changed = true;
                }
                else if (parent.HasUsageBy(handle) && UpdateParent(parent))
                {
                    changed = true;
                }
            }
            return changed;
        }

        private bool ApplyCreate(IHmiObject hmiObject)
        {
            bool changed = false;
            if (FindParent(hmiObject.Handle) == null && IsInStartingFolder(hmiObject))
            {
                CrossRefParentItem parent = new CrossRefParentItem(this, hmiObject.BaseHmiObject);
                parent.Update();
                itemList.Add(parent);
                RaiseChildItemCreated(parent, null);
                if (parent.SubItems.Count > 0)
                    RaiseChildItemsCreated(parent, new ArrayList(parent.SubItems));
                changed = true;
            }
            if (UpdateReferencedParents(hmiObject))
                changed = true;
            return changed;
        }

        private bool ApplyChange(IHmiObject hmiObject)
        {
            bool changed = UpdateReferencedParents(hmiObject);
            if (RefreshDisplayValues(hmiObject.Handle))
            {
                RaiseItemNameChanged();
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Collects the usages again of the parents that the object references now or used before.
        /// </summary>
        private bool UpdateReferencedParents(IHmiObject hmiObject)
        {
            ArrayList referenced = new ArrayList();
            IHmiObjectReferences references = hmiObject.ForwardReferences;
            for (int i = 0; i < references.Count; i++)
                referenced.Add(references[i]);

            bool changed = false;
            foreach (CrossRefParentItem parent in (ArrayList)itemList.Clone())
            {
                if ((referenced.Contains(parent.HmiObjectHandle) || parent.HasUsageBy(hmiObject.Handle)) && UpdateParent(parent))
                    changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Collects the usages of one parent again and reports the removed and added ones.
        /// </summary>
        private bool UpdateParent(CrossRefParentItem parent)
        {
            int countBefore = parent.SubItems.Count;
            ArrayList added;
            ArrayList removed;
            parent.UpdateUsages(out added, out removed);

            if (removed.Count == 1)
                RaiseChildItemDeleted(parent, (CrossRefChildItem)removed[0]);
            else if (removed.Count > 1)
                RaiseChildItemsDeleted(parent, removed);

            // Several usages of a parent that had none go below it in one go; otherwise each is
            // placed after its predecessor.
            if (added.Count > 1 && countBefore - removed.Count == 0)
            {
                RaiseChildItemsCreated(parent, added);
            }
            else
            {
                foreach (CrossRefChildItem child in added)
                    RaiseChildItemCreated(parent, child);
            }

            // The parent entry itself: a view that hides unused objects drops it now.
            if (removed.Count > 1 && parent.SubItems.Count == 0)
                RaiseChildItemCreated(parent, null);

            return added.Count > 0 || removed.Count > 0;
        }

        private void RemoveParent(CrossRefParentItem parent)
        {
            ArrayList children = new ArrayList(parent.SubItems);
            parent.SubItems.Clear();
            if (children.Count > 0)
                RaiseChildItemsDeleted(parent, children);
            itemList.Remove(parent);
            RaiseChildItemDeleted(parent, null);
        }

        /// <summary>
        /// Reads the display values again (of the rows of one object, or of all rows for an empty
        /// handle); returns whether any changed.
        /// </summary>
        private bool RefreshDisplayValues(HmiObjectHandle handle)
        {
            bool changed = false;
            foreach (CrossRefParentItem parent in itemList)
            {
                if ((handle == null || parent.HmiObjectHandle == handle) && parent.FillInfo())
                    changed = true;
                foreach (CrossRefChildItem child in parent.SubItems)
                {
                    if (handle != null && child.HmiObjectHandle != handle)
                    {
                        IHmiObject shownObject = child.ShownObject;
                        if (shownObject == null || shownObject.Handle != handle)
                            continue;
                    }
                    if (child.FillInfo())
                        changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// Whether a new object lies in a folder the user started the cross-reference from.
        /// </summary>
        private bool IsInStartingFolder(IHmiObject hmiObject)
        {
            if (!IsCrossReferenceableType(hmiObject.BaseHmiObject.HmiType, Context) || TypeResolver.IsFolder(hmiObject.HmiType))
                return false;
            foreach (object startingObject in startingObjects)
            {
                IHmiFolder folder = startingObject as IHmiFolder;
                if (folder != null && (folder.IsRoot || IsInside(hmiObject, folder.Handle)))
                    return true;
            }
            return false;
        }

        #endregion

        #region Internal helpers

        /// <summary>
        /// Whether a using object is to be listed: always, unless SelectedHmiObjectList names the
        /// objects whose usages alone are wanted.
        /// </summary>
        internal bool IsListedUser(HmiObjectHandle user)
        {
            if (selectedHmiObjectList.Count == 0)
                return true;
            if (selectedHmiObjectList.Contains(user))
                return true;
            IContext context = Context;
            IHmiObject userObject = user.GetHmiObject(context);
            if (userObject == null)
                return false;
            IHmiObject shownObject = GetObjectToShowUser(userObject, context);
            if (shownObject != null && selectedHmiObjectList.Contains(shownObject.Handle))
                return true;
            foreach (HmiObjectHandle selected in selectedHmiObjectList)
            {
                if (IsInside(userObject, selected))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The path of the folders (and owning objects) above an object, e.g. "Project/Screens/Main".
        /// </summary>
        internal string GetPath(IHmiObject hmiObject)
        {
            IContext context = Context;
            ArrayList names = new ArrayList();
            HmiObjectHandle handle = hmiObject.Parent;
            while (handle != null && !handle.IsEmpty && names.Count < 100)
            {
                IHmiObject ancestor = handle.GetHmiObject(context);
                if (ancestor == null || ancestor.HmiType == TypeResolver.Project)
                    break;
                names.Insert(0, TypeResolver.IsFolder(ancestor.HmiType) ? GetFolderDisplayName(ancestor) : ancestor.Name);
                handle = ancestor.Parent;
            }
            return string.Join("/", (string[])names.ToArray(typeof(string)));
        }

        /// <summary>
        /// The type name the object's manager gives, else the .NET type name.
        /// </summary>
        internal string GetTypeName(Type hmiType)
        {
            IContext context = Context;
            IManagerHost managerHost = context == null ? null : context.GetService(typeof(IManagerHost)) as IManagerHost;
            IHmiObjectManagerResources resources = managerHost == null ? null : managerHost[hmiType] as IHmiObjectManagerResources;
            if (resources != null && !string.IsNullOrEmpty(resources.HmiTypeName))
                return resources.HmiTypeName;
            return hmiType.Name;
        }

        private string GetFolderDisplayName(IHmiObject folder)
        {
            string displayName = folderDisplayNameHash[folder.Handle] as string;
            if (displayName == null)
            {
                displayName = GetDisplayName(folder, Context);
                folderDisplayNameHash[folder.Handle] = displayName;
            }
            return displayName;
        }

        private CrossRefParentItem FindParent(HmiObjectHandle handle)
        {
            foreach (CrossRefParentItem parent in itemList)
            {
                if (parent.HmiObjectHandle == handle)
                    return parent;
            }
            return null;
        }

        /// <summary>
        /// Whether the object lies below the given object (folder, screen, ...).
        /// </summary>
        private bool IsInside(IHmiObject hmiObject, HmiObjectHandle container)
        {
            IContext context = Context;
            HmiObjectHandle handle = hmiObject.Parent;
            for (int depth = 0; handle != null && !handle.IsEmpty && depth < 100; depth++)
            {
                if (handle == container)
                    return true;
                IHmiObject ancestor = handle.GetHmiObject(context);
                if (ancestor == null)
                    break;
                handle = ancestor.Parent;
            }
            return false;
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Whether objects of the type can be cross-referenced (the project's "CrossReferenceable"
        /// manager information).
        /// </summary>
        public static bool IsCrossReferenceableType(Type type, IContext context)
        {
            if (type == null || context == null)
                return false;
            IHmiProject project = context.Project as IHmiProject;
            if (project == null)
                return false;
            object value = project.ManagersInfoPool.GetAllManagerInformation("CrossReferenceable")[type.FullName];
            return value is bool && (bool)value;
        }

        /// <summary>
        /// Whether an object can be put in a cross-reference list: folders (standing for their
        /// objects) and objects of a cross-referenceable type.
        /// </summary>
        public static bool CanAddObjectHandleToCrossReferenceList(IHmiObject hmiObject, IContext context)
        {
            if (hmiObject == null)
                return false;
            if (TypeResolver.IsFolder(hmiObject.HmiType))
                return true;
            return IsCrossReferenceableType(hmiObject.BaseHmiObject.HmiType, context);
        }

        /// <summary>
        /// The object the user knows for an inner object: a dynamic is shown as the object it
        /// belongs to, a parameter or a function list entry as the object whose function list holds
        /// it, a curve, axis or column as its view; any other object as itself.
        /// </summary>
        public static IHmiObject GetObjectToShowUser(IHmiObject hmiObject, IContext context)
        {
            if (hmiObject == null || TypeResolver.IsTag(hmiObject.HmiType))
                return hmiObject;

            IHmiObject objectToShow = hmiObject;
            Type hmiType = hmiObject.HmiType;
            if (TypeResolver.IsDynamic(hmiType))
            {
                IHmiObject baseObject = hmiObject.BaseHmiObject;
                if (baseObject != null)
                    objectToShow = baseObject.Parent.GetHmiObject(context);
            }
            else if (TypeResolver.IsParameterInstance(hmiType))
            {
                IFunctionListEntry functionListEntry = hmiObject.Parent.GetHmiObject(context) as IFunctionListEntry;
                if (functionListEntry != null)
                    objectToShow = GetHandleReferringFle(functionListEntry, context).GetHmiObject(context);
            }
            else if (TypeResolver.IsFunctionListEntry(hmiType))
            {
                objectToShow = GetHandleReferringFle(hmiObject as IFunctionListEntry, context).GetHmiObject(context);
            }
            else if (TypeResolver.IsCurve(hmiType) || TypeResolver.IsXYCurve(hmiType) || TypeResolver.IsYValueAxis(hmiType) || TypeResolver.IsTableColumn(hmiType))
            {
                objectToShow = hmiObject.Parent.GetHmiObject(context);
            }
            return objectToShow ?? hmiObject;
        }

        /// <summary>
        /// The name shown for an object; a typed folder is shown by its manager's name for it.
        /// </summary>
        public static string GetDisplayName(IHmiObject hmiObject, IContext context)
        {
            if (hmiObject == null)
                return string.Empty;
            IHmiFolder folder = hmiObject.BaseHmiObject as IHmiFolder;
            if (folder == null)
                return hmiObject.Name;

            if (folder.FolderType != FolderTypes.Other && !folder.IsRoot && context != null)
            {
                IManagerHost managerHost = context.GetService(typeof(IManagerHost)) as IManagerHost;
                IHmiObjectManagerResources resources = managerHost == null ? null : managerHost[folder.SourceHmiType] as IHmiObjectManagerResources;
                if (resources != null)
                {
                    string name = resources.GetString(folder.Name);
                    if (!string.IsNullOrEmpty(name))
                        return name;
                }
            }
            return folder.DisplayName;
        }

        /// <summary>
        /// The object whose event holds the function list of the entry (the function list's user,
        /// else the object the list belongs to).
        /// </summary>
        public static HmiObjectHandle GetHandleReferringFle(IFunctionListEntry functionListEntry, IContext context)
        {
            if (functionListEntry == null)
                return HmiObjectHandle.Empty;
            IHmiObject functionList = functionListEntry.Parent.GetHmiObject(context);
            if (functionList == null)
                return HmiObjectHandle.Empty;
            IHmiObjectReferences users = functionList.BackReferences;
            if (users.Count > 0)
                return users[0];
            return functionList.Parent;
        }

        /// <summary>
        /// The names of the properties of a type that hold references, as found on the objects of
        /// that type in the loaded projects.
        /// </summary>
        public static string[] GetXRefPropertiesForType(Type hmiType)
        {
            ArrayList names = new ArrayList();
            if (hmiType == null)
                return new string[0];
            foreach (IContext context in CrossReferenceManager.GetLiveContexts())
            {
                IManagerHost managerHost = context.GetService(typeof(IManagerHost)) as IManagerHost;
                IHmiObjectManagerDataAccess objects = managerHost == null ? null : managerHost[hmiType] as IHmiObjectManagerDataAccess;
                if (objects == null)
                    continue;
                foreach (IHmiObject hmiObject in objects.LoadObjects(0, 0, Selector.Create(), false, false, true))
                {
                    IHmiObjectReferences references = hmiObject.ForwardReferences;
                    for (int i = 0; i < references.Count; i++)
                    {
                        string propertyName = references.GetPropertyName(i);
                        if (!string.IsNullOrEmpty(propertyName) && !names.Contains(propertyName))
                            names.Add(propertyName);
                    }
                }
            }
            return (string[])names.ToArray(typeof(string));
        }

        #endregion

        #region Raising events

        private void RaiseProgress(int percentage)
        {
            if (CrossReferenceProgress != null)
                CrossReferenceProgress(this, new CrossReferenceProgressEventArgs(percentage));
        }

        private void RaiseDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }

        private void RaiseItemNameChanged()
        {
            if (ItemNameChanged != null)
                ItemNameChanged(this, EventArgs.Empty);
        }

        private void RaiseChildItemCreated(CrossRefParentItem parent, CrossRefChildItem child)
        {
            if (ChildItemCreated != null)
                ChildItemCreated(this, new ChildItemChangedEventArgs(parent, child));
        }

        private void RaiseChildItemDeleted(CrossRefParentItem parent, CrossRefChildItem child)
        {
            if (ChildItemDeleted != null)
                ChildItemDeleted(this, new ChildItemChangedEventArgs(parent, child));
        }

        private void RaiseChildItemsCreated(CrossRefParentItem parent, ArrayList children)
        {
            if (ChildItemsCreated != null)
                ChildItemsCreated(this, new ChildItemsChangedEventArgs(parent, children));
        }

        private void RaiseChildItemsDeleted(CrossRefParentItem parent, ArrayList children)
        {
            if (ChildItemsDeleted != null)
                ChildItemsDeleted(this, new ChildItemsChangedEventArgs(parent, children));
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases the result; the object is not used any more afterwards.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            itemList.Clear();
            startingObjects.Clear();
            selectedHmiObjectList.Clear();
            objectEventsBuffer.Clear();
            folderDisplayNameHash.Clear();
            crossRefManager = null;
            transactionHost = null;
            DataChanged = null;
            ItemNameChanged = null;
            ChildItemCreated = null;
            ChildItemDeleted = null;
            ChildItemsCreated = null;
            ChildItemsDeleted = null;
            CrossReferenceProgress = null;
        }

        #endregion

        #region Sorting

        /// <summary>
        /// Compares items by the sort column (then by name and path); folders go first when
        /// ascending and last when descending. Equal items keep their order.
        /// </summary>
        private class ItemComparer : IComparer
        {
            private readonly Hashtable positions = new Hashtable();
            private readonly SortByColumn column;
            private readonly SortOrder order;

            internal ItemComparer(IList items, SortByColumn column, SortOrder order)
            {
                for (int i = 0; i < items.Count; i++)
                    positions[items[i]] = i;
                this.column = column;
                this.order = order;
            }

            public int Compare(object x, object y)
            {
                if (x == y)
                    return 0;
                CrossRefItem a = (CrossRefItem)x;
                CrossRefItem b = (CrossRefItem)y;
                int direction = order == SortOrder.FolderFirst ? 1 : -1;

                bool aIsFolder = a.ObjectType == TypeResolver.Folder.FullName;
                bool bIsFolder = b.ObjectType == TypeResolver.Folder.FullName;
                if (aIsFolder != bIsFolder)
                    return (aIsFolder ? -1 : 1) * direction;

                int result;
                switch (column)
                {
                    case SortByColumn.ColumnIcon:
                        result = CompareTexts(a.ObjectType, b.ObjectType, a.Name, b.Name);
                        break;
                    case SortByColumn.ColumnPath:
                        result = CompareTexts(a.Path, b.Path, a.Name, b.Name);
                        break;
                    default:
                        result = CompareTexts(a.Name, b.Name, a.Path, b.Path);
                        break;
                }
                if (result != 0)
                    return result * direction;
                return ((int)positions[x]).CompareTo((int)positions[y]);
            }

            private static int CompareTexts(string first1, string first2, string second1, string second2)
            {
                int result = string.Compare(first1, first2, StringComparison.CurrentCultureIgnoreCase);
                if (result == 0)
                    result = string.Compare(second1, second2, StringComparison.CurrentCultureIgnoreCase);
                return result;
            }
        }

        #endregion
    }
}
