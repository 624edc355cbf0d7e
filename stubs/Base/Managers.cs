// Stand-in for the host workbench framework: the object managers (one per type), the manager host and the member selectors.
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The workbench's context: services, the parent context and the project.
    /// </summary>
    public interface IContext : IServiceProvider
    {
        IContext Parent { get; }
        IHmiObject Project { get; }
    }

    /// <summary>
    /// Objects of one type by id or parent.
    /// </summary>
    public interface IHmiObjects
    {
        IHmiObject GetHmiObject(Guid id);
        IHmiObjectCollection GetHmiObjectCollection(IHmiObjectMemberSelector memberSelector, HmiObjectHandle parent, string orderBy);
    }

    /// <summary>
    /// Loads the objects of one type that a selector admits.
    /// </summary>
    public interface IHmiObjectManagerDataAccess
    {
        IList LoadObjects(int startIndex, int count, IHmiObjectMemberSelector memberSelector, bool returnBase, bool loadChildren, bool storeToResults);
    }

    /// <summary>
    /// The texts of one type.
    /// </summary>
    public interface IHmiObjectManagerResources
    {
        string HmiTypeName { get; }
        string GetString(string id);
    }

    /// <summary>
    /// The icon of an object.
    /// </summary>
    public interface IHmiObjectResources
    {
        Icon GetInstanceIcon();
    }

    /// <summary>
    /// All managers, by type or type full name.
    /// </summary>
    public interface IManagerHost
    {
        IHmiObjects this[Type type] { get; }
        IHmiObjects this[string typeFullName] { get; }
        IList GetTypesFullName();
        IEnumerator GetEnumerator();
    }

    /// <summary>
    /// The manager of one type: keeps the objects of its type.
    /// </summary>
    public class HmiObjectManager : IHmiObjects, IHmiObjectManagerDataAccess, IHmiObjectManagerResources
    {
        private readonly HmiProjectData data;
        private readonly Type hmiType;
        private readonly string hmiTypeName;

        public HmiObjectManager(HmiProjectData data, Type hmiType, string hmiTypeName)
        {
            this.data = data;
            this.hmiType = hmiType;
            this.hmiTypeName = hmiTypeName;
        }

        public Type HmiType
        {
            get { return hmiType; }
        }

        public string HmiTypeName
        {
            get { return hmiTypeName; }
        }

        public string GetString(string id)
        {
            return id;
        }

        public IHmiObject GetHmiObject(Guid id)
        {
            if (data == null)
                return null;
            foreach (HmiObject obj in data.GetObjectsOfType(hmiType))
            {
                if (obj.Id == id)
                    return obj;
            }
            return null;
        }

        public IHmiObjectCollection GetHmiObjectCollection(IHmiObjectMemberSelector memberSelector, HmiObjectHandle parent, string orderBy)
        {
            ArrayList list = new ArrayList();
            foreach (HmiObject obj in Select(memberSelector as MemberSelector ?? new MemberSelector(new ExcludeFilter(true, true, true))))
            {
                if (obj.Parent == parent)
                    list.Add(obj);
            }
            if (orderBy == "Name ASC")
                list.Sort(new NameComparer());
            return new HmiObjectCollection(list);
        }

        public IList LoadObjects(int startIndex, int count, IHmiObjectMemberSelector memberSelector, bool returnBase, bool loadChildren, bool storeToResults)
        {
            ArrayList list = Select(memberSelector as MemberSelector);
            if (startIndex > 0)
                list.RemoveRange(0, Math.Min(startIndex, list.Count));
            if (count > 0 && list.Count > count)
                list.RemoveRange(count, list.Count - count);
            return list;
        }

        /// <summary>
        /// The objects of this type that the selector admits: exclude flags, the parent and the filter text
        /// (evaluated by System.Data over Name, Deleted, Internal, CreateTime and LastModified).
        /// </summary>
        private ArrayList Select(MemberSelector selector)
        {
            ArrayList candidates = data == null ? new ArrayList() : data.GetObjectsOfType(hmiType);
            if (selector == null)
                return candidates;
            DataTable table = new DataTable();
            table.Locale = CultureInfo.InvariantCulture;
            table.Columns.Add("Index", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Deleted", typeof(int));
            table.Columns.Add("Internal", typeof(int));
            table.Columns.Add("CreateTime", typeof(DateTime));
            table.Columns.Add("LastModified", typeof(DateTime));
            for (int i = 0; i < candidates.Count; i++)
            {
                HmiObject obj = (HmiObject)candidates[i];
                if (selector.Exclude != null && !selector.Exclude.Admits(obj))
                    continue;
                if (selector.Parent != null && obj.Parent != selector.Parent)
                    continue;
                table.Rows.Add(i, obj.Name, obj.Deleted ? 1 : 0, obj.Internal ? 1 : 0, obj.CreateTime, obj.LastModified);
            }
            ArrayList result = new ArrayList();
            foreach (DataRow row in table.Select(selector.Filter == null ? null : selector.Filter.Text))
                result.Add(candidates[(int)row["Index"]]);
            return result;
        }

        private class NameComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                return string.Compare(((IHmiObject)x).Name, ((IHmiObject)y).Name, StringComparison.Ordinal);
            }
        }
    }

    /// <summary>
    /// The managers of the workbench.
    /// </summary>
    public class ManagerHost : IManagerHost
    {
        private readonly Hashtable managers = new Hashtable();
        private readonly ArrayList order = new ArrayList();

        public void Register(Type type, object manager)
        {
            if (!order.Contains(type.FullName))
                order.Add(type.FullName);
            managers[type.FullName] = manager;
        }

        public IHmiObjects this[Type type]
        {
            get { return type == null ? null : this[type.FullName]; }
        }

        public IHmiObjects this[string typeFullName]
        {
            get { return typeFullName == null ? null : managers[typeFullName] as IHmiObjects; }
        }

        public IList GetTypesFullName()
        {
            return new ArrayList(order);
        }

        public IEnumerator GetEnumerator()
        {
            ArrayList list = new ArrayList();
            foreach (string typeFullName in order)
                list.Add(managers[typeFullName]);
            return list.GetEnumerator();
        }
    }

    /// <summary>
    /// Chooses which objects a load returns.
    /// </summary>
    public interface IHmiObjectMemberSelector
    {
    }

    /// <summary>
    /// Which objects to leave out: deleted, internal, prototypes.
    /// </summary>
    public class ExcludeFilter
    {
        private readonly bool deleted;
        private readonly bool internalObjects;

        public ExcludeFilter(bool deleted, bool internalObjects, bool prototypes)
        {
            this.deleted = deleted;
            this.internalObjects = internalObjects;
        }

        internal bool Admits(HmiObject obj)
        {
            return !(deleted && obj.Deleted) && !(internalObjects && obj.Internal);
        }
    }

    /// <summary>
    /// A filter text over the object's Name, Deleted, Internal, CreateTime and LastModified.
    /// </summary>
    public class StringFilter
    {
        public StringFilter(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }

    /// <summary>
    /// Only the objects under this parent.
    /// </summary>
    public class ParentFilter
    {
        public ParentFilter(HmiObjectHandle parent)
        {
            Parent = parent;
        }

        public HmiObjectHandle Parent { get; private set; }
    }

    /// <summary>
    /// The combination of the filters.
    /// </summary>
    public class MemberSelector : IHmiObjectMemberSelector
    {
        public static readonly MemberSelector NoPrototypes = new MemberSelector(new ExcludeFilter(false, false, true));

        public MemberSelector(ExcludeFilter exclude)
        {
            Exclude = exclude;
        }

        public MemberSelector(ExcludeFilter exclude, ParentFilter parent)
        {
            Exclude = exclude;
            Parent = parent == null ? null : parent.Parent;
        }

        public MemberSelector(ExcludeFilter exclude, StringFilter filter, ParentFilter parent)
            : this(exclude, parent)
        {
            Filter = filter;
        }

        internal ExcludeFilter Exclude { get; private set; }

        internal HmiObjectHandle Parent { get; private set; }

        internal StringFilter Filter { get; private set; }
    }

    /// <summary>
    /// The usual selector: no deleted, internal or prototype objects.
    /// </summary>
    public static class Selector
    {
        public static MemberSelector Create()
        {
            return new MemberSelector(new ExcludeFilter(true, true, true));
        }
    }

    /// <summary>
    /// A selector for the objects under one parent that a filter text admits.
    /// </summary>
    public static class ParentSelector
    {
        public static MemberSelector Create(string filter, HmiObjectHandle parent)
        {
            return new MemberSelector(new ExcludeFilter(false, false, true), new StringFilter(filter), new ParentFilter(parent));
        }
    }

    /// <summary>
    /// The types that may stand under an object.
    /// </summary>
    public interface INameService
    {
        IEnumerator GetValidHmiTypes(HmiObjectHandle parent);
    }
}
