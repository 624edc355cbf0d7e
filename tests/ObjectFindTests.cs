/*
 * Drives the find-in-project frame end to end: each test opens a workbench, shows it, dispatches
 * the command that opens the frame, types a pattern into the name combo and clicks Find Now, then
 * reads the results back from the cross-reference grid and the status label. The search finishes
 * asynchronously, so Search and WaitDone poll until the status reads "N objects found" and Find
 * Now is enabled again. Controls are located by their designer names through a recursive walk of
 * the dock panel. Clicks are raised by invoking the protected On* methods through reflection,
 * since no real input is posted.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Siemens.Welrator.Hmi.Utah.FindReplace;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Reports.Documentation;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Find in project: the find frame opened by the snap-in as the start attaches it.
    /// </summary>
    public class ObjectFindTests
    {
        /// <summary>
        /// Suffix appended to a menu item name to form the command id of the find grid's context
        /// menu, as in menuDelete and menuExpandAll below.
        /// </summary>
        private const string ContextMenuId = ".CFF1A6FB-4A03-4118-A414-328A55C0A69E";

        [Fact]
        public void WildcardPatternListsMatchingObjectsWithUsagesAndCount()
        {
            // Shown gives the window its handles and pumps pending messages before the frame is
            // opened and searched.
            using (Workbench workbench = Shown(TestProject.OpenWithSnapIns()))
            {
                Assert.True(TestProject.Run(workbench, "FindAndReplace.SimpleObjectFind"));
                ObjectFindOption option = Option(workbench);
                // The result list is compared in order, so the grid's ordering is part of what is
                // checked.
                Search(option, "Motor_*");
                Assert.Equal(new[] { "Motor_Speed", "Motor_Temp" }, Found(workbench));
                // Each top-level item is a parent row for a found object, and its SubItems are the
                // objects that use it; they are sorted here because their order is not asserted.
                CrossRefParentItem temp = (CrossRefParentItem)Grid(workbench).CrossRefObject.ItemList.Cast<CrossRefItem>().First(i => i.Name == "Motor_Temp");
                Assert.Equal(new[] { "Overheat", "TempBar" }, Names(temp.SubItems).OrderBy(n => n));
                Assert.Equal("2 objects found", Status(workbench));
                // Two objects fit on one page, so the label shows page one of one.
                Assert.Equal("1 / 1", Ctl<Control>(option, "pageNumber").Text);

                // The same frame is searched again; SpeedField is expected although its name does
                // not end in speed, and case differs, so the pattern is neither anchored at the
                // name's end nor case-sensitive here.
                Search(option, "*speed");
                Assert.Equal(new[] { "Motor_Speed", "Pump_Speed", "SpeedField" }, Found(workbench));
            }
        }

        [Fact]
        public void FindNowGivesTheOptionsBackOnTheUIThread()
        {
            // Controls touched from the search thread throw, as they do under a debugger.
            Control.CheckForIllegalCrossThreadCalls = true;
            // The flag is static for the whole process, so finally clears it even when an
            // assertion fails, and later tests do not inherit it.
            try
            {
                using (Workbench workbench = Shown(TestProject.OpenWithSnapIns()))
                {
                    TestProject.Run(workbench, "FindAndReplace.SimpleObjectFind");
                    Search(Option(workbench), "Motor_*");
                    // Reaching this point without an exception from the search, with the link
                    // enabled, shows the options were re-enabled on the UI thread.
                    Assert.True(Ctl<Control>(Option(workbench), "linkLabelOpenAdvancedOptions").Enabled);
                }
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
            }
        }

        [Fact]
        public void TypeDateAndReferenceOptionsAdmitTheRightObjects()
        {
            using (Workbench workbench = Shown(TestProject.OpenWithSnapIns()))
            {
                TestProject.Run(workbench, "FindAndReplace.SimpleObjectFind");
                ObjectFindOption option = Option(workbench);
                // Switches the advanced options on, scripted as the user's action, before their
                // controls are set below.
                option.ScriptUserAction("SearchOptions", true);

                // Type restriction.
                Ctl<CheckBox>(option, "checkBoxRestriction").Checked = true;
                ComboBox type = Ctl<ComboBox>(option, "comboBoxHmiType");
                // IndexOf looks the entry up by its text; a missing entry would give -1 and clear
                // the selection instead.
                type.SelectedIndex = type.Items.IndexOf("Tag");
                Search(option, "*");
                Assert.Equal(new[] { "Motor_Speed", "Motor_Temp", "Pump_Speed", "Unused" }, Found(workbench));
                // A culture change keeps the selected type.
                workbench.Data.EventManager["CultureChanged"].Fire(workbench, new HmiObjectEventArgs(null));
                Assert.Equal("Tag", type.SelectedItem);

                // Created between two dates: the filter text's date literals evaluated by the manager.
                Ctl<CheckBox>(option, "checkBoxByDate").Checked = true;
                Ctl<RadioButton>(option, "radioButtonBetweenDates").Checked = true;
                Ctl<DateTimePicker>(option, "dateTimePickerFromDate").Value = new DateTime(2026, 1, 1);
                Ctl<DateTimePicker>(option, "dateTimePickerToDate").Value = new DateTime(2026, 3, 5);
                Search(option, "*");
                Assert.Equal(new[] { "Motor_Speed", "Pump_Speed" }, Found(workbench));
                // The date filter is turned off again so the reference checks below are judged
                // without it, while the Tag restriction stays on.
                Ctl<CheckBox>(option, "checkBoxByDate").Checked = false;

                // Used / not used.
                Ctl<CheckBox>(option, "checkBoxByRef").Checked = true;
                // Only the used box checked: just the tags that something refers to.
                Ctl<CheckBox>(option, "checkBoxUsedExist").Checked = true;
                Ctl<CheckBox>(option, "checkBoxNotUsedExist").Checked = false;
                Search(option, "*");
                Assert.Equal(new[] { "Motor_Speed", "Motor_Temp" }, Found(workbench));
                // The not-used box is checked before the used box is cleared, so at no point are
                // both boxes clear.
                Ctl<CheckBox>(option, "checkBoxNotUsedExist").Checked = true;
                Ctl<CheckBox>(option, "checkBoxUsedExist").Checked = false;
                Search(option, "*");
                Assert.Equal(new[] { "Pump_Speed", "Unused" }, Found(workbench));

                // Used by a type: Motor_Temp is the only tag an alarm uses.
                Ctl<CheckBox>(option, "checkBoxUsedExist").Checked = true;
                Ctl<CheckBox>(option, "checkBoxNotUsedExist").Checked = false;
                ComboBox usedBy = Ctl<ComboBox>(option, "comboBoxUsedBy");
                usedBy.SelectedIndex = usedBy.Items.IndexOf("Alarm");
                Search(option, "*");
                Assert.Equal(new[] { "Motor_Temp" }, Found(workbench));

                // Used but not existing: the user of the deleted tag Gone is listed.
                Ctl<CheckBox>(option, "checkBoxRestriction").Checked = false;
                // With the type restriction off, this option lists the object that still refers to
                // a missing tag rather than the tag itself.
                Ctl<CheckBox>(option, "checkBoxUsedNotExist").Checked = true;
                Search(option, "*");
                Assert.Equal(new[] { "GoneField" }, Found(workbench));
            }
        }

        [Fact]
        public void ObjectFindStartRunsTheSearchWithTheHashtableOptions()
        {
            using (Workbench workbench = Shown(TestProject.OpenWithSnapIns()))
            {
                // The hashtable carries by name the options the frame's controls otherwise set,
                // and is passed as the command's only argument.
                Hashtable options = new Hashtable();
                options["NamePattern"] = "motor_speed";
                options["StringFiltering"] = true;
                options["MatchCase"] = false;
                // With case ignored and whole words only, the lower-case pattern is expected to
                // give exactly Motor_Speed.
                options["WholeWordOnly"] = true;
                options["SearchOptions"] = true;
                options["StopSearch"] = true;
                Assert.True(workbench.DispatchCommand(workbench, new CommandArgs("FindAndReplace.ObjectFindStart", null, false, new object[] { options })));
                // WaitDone looks the frame up in the dock panel, so this start command must have
                // shown it without SimpleObjectFind being run first.
                WaitDone(workbench);
                Assert.Equal(new[] { "Motor_Speed" }, Found(workbench));

                // The same hashtable is dispatched again; with case now significant the lower-case
                // pattern matches nothing.
                options["MatchCase"] = true;
                workbench.DispatchCommand(workbench, new CommandArgs("FindAndReplace.ObjectFindStart", null, false, new object[] { options }));
                WaitDone(workbench);
                Assert.Empty(Found(workbench));
            }
        }

        [Fact]
        public void ContextMenuDeletesTheSelectedFoundObject()
        {
            using (Workbench workbench = Shown(TestProject.OpenWithSnapIns()))
            {
                TestProject.Run(workbench, "FindAndReplace.SimpleObjectFind");
                Search(Option(workbench), "*");
                CrossRefGridView grid = Grid(workbench);
                // Unused is the tag no object refers to, as the reference test above shows.
                object unused = grid.CrossRefObject.ItemList.Cast<CrossRefItem>().First(i => i.Name == "Unused");
                // The Name cell of the item is selected in the first grid body; the context menu
                // command acts on that selection.
                grid.CrossRefGrid.Bodies[0].CreateSelection(new[] { "Name" }, new[] { unused });
                Assert.True(TestProject.Run(workbench, "menuDelete" + ContextMenuId));
                // Either removal from the project or a deleted flag is accepted, but the found
                // list must drop the object in both cases.
                Assert.True(workbench.Data.FindByName("Unused") == null || workbench.Data.FindByName("Unused").Deleted);
                Assert.DoesNotContain("Unused", Found(workbench));
                // Expand all is dispatched afterwards to check the menu still runs on the changed
                // list.
                Assert.True(TestProject.Run(workbench, "menuExpandAll" + ContextMenuId));
            }
        }

        [Fact]
        public void RenameAndDeleteUpdateTheList()
        {
            using (Workbench workbench = Shown(TestProject.OpenWithSnapIns()))
            {
                TestProject.Run(workbench, "FindAndReplace.SimpleObjectFind");
                // The pattern admits only names containing an underscore.
                Search(Option(workbench), "*_*");
                Assert.Contains("Motor_Temp", Found(workbench));
                // The rename goes through the data model, not the grid; the list follows it only
                // after pending messages are handled, hence the wait.
                workbench.Data.FindByName("Motor_Temp").Name = "Engine_Temp";
                TestProject.WaitFor(() => Found(workbench).Contains("Engine_Temp"));
                Assert.Contains("Engine_Temp", Found(workbench));
                Assert.DoesNotContain("Motor_Temp", Found(workbench));
                workbench.Data.FindByName("Pump_Speed").Delete();
                TestProject.WaitFor(() => !Found(workbench).Contains("Pump_Speed"));
                Assert.DoesNotContain("Pump_Speed", Found(workbench));
            }
        }

        [Fact]
        public void PagesOfFiftyWithPageLinksAndOtherPageSizes()
        {
            // A separate project of 120 tags is written to the temp folder so paging can be
            // checked over several pages.
            string path = Path.Combine(Path.GetTempPath(), "objectfind-paging.xml");
            StringBuilder xml = new StringBuilder("<Project Name=\"Big\"><Folder Name=\"Tags\" FolderType=\"Tag\">");
            // Zero-padded names T000 to T119 sort in number order, so page starts can be asserted
            // by name.
            for (int i = 0; i < 120; i++)
                xml.AppendFormat("<Tag Name=\"T{0:000}\" />", i);
            File.WriteAllText(path, xml.Append("</Folder></Project>").ToString());
            // Opened without OpenWithSnapIns, so only the manager and the find snap-in are
            // attached.
            using (Workbench workbench = Shown(new Workbench(HmiProjectData.Load(path))))
            {
                workbench.ManagerHost.Register(typeof(CrossRefObject), new CrossReferenceManager(workbench));
                workbench.Attach(new FindReplaceSnapIn());
                TestProject.Run(workbench, "FindAndReplace.SimpleObjectFind");
                ObjectFindOption option = Option(workbench);
                Search(option, "T*");
                Assert.Equal("120 objects found", Status(workbench));
                // Found holds only the current page: 120 items at 50 per page give pages of 50, 50
                // and 20, shown as 1 / 3.
                Assert.Equal(50, Found(workbench).Length);
                Assert.Equal("1 / 3", Ctl<Control>(option, "pageNumber").Text);

                Click(Ctl<Control>(option, "linkLabelLastPage"));
                Assert.Equal("3 / 3", Ctl<Control>(option, "pageNumber").Text);
                // The last page starts at item 100, so at T100, and holds 120 - 100 = 20 items.
                Assert.Equal("T100", Found(workbench)[0]);
                Assert.Equal(20, Found(workbench).Length);
                Assert.False(Ctl<Control>(option, "linkLabelNextPage").Enabled);
                Click(Ctl<Control>(option, "linkLabelPreviousPage"));
                // Back one page is page 2, which starts at item 50.
                Assert.Equal("T050", Found(workbench)[0]);

                // Page 2 at 50 per page becomes page 1 at 100 per page (2 * 50 / 100 - 1 = 0).
                Ctl<ComboBox>(option, "recordsPerPage").SelectedIndex = 1;
                // 120 items at 100 per page make two pages.
                Assert.Equal("1 / 2", Ctl<Control>(option, "pageNumber").Text);
                Assert.Equal(100, Found(workbench).Length);
            }
        }

        [Fact]
        public void StopShowsTheStopMessageWithTheCount()
        {
            using (Workbench workbench = Shown(TestProject.OpenWithSnapIns()))
            {
                TestProject.Run(workbench, "FindAndReplace.SimpleObjectFind");
                ObjectFindOption option = Option(workbench);
                // Set and clicked directly rather than through Search, which would wait for the
                // search to finish before Stop could be clicked.
                Ctl<Control>(option, "comboBoxFindObjectNamePattern").Text = "*";
                Click(Ctl<Control>(option, "buttonFindNow"));
                // The search thread now waits for this (UI) thread to show its progress; Stop comes first.
                System.Threading.Thread.Sleep(300);
                Click(Ctl<Control>(option, "buttonStopSearch"));
                // Stopping before any result is shown reports zero; the current status is passed
                // as the failure message.
                Assert.True(TestProject.WaitFor(() => Status(workbench) == "Search stopped. 0 objects found"), Status(workbench));
                Assert.True(Ctl<Control>(option, "buttonFindNow").Enabled);
                // The timer's next tick shows the found list and ends on the cancelled token.
                WaitDone(workbench);
            }
        }

        private static Workbench Shown(Workbench workbench)
        {
            workbench.Show();
            Application.DoEvents();
            return workbench;
        }

        /// <summary>
        /// The form holding the frame is taken as the workbench, so the frame must be docked in the
        /// workbench window.
        /// </summary>
        private static void Search(ObjectFindOption option, string pattern)
        {
            Ctl<Control>(option, "comboBoxFindObjectNamePattern").Text = pattern;
            Click(Ctl<Control>(option, "buttonFindNow"));
            WaitDone(option.FindForm() as Workbench);
        }

        private static void WaitDone(Workbench workbench)
        {
            // Completion needs both the count-only status and Find Now enabled again; the status
            // is the failure message if the wait times out.
            Assert.True(TestProject.WaitFor(() => Regex.IsMatch(Status(workbench), @"^\d+ objects found$")
                && Ctl<Control>(Option(workbench), "buttonFindNow").Enabled), Status(workbench));
            // The page number is posted after the result is shown.
            Application.DoEvents();
        }

        /// <summary>
        /// Raises what a left click raises: Click for a button, MouseDown and MouseClick for a page link.
        /// </summary>
        private static void Click(Control control)
        {
            string[] handlers = control is Button ? new[] { "OnClick" } : new[] { "OnMouseDown", "OnMouseClick" };
            object args = control is Button ? EventArgs.Empty : (object)new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0);
            // The protected handlers are found on Control and invoked by reflection, which
            // dispatches to the control's overrides and so raises its events as a real click
            // would.
            foreach (string handler in handlers)
                typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new[] { args });
        }

        private static ObjectFindOption Option(Workbench workbench)
        {
            // First throws when no frame is docked, failing the test at the lookup.
            return All(workbench.DockPanel).OfType<ObjectFindOption>().First();
        }

        private static CrossRefGridView Grid(Workbench workbench)
        {
            return All(workbench.DockPanel).OfType<CrossRefGridView>().First();
        }

        private static string Status(Workbench workbench)
        {
            // The status is the labelInfo label inside the found-objects view, not in the option
            // frame.
            return All(workbench.DockPanel).OfType<ObjectFindViewWithLabel>().First().Controls.Find("labelInfo", true)[0].Text;
        }

        private static string[] Found(Workbench workbench)
        {
            return Names(Grid(workbench).CrossRefObject.ItemList);
        }

        private static string[] Names(IList items)
        {
            return items.Cast<CrossRefItem>().Select(i => i.Name).ToArray();
        }

        private static T Ctl<T>(Control parent, string name) where T : Control
        {
            // Controls.Find searches all descendants by name; [0] throws when none matches.
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Depth-first walk in pre-order, yielding each control before its descendants.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }
    }
}
