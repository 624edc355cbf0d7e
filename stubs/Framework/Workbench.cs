// Stand-in for the host workbench: the main window (menu bar, project tree, editor tabs, docked panel),
// its context and services, the snap-ins it attaches, the command routing, the host's object editor and the
// scripted start steps.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Dialog;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;
using Siemens.Welrator.Hmi.Utah.Project;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// The workbench window and its context.
    /// </summary>
    public class Workbench : Form, IContext, ICommandRouter, IGlobalFocusService, IGlobalSelectionService, IConfiguration
    {
        private const string UpdateCommandUISuffix = ".UpdateCommandUI";
        private readonly Hashtable services = new Hashtable();
        private readonly ArrayList selection = new ArrayList();
        private readonly ArrayList commandHandlers = new ArrayList();
        private readonly HmiProjectData data;
        private readonly TreeView projectTree = new TreeView();
        private readonly StatusStrip statusStrip = new StatusStrip();
        private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
        private readonly ArrayList snapIns = new ArrayList();
        private readonly EventManager eventManager = new EventManager();
        private readonly SnapInResourceManager resourceManager;
        private readonly SnapInHost snapInHost = new SnapInHost();
        private readonly ISnapIn editorSnapIn = new HostEditorSnapIn();
        private IView activeView;

        public Workbench(HmiProjectData data)
        {
            this.data = data;
            Text = "Workbench - " + data.Project.Name;
            Size = new Size(1100, 750);
            MainMenu = new MenuStrip();
            EditorTabs = new TabControl { Dock = DockStyle.Fill };
            DockPanel = new Panel { Dock = DockStyle.Bottom, Height = 230, Visible = false };
            ToolBarPanel = new ToolStripPanel { Dock = DockStyle.Top };
            projectTree.Dock = DockStyle.Left;
            projectTree.Width = 240;
            projectTree.HideSelection = false;
            projectTree.NodeMouseClick += OnTreeNodeMouseClick;
            projectTree.NodeMouseDoubleClick += OnTreeNodeMouseDoubleClick;
            projectTree.ItemDrag += OnTreeItemDrag;
            EditorTabs.SelectedIndexChanged += delegate { OnEditorTabsChanged(); };
            EditorTabs.Enter += delegate { OnEditorTabsChanged(); };
            EditorTabs.MouseUp += OnEditorTabsMouseUp;
            statusStrip.Items.Add(statusLabel);
            Controls.Add(EditorTabs);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(projectTree);
            Controls.Add(DockPanel);
            Controls.Add(ToolBarPanel);
            Controls.Add(MainMenu);
            Controls.Add(statusStrip);
            MainMenuStrip = MainMenu;

            data.EventManager = eventManager;
            AddService(typeof(IEventManager), eventManager);
            AddService(typeof(ICommandRouter), this);
            AddService(typeof(IGlobalFocusService), this);
            AddService(typeof(IGlobalSelectionService), this);
            ManagerHost = new ManagerHost();
            AddService(typeof(IManagerHost), ManagerHost);
            AddService(typeof(INameService), new NameService(ManagerHost));
            resourceManager = new SnapInResourceManager(this);
            AddService(typeof(IResourceManager), resourceManager);
            AddService(typeof(IProgressDialogService), new ProgressDialogService(this));
            AddService(typeof(ICustomizationService), new CustomizationService());
            AddService(typeof(IConfiguration), this);
            AddService(typeof(IFormatterService), new FormatterService());
            AddService(typeof(IUIErrorService), new UIErrorService());
            AddService(typeof(IWorkbenchFrame), new WorkbenchFrame(this));
            ManagerHost.Register(TypeResolver.Project, new ProjectManager(data));
            string[] typeNames = { "Folder", "Tag", "Alarm", "Screen", "ScreenItem", "Connection" };
            Type[] types = { TypeResolver.Folder, TypeResolver.Tag, TypeResolver.Alarm, TypeResolver.Screen, TypeResolver.ScreenItem, TypeResolver.Connection };
            for (int i = 0; i < types.Length; i++)
            {
                HmiObjectManager manager = new HmiObjectManager(data, types[i], typeNames[i]);
                ManagerHost.Register(types[i], manager);
                data.Project.ManagersInfoPool.SetManagerInformation("DefaultName", types[i].FullName, manager.HmiTypeName);
                data.Project.ManagersInfoPool.SetManagerInformation("CrossReferenceable", types[i].FullName, true);
            }
            foreach (string eventName in new string[] { "ObjectChanged", "ObjectDeleted", "ObjectRenamed", "ObjectCreated" })
                eventManager[eventName].Targets += new EventHandler(OnProjectChanged);
            AddCommandHandler(HandleHostCommand);
            resourceManager.CreateHostResources(this);
            FillTree();
        }

        #region Parts of the window

        public MenuStrip MainMenu { get; private set; }

        public TabControl EditorTabs { get; private set; }

        public Panel DockPanel { get; private set; }

        /// <summary>
        /// Where the snap-ins' toolbars go.
        /// </summary>
        public ToolStripPanel ToolBarPanel { get; private set; }

        public ManagerHost ManagerHost { get; private set; }

        public HmiProjectData Data
        {
            get { return data; }
        }

        #endregion

        #region IContext

        public IContext Parent
        {
            get { return this; }
        }

        public IHmiObject Project
        {
            get { return data.Project; }
        }

        public void AddService(Type serviceType, object service)
        {
            services[serviceType] = service;
        }

        public object GetService(Type serviceType)
        {
            return services[serviceType];
        }

        #endregion

        #region Commands

        /// <summary>
        /// Adds a receiver of commands; it answers whether it handled the command.
        /// </summary>
        public void AddCommandHandler(Func<object, CommandArgs, bool> handler)
        {
            commandHandlers.Add(handler);
        }

        /// <summary>
        /// Offers the command to the handlers in turn until one handles it. An unhandled
        /// "&lt;CommandID&gt;.UpdateCommandUI" is normal (the item keeps its state) and is not reported.
        /// </summary>
        public bool DispatchCommand(object sender, CommandArgs args)
        {
            foreach (Func<object, CommandArgs, bool> handler in (ArrayList)commandHandlers.Clone())
            {
                if (handler(sender, args))
                    return true;
            }
            if (!args.CommandID.EndsWith(UpdateCommandUISuffix))
                ShowStatus("Command not handled: " + args.CommandID);
            return false;
        }

        /// <summary>
        /// The workbench's own commands: "Project.ObjectEdit" opens the object's editor.
        /// </summary>
        private bool HandleHostCommand(object sender, CommandArgs args)
        {
            ObjectEditCommandArgs editArgs = args as ObjectEditCommandArgs;
            if (args.TargetSnapIn != null || args.CommandID != "Project.ObjectEdit" || editArgs == null || editArgs.ObjectToEdit == null)
                return false;
            OpenEditor(editArgs.ObjectToEdit);
            return true;
        }

        public void ShowStatus(string text)
        {
            statusLabel.Text = text;
        }

        #endregion

        #region Snap-ins

        /// <summary>
        /// Attaches a snap-in: it gets the workbench's context, event manager, managers, resources and snap-in
        /// host, goes through its attach steps and then receives the commands (a command that names a target
        /// snap-in goes to that snap-in only).
        /// </summary>
        public void Attach(SnapInBase snapIn)
        {
            snapIn.Attach(this, eventManager, ManagerHost, resourceManager, snapInHost);
            snapIns.Add(snapIn);
            string typeName = snapIn.GetType().FullName;
            AddCommandHandler(delegate(object sender, CommandArgs args)
            {
                if (args.TargetSnapIn != null && args.TargetSnapIn != typeName)
                    return false;
                return snapIns.Contains(snapIn) && snapIn.HandleCommand(sender, args);
            });
        }

        /// <summary>
        /// The attached snap-ins.
        /// </summary>
        internal ICollection SnapIns
        {
            get { return snapIns; }
        }

        /// <summary>
        /// On closing, every snap-in is asked whether it may go; then they are detached in turn.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            foreach (SnapInBase snapIn in snapIns)
            {
                if (!snapIn.CanDetach())
                {
                    e.Cancel = true;
                    return;
                }
            }
            foreach (SnapInBase snapIn in snapIns.ToArray())
            {
                snapIns.Remove(snapIn);
                snapIn.Detach();
            }
        }

        #endregion

        #region Editors

        /// <summary>
        /// Opens (or selects) the table editor of an object or folder.
        /// </summary>
        public void OpenEditor(IHmiObject obj)
        {
            foreach (TabPage page in EditorTabs.TabPages)
            {
                EditFrame open = page as EditFrame;
                ObjectTableEditor openEditor = open == null ? null : open.View as ObjectTableEditor;
                if (openEditor != null && openEditor.EditedObject == obj)
                {
                    open.SelectTab();
                    return;
                }
            }
            EditFrame frame = new EditFrame("ObjectEditor." + obj.Id, obj.Name, this);
            frame.SetView(new ObjectTableEditor(this, editorSnapIn, obj));
            frame.SelectTab();
        }

        /// <summary>
        /// The view of the selected editor tab becomes the active view.
        /// </summary>
        internal void OnEditorTabsChanged()
        {
            EditFrame frame = EditorTabs.SelectedTab as EditFrame;
            ActivateView(frame == null ? null : frame.View);
        }

        /// <summary>
        /// Makes the view the active one and fires "ViewSelectedEvent" when it changes.
        /// </summary>
        internal void ActivateView(IView view)
        {
            if (view == activeView)
                return;
            ActiveView = view;
            eventManager["ViewSelectedEvent"].Fire(this, new ViewSelectedEventArgs(view));
        }

        /// <summary>
        /// A middle click, or "Close" in the right-click menu, closes the tab (and disposes its view).
        /// </summary>
        private void OnEditorTabsMouseUp(object sender, MouseEventArgs e)
        {
            EditFrame frame = null;
            for (int i = 0; i < EditorTabs.TabCount; i++)
            {
                if (EditorTabs.GetTabRect(i).Contains(e.Location))
                    frame = EditorTabs.TabPages[i] as EditFrame;
            }
            if (frame == null)
                return;
            if (e.Button == MouseButtons.Middle)
                CloseEditor(frame);
            else if (e.Button == MouseButtons.Right)
            {
                ContextMenuStrip menu = new ContextMenuStrip();
                menu.Items.Add("Close", null, delegate { CloseEditor(frame); });
                menu.Closed += delegate { BeginInvoke(new MethodInvoker(menu.Dispose)); };
                menu.Show(EditorTabs, e.Location);
            }
        }

        private static void CloseEditor(EditFrame frame)
        {
            if (frame.View == null || (frame.View.CanClose() && frame.View.Close()))
                frame.Release();
        }

        #endregion

        #region IConfiguration

        /// <summary>
        /// The engineering workbench runs no runtime: its mode is Stopped (long work such as the object
        /// search then stays on its worker thread and calls the managers through the ThreadSynchronizer).
        /// </summary>
        public ApplicationModes ApplicationMode
        {
            get { return ApplicationModes.Stopped; }
        }

        public System.ComponentModel.ISynchronizeInvoke SynchronizeInvoke
        {
            get { return this; }
        }

        #endregion

        #region Selection

        public object PrimarySelection
        {
            get { return selection.Count == 0 ? null : selection[0]; }
        }

        public IView ActiveView
        {
            get { return activeView; }
            set
            {
                activeView = value;
                if (SelectionChanged != null)
                    SelectionChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler SelectionChanged;

        public ICollection GetSelectedComponents()
        {
            return new ArrayList(selection);
        }

        public void SetSelectedComponents(ICollection components)
        {
            selection.Clear();
            if (components != null)
                selection.AddRange(components);
            MarkSelection();
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Selects the named objects or folders (the start's "select:" step).
        /// </summary>
        public void SelectByNames(string[] names)
        {
            ArrayList objects = new ArrayList();
            foreach (string name in names)
            {
                HmiObject obj = data.FindByName(name.Trim());
                if (obj == null)
                    throw new ArgumentException("No object named " + name);
                objects.Add(obj);
            }
            SetSelectedComponents(objects);
        }

        private void OnTreeNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            ArrayList objects = new ArrayList();
            if ((ModifierKeys & Keys.Control) != 0)
                objects.AddRange(selection);
            if (objects.Contains(e.Node.Tag))
                objects.Remove(e.Node.Tag);
            else
                objects.Add(e.Node.Tag);
            SetSelectedComponents(objects);
        }

        private void OnTreeNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            IHmiObject obj = e.Node.Tag as IHmiObject;
            if (obj != null)
                DispatchCommand(this, new ObjectEditCommandArgs("Project.ObjectEdit", obj, null));
        }

        /// <summary>
        /// Drags the handles of the selected objects (or of the dragged node).
        /// </summary>
        private void OnTreeItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode node = e.Item as TreeNode;
            if (node == null)
                return;
            ArrayList objects = selection.Contains(node.Tag) ? new ArrayList(selection) : new ArrayList { node.Tag };
            ArrayList handles = new ArrayList();
            foreach (IHmiObject obj in objects)
                handles.Add(obj.Handle);
            projectTree.DoDragDrop(new DataObject(FormatterService.HandlesFormat, handles), DragDropEffects.Copy);
        }

        private void MarkSelection()
        {
            foreach (TreeNode node in AllNodes(projectTree.Nodes))
            {
                bool selected = selection.Contains(node.Tag);
                node.BackColor = selected ? SystemColors.Highlight : projectTree.BackColor;
                node.ForeColor = selected ? SystemColors.HighlightText : projectTree.ForeColor;
                if (selected)
                    node.EnsureVisible();
            }
        }

        #endregion

        #region Project tree

        private void FillTree()
        {
            projectTree.BeginUpdate();
            projectTree.Nodes.Clear();
            TreeNode root = new TreeNode(data.RootFolder.Name) { Tag = data.RootFolder };
            AddChildren(root, data.RootFolder);
            projectTree.Nodes.Add(root);
            projectTree.ExpandAll();
            projectTree.EndUpdate();
            MarkSelection();
        }

        private void AddChildren(TreeNode node, HmiObject parent)
        {
            foreach (HmiObject child in data.GetChildren(parent.Handle))
            {
                TreeNode childNode = new TreeNode(child.Name) { Tag = child };
                AddChildren(childNode, child);
                node.Nodes.Add(childNode);
            }
        }

        private static IEnumerable AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in AllNodes(node.Nodes))
                    yield return child;
            }
        }

        private void OnProjectChanged(object sender, EventArgs e)
        {
            foreach (object obj in selection.ToArray())
            {
                HmiObject hmiObject = obj as HmiObject;
                if (hmiObject != null && hmiObject.Deleted)
                    selection.Remove(obj);
            }
            FillTree();
        }

        #endregion

        #region Start steps

        /// <summary>
        /// Runs the start's steps once the window shows: "select:a,b" and "command:Id", also as
        /// "command:Id:object name" and "command:Id?key=value&amp;key=value" (see <see cref="CommandOfStep"/>).
        /// </summary>
        public void RunStepsWhenShown(string[] steps)
        {
            Shown += delegate
            {
                foreach (string step in steps)
                {
                    Application.DoEvents();
                    if (step.StartsWith("select:"))
                        SelectByNames(step.Substring("select:".Length).Split(','));
                    else if (step.StartsWith("command:"))
                        DispatchCommand(this, CommandOfStep(step.Substring("command:".Length)));
                    else
                        throw new ArgumentException("Unknown step " + step);
                }
            };
        }

        /// <summary>
        /// "Id:name" gives ObjectEditCommandArgs for the named object; "Id?key=value&amp;..." gives
        /// CommandArgs whose Arguments hold one Hashtable of the values ("true"/"false" as bool, others as
        /// text); "Id" gives plain CommandArgs.
        /// </summary>
        private CommandArgs CommandOfStep(string text)
        {
            int query = text.IndexOf('?');
            if (query >= 0)
            {
                Hashtable arguments = new Hashtable();
                foreach (string pair in text.Substring(query + 1).Split('&'))
                {
                    string[] keyValue = pair.Split(new[] { '=' }, 2);
                    string value = keyValue.Length > 1 ? keyValue[1] : string.Empty;
                    bool flag;
                    arguments[keyValue[0]] = bool.TryParse(value, out flag) ? (object)flag : value;
                }
                return new CommandArgs(text.Substring(0, query), null, false, new object[] { arguments });
            }
            int name = text.IndexOf(':');
            if (name >= 0)
                return new ObjectEditCommandArgs(text.Substring(0, name), data.FindByName(text.Substring(name + 1)), null);
            return new CommandArgs(text);
        }

        #endregion

        /// <summary>
        /// The owner of the workbench's own editors.
        /// </summary>
        private class HostEditorSnapIn : ISnapIn
        {
        }

        /// <summary>
        /// Every object type may stand under a folder; the loads then filter by parent.
        /// </summary>
        private class NameService : INameService
        {
            private readonly ManagerHost managerHost;

            public NameService(ManagerHost managerHost)
            {
                this.managerHost = managerHost;
            }

            public IEnumerator GetValidHmiTypes(HmiObjectHandle parent)
            {
                ArrayList types = new ArrayList();
                IEnumerator managers = managerHost.GetEnumerator();
                while (managers.MoveNext())
                {
                    HmiObjectManager manager = managers.Current as HmiObjectManager;
                    if (manager != null && manager.HmiType != TypeResolver.Folder)
                        types.Add(manager.HmiType);
                }
                return types.GetEnumerator();
            }
        }
    }
}
