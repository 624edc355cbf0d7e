// The start: does the host's part and no more. Loads the project file, opens the stand-in workbench,
// runs the steps given after the project file ("select:<name>[,<name>...]", "command:<CommandID>", also as
// "command:<CommandID>:<object name>" and "command:<CommandID>?<key>=<value>&...").
using System;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Siemens.Welrator.Hmi.Utah.FindReplace;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Reports.Documentation;

namespace Example
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: Example.exe <project.xml> [select:<name>[,<name>...]] [command:<CommandID>[:<object name>|?<key>=<value>&...]] ...");
                return 2;
            }
            Application.EnableVisualStyles();
            HmiProjectData data = HmiProjectData.Load(args[0]);
            Workbench workbench = new Workbench(data);
            workbench.ManagerHost.Register(typeof(CrossRefObject), new CrossReferenceManager(workbench));
            workbench.Attach(new CrossReferenceSnapIn());
            workbench.Attach(new FindReplaceSnapIn());
            workbench.Attach(new DocumentationSnapIn());
            string[] steps = new string[args.Length - 1];
            Array.Copy(args, 1, steps, 0, steps.Length);
            workbench.RunStepsWhenShown(steps);
            Application.Run(workbench);
            return 0;
        }
    }
}
