// Stand-in for the host workbench framework: the diagnosis output (all channels go to the standard error stream).
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Where a diagnosis message goes.
    /// </summary>
    [Flags]
    public enum OutputChannels
    {
        ErrorLog = 1,
        LogFile = 2,
        Trace = 4
    }

    /// <summary>
    /// How grave a diagnosis message is.
    /// </summary>
    public enum MessageLevels
    {
        Info,
        Warning
    }
}

namespace Siemens.Welrator.Hmi.Utah.SystemDiagnosis
{
    using Siemens.Welrator.Hmi.Utah.Common.Base;

    /// <summary>
    /// Writes diagnosis messages and exceptions to Console.Error.
    /// </summary>
    public static class ErrorService
    {
        public static void AddMessageToLogFile(object caller, Exception ex)
        {
            Write(caller, OutputChannels.LogFile, MessageLevels.Warning, string.Empty, ex);
        }

        public static void AddMessage(object caller, OutputChannels channels, Exception ex)
        {
            Write(caller, channels, MessageLevels.Warning, string.Empty, ex);
        }

        public static void AddMessage(object caller, OutputChannels channels, int number, MessageLevels level,
            string source, string text, Exception ex)
        {
            Write(caller, channels, level, text, ex);
        }

        public static void AddMessage(object caller, OutputChannels channels, int number, MessageLevels level,
            string source, string text, Exception ex, string details, object[] args)
        {
            Write(caller, channels, level, args == null ? text : string.Format(text, args), ex);
        }

        private static void Write(object caller, OutputChannels channels, MessageLevels level, string text, Exception ex)
        {
            Console.Error.WriteLine("[{0} {1}] {2}: {3}{4}", channels, level, caller == null ? "-" : caller.GetType().FullName,
                text, ex == null ? string.Empty : " " + ex);
        }
    }
}
