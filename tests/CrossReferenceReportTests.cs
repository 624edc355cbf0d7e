/*
 * These tests check the cross-reference report that printing writes as XML to
 * DocumentationSnapIn.ReportPath. After running commands, each test loads the file and reduces
 * each Entry to its Root attribute, a colon and the DV of its Name element, through Entries.
 * Parent objects come out as "Yes:name", and usages come out as ":name" because a missing
 * attribute casts to null and concatenates as empty. Printing follows the open cross-reference
 * view, including its unused-objects checkbox. Without an open view, the documentation snap-in's
 * print command covers the whole project.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;
using Siemens.Welrator.Hmi.Utah.Reports.Documentation;
using Xunit;

namespace Tests
{
    public class CrossReferenceReportTests
    {
        [Fact]
        public void PrintWritesTheShownCrossReference()
        {
            using (Workbench workbench = TestProject.OpenWithSnapIns())
            {
                // Deleting the report first means the later Load can only read a file written by
                // this run.
                File.Delete(DocumentationSnapIn.ReportPath);
                TestProject.Run(workbench, "DoCrossReference", "Motor_Temp");
                Assert.True(TestProject.Run(workbench, "PrintCrossReference"));

                XElement report = XElement.Load(DocumentationSnapIn.ReportPath);
                Assert.Equal("HmiCrossRef", report.Name.LocalName);
                // The first entry is the parent Motor_Temp, followed by its two usages in the
                // order the view shows them.
                Assert.Equal(new[] { "Yes:Motor_Temp", ":TempBar", ":Overheat" }, Entries(report));
                XElement usage = report.Elements("Entry").ElementAt(1);
                // These are the DV attributes of every child element of the first usage entry, in
                // document order, and the last one is empty.
                Assert.Equal(new[] { "TempBar", "ProcessValue", "TestProject/Screens/Main", "ScreenItem", "" },
                    usage.Elements().Select(e => (string)e.Attribute("DV")).ToArray());
                Assert.True(usage.Elements().All(e => (string)e.Attribute("V") == ""));
                // The first entry's Comment DV holds the comment text of Motor_Temp.
                Assert.Equal("temperature", (string)report.Element("Entry").Element("Comment").Attribute("DV"));
                // The subtitle in the Locale element names the object that was cross-referenced.
                Assert.Equal("Cross-reference for Motor_Temp", (string)report.Element("Locale").Element("SubTitle").Attribute("DN"));
            }
        }

        [Fact]
        public void PrintWritesObjectsWithoutUsagesOnlyWhileTheViewShowsThem()
        {
            using (Workbench workbench = TestProject.OpenWithSnapIns())
            {
                TestProject.Run(workbench, "DoCrossReference", "Tags");
                TestProject.Run(workbench, "PrintCrossReference");
                // With unused objects shown, Pump_Speed and Unused appear as root entries without
                // any usage entries.
                Assert.Equal(new[] { "Yes:Motor_Speed", ":SpeedField", "Yes:Motor_Temp", ":TempBar", ":Overheat", "Yes:Pump_Speed", "Yes:Unused" },
                    Entries(XElement.Load(DocumentationSnapIn.ReportPath)));

                // The checkbox is found in the editor tab, and unchecking it drops the usage-less
                // objects from the next print.
                Find<CheckBox>(workbench.EditorTabs.SelectedTab).Checked = false;
                TestProject.Run(workbench, "PrintCrossReference");
                Assert.Equal(new[] { "Yes:Motor_Speed", ":SpeedField", "Yes:Motor_Temp", ":TempBar", ":Overheat" },
                    Entries(XElement.Load(DocumentationSnapIn.ReportPath)));
            }
        }

        [Fact]
        public void PrintWithoutAnOpenEditorCoversTheWholeProject()
        {
            using (Workbench workbench = TestProject.OpenWithSnapIns())
            {
                File.Delete(DocumentationSnapIn.ReportPath);
                // With no cross-reference editor open, the command reports false and writes no
                // file.
                Assert.False(TestProject.Run(workbench, "PrintCrossReference"));
                Assert.False(File.Exists(DocumentationSnapIn.ReportPath));

                // This dispatches the print-view command to the documentation snap-in as the
                // handler. The resulting report covers the project but leaves out objects without
                // usages.
                Assert.True(workbench.DispatchCommand(workbench, new CommandArgs("OnPrintViewID", typeof(DocumentationSnapIn).FullName, true, null)));
                XElement report = XElement.Load(DocumentationSnapIn.ReportPath);
                Assert.Equal(new[] { "Yes:Motor_Speed", ":SpeedField", "Yes:Motor_Temp", ":TempBar", ":Overheat" }, Entries(report));
                Assert.Equal("Cross-reference for TestProject", (string)report.Element("Locale").Element("SubTitle").Attribute("DN"));
            }
        }

        [Fact]
        public void ClosingTheEditorOpenedAfterAReportLetsTheNextRunOpenItAgain()
        {
            using (Workbench workbench = TestProject.OpenWithSnapIns())
            {
                // The project-wide report runs first. The test then checks that opening, releasing
                // and reopening the editor still shows the newest object.
                workbench.DispatchCommand(workbench, new CommandArgs("OnPrintViewID", typeof(DocumentationSnapIn).FullName, true, null));
                TestProject.Run(workbench, "DoCrossReference", "Motor_Temp");
                ((EditFrame)workbench.EditorTabs.SelectedTab).Release();
                TestProject.Run(workbench, "DoCrossReference", "Motor_Speed");
                EditFrame frame = (EditFrame)workbench.EditorTabs.SelectedTab;
                Assert.Equal("Motor_Speed", ((CrossRefItem)((CrossRefGridView)frame.View).CrossRefObject.ItemList[0]).Name);
            }
        }

        private static string[] Entries(XElement report)
        {
            // A missing Root or Name DV attribute casts to null and joins as an empty string.
            return report.Elements("Entry").Select(e => (string)e.Attribute("Root") + ":" + (string)e.Element("Name").Attribute("DV")).ToArray();
        }

        /// <summary>
        /// This returns the first T found depth-first, or null when there is none.
        /// </summary>
        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
