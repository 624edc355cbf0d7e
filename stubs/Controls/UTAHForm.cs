// Stand-in for the host workbench framework: the base of the workbench's forms.
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Controls
{
    /// <summary>
    /// A form of the workbench (autotest ids are not kept by the stand-in).
    /// </summary>
    public class UTAHForm : Form
    {
        public void SetAutotestId(string autotestId)
        {
        }

        public void SetAutotestInfo(string autotestInfo)
        {
        }
    }
}
