// Stand-in for the DevExpress controls: bar items, shortcuts and popup menus (only what the snap-ins dispose or create).
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// An item of a bar or menu; the snap-ins only dispose it.
    /// </summary>
    public class BarItem : Component
    {
    }

    /// <summary>
    /// A popup menu; the snap-ins only dispose it.
    /// </summary>
    public class PopupMenu : Component
    {
    }

    /// <summary>
    /// The keyboard shortcut of a bar item.
    /// </summary>
    public class BarShortcut
    {
        public BarShortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; private set; }
    }
}
