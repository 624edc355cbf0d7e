// Stand-in for host namespaces that the Find & Replace files import but whose types they do not use:
// each namespace below holds one empty placeholder so that the imports compile.

namespace DevExpress.Utils
{
    /// <summary>
    /// Placeholder: stands in for the host's namespace DevExpress.Utils (imported, no type of it used).
    /// </summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Siemens.Welrator.Hmi.Utah.Common.UI.UIImageRepository
{
    /// <summary>
    /// Placeholder: stands in for the host's namespace Siemens.Welrator.Hmi.Utah.Common.UI.UIImageRepository (imported, no type of it used).
    /// </summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Grids
{
    /// <summary>
    /// Placeholder: stands in for the host's namespace Siemens.Welrator.Hmi.Utah.Common.UI.Grids (imported, no type of it used).
    /// </summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Siemens.Welrator.Hmi.Utah.Common.UI.UIPropertyGrid
{
    /// <summary>
    /// Placeholder: stands in for the host's namespace Siemens.Welrator.Hmi.Utah.Common.UI.UIPropertyGrid (imported, no type of it used).
    /// </summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Siemens.Welrator.Hmi.Utah.Startup
{
    /// <summary>
    /// Placeholder: stands in for the host's namespace Siemens.Welrator.Hmi.Utah.Startup (imported, no type of it used).
    /// </summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Siemens.Welrator.Hmi.Utah.Framework.InterfacesUI
{
    /// <summary>
    /// Placeholder: stands in for the host's namespace Siemens.Welrator.Hmi.Utah.Framework.InterfacesUI (imported, no type of it used).
    /// </summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Siemens.Welrator.Hmi.Utah.Utils
{
    /// <summary>
    /// Placeholder: stands in for the host's namespace Siemens.Welrator.Hmi.Utah.Utils (imported, no type of it used).
    /// </summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace GraphX.InterfacesUI
{
    /// <summary>
    /// Placeholder: stands in for the host's namespace GraphX.InterfacesUI (imported, no type of it used).
    /// </summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Siemens.Welrator.Hmi.Utah.Common.Mapping
{
    /// <summary>
    /// Placeholder: stands in for the host's namespace Siemens.Welrator.Hmi.Utah.Common.Mapping (imported, no type of it used).
    /// </summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Api.DropDownComboBox
{
    /// <summary>
    /// Placeholder: stands in for the host's namespace Siemens.Welrator.Hmi.Utah.Common.UI.Api.DropDownComboBox (imported, no type of it used).
    /// </summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Manager
{
    /// <summary>
    /// Placeholder: stands in for the host's namespace Siemens.Welrator.Hmi.Utah.Common.Base.Manager (imported, no type of it used).
    /// </summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Undo
{
    /// <summary>
    /// Placeholder: stands in for the host's namespace Siemens.Welrator.Hmi.Utah.Common.Base.Undo (imported, no type of it used).
    /// </summary>
    public static class NamespacePlaceholder
    {
    }
}
