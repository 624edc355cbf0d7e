// Stand-in for the host workbench framework: connections.
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Communication
{
    /// <summary>
    /// A connection to a controller.
    /// </summary>
    public interface IHmiConnection
    {
        bool Visible { get; }
    }

    /// <summary>
    /// A connection; tags name it.
    /// </summary>
    public class HmiConnection : HmiObject, IHmiConnection
    {
        public HmiConnection(HmiProjectData data, string name, HmiObjectHandle parent) : base(data, typeof(HmiConnection), name, parent)
        {
        }

        public bool Visible
        {
            get { return true; }
        }
    }
}
