using System;
using System.Diagnostics;

namespace Ers.Util
{
    /// <summary>
    /// Static logging for classes that have no GpxBase at hand. Each message is written through
    /// System.Diagnostics.Trace with a time stamp, as GpxBase's trace methods write theirs.
    /// </summary>
    public static class Logger
    {
        public static void LogDebug(string message)
        {
            // Trace has no separate debug method, so debug messages go out as information.
            LogInfo(message);
        }

        public static void LogInfo(string message)
        {
            Trace.TraceInformation(DateTime.Now.ToString() + ": " + message);
        }

        public static void LogError(string message)
        {
            Trace.TraceError(DateTime.Now.ToString() + ": " + message);
        }

        public static void LogException(Exception e)
        {
            LogError(e.ToString());
        }
    }
}
