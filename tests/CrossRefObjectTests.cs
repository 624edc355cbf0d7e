/*
 * Tests of the cross-reference object run against a test project: listing usages, sorting,
 * buffered object events and rewiring. Each test opens a Workbench in a using block and makes a
 * CrossRefObject through its registered CrossReferenceManager (Create). It passes objects looked
 * up by name (Objects) to DoCrossReference, then checks the resulting parent items and their child
 * items by name (Names) and by their properties.
 */
using System.Collections;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Siemens.Welrator.Hmi.Utah.Framework;
using Xunit;

namespace Tests
{
    public class CrossRefObjectTests
    {
        [Fact]
        public void DoCrossReferenceListsOneChildPerUsage()
        {
            using (Workbench workbench = TestProject.Open())
            {
                CrossRefObject xref = Create(workbench);
                ArrayList progress = new ArrayList();
                // Collects every percentage reported while the cross reference runs, so the first
                // and last values can be checked afterwards.
                xref.CrossReferenceProgress += (s, e) => progress.Add(e.Percentage);

                // Motor_Temp is passed twice, but only one parent item is expected for it, so a
                // repeated input object yields a single parent.
                xref.DoCrossReference(Objects(workbench, "Motor_Temp", "Unused", "Motor_Temp"));

                Assert.Equal(new[] { "Motor_Temp", "Unused" }, Names(xref.ItemList));
                CrossRefParentItem used = (CrossRefParentItem)xref.ItemList[0];
                Assert.Equal("temperature", used.Comment);
                // One child per usage: TempBar uses Motor_Temp through ProcessValue and Overheat
                // through Trigger, in that order.
                Assert.Equal(new[] { "TempBar", "Overheat" }, Names(used.SubItems));
                CrossRefChildItem tempBar = (CrossRefChildItem)used.SubItems[0];
                Assert.Equal("ProcessValue", tempBar.NameOfProperty);
                Assert.Equal("TestProject/Screens/Main", tempBar.Path);
                Assert.Equal("ScreenItem", tempBar.InfoText);
                Assert.Equal("Trigger", ((CrossRefChildItem)used.SubItems[1]).NameOfProperty);
                Assert.Empty(((CrossRefParentItem)xref.ItemList[1]).SubItems);
                // Progress starts at 0 and ends at 100, whatever number of events lies between.
                Assert.Equal(0, progress[0]);
                Assert.Equal(100, progress[progress.Count - 1]);
                Assert.Equal(new[] { "ProcessValue" }, CrossRefObject.GetXRefPropertiesForType(TypeResolver.ScreenItem));
            }
        }

        [Fact]
        public void SortsByNameAndPathInBothOrders()
        {
            using (Workbench workbench = TestProject.Open())
            {
                CrossRefObject xref = Create(workbench);
                xref.DoCrossReference(Objects(workbench, "Overheat", "Tags", "Motor_Temp", "Main"));

                xref.Sort(SortByColumn.ColumnNames, SortOrder.FolderFirst);
                // FolderFirst by name puts Tags ahead of Main, Motor_Temp and Overheat, which
                // follow in alphabetical order.
                Assert.Equal(new[] { "Tags", "Main", "Motor_Temp", "Overheat" }, Names(xref.ItemList));
                xref.Sort(SortByColumn.ColumnNames, SortOrder.FolderLast);
                // FolderLast is the exact reverse of FolderFirst here, for names as well as for
                // paths.
                Assert.Equal(new[] { "Overheat", "Motor_Temp", "Main", "Tags" }, Names(xref.ItemList));
                // Sorting leaves the children in the same order as the first test.
                Assert.Equal(new[] { "TempBar", "Overheat" }, Names(((CrossRefParentItem)xref.ItemList[1]).SubItems));

                xref.Sort(SortByColumn.ColumnPath, SortOrder.FolderFirst);
                Assert.Equal(new[] { "Tags", "Overheat", "Main", "Motor_Temp" }, Names(xref.ItemList));
                xref.Sort(SortByColumn.ColumnPath, SortOrder.FolderLast);
                Assert.Equal(new[] { "Motor_Temp", "Main", "Overheat", "Tags" }, Names(xref.ItemList));
                Assert.True(xref.IsSorted);
            }
        }

