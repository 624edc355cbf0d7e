// Stand-in for the host workbench framework: the workbench's main window as a service.
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// The main window of the workbench (owner of messages and dialogs).
    /// </summary>
    public interface IWorkbenchFrame
    {
        Form MainFrame { get; }

        IWin32Window MainWindow { get; }
    }

    /// <summary>
    /// The workbench frame service for a main window.
    /// </summary>
    public class WorkbenchFrame : IWorkbenchFrame
    {
        private readonly Form mainFrame;

        public WorkbenchFrame(Form mainFrame)
        {
            this.mainFrame = mainFrame;
        }

        public Form MainFrame
        {
            get { return mainFrame; }
        }

        public IWin32Window MainWindow
        {
            get { return mainFrame; }
        }
    }
}
