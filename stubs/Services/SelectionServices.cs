// Stand-in for the host workbench framework: the workbench-wide selection.
using System;
using System.Collections;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// What has the focus: the selected objects and the active view.
    /// </summary>
    public interface IGlobalFocusService
    {
        object PrimarySelection { get; }
        IView ActiveView { get; }
        ICollection GetSelectedComponents();
    }

    /// <summary>
    /// Sets the selection and tells when it or the active view changes.
    /// </summary>
    public interface IGlobalSelectionService
    {
        IView ActiveView { get; }
        event EventHandler SelectionChanged;
        void SetSelectedComponents(ICollection components);
    }
}
