// Stand-in for the host workbench: the main window (menu bar, project tree, editor tabs, docked panel),
// its context and services, the command routing and the scripted start steps.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Project;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// The workbench window and its context.
    /// </summary>
    public class Workbench : Form, IContext, ICommandRouter, IGlobalFocusService, IGlobalSelectionService
    {
        private readonly Hashtable services = new Hashtable();
        private readonly ArrayList selection = new ArrayList();
        private readonly ArrayList commandHandlers = new ArrayList();
        private readonly HmiProjectData data;
        private readonly TreeView projectTree = new TreeView();
        private readonly StatusStrip statusStrip = new StatusStrip();
        private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
        private IView activeView;

        public Workbench(HmiProjectData data)
        {
            this.data = data;
            Text = "Workbench - " + data.Project.Name;
            Size = new Size(1100, 750);
            MainMenu = new MenuStrip();
            EditorTabs = new TabControl { Dock = DockStyle.Fill };
            DockPanel = new Panel { Dock = DockStyle.Bottom, Height = 230, Visible = false };
            projectTree.Dock = DockStyle.Left;
            projectTree.Width = 240;
            projectTree.HideSelection = false;
            projectTree.NodeMouseClick += OnTreeNodeMouseClick;
            statusStrip.Items.Add(statusLabel);
            Controls.Add(EditorTabs);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(projectTree);
            Controls.Add(DockPanel);
            Controls.Add(MainMenu);
            Controls.Add(statusStrip);
            MainMenuStrip = MainMenu;

            EventManager eventManager = new EventManager();
            data.EventManager = eventManager;
            AddService(typeof(IEventManager), eventManager);
            AddService(typeof(ICommandRouter), this);
            AddService(typeof(IGlobalFocusService), this);
            AddService(typeof(IGlobalSelectionService), this);
            ManagerHost = new ManagerHost();
            AddService(typeof(IManagerHost), ManagerHost);
            AddService(typeof(INameService), new NameService(ManagerHost));
            string[] typeNames = { "Folder", "Tag", "Alarm", "Screen", "ScreenItem", "Connection" };
            Type[] types = { TypeResolver.Folder, TypeResolver.Tag, TypeResolver.Alarm, TypeResolver.Screen, TypeResolver.ScreenItem, TypeResolver.Connection };
            for (int i = 0; i < types.Length; i++)
            {
                ManagerHost.Register(types[i], new HmiObjectManager(data, types[i], typeNames[i]));
                data.Project.ManagersInfoPool.SetManagerInformation("CrossReferenceable", types[i].FullName, types[i] != TypeResolver.ScreenItem);
            }
            foreach (string eventName in new string[] { "ObjectChanged", "ObjectDeleted", "ObjectRenamed", "ObjectCreated" })
                eventManager[eventName].Targets += new EventHandler(OnProjectChanged);
            FillTree();
        }

        #region Parts of the window

        public MenuStrip MainMenu { get; private set; }

        public TabControl EditorTabs { get; private set; }

        public Panel DockPanel { get; private set; }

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

        public bool DispatchCommand(object sender, CommandArgs args)
        {
            foreach (Func<object, CommandArgs, bool> handler in (ArrayList)commandHandlers.Clone())
            {
                if (handler(sender, args))
                    return true;
            }
            ShowStatus("Command not handled: " + args.CommandID);
            return false;
        }

        public void ShowStatus(string text)
        {
            statusLabel.Text = text;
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
        /// Runs the start's steps once the window shows: "select:a,b" and "command:Id".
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
                        DispatchCommand(this, new CommandArgs(step.Substring("command:".Length)));
                    else
                        throw new ArgumentException("Unknown step " + step);
                }
            };
        }

        #endregion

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
