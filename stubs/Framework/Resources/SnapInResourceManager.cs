// Stand-in for the host workbench framework: the resource manager. Each snap-in ships one plain XML file,
// embedded beside it under the name "<snap-in type full name>.xml", that declares its resources:
//
//   <Resources>
//     <MainMenu Text="&amp;Tools">                      a top menu of the workbench (found by its text, else added)
//       <MenuItem ID="Id" Text="Text" CommandID="Cmd" BeginGroup="true" Enabled="false" />
//     </MainMenu>
//     <ToolBar ID="Id" Text="Text"> <MenuItem .../> </ToolBar>
//     <ContextMenu ID="Id"> <MenuItem .../> </ContextMenu>
//     <MenuItem ID="Id" Text="Text" CommandID="Cmd" />    an item that is only declared, not placed
//     <EditFrame ID="Id" Text="Title" />                 made by CreateResource(id, ResourceType.EditFrame, ...)
//     <DockableFrame ID="Id" Text="Title" />             made by CreateResource(id, ResourceType.DockableFrame, ...)
//   </Resources>
//
// A MenuItem with Text declares an item (CommandID defaults to ID); a MenuItem with only an ID places the
// item of that ID once more (the same item: its state shows in every place). A frame may also be declared in
// the file named by CreateResource's fileName (an embedded resource of that name, or ending in "." + name).
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar;

namespace Siemens.Welrator.Hmi.Utah.Framework.Resources
{
    /// <summary>
    /// Makes the snap-ins' resources from their XML files and keeps them, one resource set per snap-in type.
    /// </summary>
    public class SnapInResourceManager : IResourceManager
    {
        private readonly Workbench workbench;
        private readonly Hashtable sets = new Hashtable();
        private readonly ResourceSet hostSet = new ResourceSet();

        public SnapInResourceManager(Workbench workbench)
        {
            this.workbench = workbench;
        }

        #region Resource files

        public void CreateResource(IContext context, ISnapIn snapIn)
        {
            Type snapInType = snapIn.GetType();
            XmlElement root = LoadFile(snapInType.Assembly, snapInType.FullName + ".xml");
            if (root != null)
                CreateResources(root, SetOf(snapInType), context);
        }

        /// <summary>
        /// The workbench's own resources (items the snap-ins may take over, such as "Delete").
        /// </summary>
        internal void CreateHostResources(IContext context)
        {
            XmlElement root = LoadFile(typeof(Workbench).Assembly, typeof(Workbench).FullName + ".xml");
            if (root != null)
                CreateResources(root, hostSet, context);
        }

        private void CreateResources(XmlElement root, ResourceSet set, IContext context)
        {
            foreach (XmlElement element in root.SelectNodes("//MenuItem[@Text]"))
            {
                string id = element.GetAttribute("ID");
                MenuItemX item = new MenuItemX(id, element.GetAttribute("Text"), element.GetAttribute("CommandID"), null,
                    element.GetAttribute("BeginGroup") == "true", context);
                if (element.GetAttribute("Enabled") == "false")
                    item.Enabled = false;
                set.Add(id, item);
            }
            foreach (XmlElement element in root.SelectNodes("*"))
            {
                string id = element.GetAttribute("ID");
                switch (element.Name)
                {
                    case "MainMenu":
                        ToolStripMenuItem menu = TopMenu(element.GetAttribute("Text"));
                        foreach (MenuItemX item in ItemsOf(element, set))
                        {
                            if (item.BeginGroup && menu.DropDownItems.Count > 0)
                                menu.DropDownItems.Add(new ToolStripSeparator());
                            menu.DropDownItems.Add(item.CreateLink(false));
                        }
                        break;
                    case "ToolBar":
                        ToolBarResource toolBar = new ToolBarResource(id, element.GetAttribute("Text"), workbench.ToolBarPanel);
                        foreach (MenuItemX item in ItemsOf(element, set))
                            toolBar.AddItem(item);
                        set.Add(id, toolBar);
                        break;
                    case "ContextMenu":
                        ContextMenuResource contextMenu = new ContextMenuResource(id);
                        foreach (MenuItemX item in ItemsOf(element, set))
                            contextMenu.AddItem(item);
                        set.Add(id, contextMenu);
                        break;
                    case "EditFrame":
                    case "DockableFrame":
                        set.Declarations[id] = element;
                        break;
                    case "MenuItem":
                        break;
                    default:
                        throw new InvalidDataException("Unknown resource element " + element.Name);
                }
            }
        }

        private static ArrayList ItemsOf(XmlElement parent, ResourceSet set)
        {
            ArrayList items = new ArrayList();
            foreach (XmlElement element in parent.SelectNodes("MenuItem"))
            {
                MenuItemX item = set.Get(element.GetAttribute("ID")) as MenuItemX;
                if (item == null)
                    throw new InvalidDataException("Menu item " + element.GetAttribute("ID") + " is not declared");
                items.Add(item);
            }
            return items;
        }

        private ToolStripMenuItem TopMenu(string text)
        {
            foreach (ToolStripItem existing in workbench.MainMenu.Items)
            {
                if (existing.Text == text && existing is ToolStripMenuItem)
                    return (ToolStripMenuItem)existing;
            }
            ToolStripMenuItem menu = new ToolStripMenuItem(text);
            menu.DropDownOpening += OnMenuOpening;
            workbench.MainMenu.Items.Add(menu);
            return menu;
        }

        /// <summary>
        /// Before a menu drops down, each item's "&lt;CommandID&gt;.UpdateCommandUI" goes to the snap-ins.
        /// </summary>
        private static void OnMenuOpening(object sender, EventArgs e)
        {
            foreach (ToolStripItem link in ((ToolStripMenuItem)sender).DropDownItems)
            {
                MenuItemX item = link.Tag as MenuItemX;
                if (item != null)
                    item.UpdateCommandUI();
            }
        }

