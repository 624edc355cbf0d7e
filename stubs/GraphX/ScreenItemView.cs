// Stand-in for the host workbench framework: the view of a screen item in a screen editor (the stand-in has no screen editor).
using System.ComponentModel;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.GraphX
{
    /// <summary>
    /// A screen item as its view knows it.
    /// </summary>
    public interface IHmiScreenItem
    {
        IContext Context { get; }
    }

    /// <summary>
    /// The view of a screen item in a screen editor; its site holds the item.
    /// </summary>
    public interface IScreenItemView
    {
        IHmiScreenItem HmiScreenItem { get; }

        ISite Site { get; }
    }
}