        [Fact]
        public void BufferedRenameAndDeleteAreAppliedWithChildEvents()
        {
            using (Workbench workbench = TestProject.Open())
            {
                CrossRefObject xref = Create(workbench);
                IEventManager events = (IEventManager)workbench.GetService(typeof(IEventManager));
                // The cross reference learns of renames and deletions only through these handlers,
                // so they must be wired to the event manager before the project is changed.
                events["ObjectRenamed"].Targets += new ObjectRenamedEventHandler(xref.OnObjectRenamed);
                events["ObjectDeleted"].Targets += new HmiObjectEventHandler(xref.OnObjectDeleted);
                xref.DoCrossReference(Objects(workbench, "Motor_Temp", "Unused"));
                CrossRefParentItem used = (CrossRefParentItem)xref.ItemList[0];
                CrossRefParentItem unused = (CrossRefParentItem)xref.ItemList[1];
                object tempBar = used.SubItems[0];
                ArrayList raised = new ArrayList();
                xref.ItemNameChanged += (s, e) => raised.Add("renamed");
                xref.ChildItemDeleted += (s, e) => raised.Add(new object[] { e.ParentItem, e.ChildItem });

                // With HandleObjectEvent false, events are buffered, so the rename and the two
                // deletions below are counted but leave the items unchanged.
                xref.HandleObjectEvent = false;
                workbench.Data.FindByName("Overheat").Name = "MotorOverheat";
                workbench.Data.FindByName("TempBar").Delete();
                workbench.Data.FindByName("Unused").Delete();
                Assert.Equal(3, xref.CountOfEventsInBuffer);
                Assert.Equal(new[] { "TempBar", "Overheat" }, Names(used.SubItems));

                // Applying the buffer returns true and applies the events in order: the rename,
                // the deletion of child TempBar, then the deletion of parent Unused.
                Assert.True(xref.ClearObjectEventsBuffer());
                Assert.Equal(0, xref.CountOfEventsInBuffer);
                Assert.Equal(new[] { "MotorOverheat" }, Names(used.SubItems));
                Assert.Equal(new[] { "Motor_Temp" }, Names(xref.ItemList));
                Assert.Equal("renamed", raised[0]);
                Assert.Equal(new object[] { used, tempBar }, (object[])raised[1]);
                // Deleting a parent raises ChildItemDeleted with that parent and a null child.
                Assert.Equal(new object[] { unused, null }, (object[])raised[2]);
                // With the buffer already empty there is nothing to apply, so the call returns
                // false.
                Assert.False(xref.ClearObjectEventsBuffer());
            }
        }

        [Fact]
        public void RewireRedirectsTheUsagesOfTheSelectedObjects()
        {
            using (Workbench workbench = TestProject.Open())
            {
                CrossRefObject xref = Create(workbench);
                HmiObject main = workbench.Data.FindByName("Main");
                HmiObject pumpSpeed = workbench.Data.FindByName("Pump_Speed");
                // With Main selected, Motor_Temp keeps only TempBar, not the Overheat child seen
                // in the first test, so usages are limited to the selected objects.
                xref.SelectedHmiObjectList.Add(main.Handle);
                xref.DoCrossReference(Objects(workbench, "Motor_Speed", "Motor_Temp"));
                CrossRefParentItem temp = (CrossRefParentItem)xref.ItemList[1];
                Assert.Equal(new[] { "TempBar" }, Names(temp.SubItems));

                ((CrossRefChildItem)temp.SubItems[0]).RewireTo = workbench.Data.FindByName("Unused").Handle;
                // Marks SpeedField, the usage of Motor_Speed, for rewiring to the tag named
                // Pump_Speed.
                xref.PutRewireToTagString(workbench.Data.FindByName("Motor_Speed").Handle, "Pump_Speed", HmiObjectHandle.Empty, true);
                // Neither this call nor the NoSuchTag call below replaces the RewireTo already set
                // on TempBar: it still reads Unused afterwards.
                xref.PutRewireToTagString(temp.HmiObjectHandle, "Pump_Speed", workbench.Data.FindByName("Tags").Handle, true);
                xref.PutRewireToTagString(temp.HmiObjectHandle, "NoSuchTag", HmiObjectHandle.Empty, true);
                Assert.Equal(new[] { "SpeedField", "TempBar" }, Names(xref.RewiredChildItems));
                Assert.Equal("Unused", ((CrossRefChildItem)xref.RewiredChildItems[1]).RewireTo.ToString());

                // Passing false removes TempBar from the rewired children, and SpeedField stays.
                xref.PutRewireToTagString(temp.HmiObjectHandle, "NoSuchTag", HmiObjectHandle.Empty, false);
                Assert.Equal(new[] { "SpeedField" }, Names(xref.RewiredChildItems));
                ((CrossRefChildItem)xref.RewiredChildItems[0]).RewireNow();
                // RewireNow writes the Pump_Speed handle into the ProcessValue property of
                // SpeedField, which leaves Motor_Speed with no back references.
                Assert.Equal(pumpSpeed.Handle, workbench.Data.FindByName("SpeedField")["ProcessValue"]);
                Assert.Equal(0, workbench.Data.FindByName("Motor_Speed").BackReferences.Count);
            }
        }

        private static CrossRefObject Create(Workbench workbench)
        {
            // The manager is registered under the CrossRefObject type, then read back from the
            // manager host by the same type.
            workbench.ManagerHost.Register(typeof(CrossRefObject), new CrossReferenceManager(workbench));
            return ((CrossReferenceManager)workbench.ManagerHost[typeof(CrossRefObject)]).CreateHmiObject(@"CrossReferenceFolder\");
        }

        private static ArrayList Objects(Workbench workbench, params string[] names)
        {
            ArrayList objects = new ArrayList();
            foreach (string name in names)
                objects.Add(workbench.Data.FindByName(name));
            return objects;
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
