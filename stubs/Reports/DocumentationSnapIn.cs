// Stand-in for the host workbench framework: the documentation (reports) snap-in that prints a view.
using System.Collections;
using System.IO;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Framework;

namespace Siemens.Welrator.Hmi.Utah.Reports.Documentation
{
    /// <summary>
    /// Prints a view: on "OnPrintViewID" the attached snap-in that provides XML writes the report file for the
    /// objects of the global selection, and the user is told where the file is.
    /// </summary>
    public class DocumentationSnapIn : SnapInBase
    {
        /// <summary>
        /// The name of the report file in the temporary folder.
        /// </summary>
        public const string ReportFileName = "CrossReferenceReport.xml";

        /// <summary>
        /// Where the report file is written.
        /// </summary>
        public static string ReportPath
        {
            get { return Path.Combine(Path.GetTempPath(), ReportFileName); }
        }

        /// <summary>
        /// Handles "OnPrintViewID".
        /// </summary>
        protected override bool DoCommand(object sender, CommandArgs args)
        {
            if (args == null || args.CommandID != "OnPrintViewID")
            {
                return false;
            }

            Workbench workbench = Context as Workbench;
            IProvideXml provider = null;
            foreach (object snapIn in workbench.SnapIns)
            {
                provider = snapIn as IProvideXml;
                if (provider != null)
                {
                    break;
                }
            }
            if (provider == null)
            {
                workbench.ShowStatus("No snap-in provides a report");
                return true;
            }

            ArrayList handles = new ArrayList();
            foreach (object selected in workbench.GetSelectedComponents())
            {
                IHmiObject hmiObject = selected as IHmiObject;
                if (hmiObject != null)
                {
                    handles.Add(hmiObject.Handle);
                }
            }

            if (provider.ProvideXml(ReportPath, handles))
            {
                workbench.ShowStatus("Report written to " + ReportPath);
            }
            else
            {
                workbench.ShowStatus("The report could not be written");
            }
            return true;
        }
    }
}
