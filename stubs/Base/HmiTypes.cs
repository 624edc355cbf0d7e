// Stand-in for the host workbench framework: the object types of the project and the type helpers.
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// A tag.
    /// </summary>
    public class HmiTag : HmiObject
    {
        public HmiTag(HmiProjectData data, string name, HmiObjectHandle parent) : base(data, typeof(HmiTag), name, parent)
        {
        }
    }

    /// <summary>
    /// An alarm; its trigger is a tag.
    /// </summary>
    public class HmiAlarm : HmiObject
    {
        public HmiAlarm(HmiProjectData data, string name, HmiObjectHandle parent) : base(data, typeof(HmiAlarm), name, parent)
        {
        }
    }


    /// <summary>
    /// Types of the host that no object of a loaded project has.
    /// </summary>
    public static class PlaceholderTypes
    {
        public class Curve { }
        public class Device { }
        public class Dynamic { }
        public class FunctionList { }
        public class FunctionListEntry { }
        public class GraphXGroup { }
        public class HmiXYTrendView { }
        public class ImageList { }
        public class MessageClass { }
        public class ParameterInstance { }
        public class Recipe { }
        public class RecipeEntry { }
        public class ReportsView { }
        public class WebReportsView { }
        public class Structure { }
        public class StructureEntry { }
        public class SystemFunction { }
        public class SystemMessage { }
        public class TableColumn { }
        public class TableView { }
        public class TextImageRange { }
        public class TextList { }
        public class TextObject { }
        public class TrendView { }
        public class WebGraphXGroup { }
        public class WebTableView { }
        public class XYCurve { }
        public class YValueAxis { }
    }

    /// <summary>
    /// Kinds of folders.
    /// </summary>
    public enum FolderTypes
    {
        Other,
        RootFolder,
        TypedFolder,
        Tag,
        Alarm
    }

    /// <summary>
    /// The types of the project's objects.
    /// </summary>
    public static class TypeResolver
    {
        public static Type Tag { get { return typeof(HmiTag); } }
        public static Type Alarm { get { return typeof(HmiAlarm); } }
        public static Type Folder { get { return typeof(Siemens.Welrator.Hmi.Utah.Project.HmiFolder); } }
        public static Type Project { get { return typeof(Siemens.Welrator.Hmi.Utah.Project.HmiProject); } }
        public static Type Screen { get { return typeof(Siemens.Welrator.Hmi.Utah.GraphX.HmiScreen); } }
        public static Type ScreenItem { get { return typeof(Siemens.Welrator.Hmi.Utah.GraphX.HmiScreenItem); } }
        public static Type Connection { get { return typeof(Siemens.Welrator.Hmi.Utah.Communication.HmiConnection); } }
        public static Type CrossRefObject { get { return Siemens.Welrator.Hmi.Utah.Common.Utils.Serialization.UtahTypeResolver.Resolve(".CrossReference.CrossRefObject"); } }
        public static Type Curve { get { return typeof(PlaceholderTypes.Curve); } }
        public static Type Device { get { return typeof(PlaceholderTypes.Device); } }
        public static Type Dynamic { get { return typeof(PlaceholderTypes.Dynamic); } }
        public static Type FunctionList { get { return typeof(PlaceholderTypes.FunctionList); } }
        public static Type FunctionListEntry { get { return typeof(PlaceholderTypes.FunctionListEntry); } }
        public static Type GraphXGroup { get { return typeof(PlaceholderTypes.GraphXGroup); } }
        public static Type HmiXYTrendView { get { return typeof(PlaceholderTypes.HmiXYTrendView); } }
        public static Type ImageList { get { return typeof(PlaceholderTypes.ImageList); } }
        public static Type ParameterInstance { get { return typeof(PlaceholderTypes.ParameterInstance); } }
        public static Type Recipe { get { return typeof(PlaceholderTypes.Recipe); } }
        public static Type RecipeEntry { get { return typeof(PlaceholderTypes.RecipeEntry); } }
        public static Type Structure { get { return typeof(PlaceholderTypes.Structure); } }
        public static Type StructureEntry { get { return typeof(PlaceholderTypes.StructureEntry); } }
        public static Type SystemFunction { get { return typeof(PlaceholderTypes.SystemFunction); } }
        public static Type TableColumn { get { return typeof(PlaceholderTypes.TableColumn); } }
        public static Type TableView { get { return typeof(PlaceholderTypes.TableView); } }
        public static Type TextImageRange { get { return typeof(PlaceholderTypes.TextImageRange); } }
        public static Type TextList { get { return typeof(PlaceholderTypes.TextList); } }
        public static Type TextObject { get { return typeof(PlaceholderTypes.TextObject); } }
        public static Type TrendView { get { return typeof(PlaceholderTypes.TrendView); } }
        public static Type WebGraphXGroup { get { return typeof(PlaceholderTypes.WebGraphXGroup); } }
        public static Type WebTableView { get { return typeof(PlaceholderTypes.WebTableView); } }
        public static Type XYCurve { get { return typeof(PlaceholderTypes.XYCurve); } }
        public static Type YValueAxis { get { return typeof(PlaceholderTypes.YValueAxis); } }

        public static bool IsTag(Type type) { return Is(type, Tag); }
        public static bool IsFolder(Type type) { return Is(type, Folder); }
        public static bool IsScreen(Type type) { return Is(type, Screen); }
        public static bool IsScreenItem(Type type) { return Is(type, ScreenItem); }
        public static bool IsConnection(Type type) { return Is(type, Connection); }
        public static bool IsCurve(Type type) { return Is(type, Curve); }
        public static bool IsDynamic(Type type) { return Is(type, Dynamic); }
        public static bool IsFunctionListEntry(Type type) { return Is(type, FunctionListEntry); }
        public static bool IsMessageClass(Type type) { return Is(type, typeof(PlaceholderTypes.MessageClass)); }
        public static bool IsParameterInstance(Type type) { return Is(type, ParameterInstance); }
        public static bool IsReportsView(Type type) { return Is(type, typeof(PlaceholderTypes.ReportsView)); }
        public static bool IsWebReportsView(Type type) { return Is(type, typeof(PlaceholderTypes.WebReportsView)); }
        public static bool IsSystemMessage(Type type) { return Is(type, typeof(PlaceholderTypes.SystemMessage)); }
        public static bool IsTableColumn(Type type) { return Is(type, TableColumn); }
        public static bool IsTextObject(Type type) { return Is(type, TextObject); }
        public static bool IsXYCurve(Type type) { return Is(type, XYCurve); }
        public static bool IsYValueAxis(Type type) { return Is(type, YValueAxis); }

        private static bool Is(Type type, Type hmiType)
        {
            return type != null && hmiType != null && hmiType.IsAssignableFrom(type);
        }
    }
}
