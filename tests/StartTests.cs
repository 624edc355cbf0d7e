using System.Collections;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Framework;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void LoadsReferencesAndSelectsByName()
        {
            using (Workbench workbench = TestProject.Open())
            {
                HmiObject tag = workbench.Data.FindByName("Motor_Temp");
                IHmiObjectReferences users = tag.BackReferences;
                Assert.Equal(2, users.Count);
                Assert.Equal("TempBar", users[0].GetHmiObject(workbench).Name);
                Assert.Equal("ProcessValue", users.GetPropertyName(0));
                Assert.Equal("Trigger", users.GetPropertyName(1));

                workbench.SelectByNames(new[] { "Motor_Temp", "Screens" });
                ArrayList selected = new ArrayList(workbench.GetSelectedComponents());
                Assert.Equal(new object[] { tag, workbench.Data.FindByName("Screens") }, selected.ToArray());
            }
        }

        [Fact]
        public void LoadObjectsEvaluatesTheFilterText()
        {
            using (Workbench workbench = TestProject.Open())
            {
                IHmiObjectManagerDataAccess tags = (IHmiObjectManagerDataAccess)workbench.ManagerHost[TypeResolver.Tag];
                MemberSelector selector = new MemberSelector(new ExcludeFilter(false, false, true),
                    new StringFilter("Deleted=0 AND Internal=0 AND (CreateTime >= '2026-01-01') AND Name LIKE 'M*'"), null);
                IList found = tags.LoadObjects(0, 0, selector, false, false, true);
                Assert.Equal(new[] { "Motor_Speed" }, Names(found));

                IList deleted = tags.LoadObjects(0, 0, new MemberSelector(new ExcludeFilter(false, false, true), new StringFilter("Deleted=1"), null), false, false, true);
                Assert.Equal(new[] { "Gone" }, Names(deleted));
                Assert.Equal(4, tags.LoadObjects(0, 0, Selector.Create(), false, false, true).Count);
            }
        }

        private static string[] Names(IList objects)
        {
            string[] names = new string[objects.Count];
            for (int i = 0; i < names.Length; i++)
                names[i] = ((IHmiObject)objects[i]).Name;
            return names;
        }
    }
}
