// Stand-in for the DevExpress controls: the bar items and popup menus that the host's menu resources are made of.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// A command item that can be shown in several menus and toolbars at once.
    /// </summary>
    public abstract class BarItem : IDisposable
    {
        /// <summary>
        /// Takes the item out of every menu and toolbar that shows it.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected abstract void Dispose(bool disposing);
    }

    /// <summary>
    /// A popup (context) menu.
    /// </summary>
    public abstract class PopupMenu : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected abstract void Dispose(bool disposing);
    }

    /// <summary>
    /// The keys that trigger an item.
    /// </summary>
    public class BarShortcut
    {
        public BarShortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; private set; }
    }
}
