// Stand-in for the host workbench framework: the arguments of the object events.
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public delegate void HmiObjectEventHandler(object sender, HmiObjectEventArgs e);

    public delegate void ObjectChangedEventHandler(object sender, ObjectChangedEventArgs e);

    public delegate void ObjectRenamedEventHandler(object sender, ObjectRenamedEventArgs e);

    /// <summary>
    /// An event about one object.
    /// </summary>
    public class HmiObjectEventArgs : EventArgs
    {
        public HmiObjectEventArgs(IHmiObject hmiObject)
        {
            HmiObject = hmiObject;
        }

        public IHmiObject HmiObject { get; private set; }

        public HmiObjectHandle Handle
        {
            get { return HmiObject == null ? HmiObjectHandle.Empty : HmiObject.Handle; }
        }
    }

    /// <summary>
    /// A property of an object was written.
    /// </summary>
    public class ObjectChangedEventArgs : HmiObjectEventArgs
    {
        public ObjectChangedEventArgs(IHmiObject hmiObject, string propertyName) : base(hmiObject)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }

    /// <summary>
    /// An object got a new name.
    /// </summary>
    public class ObjectRenamedEventArgs : HmiObjectEventArgs
    {
        public ObjectRenamedEventArgs(IHmiObject hmiObject, string oldName) : base(hmiObject)
        {
            OldName = oldName;
        }

        public string OldName { get; private set; }
    }
}
