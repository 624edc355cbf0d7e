/*
 * Drives the rewire wizard, which moves references from tags matching a find pattern to the tags
 * named by a replace pattern. The wizard is modal, so RunWizard starts a timer before dispatching
 * the Rewire command; the timer's tick, run by the dialog's message loop, finds the visible
 * wizard, runs the test's script against it and cancels the wizard if the script left it open.
 * Scripts only record values into locals, and the assertions run after the command returns, once
 * the wizard has closed and its changes are applied or discarded. Controls are found by type, name
 * or caption with a recursive search.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Dialog;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.DataBinding;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.TableControl;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Siemens.Welrator.Hmi.Utah.FindReplace;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rewire wizard and its grid's context menu, run through the snap-in as the start does.
    /// </summary>
    public class RewireTests
    {
        /// <summary>
        /// Suffix appended to a menu item name to form the command id of the rewire grid's context
        /// menu.
        /// </summary>
        private const string Guid = ".1426304B-0375-4313-A4A0-41CAFE85E06F";

        [Fact]
        public void PreviewRewiresMatchingTagsAndFinishRedirectsTheUsages()
        {
            using (Workbench workbench = TestProject.OpenWithSnapIns())
            {
                // Pump_Temp is created as the replacement for Motor_Temp; Pump_Speed already
                // exists in the project.
                HmiObject pumpTemp = workbench.Data.Create("Tag", "Pump_Temp", workbench.Data.FindByName("Tags").Handle);
                string[] listed = null, previewed = null, page2 = null;
                int splitPosition = 0;
                RunWizard(workbench, wizard =>
                {
                    CrossRefObject xref = Find<RewireView>(wizard).CrossRefGridView.CrossRefObject;
                    listed = Names(xref.ItemList);
                    Preview(wizard, "Motor_*", "Pump_*");
                    // Each child is an object using a listed tag, paired with the tag it would
                    // point to; GoneField keeps Gone because Gone does not match Motor_*.
                    previewed = Children(xref).Select(c => c.Name + ">" + c.RewireTo).ToArray();
                    splitPosition = Find<Splitter>(wizard).SplitPosition;
                    Click(wizard, "Next >");
                    // The second page lists only the rows whose target changes, so GoneField is
                    // absent.
                    page2 = Find<GridBodyControl>(Find<PreviewGridView>(wizard)).Rows.Cast<Row>().Select(r => ((CrossRefItem)r.Identifier).Name).ToArray();
                    Click(wizard, "Finish");
                }, "Main");

                Assert.Equal(new[] { "Motor_Speed", "Motor_Temp", "Gone" }, listed);
                Assert.Equal(new[] { "SpeedField>Pump_Speed", "TempBar>Pump_Temp", "GoneField>Gone" }, previewed);
                Assert.Equal(new[] { "SpeedField", "TempBar" }, page2);
                // Finish applied the preview, so each user's ProcessValue now holds the handle of
                // its new tag.
                Assert.Equal(workbench.Data.FindByName("Pump_Speed").Handle, workbench.Data.FindByName("SpeedField")["ProcessValue"]);
                Assert.Equal(pumpTemp.Handle, workbench.Data.FindByName("TempBar")["ProcessValue"]);
                // Overheat was not among the previewed users, so its Trigger still points to
                // Motor_Temp.
                Assert.Equal(workbench.Data.FindByName("Motor_Temp").Handle, workbench.Data.FindByName("Overheat")["Trigger"]);
                // Finish also opens the first rewired object in the editor tabs.
                Assert.Same(workbench.Data.FindByName("SpeedField"), (((EditFrame)workbench.EditorTabs.SelectedTab).View as ObjectTableEditor).EditedObject);

                // The split position is kept under the customization type the next wizard reads it from.
                ICustomizationService settings = (ICustomizationService)workbench.GetService(typeof(ICustomizationService));
                Assert.Equal(splitPosition, settings.GetSetting(CustomizationTypes.User, "SplitPosition"));
                Assert.Null(settings.GetSetting(CustomizationTypes.ColumnOrSplitterPosition, "SplitPosition"));
            }
        }

        [Fact]
        public void KeepChangesKeepsARewireToEditedByHand()
        {
            using (Workbench workbench = TestProject.OpenWithSnapIns())
            {
                string kept = null, reset = null;
                RunWizard(workbench, wizard =>
                {
                    CrossRefGridView grid = Find<RewireView>(wizard).CrossRefGridView;
                    CrossRefChildItem tempBar = Children(grid.CrossRefObject).Single(c => c.Name == "TempBar");
                    IGridBody body = grid.CrossRefGrid.Bodies[0];
                    // The RewireTo cell is fetched through the grid data for a one-cell area and
                    // written as a hand edit would be.
                    CellDescription cell = body.GridData.RetrieveAreaData(new AreaDescription(new[] { "RewireTo" }, new object[] { tempBar }))["RewireTo", tempBar];
                    cell.Content.WriteAttribute("Pump_Speed");

                    // With keep changes checked, Preview leaves the hand-edited target in place.
                    Find<CheckBox>(wizard, "checkBoxKeepChanges").Checked = true;
                    Preview(wizard, "Motor_*", "Pump_*");
                    kept = tempBar.RewireTo.ToString();
                    Find<CheckBox>(wizard, "checkBoxKeepChanges").Checked = false;
                    // Unchecked, Preview recomputes; Pump_Temp does not exist in this test, so
                    // TempBar's target falls back to its current tag Motor_Temp.
                    Preview(wizard, "Motor_*", "Pump_*");
                    reset = tempBar.RewireTo.ToString();
                }, "Main");

                Assert.Equal("Pump_Speed", kept);
                Assert.Equal("Motor_Temp", reset);
                // The wizard was cancelled, so the project keeps its original reference.
                Assert.Equal(workbench.Data.FindByName("Motor_Temp").Handle, workbench.Data.FindByName("TempBar")["ProcessValue"]);
            }
        }

        [Fact]
        public void RewireIsEnabledOnlyForRewireableSelections()
        {
            using (Workbench workbench = TestProject.OpenWithSnapIns())
            {
                IResourceManager resources = (IResourceManager)workbench.GetService(typeof(IResourceManager));
                IMenuItemResource item = (IMenuItemResource)resources.GetResource("Rewire", typeof(FindReplaceSnapIn));
                // Selects the one object, lets the command's UI update handler run, and reads the
                // Enabled state it sets on the menu resource.
                Func<string, bool> enabledFor = name =>
                {
                    workbench.SelectByNames(new[] { name });
                    Assert.True(workbench.DispatchCommand(item, new CommandArgs("Rewire.UpdateCommandUI")));
                    return item.Enabled;
                };
                Assert.True(enabledFor("Main"));
                Assert.True(enabledFor("Alarms"));
                Assert.True(enabledFor("SpeedField"));
                Assert.True(enabledFor("Overheat"));
                // With nothing selected the update still succeeds but leaves the command disabled.
                workbench.SetSelectedComponents(new System.Collections.ArrayList());
                Assert.True(workbench.DispatchCommand(item, new CommandArgs("Rewire.UpdateCommandUI")));
                Assert.False(item.Enabled);
            }
        }

        [Fact]
        public void ContextMenuExpandsCollapsesAndGoesToUsage()
        {
            using (Workbench workbench = TestProject.OpenWithSnapIns())
            {
                int collapsed = 0, expanded = 0;
                RunWizard(workbench, wizard =>
                {
                    CrossRefGridView grid = Find<RewireView>(wizard).CrossRefGridView;
                    IGridBody body = grid.CrossRefGrid.Bodies[0];
                    Assert.True(workbench.DispatchCommand(workbench, new CommandArgs("menuExpandAll" + Guid)));
                    expanded = body.Rows.Count;
                    Assert.True(workbench.DispatchCommand(workbench, new CommandArgs("menuCollapseAll" + Guid)));
                    collapsed = body.Rows.Count;
                    object trigger = Children(grid.CrossRefObject).Single(c => c.Name == "Overheat");
                    body.CreateSelection(new[] { "Name" }, new[] { trigger });
                    Assert.True(workbench.DispatchCommand(workbench, new CommandArgs("menuGotoUsage" + Guid)));
                }, "Alarms");

                // One listed tag with one user: two rows expanded, one collapsed.
                Assert.Equal(2, expanded);
                Assert.Equal(1, collapsed);
                // Go to usage opens the selected user in the editor tabs.
                Assert.Same(workbench.Data.FindByName("Overheat"), (((EditFrame)workbench.EditorTabs.SelectedTab).View as ObjectTableEditor).EditedObject);
            }
        }

        /// <summary>
        /// Runs the Rewire command on the selection; once the modal wizard shows, the script drives it, then
        /// the wizard is cancelled unless the script closed it. A failure in the script is thrown here.
        /// </summary>
        private static void RunWizard(Workbench workbench, Action<WizardDialog> script, params string[] selection)
        {
            // An exception thrown in the tick would surface in the dialog's message loop, so it is
            // kept here and rethrown after the command returns.
            Exception failure = null;
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    // Until the wizard is shown, each tick returns and waits for the next.
                    WizardDialog wizard = Application.OpenForms.OfType<WizardDialog>().FirstOrDefault(f => f.Visible);
                    if (wizard == null)
                        return;
                    // Stopped before the script runs so the script runs only once, even if it lets
                    // the timer tick again.
                    timer.Stop();
                    try
                    {
                        script(wizard);
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                    // Setting DialogResult on a modal form closes it, which lets the Rewire
                    // command below return.
                    if (wizard.DialogResult == DialogResult.None)
                        wizard.DialogResult = DialogResult.Cancel;
                };
                timer.Start();
                // Blocks while the wizard is open; the timer's ticks run inside the dialog's
                // message loop.
                Assert.True(TestProject.Run(workbench, "Rewire", selection));
            }
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        private static void Preview(Control wizard, string find, string replace)
        {
            Find<Control>(wizard, "comboBoxFind").Text = find;
            Find<Control>(wizard, "comboBoxReplace").Text = replace;
            Find<Button>(wizard, "buttonPreview").PerformClick();
        }

        private static void Click(Control wizard, string text)
        {
            // Found by caption with any name; Enabled is asserted first because PerformClick does
            // nothing on a disabled button.
            Button button = Find<Button>(wizard, null, text);
            Assert.True(button.Enabled, text);
            button.PerformClick();
        }

        private static CrossRefChildItem[] Children(CrossRefObject xref)
        {
            // Every top-level item is cast to a parent, so a list holding anything else throws
            // here.
            return xref.ItemList.Cast<CrossRefParentItem>().SelectMany(p => p.SubItems.Cast<CrossRefChildItem>()).ToArray();
        }

        private static string[] Names(IEnumerable items)
        {
            return items.Cast<CrossRefItem>().Select(i => i.Name).ToArray();
        }

        /// <summary>
        /// Depth-first search for the first control of type T matching the name and caption given;
        /// unlike Controls.Find it returns null when nothing matches.
        /// </summary>
        private static T Find<T>(Control parent, string name = null, string text = null) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T;
                // A child of type T that fails the name or caption test still has its own
                // descendants searched.
                if (found == null || (name != null && found.Name != name) || (text != null && found.Text != text))
                    found = Find<T>(child, name, text);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
