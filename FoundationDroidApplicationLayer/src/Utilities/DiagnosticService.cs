/*
 * Reports the current stack trace, method name or declaring class by building a StackTrace that
 * skips FramesToBeSkipped frames and reading its first frame.
 */
using System.Diagnostics;
using Foundation.Core.BusinessLayer.Utilities;

namespace Foundation.Droid.ApplicationLayer.Utilities
{
    class DiagnosticService : IDiagnosticService
    {
        public int FramesToBeSkipped { get; set; }

        public string StackTrace()
        {
            StackTrace trace = GetStrackTrace();
            return trace.ToString();
        }

        public string MethodName()
        {
            StackTrace trace = GetStrackTrace();
            var methodBase = trace.GetFrame(0).GetMethod();
            return methodBase.Name;
        }

        public string ClassName()
        {
            StackTrace trace = GetStrackTrace();
            var methodBase = trace.GetFrame(0).GetMethod();
            return methodBase.ReflectedType.FullName;
        }

        /// <summary>
        /// Frame 0 of the trace is this method and frame 1 is the public caller. With a skip of 2,
        /// MethodName therefore reports whoever called it, barring inlining.
        /// </summary>
        StackTrace GetStrackTrace()
        {
            return new StackTrace(FramesToBeSkipped);
        }
    }

}
