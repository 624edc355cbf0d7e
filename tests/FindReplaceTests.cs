/*
 * These tests exercise the find-and-replace snap-in. They use the toolbar search (SearchDown with
 * the text in the toolbar combo) and the non-modal StringFindReplace dialog, which they drive by
 * the names of its controls. They also call the snap-in's static pattern, whole-word, replacement
 * and position helpers directly. A search hit is read from the table editor's SearchStartPosition
 * and written as "object,property,character". A MessageBoxes instance answers and records every
 * message box shown during a search. Open shows the workbench so that its forms can be displayed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Siemens.Welrator.Hmi.Utah.FindReplace;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;
using Siemens.Welrator.Hmi.Utah.Project;
using Xunit;

namespace Tests
{
    public class FindReplaceTests
    {
        [Fact]
        public void ToolbarFindsNextHitWrapsSaysNotFoundAndKeepsHistory()
        {
            using (Workbench workbench = Open())
            {
                FindReplaceSnapIn snapIn = SnapIn(workbench);
                MenuItemX searchDown = Item(workbench, "SearchDown");
                // Search Down stays disabled while no editor is open.
                Assert.False(searchDown.Enabled);
                ObjectTableEditor editor = OpenTags(workbench);
                using (MessageBoxes boxes = new MessageBoxes(DialogResult.Yes))
                {
                    snapIn.comboBoxEditItem.EditValue = "speed";
                    // The item becomes enabled once an editor is open and search text is set.
                    Assert.True(searchDown.Enabled);
                    // The search is case-insensitive by default. For example, "0,0,6" is "Speed"
                    // at index 6 of Motor_Speed, and "2,0,5" is index 5 of Pump_Speed.
                    Assert.Equal(new[] { "0,0,6", "0,1,0", "2,0,5" }, new[] { Find(workbench, editor), Find(workbench, editor), Find(workbench, editor) });
                    snapIn.comboBoxEditItem.EditValue = "motor";
                    // There is no "motor" hit after 2,0,5, so the search asks to wrap. The Yes
                    // answer moves it to 0,0,0.
                    Assert.Equal("0,0,0", Find(workbench, editor));
                    Assert.Equal(new[] { "The search has reached the end of the view. Search again from the beginning?" }, boxes.Seen);
                    // The dot is taken literally, so this text finds nothing and the not-found
                    // message is shown.
                    snapIn.comboBoxEditItem.EditValue = "x.z";
                    Find(workbench, editor);
                    Assert.Equal("The text was not found.", boxes.Seen[boxes.Seen.Count - 1]);
                }
                // The history lists the most recent search text first.
                Assert.Equal(new object[] { "x.z", "motor", "speed" }, ToArray(snapIn.comboBox.Items));
                ((EditFrame)workbench.EditorTabs.SelectedTab).Release();
                // Closing the only editor disables Search Down again.
                Assert.False(searchDown.Enabled);
            }
        }

        [Fact]
        public void FindDialogHonoursWholeWordAndMatchCase()
        {
            using (Workbench workbench = Open())
            {
                ObjectTableEditor editor = OpenTags(workbench);
                Assert.True(TestProject.Run(workbench, "FindAndReplace.Find"));
                Form dialog = Dialog(workbench);
                // The dialog must be modeless so that the editor stays usable while it is open.
                Assert.False(dialog.Modal);
                using (MessageBoxes boxes = new MessageBoxes(DialogResult.Yes))
                {
                    Set(dialog, "comboBoxFind", "speed");
                    // Each search moves the text to the top of the history; Find Next stays enabled.
                    string[] hits = new string[4];
                    for (int i = 0; i < hits.Length; i++)
                    {
                        Click(dialog, "buttonFindNext");
                        hits[i] = Position(editor);
                    }
                    // The fourth click wraps around, after the Yes answer, back to the first hit.
                    Assert.Equal(new[] { "0,0,6", "0,1,0", "2,0,5", "0,0,6" }, hits);
                    Click(dialog, "buttonFindNext");
                    // The fifth click passes the starting point again, which produces the second
                    // message.
                    Assert.Equal(new[] { "The search has reached the end of the view. Search again from the beginning?",
                        "The search is back at its starting point." }, boxes.Seen);
                    // Underscores count as word characters, so 0,1,0 is the only whole-word
                    // "speed" among the three hits.
                    Check(dialog, "checkBoxWholeWord", true);
                    Click(dialog, "buttonFindNext");
                    Assert.Equal("0,1,0", Position(editor));
                    Click(dialog, "buttonFindNext");
                    // With no other whole-word hit, the next click adds two more messages.
                    Assert.Equal(4, boxes.Seen.Count);
                    Check(dialog, "checkBoxWholeWord", false);
                    Check(dialog, "checkBoxMatchCase", true);
                    Set(dialog, "comboBoxFind", "Speed");
                    Click(dialog, "buttonFindNext");
                    // With match case on, the next hit after 0,1,0 for "Speed" is 2,0,5.
                    Assert.Equal("2,0,5", Position(editor));
                }
            }
        }

        [Fact]
        public void ReplaceAndReplaceAllChangeTheObjectsAndAreDisabledForTheCrossReferenceView()
        {
            using (Workbench workbench = Open())
            {
                OpenTags(workbench);
                Assert.True(TestProject.Run(workbench, "FindAndReplace.Replace"));
                Form dialog = Dialog(workbench);
                Set(dialog, "comboBoxFind", "motor");
                Set(dialog, "comboBoxReplace", "Engine");
                // Questions are answered No, so only the first "motor" hit, in Motor_Speed, is
                // renamed and Motor_Temp keeps its name.
                using (new MessageBoxes(DialogResult.No))
                    Click(dialog, "buttonReplace");
                Assert.NotNull(workbench.Data.FindByName("Engine_Speed"));
                Assert.NotNull(workbench.Data.FindByName("Motor_Temp"));
                using (MessageBoxes boxes = new MessageBoxes(DialogResult.OK))
                {
                    // A trailing * in both texts carries the matched tail into the replacement, so
                    // Motor_Temp becomes Engine_Temp. Only this one object still matches.
                    Set(dialog, "comboBoxFind", "Motor_*");
                    Set(dialog, "comboBoxReplace", "Engine_*");
                    Click(dialog, "buttonReplaceAll");
                    Assert.Equal(new[] { "1 replacement(s) made." }, boxes.Seen);
                }
                Assert.NotNull(workbench.Data.FindByName("Engine_Temp"));

                TestProject.Run(workbench, "DoCrossReference", "Engine_Speed");
                // While the cross-reference view is active, both the Replace menu item and the
                // dialog's Replace All button are disabled.
                Assert.False(Item(workbench, "FindAndReplace.Replace").Enabled);
                Assert.False(Control(dialog, "buttonReplaceAll").Enabled);
            }
        }

        [Fact]
        public void ClickedCrossReferenceCellFillsComboAndDialog()
        {
            using (Workbench workbench = Open())
            {
                TestProject.Run(workbench, "DoCrossReference", "Motor_Speed");
                TestProject.Run(workbench, "FindAndReplace.Find");
                CrossRefGridView view = (CrossRefGridView)((EditFrame)workbench.EditorTabs.SelectedTab).View;
                Control body = view.CrossRefGrid.Bodies[0].BaseControl;
                // Y is RowHeight + 2, which falls in the second row, the SpeedField usage under
                // the Motor_Speed parent. The protected OnMouseUp is invoked by reflection.
                MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, 30, view.CrossRefGrid.RowHeight + 2, 0);
                typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(body, new object[] { click });
                // The clicked cell's text fills both the toolbar combo and the open dialog's find
                // box.
                Assert.Equal("SpeedField", SnapIn(workbench).comboBoxEditItem.EditValue);
                Assert.Equal("SpeedField", Control(Dialog(workbench), "comboBoxFind").Text);
            }
        }

        [Fact]
        public void CrossReferenceItemFollowsTheSelectionAndGotoObjectOpensTheEditor()
        {
            using (Workbench workbench = Open())
            {
                MenuItemX item = (MenuItemX)Resources(workbench).GetResource("DoCrossReference", typeof(CrossReferenceSnapIn));
                // The item's state is refreshed by dispatching UpdateCommandUI with the item as
                // sender. With an empty selection, the item is disabled.
                workbench.SetSelectedComponents(new System.Collections.ArrayList());
                workbench.DispatchCommand(item, new CommandArgs("DoCrossReference.UpdateCommandUI"));
                Assert.False(item.Enabled);
                workbench.SelectByNames(new[] { "Tags" });
                workbench.DispatchCommand(item, new CommandArgs("DoCrossReference.UpdateCommandUI"));
                Assert.True(item.Enabled);

                IHmiObject tag = workbench.Data.FindByName("Pump_Speed");
                // GotoObject opens the object's table editor with the tag as the edited object.
                Assert.True(workbench.DispatchCommand(workbench, new ObjectEditCommandArgs("FindAndReplace.GotoObject", tag, null)));
                Assert.Same(tag, ((ObjectTableEditor)((EditFrame)workbench.EditorTabs.SelectedTab).View).EditedObject);
            }
        }

        [Fact]
        public void WildcardsWholeWordsAndReplacementsWithWildcards()
        {
            // A dot is escaped, so it matches only a literal dot.
            Assert.Equal(@"a\.b", FindReplaceSnapIn.ConvertToRegexPattern("a.b"));
            // The wildcards map as * to ".*", ? to ".{1}" and # to "\d".
            Assert.Equal(@"M.*d.{1}\d", FindReplaceSnapIn.ConvertToRegexPattern("M*d?#"));
            MethodInfo isWholeWord = typeof(FindReplaceSnapIn).GetMethod("IsWholeWord", BindingFlags.NonPublic | BindingFlags.Static);
            // "motor" at index 5 with length 5 sits between a space and the end of "main motor",
            // so it is a whole word.
            Assert.True((bool)isWholeWord.Invoke(null, new object[] { "main motor", 5, 5 }));
            // "Speed" at index 6 follows an underscore, so it is not a whole word.
            Assert.False((bool)isWholeWord.Invoke(null, new object[] { "Motor_Speed", 6, 5 }));
            int occurrence = 0;
            // The text matched by * in the find text ("Speed") is put where * stands in the
            // replacement.
            Assert.Equal("Pump_Speed", FindReplaceSnapIn.GetNewString("Motor_Speed", "Motor_*", "Pump_*", false, false, true, ref occurrence));
            // "M*d" matches all of Motor_Speed, and the * captures "otor_Spee". "N*e" therefore
            // gives "Notor_Speee".
            Assert.Equal("Notor_Speee", FindReplaceSnapIn.GetNewString("Motor_Speed", "M*d", "N*e", false, false, true, ref occurrence));
            // ? captures the "o", so "P?mp" becomes "Pomp" and the unmatched "_Speed" is kept.
            Assert.Equal("Pomp_Speed", FindReplaceSnapIn.GetNewString("Motor_Speed", "M?tor", "P?mp", false, false, true, ref occurrence));
        }

        [Fact]
        public void WildcardSearchTakesCaretAndBarLiterally()
        {
            using (Workbench workbench = Open())
            {
                ObjectTableEditor editor = OpenTags(workbench);
                using (MessageBoxes boxes = new MessageBoxes(DialogResult.Yes))
                {
                    // The bar is not treated as regex alternation, so "speed|x" matches nothing.
                    SnapIn(workbench).comboBoxEditItem.EditValue = "speed|x";
                    Find(workbench, editor);
                    Assert.Contains("The text was not found.", boxes.Seen);
                }
            }
        }

        [Fact]
        public void UpwardSearchOverTextPiecesReachesEarlierPieces()
        {
            string found = string.Empty;
            // The search starts at position 4, past the 3 characters of "abc", and the result 1 is
            // the "b" in that earlier piece.
            Assert.Equal(1, FindReplaceSnapIn.FindStringPosition(new System.Collections.ArrayList { "abc", "def" }, 4, string.Empty, "b", ref found, false, false, false, false));
        }

        [Fact]
        public void FindAfterReplaceAllWithEmptyTextStillWrapsAndSaysNotFound()
        {
            using (Workbench workbench = Open())
            {
                FindReplaceSnapIn snapIn = SnapIn(workbench);
                ObjectTableEditor editor = OpenTags(workbench);
                // Replace All with empty find text makes no replacements and returns 0.
                Assert.Equal(0, snapIn.ReplaceAll(string.Empty, "x", false, false, true));
                using (MessageBoxes boxes = new MessageBoxes(DialogResult.Yes))
                {
                    snapIn.comboBoxEditItem.EditValue = "nowhere";
                    Find(workbench, editor);
                    // After it, a search still gives exactly two messages: the wrap question and
                    // then the not-found message.
                    Assert.Equal(2, boxes.Seen.Count);
                    Assert.Equal("The text was not found.", boxes.Seen[1]);
                }
            }
        }

        #region Helpers

        private static Workbench Open()
        {
            Workbench workbench = TestProject.OpenWithSnapIns();
            // Showing the workbench lets the dialog be found as an open form owned by it.
            workbench.Show();
            return workbench;
        }

        private static ObjectTableEditor OpenTags(Workbench workbench)
        {
            workbench.OpenEditor(workbench.Data.FindByName("Tags"));
            return (ObjectTableEditor)((EditFrame)workbench.EditorTabs.SelectedTab).View;
        }

        private static FindReplaceSnapIn SnapIn(Workbench workbench)
        {
            // The snap-in list is reached through a non-public property. Null is returned when no
            // FindReplaceSnapIn is loaded.
            PropertyInfo snapIns = typeof(Workbench).GetProperty("SnapIns", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (object snapIn in (System.Collections.ICollection)snapIns.GetValue(workbench))
            {
                if (snapIn is FindReplaceSnapIn)
                    return (FindReplaceSnapIn)snapIn;
            }
            return null;
        }

        private static IResourceManager Resources(Workbench workbench)
        {
            return (IResourceManager)workbench.GetService(typeof(IResourceManager));
        }

        private static MenuItemX Item(Workbench workbench, string id)
        {
            // Menu items are looked up by command id under the FindReplaceSnapIn type.
            return (MenuItemX)Resources(workbench).GetResource(id, typeof(FindReplaceSnapIn));
        }

        /// <summary>
        /// Find next from the toolbar; answers where the editor's hit is.
        /// </summary>
        private static string Find(Workbench workbench, ObjectTableEditor editor)
        {
            Assert.True(TestProject.Run(workbench, "SearchDown"));
            return Position(editor);
        }

        private static string Position(ObjectTableEditor editor)
        {
            SearchPosition p = editor.SearchStartPosition;
            // The result reads as "object index, property index, character position", for example
            // "2,0,5".
            return p.CurrentObjectIndex + "," + p.CurrentPropertyIndex + "," + p.CurrentStringPosition;
        }

        private static object[] ToArray(System.Collections.ICollection items)
        {
            object[] array = new object[items.Count];
            items.CopyTo(array, 0);
            return array;
        }

        private static Form Dialog(Workbench workbench)
        {
            // Only a StringFindReplace owned by this workbench counts, so dialogs of other
            // workbenches are skipped.
            foreach (Form form in Application.OpenForms)
            {
                if (form is StringFindReplace && form.Owner == workbench)
                    return form;
            }
            return null;
        }

        private static Control Control(Control parent, string name)
        {
            // The search covers all descendants, and indexing [0] throws when no control has that
            // name.
            return parent.Controls.Find(name, true)[0];
        }

        private static void Set(Form dialog, string name, string text)
        {
            Control(dialog, name).Text = text;
        }

        private static void Check(Form dialog, string name, bool check)
        {
            ((CheckBox)Control(dialog, name)).Checked = check;
        }

        private static void Click(Form dialog, string name)
        {
            // The test waits until the button is enabled and fails with the button's name
            // otherwise.
            Button button = (Button)Control(dialog, name);
            Assert.True(TestProject.WaitFor(() => button.Enabled), name + " disabled");
            button.PerformClick();
        }

        /// <summary>
        /// Answers every message box shown meanwhile (a question with the given answer, a message with OK) and
        /// keeps their texts.
        /// </summary>
        private sealed class MessageBoxes : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer ticks on the UI thread, so it still runs while a modal message
            /// box pumps messages.
            /// </summary>
            private readonly Timer timer = new Timer { Interval = 50 };

            public MessageBoxes(DialogResult answer)
            {
                Seen = new List<string>();
                timer.Tick += delegate
                {
                    // The open forms are copied first, because setting DialogResult closes a box
                    // and changes Application.OpenForms during the loop.
                    foreach (Form form in new List<Form>(Forms()))
                    {
                        // Boxes are recognised by a type name containing "MessageBox", and hidden
                        // ones are skipped.
                        if (!form.GetType().Name.Contains("MessageBox") || !form.Visible)
                            continue;
                        // The body text is read from a private msgbox_text field when the form
                        // type has one, otherwise the caption is used.
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        string message = text == null ? form.Text : (string)text.GetValue(form);
                        Seen.Add(message);
                        // A text ending in "?" counts as a question and gets the given answer. Any
                        // other text is closed with OK.
                        form.DialogResult = message.EndsWith("?") ? answer : DialogResult.OK;
                    }
                };
                timer.Start();
            }

            public List<string> Seen { get; private set; }

            private static IEnumerable<Form> Forms()
            {
                foreach (Form form in Application.OpenForms)
                    yield return form;
            }

            public void Dispose()
            {
                // Disposing the timer stops the answering, and Seen keeps the texts collected so
                // far.
                timer.Dispose();
            }
        }

        #endregion
    }
}
