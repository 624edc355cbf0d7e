// Stand-in for the host workbench framework: cell painters and cell editors of the grid (settings only; the grid draws text and images itself).
using System.Drawing;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.DropDownEditors;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.inPlaceEditors;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins
{
    /// <summary>
    /// How the cells of a column are drawn.
    /// </summary>
    public class CellPainter
    {
        private Color indentLineColor = Color.Gray;
        private Color indentRectColor = Color.Gray;
        private Color expandCollapseImageColor = Color.Black;

        /// <summary>
        /// Colour of the hierarchy lines.
        /// </summary>
        public Color IndentLineColor
        {
            get { return indentLineColor; }
            set { indentLineColor = value; }
        }

        /// <summary>
        /// Colour of the expand/collapse box.
        /// </summary>
        public Color IndentRectColor
        {
            get { return indentRectColor; }
            set { indentRectColor = value; }
        }

        /// <summary>
        /// Colour of the plus/minus sign in the expand/collapse box.
        /// </summary>
        public Color ExpandCollapseImageColor
        {
            get { return expandCollapseImageColor; }
            set { expandCollapseImageColor = value; }
        }
    }

    /// <summary>
    /// Draws the cell value as text.
    /// </summary>
    public class StringCellPainter : CellPainter
    {
    }

    /// <summary>
    /// Draws the image that stands for the cell value.
    /// </summary>
    public class ImageCellPainter : CellPainter
    {
        /// <summary>
        /// Where the image sits in the cell.
        /// </summary>
        public enum ImageAlignment
        {
            Center,
            Justify
        }

        private ImageAlignment alignment = ImageAlignment.Center;

        /// <summary>
        /// Where the image sits in the cell.
        /// </summary>
        public ImageAlignment Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }
    }

    /// <summary>
    /// Edits a cell as text.
    /// </summary>
    public class StringCellEditor : CellEditor
    {
    }
}

namespace Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.inPlaceEditors
{
    /// <summary>
    /// Base of the editors that edit a cell in place.
    /// </summary>
    public class CellEditor
    {
    }
}

namespace Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.DropDownEditors
{
    /// <summary>
    /// Base of the editors that edit a cell with a drop-down.
    /// </summary>
    public class DropDownCellEditor : CellEditor
    {
    }
}

namespace Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.UtahDependencies
{
    /// <summary>
    /// Draws the image caption of a column header.
    /// </summary>
    public class UtahColumnImageHeaderPainter : ImageCellPainter
    {
    }

    /// <summary>
    /// Draws a cell through the value's type converter in the workbench context.
    /// </summary>
    public class UITypeCellPainter : StringCellPainter
    {
        private readonly IContext context;

        /// <summary>
        /// A painter for the workbench <paramref name="context"/>.
        /// </summary>
        public UITypeCellPainter(IContext context)
        {
            this.context = context;
        }
    }

    /// <summary>
    /// Edits a cell through the value's type editor in the workbench context.
    /// </summary>
    public class UITypeCellEditor : DropDownCellEditor
    {
        private readonly IContext context;

        /// <summary>
        /// An editor for the workbench <paramref name="context"/>.
        /// </summary>
        public UITypeCellEditor(IContext context)
        {
            this.context = context;
        }
    }
}
