/*
 * These xUnit tests drive the cross-reference editor inside a workbench from
 * TestProject.OpenWithSnapIns, which each test disposes at the end. Each test runs commands by id
 * through TestProject.Run and then reads the CrossRefGridView in the selected editor tab through
 * View. It compares the shown item names, got through Names, and the row counts of the grid's
 * first body. A parent row is counted once, and each usage row is counted only while its parent is
 * expanded. Header sort clicks and drops are simulated by reaching non-public members through
 * reflection.
 */
using System.Collections;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.DataBinding;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;
using Xunit;

namespace Tests
{
    public class CrossReferenceEditorTests
    {
        [Fact]
        public void CrossReferencesObjectsAndFoldersAndRunsAgainAfterTheEditorIsClosed()
        {
            using (Workbench workbench = TestProject.OpenWithSnapIns())
            {
                // Run is asserted to return true here, with the object name passed as the command
                // argument.
                Assert.True(TestProject.Run(workbench, "DoCrossReference", "Motor_Temp"));
                CrossRefGridView view = View(workbench);
                Assert.Equal(new[] { "Motor_Temp" }, Names(view.CrossRefObject.ItemList));
                Assert.Equal(new[] { "TempBar", "Overheat" }, Names(((CrossRefParentItem)view.CrossRefObject.ItemList[0]).SubItems));
                // The 3 rows are the Motor_Temp parent plus its two usages, so a fresh cross
                // reference starts expanded.
                Assert.Equal(3, view.CrossRefGrid.Bodies[0].Rows.Count);

                ((EditFrame)workbench.EditorTabs.SelectedTab).Release();
                // After the previous frame was released, the same command must open a new view.
                // Passing the folder Tags lists all four tags in it, including Unused.
                TestProject.Run(workbench, "DoCrossReference", "Tags");
                Assert.Equal(new[] { "Motor_Speed", "Motor_Temp", "Pump_Speed", "Unused" }, Names(View(workbench).CrossRefObject.ItemList));
            }
        }

        [Fact]
        public void ExpandCollapseAndGotoUsage()
        {
            using (Workbench workbench = TestProject.OpenWithSnapIns())
            {
                TestProject.Run(workbench, "DoCrossReference", "Motor_Temp", "Motor_Speed");
                CrossRefGridView view = View(workbench);
                Assert.True(TestProject.Run(workbench, "CollapseAll"));
                // Collapsed, only the two parent rows remain.
                Assert.Equal(2, view.CrossRefGrid.Bodies[0].Rows.Count);
                Assert.True(TestProject.Run(workbench, "ExpandAll"));
                // Expanded, the 5 rows are 2 parents, 2 usages of Motor_Temp (TempBar, Overheat)
                // and 1 usage of Motor_Speed.
                Assert.Equal(5, view.CrossRefGrid.Bodies[0].Rows.Count);

                // Index 1 is Overheat, by the sub-item order asserted in the first test.
                object overheat = ((CrossRefParentItem)view.CrossRefObject.ItemList[0]).SubItems[1];
                // The row identifier passed to the selection is the usage item itself. GotoUsage
                // must then open the object table editor on that usage object.
                view.CrossRefGrid.Bodies[0].CreateSelection(new[] { "Name" }, new[] { overheat });
                Assert.True(TestProject.Run(workbench, "GotoUsage"));
                ObjectTableEditor editor = ((EditFrame)workbench.EditorTabs.SelectedTab).View as ObjectTableEditor;
                Assert.Same(workbench.Data.FindByName("Overheat"), editor.EditedObject);
            }
        }

