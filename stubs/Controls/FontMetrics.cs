// Stand-in for the host workbench framework: the theme's default font.
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Theme
{
    /// <summary>
    /// Fonts of the workbench theme.
    /// </summary>
    public static class FontMetrics
    {
        public static Font DefaultFont
        {
            get { return Control.DefaultFont; }
        }
    }
}
