// Stand-in for the host workbench framework: project folders and the project object.
using System;
using System.Collections;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Project
{
    /// <summary>
    /// A folder of the project.
    /// </summary>
    public interface IHmiFolder : IHmiObject
    {
        string DisplayName { get; }
        FolderTypes FolderType { get; }
        bool IsRoot { get; }
        Type SourceHmiType { get; }
        string SourceHmiTypeFullName { get; }
        IHmiObjectCollection GetSubHmiObjects(Type hmiType);
    }

    /// <summary>
    /// A folder: holds objects and other folders.
    /// </summary>
    public class HmiFolder : HmiObject, IHmiFolder
    {
        private readonly FolderTypes folderType;

        public HmiFolder(HmiProjectData data, string name, HmiObjectHandle parent, FolderTypes folderType)
            : base(data, typeof(HmiFolder), name, parent)
        {
            this.folderType = folderType;
        }

        public string DisplayName
        {
            get { return Name; }
        }

        public FolderTypes FolderType
        {
            get { return folderType; }
        }

        public bool IsRoot
        {
            get { return folderType == FolderTypes.RootFolder; }
        }

        /// <summary>
        /// The type of the objects the folder is made for: that of its first object, else folders.
        /// </summary>
        public Type SourceHmiType
        {
            get
            {
                foreach (HmiObject child in Data.GetChildren(Handle))
                {
                    if (!(child is HmiFolder))
                        return child.HmiType;
                }
                return typeof(HmiFolder);
            }
        }

        public string SourceHmiTypeFullName
        {
            get { return SourceHmiType.FullName; }
        }

        public IHmiObjectCollection GetSubHmiObjects(Type hmiType)
        {
            ArrayList list = new ArrayList();
            foreach (HmiObject child in Data.GetChildren(Handle))
            {
                if (hmiType == null || child.HmiType == hmiType)
                    list.Add(child);
            }
            return new HmiObjectCollection(list);
        }
    }

    /// <summary>
    /// The project.
    /// </summary>
    public interface IHmiProject
    {
        Guid GuidOfStartFolder { get; }
        ManagersInfoPool ManagersInfoPool { get; }
    }

    /// <summary>
    /// The project object: the start folder and the managers' information.
    /// </summary>
    public class HmiProject : HmiObject, IHmiProject
    {
        public HmiProject(HmiProjectData data, string name) : base(data, typeof(HmiProject), name, null)
        {
            ManagersInfoPool = new ManagersInfoPool();
        }

        internal HmiFolder StartFolder { get; set; }

        public Guid GuidOfStartFolder
        {
            get { return StartFolder.Id; }
        }

        public ManagersInfoPool ManagersInfoPool { get; private set; }
    }

    /// <summary>
    /// Information the managers give about their types, by key and type full name.
    /// </summary>
    public class ManagersInfoPool
    {
        private readonly Hashtable information = new Hashtable();

        public void SetManagerInformation(string key, string typeFullName, object value)
        {
            if (information[key] == null)
                information[key] = new Hashtable();
            ((Hashtable)information[key])[typeFullName] = value;
        }

        public IDictionary GetAllManagerInformation(string key)
        {
            return information[key] as IDictionary ?? new Hashtable();
        }

        /// <summary>
        /// What the pool knows of one type's node: its default (user-facing) name, given by the type's manager
        /// under the key "DefaultName"; null when no manager gave one.
        /// </summary>
        public ManagerNodeInfo GetNodeInfoFromInfoPool(string typeFullName)
        {
            return new ManagerNodeInfo(GetAllManagerInformation("DefaultName")[typeFullName] as string);
        }
    }

    /// <summary>
    /// The information the managers' pool keeps on the node of one type.
    /// </summary>
    public class ManagerNodeInfo
    {
        public ManagerNodeInfo(string defaultName)
        {
            DefaultName = defaultName;
        }

        public string DefaultName { get; private set; }
    }
}
