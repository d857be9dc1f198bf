/*
 * Gives each logger instance a sequential identifier and exposes leveled logging calls (Error,
 * Warning, Info, Verbose, each with a variant that takes a condition), all marked
 * Conditional("DEBUG"). Exception reduces an exception chain to its innermost exception and splits
 * that exception's stack trace into lines.
 */
using System;
using System.Diagnostics;

namespace Selvinex.Common
{
    public class DebugLogger
    {
        /// <summary>
        /// Shared by all instances; because of the post-increment, the first logger gets 0 and the
        /// next gets 1.
        /// </summary>
        static ulong counter;

        TraceSwitch trace;

        public DebugLogger(string name)
        {
            ulong id = counter++;
            Identifier = id;
        }

        /// <summary>
        /// Every caller passes itself; the owner's type name names the logger.
        /// </summary>
        public DebugLogger(object owner)
            : this(owner.GetType().Name)
        {
        }

        public ulong Identifier { get; private set; }

        /// <summary>
        /// Conditional on a void method means compilers drop every call site, including evaluation
        /// of its arguments, when DEBUG is undefined.
        /// </summary>
        [Conditional("DEBUG")]
        void Output(bool condition, object[] args)
        {
        }

        [Conditional("DEBUG")]
        public void Error(params object[] args)
        {
        }

        [Conditional("DEBUG")]
        public void ErrorIf(bool condition, params object[] args)
        {
        }

        [Conditional("DEBUG")]
        public void Warning(params object[] args)
        {
        }

        [Conditional("DEBUG")]
        public void WarningIf(bool condition, params object[] args)
        {
        }

        [Conditional("DEBUG")]
        public void Info(params object[] args)
        {
        }

        [Conditional("DEBUG")]
        public void InfoIf(bool condition, params object[] args)
        {
        }

        [Conditional("DEBUG")]
        public void Verbose(params object[] args)
        {
        }

        [Conditional("DEBUG")]
        public void VerboseIf(bool condition, params object[] args)
        {
        }

        [Conditional("DEBUG")]
        public void Exception(Exception e)
        {
            // For an outer exception wrapping a middle one that wraps a root, the loop stops at
            // the root.
            while (e.InnerException != null)
                e = e.InnerException;

            if (e.StackTrace != null)
            {
                // Splitting on '\n' alone leaves any trailing '\r' on each line.
                string[] lines = e.StackTrace.Split('\n');
                foreach (string line in lines)
                {
                }
            }
        }
    }
}
