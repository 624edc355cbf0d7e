// Stand-in for the host workbench framework: the snap-in base class, its attach/detach order, the snap-in host
// and the view-selected event.
using System;
using System.Collections;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.NodeTreeView;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// Marks a class as a snap-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UtahSnapInAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a snap-in as local to the workbench (not shared between workbenches).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UtahLocalAttribute : Attribute
    {
    }

    /// <summary>
    /// Whether a snap-in lets itself be detached.
    /// </summary>
    public enum PreDetachResult
    {
        Continue,
        Cancel
    }

    /// <summary>
    /// Knows which snap-in is responsible for which type.
    /// </summary>
    public interface ISnapInHost
    {
        void Add(Type type, ISnapIn snapIn);
    }

    /// <summary>
    /// The workbench's snap-in host.
    /// </summary>
    public class SnapInHost : ISnapInHost
    {
        private readonly Hashtable responsibilities = new Hashtable();

        public void Add(Type type, ISnapIn snapIn)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            responsibilities[type] = snapIn;
        }
    }

    /// <summary>
    /// A snap-in of the workbench. <see cref="Workbench.Attach"/> calls, in this order, DoSetTypeResponsibility,
    /// DoCreateResources, DoHookEvents and DoPostAttach; commands reach <see cref="DoCommand"/>; detaching calls
    /// DoPreDetach(true) (may the snap-in go?), then DoPreDetach(false) and DoDetach.
    /// </summary>
    public abstract class SnapInBase : ISnapIn
    {
        public IContext Context { get; private set; }

        public IEventManager EventManager { get; private set; }

        public IManagerHost ManagerHost { get; private set; }

        public IResourceManager ResourceManager { get; private set; }

        public ISnapInHost SnapInHost { get; private set; }

        /// <summary>
        /// Whether the snap-in shows objects of this type in the given case.
        /// </summary>
        public virtual bool IsVisible(Type hmiType, VisibleCases requestedCase)
        {
            return false;
        }

        protected virtual void DoSetTypeResponsibility()
        {
        }

        protected virtual void DoCreateResources()
        {
        }

        protected virtual void DoHookEvents()
        {
        }

        protected virtual void DoPostAttach()
        {
        }

        /// <summary>
        /// Handles a command; answers whether it was handled.
        /// </summary>
        protected virtual bool DoCommand(object sender, CommandArgs args)
        {
            return false;
        }

        protected virtual PreDetachResult DoPreDetach(bool canCloseQuery)
        {
            return PreDetachResult.Continue;
        }

        protected virtual void DoDetach()
        {
        }

        internal void Attach(IContext context, IEventManager eventManager, IManagerHost managerHost,
            IResourceManager resourceManager, ISnapInHost snapInHost)
        {
            Context = context;
            EventManager = eventManager;
            ManagerHost = managerHost;
            ResourceManager = resourceManager;
            SnapInHost = snapInHost;
            DoSetTypeResponsibility();
            DoCreateResources();
            DoHookEvents();
            DoPostAttach();
        }

        internal bool HandleCommand(object sender, CommandArgs args)
        {
            return DoCommand(sender, args);
        }

        internal bool CanDetach()
        {
            return DoPreDetach(true) == PreDetachResult.Continue;
        }

        internal void Detach()
        {
            DoPreDetach(false);
            DoDetach();
        }
    }

    /// <summary>
    /// A view became the active one (null: no view is active).
    /// </summary>
    public class ViewSelectedEventArgs : EventArgs
    {
        public ViewSelectedEventArgs(IView selectedView)
        {
            SelectedView = selectedView;
        }

        public IView SelectedView { get; private set; }
    }

    public delegate void ViewSelectedEventHandler(object sender, ViewSelectedEventArgs e);
}

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Controls.NodeTreeView
{
    /// <summary>
    /// The cases in which the project tree asks a snap-in whether it shows a type.
    /// </summary>
    public enum VisibleCases
    {
    }
}
