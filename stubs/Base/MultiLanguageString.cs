// Stand-in for the host workbench framework: a text looked up by id in the resources of a type.
using System;
using System.Globalization;
using System.Resources;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Reads <c>id</c> from the resources named by <c>type.FullName</c> in the type's assembly and formats the arguments into it.
    /// </summary>
    public class MultiLanguageString
    {
        private readonly string id;
        private readonly Type type;
        private readonly object[] args;

        public MultiLanguageString(string id, Type type) : this(id, type, null)
        {
        }

        public MultiLanguageString(string id, Type type, params object[] args)
        {
            this.id = id;
            this.type = type;
            this.args = args;
        }

        public override string ToString()
        {
            string text = new ResourceManager(type.FullName, type.Assembly).GetString(id, CultureInfo.CurrentUICulture);
            if (text == null)
                throw new MissingManifestResourceException(id + " in " + type.FullName);
            return args == null ? text : string.Format(text, args);
        }

        public static implicit operator string(MultiLanguageString value)
        {
            return value == null ? null : value.ToString();
        }
    }
}
