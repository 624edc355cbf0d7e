// Stand-in for the host workbench framework: the binding of a grid cell to one member of an object.
using System;
using System.ComponentModel;
using System.Reflection;
using Siemens.Welrator.Hmi.Utah.Common.UI.UITypeAdapter;

namespace Siemens.Welrator.Hmi.Utah
{
    /// <summary>
    /// One member (property or field) of one object, read and written by reflection.
    /// </summary>
    public class ObjectAttribute
    {
        #region Fields

        private readonly object referringObject;
        private readonly string memberName;

        #endregion

        #region Constructors

        /// <summary>
        /// Binds the member <paramref name="memberName"/> of <paramref name="referringObject"/>.
        /// </summary>
        public ObjectAttribute(object referringObject, string memberName)
        {
            this.referringObject = referringObject;
            this.memberName = memberName;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The object whose member is bound.
        /// </summary>
        public object ReferringObject
        {
            get { return referringObject; }
        }

        /// <summary>
        /// The name of the bound member.
        /// </summary>
        public string MemberName
        {
            get { return memberName; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The current value of the member; null when there is no object or no such member.
        /// </summary>
        public object ReadAttribute()
        {
            if (referringObject == null || string.IsNullOrEmpty(memberName))
            {
                return null;
            }
            PropertyInfo property = FindProperty();
            if (property != null)
            {
                return property.GetValue(referringObject, null);
            }
            FieldInfo field = FindField();
            if (field != null)
            {
                return field.GetValue(referringObject);
            }
            return null;
        }

        /// <summary>
        /// Writes <paramref name="value"/> into the member, converting a string to the member's type when needed
        /// (through the member's type converter, told which object and member it converts for).
        /// </summary>
        public void WriteAttribute(object value)
        {
            if (referringObject == null || string.IsNullOrEmpty(memberName))
            {
                return;
            }
            PropertyInfo property = FindProperty();
            if (property != null)
            {
                property.SetValue(referringObject, Convert(value, property.PropertyType), null);
                return;
            }
            FieldInfo field = FindField();
            if (field != null)
            {
                field.SetValue(referringObject, Convert(value, field.FieldType));
            }
        }

        private PropertyInfo FindProperty()
        {
            return referringObject.GetType().GetProperty(memberName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        private FieldInfo FindField()
        {
            return referringObject.GetType().GetField(memberName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        private object Convert(object value, Type targetType)
        {
            if (value == null || targetType.IsInstanceOfType(value))
            {
                return value;
            }
            TypeConverter converter = TypeDescriptor.GetConverter(targetType);
            ITypeDescriptorContext context = new UITypeAdapter(null, null, referringObject, memberName);
            if (converter != null && converter.CanConvertFrom(context, value.GetType()))
            {
                return converter.ConvertFrom(context, System.Globalization.CultureInfo.CurrentCulture, value);
            }
            return System.Convert.ChangeType(value, targetType);
        }

        #endregion
    }
}
