// Stand-in for the host workbench framework: the combo box of the bars and dialogs (the toolbar combo box and its edit item are in ToolBarEditors.cs).
using DevExpress.XtraEditors;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar
{
    /// <summary>
    /// The workbench's combo box.
    /// </summary>
    public class ComboBoxX : ComboBoxEdit
    {
    }
}