        [Fact]
        public void HidesUnusedObjectsAndSortsByName()
        {
            using (Workbench workbench = TestProject.OpenWithSnapIns())
            {
                TestProject.Run(workbench, "DoCrossReference", "Tags");
                CrossRefGridView view = View(workbench);
                CheckBox showUnused = Find<CheckBox>(view);
                showUnused.Checked = false;
                // With unused objects hidden, only Motor_Speed and Motor_Temp stay as parents,
                // together with their 3 usages. Pump_Speed and Unused have no usages.
                Assert.Equal(2 + 3, view.CrossRefGrid.Bodies[0].Rows.Count);
                showUnused.Checked = true;
                Assert.Equal(4 + 3, view.CrossRefGrid.Bodies[0].Rows.Count);

                // The column object from the view indexer is passed as the sender of the sort
                // event.
                object nameColumn = view["Name"];
                // The header's private SortedChangeEvent delegate is fetched by reflection and
                // invoked, which stands for a click on the Name header.
                Control header = view.CrossRefGrid.ColumnHeaders[0].BaseControl;
                ((System.Delegate)header.GetType().GetField("SortedChangeEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(header)).DynamicInvoke(nameColumn, System.EventArgs.Empty);
                // The first invocation sorts ascending by name.
                Assert.Equal(new[] { "Motor_Speed", "Motor_Temp", "Pump_Speed", "Unused" }, Names(view.CrossRefObject.ItemList));
                ((System.Delegate)header.GetType().GetField("SortedChangeEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(header)).DynamicInvoke(nameColumn, System.EventArgs.Empty);
                // Invoking the same delegate a second time reverses the order to descending.
                Assert.Equal(new[] { "Unused", "Pump_Speed", "Motor_Temp", "Motor_Speed" }, Names(view.CrossRefObject.ItemList));
            }
        }

        [Fact]
        public void OpenViewFollowsRenameAndDeleteAndKeepsTheSelectedParent()
        {
            using (Workbench workbench = TestProject.OpenWithSnapIns())
            {
                TestProject.Run(workbench, "DoCrossReference", "Motor_Temp", "Motor_Speed");
                CrossRefGridView view = View(workbench);
                CrossRefParentItem speed = (CrossRefParentItem)view.CrossRefObject.ItemList[1];
                view.CrossRefGrid.Bodies[0].CreateSelection(new[] { "Name" }, new object[] { speed });
                object selected = null;
                // This records the first row identifier of the first selected area, or null when
                // the selection empties. It shows which item a later reselection picks.
                view.CrossRefGrid.Bodies[0].SelectEvent += (s, e) => selected = e.SelectedAreas.Count == 0 ? null : ((AreaDescription)e.SelectedAreas[0]).RowIdentifiers[0];

                workbench.Data.FindByName("Motor_Temp").Name = "Motor_Heat";
                workbench.Data.FindByName("Overheat").Delete();
                // The rename and the delete reach the view asynchronously, so the test polls until
                // both show.
                Assert.True(TestProject.WaitFor(() => ((CrossRefItem)view.CrossRefObject.ItemList[0]).Name == "Motor_Heat"
                    && ((CrossRefParentItem)view.CrossRefObject.ItemList[0]).SubItems.Count == 1));
                // The 4 rows are 2 parents, the one usage left under Motor_Heat, and the one usage
                // under Motor_Speed.
                Assert.Equal(4, view.CrossRefGrid.Bodies[0].Rows.Count);
                // Same checks identity: after the refresh, a SelectEvent must have fired with the
                // very item instance that was selected before.
                Assert.Same(speed, selected);
            }
        }

        [Fact]
        public void AnObjectCreatedInTheShownFolderIsReportedAsChanged()
        {
            using (Workbench workbench = TestProject.OpenWithSnapIns())
            {
                TestProject.Run(workbench, "DoCrossReference", "Tags");
                CrossRefGridView view = View(workbench);
                bool changed = false;
                view.DataChanged += (s, e) => changed = true;
                // A new Tag is created with the Tags folder's handle as its parent.
                workbench.Data.Create("Tag", "Valve_Open", workbench.Data.FindByName("Tags").Handle);
                // The shown folder's list grows from 4 to 5 items.
                Assert.True(TestProject.WaitFor(() => view.CrossRefObject.ItemList.Count == 5));
                Assert.True(changed);
            }
        }

        [Fact]
        public void DroppedObjectsJoinTheShownOnesOnce()
        {
            using (Workbench workbench = TestProject.OpenWithSnapIns())
            {
                TestProject.Run(workbench, "DoCrossReference", "Motor_Speed");
                CrossRefGridView view = View(workbench);
                DataObject data = new DataObject();
                // The handles go in an ArrayList under the HmiObjectHandles format. Motor_Speed is
                // already shown, so only Motor_Temp may be added.
                data.SetData("HmiObjectHandles", new ArrayList { workbench.Data.FindByName("Motor_Temp").Handle, workbench.Data.FindByName("Motor_Speed").Handle });
                Control body = view.CrossRefGrid.Bodies[0].BaseControl;
                // The protected OnDragDrop of the grid body is invoked by reflection, as if the
                // data had been dropped there.
                typeof(Control).GetMethod("OnDragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(body, new object[] { new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
                // The shown item stays first, the dropped new one is appended, and the duplicate
                // is not repeated.
                Assert.Equal(new[] { "Motor_Speed", "Motor_Temp" }, Names(view.CrossRefObject.ItemList));
                Assert.True(TestProject.Run(workbench, "ExpandAll"));
                // The 5 rows are the 2 parents with 2 + 1 usages.
                Assert.Equal(5, view.CrossRefGrid.Bodies[0].Rows.Count);
            }
        }

        private static CrossRefGridView View(Workbench workbench)
        {
            // This throws InvalidCastException unless the selected tab is an EditFrame whose view
            // is a CrossRefGridView.
            return (CrossRefGridView)((EditFrame)workbench.EditorTabs.SelectedTab).View;
        }

        /// <summary>
        /// The search is depth-first in Controls order, with each child tested before its
        /// descendants. It returns null when nothing matches.
        /// </summary>
        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                // The null-coalescing only recurses into a child that is not itself a T.
                T found = child as T ?? Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static string[] Names(IList items)
        {
            string[] names = new string[items.Count];
            for (int i = 0; i < names.Length; i++)
                names[i] = ((CrossRefItem)items[i]).Name;
            return names;
        }
    }
}
