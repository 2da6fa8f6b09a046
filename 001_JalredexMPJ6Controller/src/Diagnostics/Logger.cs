/*
 * Static logging entry points: each Error, Warning and Info call hands a fixed type label
 * ("error", "warning" or "info"), the module name and the message to the private WriteEntry.
 */
using System;

namespace Jalredex.MPJ6Controller.Diagnostics
{
    [Obsolete]
    public class Logger
    {
        #region public methods
        public static void Error(string module, string message)
        {
            WriteEntry("error", module, message);
        }

        public static void Error(string module, Exception ex)
        {
            // Only the exception's Message text is forwarded, so the stack trace and any inner
            // exceptions do not reach WriteEntry.
            WriteEntry("error", module, ex.Message);
        }

        public static void Warning(string module, string message)
        {
            WriteEntry("warning", module, message);
        }

        public static void Info(string module, string message)
        {
            WriteEntry("info", module, message);
        }

        public static void Separator()
        {
            
        }

        public static void Flush()
        {
           
        }

        private static void WriteEntry(string type, string module, string message)
        {

        }
        #endregion
    }
}
