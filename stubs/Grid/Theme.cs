// Stand-in for the host workbench framework: the theme's colours and fonts (fixed values).
using System.Drawing;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Theme
{
    /// <summary>
    /// The theme's colours.
    /// </summary>
    public static class Colors
    {
        /// <summary>Hierarchy lines of a grid.</summary>
        public static Color GridIndentLineColor
        {
            get { return Color.DarkGray; }
        }

        /// <summary>Expand/collapse box of a grid.</summary>
        public static Color GridIndentRectColor
        {
            get { return Color.Gray; }
        }

        /// <summary>Background of a snap-in view.</summary>
        public static Color SnapInBackgroundDefault
        {
            get { return SystemColors.Control; }
        }

        /// <summary>Background of a window.</summary>
        public static Color WindowDefault
        {
            get { return SystemColors.Window; }
        }
    }

    /// <summary>
    /// The theme's fonts.
    /// </summary>
    public static class FontMetrics
    {
        private static readonly Font defaultFont = new Font(FontFamily.GenericSansSerif, 8.25f);

        /// <summary>The default font of the workbench.</summary>
        public static Font DefaultFont
        {
            get { return defaultFont; }
        }
    }
}
