// Stand-in for the host workbench framework: the menu item resource (one command item, shown by links in
// menus, context menus and toolbars).
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar
{
    /// <summary>
    /// A command item. Each place that shows it holds a link (a ToolStripItem); its state goes to every link.
    /// A click raises <see cref="Click"/> and then dispatches <see cref="CommandID"/> through the workbench.
    /// </summary>
    public class MenuItemX : DevExpress.XtraBars.BarItem, IMenuItemResource
    {
        private readonly ArrayList links = new ArrayList();
        private readonly IContext context;
        private bool enabled = true;
        private bool isChecked;
        private string style = string.Empty;
        private DevExpress.XtraBars.BarShortcut itemShortcut;

        public MenuItemX(string id, string text, string commandID, Image icon, bool beginGroup, IContext context)
        {
            ID = id;
            Text = text;
            CommandID = string.IsNullOrEmpty(commandID) ? id : commandID;
            Icon = icon;
            BeginGroup = beginGroup;
            this.context = context;
        }

        public event EventHandler Click;

        public string ID { get; private set; }

        public string CommandID { get; private set; }

        public string Text { get; private set; }

        public Image Icon { get; private set; }

        /// <summary>
        /// A separator goes before the item where it is not the first.
        /// </summary>
        internal bool BeginGroup { get; private set; }

        /// <summary>
        /// Called when the item is released: the resource set that keeps it forgets it.
        /// </summary>
        internal EventHandler Released;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                foreach (ToolStripItem link in links)
                    link.Enabled = value;
            }
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                foreach (ToolStripItem link in links)
                    ApplyChecked(link);
            }
        }

        public string Style
        {
            get { return style; }
            set
            {
                style = value ?? string.Empty;
                foreach (ToolStripItem link in links)
                    ApplyChecked(link);
            }
        }

        public DevExpress.XtraBars.BarShortcut ItemShortcut
        {
            get { return itemShortcut; }
            set
            {
                itemShortcut = value;
                foreach (ToolStripItem link in links)
                    ApplyShortcut(link);
            }
        }

        /// <summary>
        /// The snap-in the item belongs to (not used by the stand-in).
        /// </summary>
        public string SnapInTypeName { get; set; }

        /// <summary>
        /// A new link of the item: a menu entry, or a button for a toolbar.
        /// </summary>
        internal ToolStripItem CreateLink(bool forToolBar)
        {
            ToolStripItem link;
            if (forToolBar)
                link = new ToolStripButton(Text, Icon) { DisplayStyle = Icon == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText };
            else
                link = new ToolStripMenuItem(Text, Icon);
            link.Tag = this;
            link.Enabled = enabled;
            ApplyChecked(link);
            ApplyShortcut(link);
            link.Click += OnLinkClick;
            link.Disposed += OnLinkDisposed;
            links.Add(link);
            return link;
        }

        /// <summary>
        /// Asks the snap-ins for the item's state: dispatches "&lt;CommandID&gt;.UpdateCommandUI" with the item as sender.
        /// </summary>
        internal void UpdateCommandUI()
        {
            ICommandRouter router = Router;
            if (router != null)
                router.DispatchCommand(this, new CommandArgs(CommandID + ".UpdateCommandUI"));
        }

        public void Release()
        {
            foreach (ToolStripItem link in (ArrayList)links.Clone())
            {
                if (link.Owner != null)
                    link.Owner.Items.Remove(link);
                link.Dispose();
            }
            links.Clear();
            if (Released != null)
                Released(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Release();
        }

        private ICommandRouter Router
        {
            get { return context == null ? null : context.GetService(typeof(ICommandRouter)) as ICommandRouter; }
        }

        private void ApplyChecked(ToolStripItem link)
        {
            ToolStripMenuItem menuLink = link as ToolStripMenuItem;
            if (menuLink != null)
                menuLink.Checked = isChecked;
            ToolStripButton buttonLink = link as ToolStripButton;
            if (buttonLink != null)
                buttonLink.Checked = isChecked && style == IMenuItemResourceIDs.ToggleButtonString;
        }

        private void ApplyShortcut(ToolStripItem link)
        {
            ToolStripMenuItem menuLink = link as ToolStripMenuItem;
            if (menuLink != null && itemShortcut != null)
                menuLink.ShortcutKeyDisplayString = new KeysConverter().ConvertToString(itemShortcut.Key);
        }

        private void OnLinkClick(object sender, EventArgs e)
        {
            try
            {
                if (Click != null)
                    Click(this, EventArgs.Empty);
                ICommandRouter router = Router;
                if (router != null && CommandID.Length > 0)
                    router.DispatchCommand(this, new CommandArgs(CommandID));
            }
            catch (Exception ex)
            {
                Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorService.AddMessageToLogFile(this, ex);
            }
        }

        private void OnLinkDisposed(object sender, EventArgs e)
        {
            links.Remove(sender);
        }
    }
}
