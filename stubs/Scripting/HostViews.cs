// Stand-in for the host workbench framework: host views that the stand-in workbench does not show (job editor,
// function list, property view) and the site of a screen item.
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Scripting
{
    /// <summary>
    /// An entry (a called function) of a function list.
    /// </summary>
    public interface IFunctionListEntry : IHmiObject
    {
    }

    /// <summary>
    /// The function list editor (not shown by the stand-in workbench).
    /// </summary>
    public class FunctionListView : UserControl
    {
        private readonly ArrayList selectedFunctions = new ArrayList();

        /// <summary>
        /// The handles of the selected functions.
        /// </summary>
        public ArrayList GetSelectedFunctions()
        {
            return new ArrayList(selectedFunctions);
        }
    }
}

namespace Siemens.Welrator.Hmi.Utah.Scheduler
{
    /// <summary>
    /// The job editor (not shown by the stand-in workbench).
    /// </summary>
    public class JobEditorForm : UserControl
    {
        private readonly ArrayList selectedFunctions = new ArrayList();

        /// <summary>
        /// The handles of the selected functions.
        /// </summary>
        public ArrayList GetSelectedFunctions()
        {
            return new ArrayList(selectedFunctions);
        }
    }
}

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// The property view of the workbench (not shown by the stand-in workbench).
    /// </summary>
    public class PropertyView : UserControl
    {
        private readonly PropertyViewClass propertyClass = new PropertyViewClass();

        public PropertyViewClass PropertyClass
        {
            get { return propertyClass; }
        }
    }

    /// <summary>
    /// The contents of a property view: its sheet.
    /// </summary>
    public class PropertyViewClass
    {
        private readonly Panel propertySheet = new Panel();

        public Control PropertySheet
        {
            get { return propertySheet; }
        }
    }

    /// <summary>
    /// The site of a screen item's view: the object it shows.
    /// </summary>
    public interface IUtahSite : ISite
    {
        IHmiObject HmiObject { get; }
    }
}