        private static XmlElement LoadFile(Assembly assembly, string name)
        {
            string found = null;
            foreach (string resourceName in assembly.GetManifestResourceNames())
            {
                if (resourceName == name || resourceName.EndsWith("." + name))
                {
                    found = resourceName;
                    break;
                }
            }
            if (found == null)
                return null;
            XmlDocument document = new XmlDocument();
            using (Stream stream = assembly.GetManifestResourceStream(found))
                document.Load(stream);
            return document.DocumentElement;
        }

        #endregion

        #region Frames and loose items

        public object CreateResource(string id, ResourceType type, string fileName, Type snapInType)
        {
            ResourceSet set = SetOf(snapInType);
            XmlElement declaration = set.Declarations[id] as XmlElement;
            if (declaration == null && !string.IsNullOrEmpty(fileName) && snapInType != null)
            {
                XmlElement root = LoadFile(snapInType.Assembly, fileName);
                if (root != null)
                    declaration = root.SelectSingleNode("//*[@ID='" + id + "']") as XmlElement;
            }
            string text = declaration != null && declaration.HasAttribute("Text") ? declaration.GetAttribute("Text") : id;
            object resource;
            switch (type)
            {
                case ResourceType.EditFrame:
                    resource = new EditFrame(id, text, workbench);
                    break;
                case ResourceType.DockableFrame:
                    DockableFrame frame = new DockableFrame(id, text, workbench);
                    if (declaration != null && declaration.GetAttribute("Visible") == "true")
                        ((IDockableFrame)frame).Visible = true;
                    resource = frame;
                    break;
                default:
                    throw new ArgumentException("Not a frame: " + type, "type");
            }
            set.Add(id, resource);
            return resource;
        }

        public object CreateResource(string text, string id, string toolTip, string commandID, Icon icon, ResourceType type,
            Type snapInType, bool anchored, bool beginGroup, IContext context)
        {
            MenuItemX item = new MenuItemX(id, text, commandID, icon == null ? null : icon.ToBitmap(), beginGroup, context);
            if (type == ResourceType.MenuItem)
            {
                ResourceSet set = SetOf(snapInType);
                set.Add(id, item);
                if (!anchored)
                    set.Loose.Add(item);
            }
            return item;
        }

        public IContextMenuResource CreateEmptyContextMenu()
        {
            return new ContextMenuResource(string.Empty);
        }

        #endregion

        #region Lookup and release

        public object GetResource(string id, Type snapInType)
        {
            if (snapInType != null)
                return SetOf(snapInType).Get(id);
            object resource = hostSet.Get(id);
            foreach (ResourceSet set in sets.Values)
            {
                if (resource == null)
                    resource = set.Get(id);
            }
            return resource;
        }

        public IResourceSet GetResourceSet(Type snapInType)
        {
            return SetOf(snapInType);
        }

        public void RemoveResource(string id, Type snapInType)
        {
            SetOf(snapInType).Remove(id);
        }

        public void ReleaseAllResources()
        {
            hostSet.ReleaseLoose();
            foreach (ResourceSet set in sets.Values)
                set.ReleaseLoose();
        }

        private ResourceSet SetOf(Type snapInType)
        {
            if (snapInType == null)
                return hostSet;
            ResourceSet set = sets[snapInType] as ResourceSet;
            if (set == null)
            {
                set = new ResourceSet();
                sets[snapInType] = set;
            }
            return set;
        }

        #endregion

        /// <summary>
        /// The resources of one snap-in type by id, and its frame declarations.
        /// </summary>
        private class ResourceSet : IResourceSet
        {
            private readonly Hashtable resources = new Hashtable();

            public readonly Hashtable Declarations = new Hashtable();

            public readonly ArrayList Loose = new ArrayList();

            public object Get(string id)
            {
                return id == null ? null : resources[id];
            }

            public void Add(string id, object resource)
            {
                resources[id] = resource;
                EventHandler forget = delegate { Forget(id, resource); };
                if (resource is MenuItemX)
                    ((MenuItemX)resource).Released += forget;
                else if (resource is ContextMenuResource)
                    ((ContextMenuResource)resource).Released += forget;
                else if (resource is ToolBarResource)
                    ((ToolBarResource)resource).Released += forget;
                else if (resource is EditFrame)
                    ((EditFrame)resource).Released += forget;
                else if (resource is DockableFrame)
                    ((DockableFrame)resource).Released += forget;
            }

            public void Remove(string id)
            {
                resources.Remove(id);
            }

            public void ReleaseLoose()
            {
                foreach (MenuItemX item in Loose.ToArray())
                    item.Release();
                Loose.Clear();
            }

            public void ReleaseAll()
            {
                foreach (object resource in new ArrayList(resources.Values))
                {
                    if (resource is IMenuItemResource)
                        ((IMenuItemResource)resource).Release();
                    else if (resource is IContextMenuResource)
                        ((IContextMenuResource)resource).Release();
                    else if (resource is IToolBarResource)
                        ((IToolBarResource)resource).Release();
                    else if (resource is Siemens.Welrator.Hmi.Utah.Common.UI.CommonForms.IEditFrame)
                        ((Siemens.Welrator.Hmi.Utah.Common.UI.CommonForms.IEditFrame)resource).Release();
                    else if (resource is IDockableFrame)
                        ((IDockableFrame)resource).Release();
                }
                resources.Clear();
                Loose.Clear();
            }

            private void Forget(string id, object resource)
            {
                if (resources[id] == resource)
                    resources.Remove(id);
                Loose.Remove(resource);
            }
        }
    }
}
