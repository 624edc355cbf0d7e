// Stand-in for the host workbench framework: localized texts of the properties of a type.
using System;
using System.Globalization;
using System.Resources;

namespace Siemens.Welrator.Hmi.Utah.Common.Localize
{
    /// <summary>
    /// Reads texts by id from the resources named by <c>type.FullName</c> in the type's assembly.
    /// </summary>
    public class PropertyDescriptorLocalizer
    {
        private readonly Type type;

        public PropertyDescriptorLocalizer(Type type)
        {
            this.type = type;
        }

        /// <summary>
        /// The text, or null when the resources do not hold it.
        /// </summary>
        public string GetString(string id)
        {
            try
            {
                return new ResourceManager(type.FullName, type.Assembly).GetString(id, CultureInfo.CurrentUICulture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }
}
