// Stand-in for the host workbench framework: snap-ins and views.
using System;
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// A plug-in module of the workbench.
    /// </summary>
    public interface ISnapIn
    {
    }

    /// <summary>
    /// A view shown by the workbench (in an editor tab or a docked frame).
    /// </summary>
    public interface IView
    {
        Control Control { get; }
        ISnapIn SnapIn { get; }
        IServiceProvider ServiceProvider { get; }
        bool CanClose();
        bool Close();
    }
}
