using System.IO;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Framework;

// Every test opens a workbench window; Mono's WinForms/libgdiplus must not be driven from two threads at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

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
