// Stand-in for the host workbench framework: the services the workbench offers (settings, configuration,
// local selection, freezing of the command UI, calls on the UI thread, the drag-drop formatter).
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// The groups of user settings.
    /// </summary>
    public enum CustomizationTypes
    {
        User,
        ColumnOrSplitterPosition
    }

    /// <summary>
    /// Keeps user settings by group and name.
    /// </summary>
    public interface ICustomizationService
    {
        object GetSetting(CustomizationTypes type, string name);
        void SaveSetting(CustomizationTypes type, string name, object value);
    }

    /// <summary>
    /// User settings kept in memory for the run (they are not written anywhere).
    /// </summary>
    public class CustomizationService : ICustomizationService
    {
        private readonly Hashtable settings = new Hashtable();

        public object GetSetting(CustomizationTypes type, string name)
        {
            return settings[type + "/" + name];
        }

        public void SaveSetting(CustomizationTypes type, string name, object value)
        {
            settings[type + "/" + name] = value;
        }
    }

    /// <summary>
    /// The states of the application.
    /// </summary>
    public enum ApplicationModes
    {
        Running,
        Stopped
    }

    /// <summary>
    /// The application's configuration: its mode and the UI thread's invoker.
    /// </summary>
    public interface IConfiguration
    {
        ApplicationModes ApplicationMode { get; }
        ISynchronizeInvoke SynchronizeInvoke { get; }
    }

    /// <summary>
    /// The selection inside one view (offered as its ISelectionService).
    /// </summary>
    public class LocalSelectionService : ISelectionService
    {
        private readonly ArrayList selected = new ArrayList();

        public event EventHandler SelectionChanged;

        public event EventHandler SelectionChanging;

        public object PrimarySelection
        {
            get { return selected.Count == 0 ? null : selected[0]; }
        }

        public int SelectionCount
        {
            get { return selected.Count; }
        }

        public void SetPrimarySelection(object component)
        {
            SetSelectedComponents(component == null ? new object[0] : new object[] { component });
        }

        public void SetSelectedComponents(ICollection components)
        {
            SetSelectedComponents(components, SelectionTypes.Replace);
        }

        public void SetSelectedComponents(ICollection components, SelectionTypes selectionType)
        {
            if (SelectionChanging != null)
                SelectionChanging(this, EventArgs.Empty);
            selected.Clear();
            if (components != null)
                selected.AddRange(components);
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        public bool GetComponentSelected(object component)
        {
            return selected.Contains(component);
        }

        public ICollection GetSelectedComponents()
        {
            return new ArrayList(selected);
        }
    }

    /// <summary>
    /// Freezing of the UI while long changes run: views stop following the project until the freeze ends.
    /// </summary>
    public class UIFreezeHandler
    {
        private static readonly Hashtable handlers = new Hashtable();
        private static int commandUpdateFreezeCount;

        /// <summary>
        /// Raised when a command-UI freeze starts (the first of nested freezes).
        /// </summary>
        public static event EventHandler CommandUpdateUIFreezeStart;

        /// <summary>
        /// Raised when the last command-UI freeze ends.
        /// </summary>
        public static event EventHandler CommandUpdateUIFreezeEnd;

        /// <summary>
        /// The whole-UI freeze (the stand-in never freezes the whole UI).
        /// </summary>
        public event EventHandler UIFreezeStart
        {
            add { }
            remove { }
        }

        /// <summary>
        /// The end of the whole-UI freeze (the stand-in never freezes the whole UI).
        /// </summary>
        public event EventHandler UIFreezeEnd
        {
            add { }
            remove { }
        }

        /// <summary>
        /// The freeze handler of the workbench whose event manager this is.
        /// </summary>
        public static UIFreezeHandler GetUIFreezeHandler(IEventManager eventManager)
        {
            if (eventManager == null)
                return null;
            UIFreezeHandler handler = handlers[eventManager] as UIFreezeHandler;
            if (handler == null)
            {
                handler = new UIFreezeHandler();
                handlers[eventManager] = handler;
            }
            return handler;
        }

        public static void FreezeCommandUpdateUI()
        {
            commandUpdateFreezeCount++;
            if (commandUpdateFreezeCount == 1 && CommandUpdateUIFreezeStart != null)
                CommandUpdateUIFreezeStart(null, EventArgs.Empty);
        }

        public static void UnFreezeCommandUpdateUI()
        {
            if (commandUpdateFreezeCount == 0)
                return;
            commandUpdateFreezeCount--;
            if (commandUpdateFreezeCount == 0 && CommandUpdateUIFreezeEnd != null)
                CommandUpdateUIFreezeEnd(null, EventArgs.Empty);
        }
    }

    /// <summary>
    /// How the synchronizer lets the UI thread's messages through while it waits.
    /// </summary>
    public enum DispatchMessages
    {
        Specific,
        DispatchMessagesOnlyIfLocal
    }

    /// <summary>
    /// Calls a manager's method on the UI thread (the managers are not thread-safe): from another thread the
    /// call goes through the workbench's Control.Invoke.
    /// </summary>
    public class ThreadSynchronizer
    {
        private readonly ISynchronizeInvoke invoker;

        public ThreadSynchronizer(object target, IContext context, bool synchronous, int timeout, object state, DispatchMessages dispatchMessages)
        {
            invoker = context as ISynchronizeInvoke;
            if (invoker == null && context != null)
            {
                IConfiguration configuration = context.GetService(typeof(IConfiguration)) as IConfiguration;
                if (configuration != null)
                    invoker = configuration.SynchronizeInvoke;
            }
        }

        /// <summary>
        /// The type whose manager is called next: all managers of the stand-in live on the UI thread, so the
        /// invoker is the same for every type.
        /// </summary>
        public void SetSynchronizer(Type hmiType)
        {
        }

        public object Invoke(object target, Delegate method, object[] args)
        {
            return Invoke(method, args);
        }

        public object Invoke(Delegate method, object[] args)
        {
            Control control = invoker as Control;
            if (invoker != null && invoker.InvokeRequired && (control == null || !control.IsDisposed))
                return invoker.Invoke(method, args);
            return method.DynamicInvoke(args);
        }
    }

    /// <summary>
    /// Reads project objects out of drag-drop data.
    /// </summary>
    public interface IFormatterService
    {
        IProjectMerger GetProjectMerger(IContext context);
    }

    /// <summary>
    /// The objects carried by one piece of drag-drop data.
    /// </summary>
    public interface IProjectMerger
    {
        IDataObject DataObject { get; set; }

        /// <summary>
        /// The handles of the dragged objects.
        /// </summary>
        IList GetRootObjects();
    }

    /// <summary>
    /// The drag-drop formatter of the workbench: the project tree drags an ArrayList of HmiObjectHandle
    /// under the format <see cref="HandlesFormat"/>.
    /// </summary>
    public class FormatterService : IFormatterService
    {
        public const string HandlesFormat = "HmiObjectHandles";

        public IProjectMerger GetProjectMerger(IContext context)
        {
            return new ProjectMerger();
        }

        private class ProjectMerger : IProjectMerger
        {
            public IDataObject DataObject { get; set; }

            public IList GetRootObjects()
            {
                IList handles = DataObject == null ? null : DataObject.GetData(HandlesFormat) as IList;
                return handles ?? new ArrayList();
            }
        }
    }
}
