// Stand-in for the host workbench framework: the context help service and what controls offer to it (the stand-in shows no help).
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// How a control gives its help.
    /// </summary>
    public enum HelpSupportType
    {
        Automatic,
        Dynamic,
        HelpSupportToolTipByKey,
        RegisterPoint
    }

    /// <summary>
    /// What a control offers to the help service: help keys, texts and the area they cover.
    /// </summary>
    public interface IHmiHelpObjectSupport
    {
        string GetHelpString(object sender, Point ptMouse);

        string GetActualValue(object sender, string key);

        string GetHelpKey(object sender, Point ptMouse);

        Rectangle GetHelpObjectRectangle(object sender);

        HelpSupportType GetSupportType();

        string HelpFile(object sender);
    }

    /// <summary>
    /// The context help service (the stand-in workbench offers none).
    /// </summary>
    public interface IHmiHelp
    {
        void RegisterHelpInterface(IHmiHelpObjectSupport helpObject);

        void RegisterHelp(Control control, string helpKey, MultiLanguageString helpText);

        void UnregisterHelp(IHmiHelpObjectSupport helpObject);
    }
}
