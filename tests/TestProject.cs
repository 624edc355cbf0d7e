using System.IO;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Siemens.Welrator.Hmi.Utah.FindReplace;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Reports.Documentation;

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

        /// <summary>
        /// Opens the project with the manager registered and the snap-ins attached, as example/Program.cs does.
        /// </summary>
        internal static Workbench OpenWithSnapIns()
        {
            Workbench workbench = Open();
            workbench.ManagerHost.Register(typeof(CrossRefObject), new CrossReferenceManager(workbench));
            workbench.Attach(new CrossReferenceSnapIn());
            workbench.Attach(new FindReplaceSnapIn());
            workbench.Attach(new DocumentationSnapIn());
            return workbench;
        }

        /// <summary>
        /// Selects the named objects and dispatches the command, as the start's steps do.
        /// </summary>
        internal static bool Run(Workbench workbench, string command, params string[] selection)
        {
            if (selection.Length > 0)
                workbench.SelectByNames(selection);
            return workbench.DispatchCommand(workbench, new CommandArgs(command));
        }

        /// <summary>
        /// Lets the workbench handle its pending messages and timers until the condition holds (at most five seconds).
        /// </summary>
        internal static bool WaitFor(System.Func<bool> condition)
        {
            System.DateTime end = System.DateTime.Now.AddSeconds(5);
            while (!condition() && System.DateTime.Now < end)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }
    }
}
