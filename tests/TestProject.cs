using System.IO;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Framework;

namespace Tests
{
    /// <summary>
    /// Opens the tests' project in the stand-in workbench as the start does.
    /// </summary>
    internal static class TestProject
    {
        internal static Workbench Open()
        {
            string path = Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(TestProject).Assembly.CodeBase).LocalPath), "data", "project.xml");
            return new Workbench(HmiProjectData.Load(path));
        }
    }
}
