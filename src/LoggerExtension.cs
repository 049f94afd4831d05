/*
 * Extension methods that let any object write to the logger chosen for its static type T, obtained
 * through LoggerManager.Get<T>(); the receiver itself is never read, so a null receiver still
 * logs. Each level has two variants: the plain one hands the message and arguments to the logger
 * for formatting, and the WithDump one first turns them into one string with
 * LogMessageBuilder.Build. The level is checked before any work is done. The LogDuration methods
 * return an IDisposable meant for a using block: when enabled it times the block and logs once on
 * Dispose, and otherwise it does nothing.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Log;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    public static class LoggerExtension
    {
        #region Debug
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Extension method")]
        public static void LogDebug<T>(this T parent, string message, params object[] arguments)
        {
            // The logger is keyed by T, not by the runtime type of parent, so calling this on a
            // variable typed as a base class or interface logs under that type's name.
            ILogger logger = LoggerManager.Get<T>();
            // The null check makes the call silent when Get<T>() returns no logger.
            if (logger != null && logger.IsDebugEnabled)
            {
                logger.LogDebug(message, arguments);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Extension method")]
        public static void LogDebugWithDump<T>(this T parent, string message, params object[] arguments)
        {
            ILogger logger = LoggerManager.Get<T>();
            if (logger != null && logger.IsDebugEnabled)
            {
                // Build runs only inside the level check, so arguments are not dumped for disabled
                // levels; the result is passed with no arguments, so NLogLogger skips
                // string.Format and braces produced by the dump are not read as placeholders.
                logger.LogDebug(LogMessageBuilder.Build(message, arguments));
            }
        }
        #endregion

        #region Info
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Extension method")]
        public static void LogInfo<T>(this T parent, string message, params object[] arguments)
        {
            ILogger logger = LoggerManager.Get<T>();
            if (logger != null && logger.IsInfoEnabled)
            {
                logger.LogInfo(message, arguments);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Extension method")]
        public static void LogInfoWithDump<T>(this T parent, string message, params object[] arguments)
        {
            ILogger logger = LoggerManager.Get<T>();
            if (logger != null && logger.IsInfoEnabled)
            {
                logger.LogInfo(LogMessageBuilder.Build(message, arguments));
            }
        }
        #endregion

        #region Warn

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Extension method")]
        public static void LogWarn<T>(this T parent, string message, params object[] arguments)
        {
            ILogger logger = LoggerManager.Get<T>();
            if (logger != null && logger.IsWarnEnabled)
            {
                logger.LogWarn(message, arguments);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Extension method")]
        public static void LogWarnWithDump<T>(this T parent, string message, params object[] arguments)
        {
            ILogger logger = LoggerManager.Get<T>();
            if (logger != null && logger.IsWarnEnabled)
            {
                logger.LogWarn(LogMessageBuilder.Build(message, arguments));
            }
        }

        #endregion

        #region Error
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Extension method")]
        public static void LogError<T>(this T parent, string message, params object[] arguments)
        {
            ILogger logger = LoggerManager.Get<T>();
            if (logger != null && logger.IsErrorEnabled)
            {
                logger.LogError(message, arguments);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Extension method")]
        public static void LogErrorWithDump<T>(this T parent, string message, params object[] arguments)
        {
            ILogger logger = LoggerManager.Get<T>();
            if (logger != null && logger.IsErrorEnabled)
            {
                logger.LogError(LogMessageBuilder.Build(message, arguments));
            }
        }
        #endregion

        #region Duration
        /// <summary>
        /// Times the span between construction and Dispose. The message is built once at creation,
        /// and the logger of T is fetched only at Dispose. The supplied action picks the level, so
        /// one class serves every LogDuration method.
        /// </summary>
        private class WatcherFixedMessageDisposable<T> : IDisposable
        {
            private readonly Stopwatch _stopwatch;
            private readonly string _message;
            /// <summary>
            /// The wall-clock start is kept only for the printed start time; the elapsed figure
            /// comes from the stopwatch, so a clock change during the block does not affect it.
            /// </summary>
            private readonly DateTime _start;
            private readonly Action<ILogger, string> _whatTodoWithLogger;

            public WatcherFixedMessageDisposable(Action<ILogger, string> action, string message, params object[] arguments)
            {
                _whatTodoWithLogger = action;

                _message = LogMessageBuilder.Build(message, arguments);

                _stopwatch = new Stopwatch();
                _start = DateTime.Now;

                // Started last so that building the message above is not counted in the measured
                // time.
                _stopwatch.Start();
            }

            public void Dispose()
            {
                _stopwatch.Stop();
                // For example, a 42 ms block with message "Load" logs "Duration 42 ms-Load- Start
                // " followed by the start time in the current culture's long time format;
                // InvariantCulture affects only the formatting of the arguments.
                string perf = string.Format(CultureInfo.InvariantCulture, "Duration {0} ms-{1}- Start {2}", _stopwatch.ElapsedMilliseconds, _message, _start.ToLongTimeString());
                _whatTodoWithLogger(LoggerManager.Get<T>(), perf);
            }
        }

        /// <summary>
        /// Returned when the level is off, so callers can always wrap the block in using without a
        /// null check.
        /// </summary>
        private class EmptyDisposable : IDisposable
        {
            public void Dispose()
            { }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Extension method")]
        public static IDisposable LogDurationDebug<T>(this T parent, string message, params object[] arguments)
        {
            // The level is read when the block starts; if it is disabled by the time of Dispose,
            // the duration line still goes to LogDebug, which in NLogLogger checks the level
            // again.
            if (LoggerManager.Get<T>().IsDebugEnabled)
            {
                return new WatcherFixedMessageDisposable<T>((l, m) => l.LogDebug(m), message, arguments);
            }
            return new EmptyDisposable();
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Extension method")]
        public static IDisposable LogDurationDebugWithDump<T>(this T parent, string message, params object[] arguments)
        {
            if (LoggerManager.Get<T>().IsDebugEnabled)
            {
                // The message is already built with its arguments dumped, and l is the logger
                // of T.
                return new WatcherFixedMessageDisposable<T>((l, m) => l.LogDebug(m), message, arguments);
            }
            return new EmptyDisposable();
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Extension method")]
        public static IDisposable LogDurationInfo<T>(this T parent, string message, params object[] arguments)
        {
            // Same pattern as LogDurationDebug at Info level; the plain and WithDump variants
            // behave alike because the disposable always builds the message with
            // LogMessageBuilder.
            if (LoggerManager.Get<T>().IsInfoEnabled)
            {
                return new WatcherFixedMessageDisposable<T>((l, m) => l.LogInfo(m), message, arguments);
            }
            return new EmptyDisposable();
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Extension method")]
        public static IDisposable LogDurationInfoWithDump<T>(this T parent, string message, params object[] arguments)
        {
            if (LoggerManager.Get<T>().IsInfoEnabled)
            {
                return new WatcherFixedMessageDisposable<T>((l, m) => l.LogInfo(m), message, arguments);
            }
            return new EmptyDisposable();
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Extension method")]
        public static IDisposable LogDurationWarn<T>(this T parent, string message, params object[] arguments)
        {
            if (LoggerManager.Get<T>().IsWarnEnabled)
            {
                return new WatcherFixedMessageDisposable<T>((l, m) => l.LogWarn(m), message, arguments);
            }
            return new EmptyDisposable();
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Extension method")]
        public static IDisposable LogDurationWarnWithDump<T>(this T parent, string message, params object[] arguments)
        {
            if (LoggerManager.Get<T>().IsWarnEnabled)
            {
                return new WatcherFixedMessageDisposable<T>((l, m) => l.LogWarn(m), message, arguments);
            }
            return new EmptyDisposable();
        }
        #endregion
    }
}
