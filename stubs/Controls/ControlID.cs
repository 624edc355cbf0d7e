// Stand-in for the host workbench framework: autotest ids of window handles (not kept by the stand-in).
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.ControlID
{
    /// <summary>
    /// Registers autotest ids and texts for window handles.
    /// </summary>
    public static class ControlID
    {
        public static void SetID(IntPtr handle, string id)
        {
        }

        public static void SetTestInfo(IntPtr handle, string testInfo)
        {
        }

        public static void RemoveID(IntPtr handle)
        {
        }

        public static void RemoveTestInfo(IntPtr handle)
        {
        }
    }
}
