// Stand-in for the host workbench framework: context menus and toolbars made from menu item resources.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar;

namespace Siemens.Welrator.Hmi.Utah.Framework.Resources
{
    /// <summary>
    /// A context menu. Before it shows, PopupContextMenu is raised, each item's "&lt;CommandID&gt;.UpdateCommandUI" is
    /// dispatched, and the menu is built from <see cref="ListOfItems"/>.
    /// </summary>
    public class ContextMenuResource : DevExpress.XtraBars.PopupMenu, IContextMenuResource
    {
        private readonly ArrayList items = new ArrayList();
        private readonly ContextMenuStrip strip = new ContextMenuStrip();

        public ContextMenuResource(string id)
        {
            ID = id;
        }

        public string ID { get; private set; }

        public event EventHandler PopupContextMenu;

        public IList ListOfItems
        {
            get { return items; }
        }

        /// <summary>
        /// Called when the menu is released: the resource set that keeps it forgets it.
        /// </summary>
        internal EventHandler Released;

        public void AddItem(IMenuItemResource item)
        {
            items.Add(item);
        }

        public void RemoveItem(IMenuItemResource item)
        {
            items.Remove(item);
        }

        public void Show(Control control, Point screenLocation)
        {
            if (PopupContextMenu != null)
                PopupContextMenu(this, EventArgs.Empty);
            ClearLinks();
            foreach (object obj in (ArrayList)items.Clone())
            {
                MenuItemX item = obj as MenuItemX;
                if (item == null)
                    continue;
                item.UpdateCommandUI();
                if (item.BeginGroup && strip.Items.Count > 0)
                    strip.Items.Add(new ToolStripSeparator());
                strip.Items.Add(item.CreateLink(false));
            }
            if (strip.Items.Count > 0)
                strip.Show(screenLocation);
        }

        public void Release()
        {
            ClearLinks();
            if (Released != null)
                Released(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Release();
                strip.Dispose();
            }
        }

        private void ClearLinks()
        {
            ToolStripItem[] old = new ToolStripItem[strip.Items.Count];
            strip.Items.CopyTo(old, 0);
            strip.Items.Clear();
            foreach (ToolStripItem link in old)
                link.Dispose();
        }
    }

    /// <summary>
    /// A toolbar in the workbench's toolbar panel.
    /// </summary>
    public class ToolBarResource : IToolBarResource
    {
        private readonly ToolStrip toolStrip;
        private readonly Hashtable controls = new Hashtable();

        public ToolBarResource(string id, string text, ToolStripPanel panel)
        {
            ID = id;
            toolStrip = new ToolStrip { Text = text, GripStyle = ToolStripGripStyle.Visible };
            panel.Join(toolStrip, panel.Rows.Length);
        }

        public string ID { get; private set; }

        /// <summary>
        /// Called when the toolbar is released: the resource set that keeps it forgets it.
        /// </summary>
        internal EventHandler Released;

        public bool Enabled
        {
            get { return toolStrip.Enabled; }
            set { toolStrip.Enabled = value; }
        }

        public bool VisibleState
        {
            get { return toolStrip.Visible; }
            set { toolStrip.Visible = value; }
        }

        internal void AddItem(MenuItemX item)
        {
            if (item.BeginGroup && toolStrip.Items.Count > 0)
                toolStrip.Items.Add(new ToolStripSeparator());
            toolStrip.Items.Add(item.CreateLink(true));
        }

        public object AddControl(object repositoryItem, string name, Type snapInType, int linkId)
        {
            RepositoryItemComboBoxX comboItem = repositoryItem as RepositoryItemComboBoxX;
            if (comboItem == null)
                throw new ArgumentException("The toolbar takes combo box repository items only.", "repositoryItem");
            ControlEditItem editItem = new ControlEditItem(comboItem);
            ToolStripControlHost host = new ToolStripControlHost(editItem.Edit) { Name = name };
            toolStrip.Items.Add(host);
            controls[name] = host;
            return editItem;
        }

        public void RemoveControl(string name)
        {
            ToolStripItem host = controls[name] as ToolStripItem;
            if (host != null)
            {
                toolStrip.Items.Remove(host);
                controls.Remove(name);
            }
        }

        public void Release()
        {
            if (toolStrip.Parent != null)
                toolStrip.Parent.Controls.Remove(toolStrip);
            toolStrip.Dispose();
            if (Released != null)
                Released(this, EventArgs.Empty);
        }
    }
}
