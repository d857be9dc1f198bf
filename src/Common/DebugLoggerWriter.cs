/*
 * Trace listener that writes each categorized message as local time, category and message
 * separated by vertical bars.
 */
using System;
using System.Diagnostics;

namespace Selvinex.Common
{
    class DebugLoggerWriter : TextWriterTraceListener
    {
        public override void WriteLine(string message, string category)
        {
            base.WriteLine(string.Format("{0} | {1} | {2}", DateTime.Now, category, message));
        }
    }
}
