// Stand-in for the host workbench framework: the resources a snap-in asks the workbench for
// (menu items, context menus, toolbars, dockable frames) and the resource manager's interface.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Framework.Resources
{
    /// <summary>
    /// What kind of resource <see cref="IResourceManager.CreateResource(string, ResourceType, string, Type)"/> makes.
    /// </summary>
    public enum ResourceType
    {
        MenuItem,
        EditFrame,
        DockableFrame,
        /// <summary>A menu item that the resource manager does not keep.</summary>
        WeakRefrence
    }

    /// <summary>
    /// Makes and keeps the resources of the snap-ins (one resource set per snap-in type).
    /// </summary>
    public interface IResourceManager
    {
        /// <summary>
        /// Reads the snap-in's resource file (embedded beside it) and creates its menu items, toolbars and context menus.
        /// </summary>
        void CreateResource(IContext context, ISnapIn snapIn);

        /// <summary>
        /// Creates an edit frame or a dockable frame declared in the snap-in's resource file (or in <paramref name="fileName"/>).
        /// </summary>
        object CreateResource(string id, ResourceType type, string fileName, Type snapInType);

        /// <summary>
        /// Creates a loose menu item (not declared in a resource file).
        /// </summary>
        object CreateResource(string text, string id, string toolTip, string commandID, Icon icon, ResourceType type,
            Type snapInType, bool anchored, bool beginGroup, IContext context);

        /// <summary>
        /// The resource with this id of the snap-in type; any snap-in's (or the host's) when the type is null.
        /// </summary>
        object GetResource(string id, Type snapInType);

        IResourceSet GetResourceSet(Type snapInType);

        IContextMenuResource CreateEmptyContextMenu();

        void RemoveResource(string id, Type snapInType);

        /// <summary>
        /// Releases the loose menu items that were not created anchored.
        /// </summary>
        void ReleaseAllResources();
    }

    /// <summary>
    /// The resources of one snap-in type.
    /// </summary>
    public interface IResourceSet
    {
        void ReleaseAll();
    }

    /// <summary>
    /// A command item shown in menus, context menus and toolbars; a click dispatches its CommandID.
    /// </summary>
    public interface IMenuItemResource
    {
        string ID { get; }
        string CommandID { get; }
        string Text { get; }
        Image Icon { get; }
        bool Enabled { get; set; }
        bool Checked { get; set; }
        string Style { get; set; }
        event EventHandler Click;
        void Release();
    }

    /// <summary>
    /// The item styles.
    /// </summary>
    public static class IMenuItemResourceIDs
    {
        public const string ToggleButtonString = "ToggleButton";
    }

    /// <summary>
    /// A context menu: its items are taken from <see cref="ListOfItems"/> each time it is shown.
    /// </summary>
    public interface IContextMenuResource
    {
        IList ListOfItems { get; }
        event EventHandler PopupContextMenu;
        void AddItem(IMenuItemResource item);
        void RemoveItem(IMenuItemResource item);
        void Show(Control control, Point screenLocation);
        void Release();
    }

    /// <summary>
    /// A toolbar of the workbench.
    /// </summary>
    public interface IToolBarResource
    {
        bool Enabled { get; set; }
        bool VisibleState { get; set; }

        /// <summary>
        /// Puts an editor (a combo box repository item) on the toolbar and returns its edit item; the link id is not used by the stand-in.
        /// </summary>
        object AddControl(object repositoryItem, string name, Type snapInType, int linkId);

        void RemoveControl(string name);
        void Release();
    }

    /// <summary>
    /// A frame docked at the bottom of the workbench that shows one view.
    /// </summary>
    public interface IDockableFrame
    {
        string Text { get; set; }
        bool Floating { get; set; }
        bool Visible { get; set; }
        bool AutoHide { get; }
        event EventHandler<UserVisibleChangedEventArgs> UserVisibleChanged;
        void SetView(IView view);
        void Release();
    }

    /// <summary>
    /// The frame was shown or closed.
    /// </summary>
    public class UserVisibleChangedEventArgs : EventArgs
    {
        public UserVisibleChangedEventArgs(bool userVisible)
        {
            UserVisible = userVisible;
        }

        public bool UserVisible { get; private set; }
    }
}
