// Stand-in for the host workbench framework: the mode of the workbench application.
namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Whether the workbench runs or has stopped.
    /// </summary>
    public enum ApplicationModes
    {
        Running,
        Stopped
    }
}
