// Stand-in for the host workbench framework: the project object model (objects, handles, references).
using System;
using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// An object of the project.
    /// </summary>
    public interface IHmiObject
    {
        string Name { get; set; }
        Type HmiType { get; }
        Type SubType { get; }
        IHmiObject BaseHmiObject { get; }
        HmiObjectHandle Parent { get; }
        HmiObjectHandle Handle { get; }
        Guid Id { get; }
        bool Internal { get; }
        bool Undeletable { get; }
        DateTime CreateTime { get; }
        DateTime LastModified { get; }
        IHmiObjectReferences BackReferences { get; }
        IHmiObjectReferences ForwardReferences { get; }
        void Delete();
    }

    /// <summary>
    /// Named property values of an object.
    /// </summary>
    public interface IPropertyTable
    {
        ICollection Names { get; }
        object this[string name] { get; set; }
    }

    /// <summary>
    /// Named property values of an object, with a lookup.
    /// </summary>
    public interface IPropertyTableEx
    {
        ICollection Names { get; }
        object this[string name] { get; set; }
        bool Contains(string name);
    }

    /// <summary>
    /// Result of <see cref="HmiObject.GetProperty(string, out PropertyResults)"/>.
    /// </summary>
    public enum PropertyResults
    {
        Ok,
        NotFound
    }

    /// <summary>
    /// A reference to a project object by its id.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(HmiObjectHandleConverter))]
    public class HmiObjectHandle
    {
        public static readonly HmiObjectHandle Empty = new HmiObjectHandle(null);

        private readonly HmiObject target;

        internal HmiObjectHandle(HmiObject target)
        {
            this.target = target;
        }

        public bool IsEmpty
        {
            get { return target == null; }
        }

        public Type HmiType
        {
            get { return target == null ? null : target.HmiType; }
        }

        public string HmiTypeFullName
        {
            get { return target == null ? null : target.HmiType.FullName; }
        }

        public IHmiObject GetHmiObject(IContext context)
        {
            return target;
        }

        public IHmiObject GetHmiBaseObject(IContext context)
        {
            return target;
        }

        public override bool Equals(object obj)
        {
            HmiObjectHandle other = obj as HmiObjectHandle;
            return other != null && other.target == target;
        }

        public override int GetHashCode()
        {
            return target == null ? 0 : target.Id.GetHashCode();
        }

        public static bool operator ==(HmiObjectHandle a, HmiObjectHandle b)
        {
            return object.Equals(a, b);
        }

        public static bool operator !=(HmiObjectHandle a, HmiObjectHandle b)
        {
            return !object.Equals(a, b);
        }

        public override string ToString()
        {
            return target == null ? string.Empty : target.Name;
        }
    }

    /// <summary>
    /// The objects that reference an object (back) or that it references (forward), each with the property that holds the reference.
    /// </summary>
    public interface IHmiObjectReferences
    {
        int Count { get; }
        HmiObjectHandle this[int index] { get; }
        string GetPropertyName(int index);
        IList GetReferencingObjects(string typeFullName, IHmiObjectMemberSelector memberSelector, bool returnBase);
        HmiObjectEnumerator GetHmiObjectEnumerator(string[] typeFullNames, int startIndex, bool returnBase, bool loadChildren, bool storeToResults, IHmiObjectMemberSelector memberSelector);
    }

    /// <summary>
    /// Enumerates objects.
    /// </summary>
    public class HmiObjectEnumerator : IEnumerator, IDisposable
    {
        private readonly IList list;
        private int index = -1;

        public HmiObjectEnumerator(IList list)
        {
            this.list = list;
        }

        public object Current
        {
            get { return list[index]; }
        }

        public bool MoveNext()
        {
            return ++index < list.Count;
        }

        public void Reset()
        {
            index = -1;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A disposable list of objects.
    /// </summary>
    public interface IHmiObjectCollection : IEnumerable, IDisposable
    {
    }

    /// <summary>
    /// The list behind <see cref="IHmiObjectCollection"/>.
    /// </summary>
    public class HmiObjectCollection : ArrayList, IHmiObjectCollection
    {
        public HmiObjectCollection(ICollection items) : base(items)
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// An object of the project loaded from the project file: its named properties hold strings, or handles where they name another object.
    /// </summary>
    [System.ComponentModel.TypeDescriptionProvider(typeof(HmiObjectTypeDescriptionProvider))]
    public class HmiObject : IHmiObject, IPropertyTable, IPropertyTableEx
    {
        private readonly HmiProjectData data;
        private readonly Type hmiType;
        private readonly Guid id = Guid.NewGuid();
        private readonly Hashtable properties = new Hashtable();
        private readonly ArrayList propertyNames = new ArrayList();
        private string name;

        public HmiObject(HmiProjectData data, Type hmiType, string name, HmiObjectHandle parent)
        {
            this.data = data;
            this.hmiType = hmiType;
            this.name = name;
            Parent = parent ?? HmiObjectHandle.Empty;
            Handle = new HmiObjectHandle(this);
            CreateTime = LastModified = DateTime.Now;
        }

        public HmiProjectData Data
        {
            get { return data; }
        }

        public string Name
        {
            get { return name; }
            set
            {
                if (value == name)
                    return;
                string oldName = name;
                name = value;
                LastModified = DateTime.Now;
                data.RaiseRenamed(this, oldName);
            }
        }

        public Type HmiType
        {
            get { return hmiType; }
        }

        public Type SubType
        {
            get { return hmiType; }
        }

        public IHmiObject BaseHmiObject
        {
            get { return this; }
        }

        public HmiObjectHandle Parent { get; set; }

        public HmiObjectHandle Handle { get; private set; }

        public Guid Id
        {
            get { return id; }
        }

        public bool Internal { get; set; }

        public bool Undeletable { get; set; }

        public bool Deleted { get; set; }

        public string Comment
        {
            get { return properties["Comment"] as string ?? string.Empty; }
            set { this["Comment"] = value; }
        }

        public DateTime CreateTime { get; set; }

        public DateTime LastModified { get; set; }

        public IHmiObjectReferences BackReferences
        {
            get { return data.GetBackReferences(this); }
        }

        public IHmiObjectReferences ForwardReferences
        {
            get { return data.GetForwardReferences(this); }
        }

        public ICollection Names
        {
            get { return propertyNames; }
        }

        /// <summary>
        /// Reads or writes a property; a write raises ObjectChanged.
        /// </summary>
        public object this[string propertyName]
        {
            get { return properties[propertyName]; }
            set
            {
                SetPropertyQuiet(propertyName, value);
                LastModified = DateTime.Now;
                data.RaiseChanged(this, propertyName);
            }
        }

        internal void SetPropertyQuiet(string propertyName, object value)
        {
            if (!propertyNames.Contains(propertyName))
                propertyNames.Add(propertyName);
            properties[propertyName] = value;
        }

        public bool Contains(string propertyName)
        {
            return propertyNames.Contains(propertyName);
        }

        public object GetProperty(string propertyName, out PropertyResults result)
        {
            result = Contains(propertyName) ? PropertyResults.Ok : PropertyResults.NotFound;
            return properties[propertyName];
        }

        public void Delete()
        {
            if (Deleted)
                return;
            Deleted = true;
            data.RaiseDeleted(this);
        }

        public override string ToString()
        {
            return name;
        }
    }
}
