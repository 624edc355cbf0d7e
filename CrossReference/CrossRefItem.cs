using System;
using System.Collections;

using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.CrossReference
{
    /// <summary>
    /// One row of a cross-reference result. The grids bind its properties by member name
    /// (Name, Path, Comment, InfoText, ObjectType, NameOfProperty, Icon, RowCaption, RewireTo, Original).
    /// The display values are read from the project by FillInfo and kept until the next refresh.
    /// </summary>
    public abstract class CrossRefItem
    {
        #region Members

        private readonly CrossRefObject owner;
        private readonly HmiObjectHandle hmiObjectHandle;
        private string name = string.Empty;
        private string path = string.Empty;
        private string comment = string.Empty;
        private string infoText = string.Empty;
        private string objectType = string.Empty;
        private int icon;
        private bool propertyFilled;

        #endregion

        #region Constructors

        internal CrossRefItem(CrossRefObject owner, HmiObjectHandle hmiObjectHandle)
        {
            this.owner = owner;
            this.hmiObjectHandle = hmiObjectHandle ?? HmiObjectHandle.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The name shown to the user. Setting it renames the object in one transaction.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                IHmiObject shownObject = ShownObject;
                if (shownObject == null || string.IsNullOrEmpty(value) || value == shownObject.Name)
                    return;
                string transactionName = owner.MultiLangStringRename;
                using (UtahTransaction transaction = UtahTransaction.CreateTransaction(transactionName, owner.TransactionHost))
                {
                    transaction.CommitOnDispose = true;
                    shownObject.Name = value;
                    UtahTransaction.FinishUtahTransaction(transaction, true);
                }
                FillInfo();
            }
        }

        /// <summary>
        /// The folder path of the object shown to the user, e.g. "Project/Screens/Main".
        /// </summary>
        public string Path
        {
            get { return path; }
        }

        public string Comment
        {
            get { return comment; }
        }

        /// <summary>
        /// The type name of the object shown to the user.
        /// </summary>
        public string InfoText
        {
            get { return infoText; }
        }

        /// <summary>
        /// The full type name of the object shown to the user.
        /// </summary>
        public string ObjectType
        {
            get { return objectType; }
        }

        /// <summary>
        /// The property of the using object that holds the reference (empty for a parent).
        /// </summary>
        public virtual string NameOfProperty
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Index of the type icon in the grid's image table (0 = not looked up yet).
        /// </summary>
        public int Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        public int ImageIndex
        {
            get { return icon; }
        }

        public string RowCaption
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The object of the row: the used object for a parent, the using object for a child.
        /// </summary>
        public HmiObjectHandle HmiObjectHandle
        {
            get { return hmiObjectHandle; }
        }

        /// <summary>
        /// The tag the usage is to be redirected to (rewire).
        /// </summary>
        public abstract HmiObjectHandle RewireTo { get; set; }

        /// <summary>
        /// The tag before rewiring.
        /// </summary>
        public abstract HmiObjectHandle Original { get; }

        /// <summary>
        /// Whether the display values have been read.
        /// </summary>
        public bool PropertyFilled
        {
            get { return propertyFilled; }
        }

        internal CrossRefObject Owner
        {
            get { return owner; }
        }

        /// <summary>
        /// The object whose name, path, comment and type the row shows.
        /// </summary>
        internal abstract IHmiObject ShownObject { get; }

        #endregion

        #region Internal methods

        /// <summary>
        /// Reads the display values from the project; returns whether any of them changed.
        /// </summary>
        internal bool FillInfo()
        {
            IHmiObject shownObject = ShownObject;
            if (shownObject == null || owner == null)
                return false;

            IContext context = owner.Context;
            string newName = CrossRefObject.GetDisplayName(shownObject, context) ?? string.Empty;
            string newPath = owner.GetPath(shownObject);
            string newComment = string.Empty;
            IPropertyTable properties = shownObject.BaseHmiObject as IPropertyTable;
            if (properties != null)
                newComment = properties["Comment"] as string ?? string.Empty;
            string newInfoText = owner.GetTypeName(shownObject.HmiType);
            string newObjectType = shownObject.HmiType.FullName;

            bool changed = propertyFilled && (newName != name || newPath != path || newComment != comment || newInfoText != infoText || newObjectType != objectType);
            if (newObjectType != objectType)
                icon = 0;
            name = newName;
            path = newPath;
            comment = newComment;
            infoText = newInfoText;
            objectType = newObjectType;
            propertyFilled = true;
            return changed;
        }

        #endregion

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// A used object of the result; its SubItems are the usages.
    /// </summary>
    public class CrossRefParentItem : CrossRefItem
    {
        #region Members

        private readonly ArrayList subItems = new ArrayList();
        private HmiObjectHandle rewireTo;
        private bool crossRefDone;

        #endregion

        #region Constructors

        internal CrossRefParentItem(CrossRefObject owner, IHmiObject hmiObject)
            : base(owner, hmiObject.Handle)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The usages (CrossRefChildItem), in the order of the object's back references.
        /// </summary>
        public ArrayList SubItems
        {
            get { return subItems; }
        }

        /// <summary>
        /// Whether the usages have been collected.
        /// </summary>
        public bool CrossRefDone
        {
            get { return crossRefDone; }
        }

        /// <summary>
        /// Setting it on the parent sets it on every usage that can be rewired.
        /// </summary>
        public override HmiObjectHandle RewireTo
        {
            get { return rewireTo ?? HmiObjectHandle; }
            set
            {
                rewireTo = value;
                foreach (CrossRefChildItem child in subItems)
                {
                    if (child.NameOfProperty.Length > 0)
                        child.RewireTo = value;
                }
            }
        }

        public override HmiObjectHandle Original
        {
            get { return HmiObjectHandle; }
        }

        internal override IHmiObject ShownObject
        {
            get { return HmiObjectHandle.GetHmiObject(Owner.Context); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Collects the usages again and reads the display values.
        /// </summary>
        public void Update()
        {
            ArrayList added;
            ArrayList removed;
            UpdateUsages(out added, out removed);
            FillInfo();
            foreach (CrossRefChildItem child in subItems)
                child.FillInfo();
        }

        /// <summary>
        /// Makes sure the usages are collected and the display values read.
        /// </summary>
        public void GetCrossReferenceInfo()
        {
            if (!crossRefDone)
            {
                Update();
                return;
            }
            if (!PropertyFilled)
                FillInfo();
            foreach (CrossRefChildItem child in subItems)
            {
                if (!child.PropertyFilled)
                    child.FillInfo();
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Brings SubItems in line with the object's back references: usages still present keep
        /// their item, new ones get a new item (display values read), gone ones are removed.
        /// </summary>
        internal void UpdateUsages(out ArrayList added, out ArrayList removed)
        {
            added = new ArrayList();
            removed = new ArrayList(subItems);
            ArrayList newSubItems = new ArrayList();

            IHmiObject hmiObject = HmiObjectHandle.GetHmiObject(Owner.Context);
            if (hmiObject != null)
            {
                IHmiObjectReferences references = hmiObject.BackReferences;
                for (int i = 0; i < references.Count; i++)
                {
                    HmiObjectHandle user = references[i];
                    string propertyName = references.GetPropertyName(i) ?? string.Empty;
                    if (user == null || user.IsEmpty || !Owner.IsListedUser(user))
                        continue;

                    CrossRefChildItem child = FindChild(removed, user, propertyName);
                    if (child != null)
                    {
                        removed.Remove(child);
                    }
                    else
                    {
                        child = new CrossRefChildItem(Owner, this, user, propertyName);
                        child.FillInfo();
                        added.Add(child);
                    }
                    newSubItems.Add(child);
                }
            }

            subItems.Clear();
            subItems.AddRange(newSubItems);
            crossRefDone = true;
        }

        internal bool HasUsageBy(HmiObjectHandle handle)
        {
            foreach (CrossRefChildItem child in subItems)
            {
                if (child.HmiObjectHandle == handle)
                    return true;
                IHmiObject shownObject = child.ShownObject;
                if (shownObject != null && shownObject.Handle == handle)
                    return true;
            }
            return false;
        }

        private static CrossRefChildItem FindChild(ArrayList children, HmiObjectHandle user, string propertyName)
        {
            foreach (CrossRefChildItem child in children)
            {
                if (child.HmiObjectHandle == user && child.NameOfProperty == propertyName)
                    return child;
            }
            return null;
        }

        #endregion
    }

    /// <summary>
    /// One usage of a parent item: the using object and the property that holds the reference.
    /// An inner object (a dynamic, a list entry, ...) is shown as its owner.
    /// </summary>
    public class CrossRefChildItem : CrossRefItem
    {
        #region Members

        private readonly CrossRefParentItem parent;
        private readonly string nameOfProperty;
        private HmiObjectHandle rewireTo;
        private bool rewireToChangedByHand;

        #endregion

        #region Constructors

        internal CrossRefChildItem(CrossRefObject owner, CrossRefParentItem parent, HmiObjectHandle user, string nameOfProperty)
            : base(owner, user)
        {
            this.parent = parent;
            this.nameOfProperty = nameOfProperty ?? string.Empty;
        }

        #endregion

        #region Properties

        public CrossRefParentItem Parent
        {
            get { return parent; }
        }

        public override string NameOfProperty
        {
            get { return nameOfProperty; }
        }

        /// <summary>
        /// The tag the usage is to be redirected to; the parent's tag until a preview or the user
        /// sets another one.
        /// </summary>
        public override HmiObjectHandle RewireTo
        {
            get { return rewireTo ?? Original; }
            set
            {
                rewireTo = value;
                rewireToChangedByHand = value != null && value != Original;
            }
        }

        public override HmiObjectHandle Original
        {
            get { return parent == null ? HmiObjectHandle.Empty : parent.HmiObjectHandle; }
        }

        internal override IHmiObject ShownObject
        {
            get
            {
                IContext context = Owner == null ? null : Owner.Context;
                return CrossRefObject.GetObjectToShowUser(HmiObjectHandle.GetHmiObject(context), context);
            }
        }

        /// <summary>
        /// Whether RewireTo names another tag than the original one.
        /// </summary>
        internal bool IsRewired
        {
            get { return nameOfProperty.Length > 0 && RewireTo != null && !RewireTo.IsEmpty && RewireTo != Original; }
        }

        internal bool RewireToChangedByHand
        {
            get { return rewireToChangedByHand; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Writes RewireTo into the property of the using object that holds the reference.
        /// </summary>
        public void RewireNow()
        {
            if (!IsRewired)
                return;
            IHmiObject user = HmiObjectHandle.GetHmiObject(Owner.Context);
            IPropertyTable properties = user as IPropertyTable;
            if (properties != null)
                properties[nameOfProperty] = RewireTo;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Sets RewireTo from a preview (not an edit by hand).
        /// </summary>
        internal void SetRewireTo(HmiObjectHandle handle)
        {
            rewireTo = handle;
            rewireToChangedByHand = false;
        }

        #endregion
    }
}
