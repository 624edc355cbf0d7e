// Stand-in for the host workbench framework: placeholder of the resource interfaces that the grid adapter needs (replaced by the resources stand-in on merge).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Framework.Resources
{
    /// <summary>
    /// Creates and finds the workbench's menu resources.
    /// </summary>
    public interface IResourceManager
    {
        IContextMenuResource CreateEmptyContextMenu();
    }

    /// <summary>
    /// A context menu of the workbench.
    /// </summary>
    public interface IContextMenuResource
    {
        /// <summary>
        /// Raised just before the menu shows.
        /// </summary>
        event EventHandler PopupContextMenu;

        /// <summary>
        /// Shows the menu at a screen point.
        /// </summary>
        void Show(Control control, Point screenPoint);

        void Release();
    }
}
