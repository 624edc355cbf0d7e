// Stand-in for the host workbench framework: resolves type names over the loaded assemblies.
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Serialization
{
    /// <summary>
    /// Finds a type by its full name, or by the end of it (".CrossReference.CrossRefObject").
    /// </summary>
    public static class UtahTypeResolver
    {
        public static Type Resolve(string typeName)
        {
            return Resolve(typeName, null);
        }

        public static Type Resolve(string typeName, object hint)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(typeName, false);
                if (type != null)
                    return type;
                if (typeName.StartsWith("."))
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (System.Reflection.ReflectionTypeLoadException)
                    {
                        continue;
                    }
                    foreach (Type candidate in types)
                    {
                        if (candidate.FullName.EndsWith(typeName))
                            return candidate;
                    }
                }
            }
            return null;
        }
    }
}
