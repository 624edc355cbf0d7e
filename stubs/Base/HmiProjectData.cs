// Stand-in for the host workbench framework: the loaded project (the objects, their references and the object events).
using System;
using System.Collections;
using System.Xml;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Project;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// All objects of one project, loaded from a plain XML file: folders hold objects, the element name is the type,
    /// the attributes are the properties; an attribute whose value is another object's name is a reference.
    /// </summary>
    public class HmiProjectData
    {
        private static readonly string[] NotProperties = { "Name", "Deleted", "Internal", "CreateTime", "LastModified", "FolderType", "Number" };
        private readonly ArrayList objects = new ArrayList();

        /// <summary>
        /// Where the object events go (ObjectChanged, ObjectDeleted, ObjectRenamed, ObjectCreated).
        /// </summary>
        public IEventManager EventManager { get; set; }

        public HmiProject Project { get; private set; }

        public HmiFolder RootFolder { get; private set; }

        public IList Objects
        {
            get { return objects; }
        }

        public static HmiProjectData Load(string path)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);
            HmiProjectData data = new HmiProjectData();
            XmlElement root = document.DocumentElement;
            data.Project = new HmiProject(data, root.GetAttribute("Name"));
            data.RootFolder = new HmiFolder(data, root.GetAttribute("Name"), data.Project.Handle, FolderTypes.RootFolder);
            data.Project.StartFolder = data.RootFolder;
            data.objects.Add(data.RootFolder);
            ArrayList links = new ArrayList();
            data.LoadChildren(root, data.RootFolder, links);
            foreach (object[] link in links)
            {
                HmiObject owner = (HmiObject)link[0];
                string value = (string)link[2];
                HmiObject target = data.FindByName(value);
                owner.SetPropertyQuiet((string)link[1], target != null && target != owner ? (object)target.Handle : value);
            }
            return data;
        }

        private void LoadChildren(XmlElement element, HmiObject parent, ArrayList links)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child == null)
                    continue;
                HmiObject obj = CreateObject(child.Name, child.GetAttribute("Name"), parent.Handle, child.GetAttribute("FolderType"));
                obj.Deleted = child.GetAttribute("Deleted") == "1";
                obj.Internal = child.GetAttribute("Internal") == "1";
                if (child.HasAttribute("CreateTime"))
                    obj.CreateTime = DateTime.Parse(child.GetAttribute("CreateTime"), System.Globalization.CultureInfo.InvariantCulture);
                obj.LastModified = child.HasAttribute("LastModified") ? DateTime.Parse(child.GetAttribute("LastModified"), System.Globalization.CultureInfo.InvariantCulture) : obj.CreateTime;
                if (obj is Siemens.Welrator.Hmi.Utah.GraphX.HmiScreen && child.HasAttribute("Number"))
                    ((Siemens.Welrator.Hmi.Utah.GraphX.HmiScreen)obj).Number = int.Parse(child.GetAttribute("Number"));
                foreach (XmlAttribute attribute in child.Attributes)
                {
                    if (Array.IndexOf(NotProperties, attribute.Name) < 0)
                        links.Add(new object[] { obj, attribute.Name, attribute.Value });
                }
                objects.Add(obj);
                LoadChildren(child, obj, links);
            }
        }

        private HmiObject CreateObject(string type, string name, HmiObjectHandle parent, string folderType)
        {
            switch (type)
            {
                case "Folder":
                    return new HmiFolder(this, name, parent, string.IsNullOrEmpty(folderType) ? FolderTypes.Other : (FolderTypes)Enum.Parse(typeof(FolderTypes), folderType));
                case "Tag":
                    return new HmiTag(this, name, parent);
                case "Alarm":
                    return new HmiAlarm(this, name, parent);
                case "Screen":
                    return new Siemens.Welrator.Hmi.Utah.GraphX.HmiScreen(this, name, parent);
                case "ScreenItem":
                    return new Siemens.Welrator.Hmi.Utah.GraphX.HmiScreenItem(this, name, parent);
                case "Connection":
                    return new Siemens.Welrator.Hmi.Utah.Communication.HmiConnection(this, name, parent);
                default:
                    throw new XmlException("Unknown object type " + type);
            }
        }

        /// <summary>
        /// The existing object of that name (folders last).
        /// </summary>
        public HmiObject FindByName(string name)
        {
            HmiObject found = null;
            foreach (HmiObject obj in objects)
            {
                if (obj.Name == name && (found == null || found is HmiFolder || found.Deleted))
                    found = obj;
            }
            return found;
        }

        /// <summary>
        /// The objects of that type (deleted ones too; the caller filters).
        /// </summary>
        public ArrayList GetObjectsOfType(Type type)
        {
            ArrayList list = new ArrayList();
            foreach (HmiObject obj in objects)
            {
                if (obj.HmiType == type)
                    list.Add(obj);
            }
            return list;
        }

        /// <summary>
        /// The existing objects whose parent is the given object.
        /// </summary>
        public ArrayList GetChildren(HmiObjectHandle parent)
        {
            ArrayList list = new ArrayList();
            foreach (HmiObject obj in objects)
            {
                if (obj.Parent == parent && !obj.Deleted)
                    list.Add(obj);
            }
            return list;
        }

        /// <summary>
        /// Adds a new object under a parent and raises ObjectCreated.
        /// </summary>
        public HmiObject Create(string type, string name, HmiObjectHandle parent)
        {
            HmiObject obj = CreateObject(type, name, parent, null);
            objects.Add(obj);
            Fire("ObjectCreated", new HmiObjectEventArgs(obj));
            return obj;
        }

        internal IHmiObjectReferences GetBackReferences(HmiObject target)
        {
            HmiObjectReferences references = new HmiObjectReferences();
            foreach (HmiObject obj in objects)
            {
                if (obj.Deleted)
                    continue;
                foreach (string propertyName in obj.Names)
                {
                    if (obj[propertyName] as HmiObjectHandle == target.Handle)
                        references.Add(obj.Handle, propertyName);
                }
            }
            return references;
        }

        internal IHmiObjectReferences GetForwardReferences(HmiObject source)
        {
            HmiObjectReferences references = new HmiObjectReferences();
            foreach (string propertyName in source.Names)
            {
                HmiObjectHandle handle = source[propertyName] as HmiObjectHandle;
                if (handle != null && !handle.IsEmpty)
                    references.Add(handle, propertyName);
            }
            return references;
        }

        internal void RaiseRenamed(HmiObject obj, string oldName)
        {
            Fire("ObjectRenamed", new ObjectRenamedEventArgs(obj, oldName));
        }

        internal void RaiseChanged(HmiObject obj, string propertyName)
        {
            Fire("ObjectChanged", new ObjectChangedEventArgs(obj, propertyName));
        }

        internal void RaiseDeleted(HmiObject obj)
        {
            Fire("ObjectDeleted", new HmiObjectEventArgs(obj));
        }

        private void Fire(string eventName, EventArgs args)
        {
            if (EventManager != null)
                EventManager[eventName].Fire(Project, args);
        }
    }

    /// <summary>
    /// A list of referenced or referencing objects with the property that holds each reference.
    /// </summary>
    internal class HmiObjectReferences : IHmiObjectReferences
    {
        private readonly ArrayList handles = new ArrayList();
        private readonly ArrayList propertyNames = new ArrayList();

        internal void Add(HmiObjectHandle handle, string propertyName)
        {
            handles.Add(handle);
            propertyNames.Add(propertyName);
        }

        public int Count
        {
            get { return handles.Count; }
        }

        public HmiObjectHandle this[int index]
        {
            get { return (HmiObjectHandle)handles[index]; }
        }

        public string GetPropertyName(int index)
        {
            return (string)propertyNames[index];
        }

        public IList GetReferencingObjects(string typeFullName, IHmiObjectMemberSelector memberSelector, bool returnBase)
        {
            ArrayList list = new ArrayList();
            foreach (HmiObjectHandle handle in handles)
            {
                if ((typeFullName == null || handle.HmiTypeFullName == typeFullName) && !list.Contains(handle.GetHmiObject(null)))
                    list.Add(handle.GetHmiObject(null));
            }
            return list;
        }

        public HmiObjectEnumerator GetHmiObjectEnumerator(string[] typeFullNames, int startIndex, bool returnBase, bool loadChildren, bool storeToResults, IHmiObjectMemberSelector memberSelector)
        {
            ArrayList list = new ArrayList();
            foreach (string typeFullName in typeFullNames)
                list.AddRange(GetReferencingObjects(typeFullName, memberSelector, returnBase));
            return new HmiObjectEnumerator(list);
        }
    }
}
