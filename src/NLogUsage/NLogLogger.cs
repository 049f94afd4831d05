/*
 * Adapts an NLog Logger to the project's BaseLogger. Level flags are read straight from the
 * wrapped logger. Each Log method rechecks its level and passes through SplitAndSend, which
 * formats the text once with the English culture and writes it either whole or line by line.
 */
using System;
using System.Globalization;
using System.IO;
using NLog;
using JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Log;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.NLogUsage
{
    public class NLogLogger : BaseLogger
    {
        /// <summary>
        /// Shared by all instances, so number and date formatting in log text does not depend on
        /// the thread's culture.
        /// </summary>
        private static CultureInfo _englishInvariantCulture = CultureInfo.GetCultureInfo("en");

        /// <summary>
        /// The base call runs before this body, so the conditional keeps it from dereferencing a
        /// null logger; the check below then throws.
        /// </summary>
        public NLogLogger(Logger baseLogger) :
            base((baseLogger != null) ? baseLogger.Name : string.Empty)
        {
            if (baseLogger == null)
                throw new ArgumentNullException("baseLogger");
            BaseLogger = baseLogger;
        }

        protected Logger BaseLogger
        {
            get;
            private set;
        }

        public override bool IsDebugEnabled
        {
            get
            {
                return BaseLogger.IsDebugEnabled;
            }
        }

        public override bool IsInfoEnabled
        {
            get
            {
                return BaseLogger.IsInfoEnabled;
            }
        }

        public override bool IsWarnEnabled
        {
            get
            {
                return BaseLogger.IsWarnEnabled;
            }
        }

        public override bool IsErrorEnabled
        {
            get
            {
                return BaseLogger.IsErrorEnabled;
            }
        }

        public override void LogError(string message, params object[] args)
        {
            if (BaseLogger.IsErrorEnabled)
            {
                SplitAndSend(BaseLogger.Error, message, args);
            }
        }

        public override void LogWarn(string message, params object[] args)
        {
            if (BaseLogger.IsWarnEnabled)
            {
                SplitAndSend(BaseLogger.Warn, message, args);
            }
        }

        public override void LogInfo(string message, params object[] args)
        {
            if (BaseLogger.IsInfoEnabled)
            {
                SplitAndSend(BaseLogger.Info, message, args);
            }
        }

        public override void LogDebug(string message, params object[] args)
        {
            if (BaseLogger.IsDebugEnabled)
            {
                SplitAndSend(BaseLogger.Debug, message, args);
            }
        }

        private static void SplitAndSend(Action<CultureInfo, string, object[]> logger, string message,
            params object[] args)
        {
            string input = message;
            if (args != null && args.Length > 0)
            {
                // Formatting happens only when arguments exist, so a preformatted message
                // containing braces, such as one from LogMessageBuilder, passes through untouched.
                input = string.Format(_englishInvariantCulture, message, args);
            }
            // Empty or whitespace-only text, checked after formatting, produces no log entry.
            if (string.IsNullOrWhiteSpace(input)) return;
            // Text over 2000 characters is split on line breaks into separate entries; shorter
            // text, even multi-line, goes out as a single entry.
            if (input.Length > 2000)
            {
                int countLine = 0;
                using (var stringReader = new StringReader(input))
                {
                    string truncateLine = stringReader.ReadLine();
                    // Every line is sent, blank ones included, until the end of the text.
                    while (truncateLine != null)
                    {
                        logger(_englishInvariantCulture, truncateLine, null);
                        truncateLine = stringReader.ReadLine();
                        countLine++;
                        // will stop to display trace
                        if (countLine > 200)
                        {
                            // Reached once 201 lines have been sent; the marker is written even
                            // when the 201st was the last line, and the rest of the text is
                            // dropped.
                            logger(_englishInvariantCulture, "Too many information ...", null);
                            break;
                        }
                    }
                }
            }
            else
            {
                logger(_englishInvariantCulture, input, null);
            }
        }
    }
}
