// Stand-in for the host workbench framework: the property view of project objects (their named properties as
// property descriptors, as TypeDescriptor.GetProperties(hmiObject)[name] reads them) and the type converter of
// object handles (a handle is shown as the object's name; a name typed into a cell is the object of that name).
using System;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Gives each <see cref="HmiObject"/> a type descriptor with its named properties besides its members.
    /// </summary>
    public class HmiObjectTypeDescriptionProvider : TypeDescriptionProvider
    {
        public HmiObjectTypeDescriptionProvider()
            : base(TypeDescriptor.GetProvider(typeof(object)))
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            ICustomTypeDescriptor members = base.GetTypeDescriptor(objectType, instance);
            HmiObject hmiObject = instance as HmiObject;
            return hmiObject == null ? members : new HmiObjectTypeDescriptor(members, hmiObject);
        }
    }

    /// <summary>
    /// The members of an object plus one property descriptor per named property it holds.
    /// </summary>
    internal class HmiObjectTypeDescriptor : CustomTypeDescriptor
    {
        private readonly HmiObject hmiObject;

        public HmiObjectTypeDescriptor(ICustomTypeDescriptor members, HmiObject hmiObject)
            : base(members)
        {
            this.hmiObject = hmiObject;
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            return AddNamedProperties(base.GetProperties());
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return AddNamedProperties(base.GetProperties(attributes));
        }

        private PropertyDescriptorCollection AddNamedProperties(PropertyDescriptorCollection members)
        {
            PropertyDescriptorCollection all = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor member in members)
            {
                all.Add(member);
            }
            foreach (string name in hmiObject.Names)
            {
                if (all[name] == null)
                {
                    object value = hmiObject[name];
                    all.Add(new NamedPropertyDescriptor(name, value == null ? typeof(string) : value.GetType()));
                }
            }
            return all;
        }
    }

    /// <summary>
    /// One named property of a project object; writing it goes through the object's indexer (ObjectChanged).
    /// </summary>
    internal class NamedPropertyDescriptor : PropertyDescriptor
    {
        private readonly Type propertyType;

        public NamedPropertyDescriptor(string name, Type propertyType)
            : base(name, null)
        {
            this.propertyType = propertyType;
        }

        public override Type ComponentType
        {
            get { return typeof(HmiObject); }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return propertyType; }
        }

        public override object GetValue(object component)
        {
            return ((HmiObject)component)[Name];
        }

        public override void SetValue(object component, object value)
        {
            ((HmiObject)component)[Name] = value;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }

    /// <summary>
    /// Converts a handle to its object's name and a name back to a handle: the existing object of that name and
    /// of the type of the property's current value, in the same project (the property is the one the
    /// type-descriptor context names). An empty name is <see cref="HmiObjectHandle.Empty"/>.
    /// </summary>
    public class HmiObjectHandleConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string name = value as string;
            if (name == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            name = name.Trim();
            if (name.Length == 0)
            {
                return HmiObjectHandle.Empty;
            }
            HmiObjectHandle current = null;
            if (context != null && context.Instance != null && context.PropertyDescriptor != null)
            {
                current = context.PropertyDescriptor.GetValue(context.Instance) as HmiObjectHandle;
            }
            HmiObject currentObject = current == null ? null : current.GetHmiObject(null) as HmiObject;
            if (currentObject == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            if (currentObject.Name == name)
            {
                return current;
            }
            foreach (HmiObject candidate in currentObject.Data.GetObjectsOfType(currentObject.HmiType))
            {
                if (!candidate.Deleted && candidate.Name == name)
                {
                    return candidate.Handle;
                }
            }
            throw new FormatException(string.Format(CultureInfo.CurrentCulture, "There is no {0} named \"{1}\".", currentObject.HmiType.Name, name));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return value == null ? string.Empty : value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
