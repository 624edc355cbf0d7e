// Stand-in for the host workbench framework: commands and their routing.
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// A command: its id, optionally the snap-in it is meant for, and its arguments.
    /// </summary>
    public class CommandArgs
    {
        public CommandArgs(string commandID) : this(commandID, null, false, null)
        {
        }

        public CommandArgs(string commandID, string targetSnapIn, bool direct, object arguments)
        {
            CommandID = commandID;
            TargetSnapIn = targetSnapIn;
            Arguments = arguments;
        }

        public string CommandID { get; private set; }

        public string TargetSnapIn { get; private set; }

        public object Arguments { get; private set; }
    }

    /// <summary>
    /// Offers a command to the snap-ins until one handles it.
    /// </summary>
    public interface ICommandRouter
    {
        bool DispatchCommand(object sender, CommandArgs args);
    }
}

namespace Siemens.Welrator.Hmi.Utah.Project
{
    /// <summary>
    /// "Project.ObjectEdit": open the editor of an object.
    /// </summary>
    public class ObjectEditCommandArgs : Siemens.Welrator.Hmi.Utah.Framework.CommandArgs
    {
        public ObjectEditCommandArgs(string commandID, IHmiObject objectToEdit, object arguments)
            : base(commandID, null, false, arguments)
        {
            ObjectToEdit = objectToEdit;
        }

        public IHmiObject ObjectToEdit { get; private set; }
    }
}
