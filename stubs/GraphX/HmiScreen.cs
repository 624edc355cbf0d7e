// Stand-in for the host workbench framework: screens and screen items.
using System.Collections;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.GraphX
{
    /// <summary>
    /// A screen.
    /// </summary>
    public interface IHmiScreen
    {
        IEnumerable HmiScreenItems { get; }
        bool IsOverView { get; }
        bool IsTemplate { get; }
        int Number { get; }
    }

    /// <summary>
    /// A screen: its items are its child objects.
    /// </summary>
    public class HmiScreen : HmiObject, IHmiScreen
    {
        public HmiScreen(HmiProjectData data, string name, HmiObjectHandle parent) : base(data, typeof(HmiScreen), name, parent)
        {
            Number = 1;
        }

        /// <summary>
        /// One layer: the ids of the screen's items.
        /// </summary>
        public IEnumerable HmiScreenItems
        {
            get
            {
                ArrayList layer = new ArrayList();
                foreach (HmiObject item in Data.GetChildren(Handle))
                    layer.Add(item.Id);
                return new ArrayList { layer };
            }
        }

        public bool IsOverView
        {
            get { return false; }
        }

        public bool IsTemplate
        {
            get { return false; }
        }

        public int Number { get; set; }
    }

    /// <summary>
    /// The view of a screen item in a screen editor (the stand-in has no screen editor, so no view is one).
    /// </summary>
    public interface IScreenItemView
    {
        System.ComponentModel.ISite Site { get; }
        IScreenItem HmiScreenItem { get; }
    }

    /// <summary>
    /// The screen item behind a screen item view.
    /// </summary>
    public interface IScreenItem
    {
        IContext Context { get; }
    }

    /// <summary>
    /// An item on a screen; its properties reference tags.
    /// </summary>
    public class HmiScreenItem : HmiObject
    {
        public HmiScreenItem(HmiProjectData data, string name, HmiObjectHandle parent) : base(data, typeof(HmiScreenItem), name, parent)
        {
        }
    }
}
