// Stand-in for the host workbench framework: messages to the user (a message box whose answer is returned).
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Kind of a message to the user.
    /// </summary>
    public enum UIErrorServiceLevel
    {
        Information,
        Notification
    }

    /// <summary>
    /// Shows messages to the user.
    /// </summary>
    public interface IUIErrorService
    {
        DialogResult DisplayErrorMessage(IWin32Window owner, MessageBoxButtons buttons, UIErrorServiceLevel level, string caption, string message);
    }

    /// <summary>
    /// Shows a message in a message box over <c>owner</c> and returns the user's answer.
    /// </summary>
    public class UIErrorService : IUIErrorService
    {
        public DialogResult DisplayErrorMessage(IWin32Window owner, MessageBoxButtons buttons, UIErrorServiceLevel level, string caption, string message)
        {
            MessageBoxIcon icon = buttons == MessageBoxButtons.YesNo ? MessageBoxIcon.Question : MessageBoxIcon.Information;
            return MessageBox.Show(owner, message, caption, buttons, icon);
        }
    }
}
