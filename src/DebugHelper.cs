using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    /// <summary>
    /// Helper class for debug
    /// </summary>
    public class DebugHelper
    {
        /// <summary>
        /// Method to return the the whole current call stack
        /// </summary>
        /// <returns>List of string with the call stack</returns>
        public static IEnumerable<string> PrintCallstack()
        {
            // Every frame is listed, including this method itself as the first frame.
            List<string> frameList = new List<string>();
            var stackTrace =
                new StackTrace(true);

            StackFrame[] stackFrames =
                stackTrace.GetFrames();

            if (stackFrames != null)
            {
                foreach (StackFrame stackFrame in stackFrames)
                {
                    // The line number is 0 when no debug symbols are available for the frame.
                    string frame = string.Format("[{0}] {1}",
                                        stackFrame.GetFileLineNumber(),
                                        stackFrame.GetMethod());
                    frameList.Add(frame);
                }
            }

            return frameList;
        }

        /// <summary>
        /// Method to return a part of the current call stack
        /// </summary>
        /// <param name="frameCountToPrint">number of frame to log starting at skipFrames</param>
        /// <param name="skipFrames">number of frame to skip in the stack trace(1 => the caller of this method, default value)</param>
        /// <param name="isRemoveCarriageReturn">should the carriage return be removed</param>
        /// <param name="isIndent">is the logger should have an indentation</param>
        /// <returns>List of string with the call stack</returns>
        public static IEnumerable<string> PrintCallstack(int frameCountToPrint, int skipFrames = 1, bool isRemoveCarriageReturn = true, bool isIndent = true)
        {
            List<string> frameList = new List<string>();
            // Skips skipFrames frames, so with 1 this method itself is never listed.
            var stackTrace =
                new StackTrace(skipFrames, true);
            bool isFirstFrame = false;
            int printedframeCount = 0;
            foreach (StackFrame stackFrame in stackTrace.GetFrames())
            {
                if (isIndent && !isFirstFrame)
                {
                    isFirstFrame = true;
                }

                string stackframeString = stackFrame.ToString();
                if (isRemoveCarriageReturn)
                {
                    // Cuts everything from the last CRLF onward. A frame string without a CRLF
                    // makes LastIndexOf return -1, and Substring then throws.
                    stackframeString = stackframeString.Substring(0, stackframeString.LastIndexOf("\r\n"));
                }

                frameList.Add(stackframeString);

                if (++printedframeCount >= frameCountToPrint)
                {
                    break;
                }
            }
            return frameList;
        }
    }
}
