// Stand-in for the host workbench framework: named events that any part can subscribe to and fire.
using System;
using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// How far an event travels.
    /// </summary>
    [Flags]
    public enum EventPromoteFlags
    {
        Local = 0,
        PromoteToParent = 1,
        Ancestors = 2,
        ToProject = 4,
        WorkbenchBroadcast = 8
    }

    /// <summary>
    /// The named events of the workbench.
    /// </summary>
    public interface IEventManager
    {
        IEvent this[string name] { get; }
        IEvent GetEvent(string name, bool create, EventPromoteFlags flags);
    }

    /// <summary>
    /// One named event; its targets are delegates of any handler type.
    /// </summary>
    public interface IEvent
    {
        EventTargets Targets { get; set; }
        void Fire(object sender, EventArgs args);
    }

    /// <summary>
    /// The subscribers of an event, added with += and removed with -=.
    /// </summary>
    public class EventTargets
    {
        private readonly ArrayList handlers = new ArrayList();

        public static EventTargets operator +(EventTargets targets, Delegate handler)
        {
            targets.handlers.Add(handler);
            return targets;
        }

        public static EventTargets operator -(EventTargets targets, Delegate handler)
        {
            targets.handlers.Remove(handler);
            return targets;
        }

        internal void Invoke(object sender, EventArgs args)
        {
            foreach (Delegate handler in (ArrayList)handlers.Clone())
                handler.DynamicInvoke(sender, args);
        }
    }

    /// <summary>
    /// The workbench's event manager.
    /// </summary>
    public class EventManager : IEventManager
    {
        private readonly Hashtable events = new Hashtable();

        public IEvent this[string name]
        {
            get { return GetEvent(name, true, EventPromoteFlags.Local); }
        }

        public IEvent GetEvent(string name, bool create, EventPromoteFlags flags)
        {
            if (events[name] == null)
                events[name] = new Event();
            return (IEvent)events[name];
        }

        private class Event : IEvent
        {
            private EventTargets targets = new EventTargets();

            public EventTargets Targets
            {
                get { return targets; }
                set { targets = value; }
            }

            public void Fire(object sender, EventArgs args)
            {
                targets.Invoke(sender, args);
            }
        }
    }
}
