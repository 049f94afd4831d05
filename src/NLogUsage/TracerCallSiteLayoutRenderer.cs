/*
 * An NLog callsiteext layout renderer that reports the first stack frame whose declaring type is
 * not in an exclusion set, so log lines point at the caller rather than at logging helpers. The
 * set starts with the exported types of this assembly and can grow through the AddExcludedType
 * methods. Append renders through the base call-site renderer into a temporary buffer, using the
 * adjusted event from FindLogEvent, then strips the logger name and shortens the root namespace.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using NLog;
using NLog.Config;
using NLog.LayoutRenderers;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.NLogUsage
{
    [NLog.Config.ThreadAgnostic]
    [LayoutRenderer("callsiteext")]
    public class TracerCallSiteLayoutRenderer : CallSiteLayoutRenderer
    {
        #region Private
        private static BlockingCollection<Type> _excludesTypes = Build();

        private static BlockingCollection<Type> Build()
        {
            // Assigned before AddExcludedTypes runs, because that method adds to this static
            // field, which is still null while the initializer runs.
            _excludesTypes = new BlockingCollection<Type>();
            // Filter the types of this assembly
            AddExcludedTypes(typeof(TracerCallSiteLayoutRenderer).Assembly);

            return _excludesTypes;
        }

        #region Types management
        public static void AddExcludedType(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            // Duplicates are kept, and lookups use Contains, a linear scan over the collection.
            _excludesTypes.Add(type);
        }

        public static void AddExcludedTypes(IEnumerable<Type> types)
        {
            if (types == null)
                throw new ArgumentNullException("types");
            foreach (var type in types)
            {
                if (type != null)
                    _excludesTypes.Add(type);
            }
        }

        public static void AddExcludedTypes(Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException("assembly");
            // Only exported types are added, so non-public helpers of the given assembly still
            // count as call sites.
            AddExcludedTypes(assembly.GetExportedTypes());
        }
        #endregion
        #endregion

        /// <summary>
        /// Renders the call site, skipping the excluded types, and appends it to the specified <see cref="StringBuilder"/>.
        /// </summary>
        /// <param name="builder">The <see cref="StringBuilder"/> to append the rendered data to.</param>
        /// <param name="logEvent">Logging event.</param>
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            if (logEvent == null || builder == null)
                return;
            var newbuilder = new StringBuilder();
            base.Append(newbuilder, FindLogEvent(logEvent));
            if (newbuilder.Length > 0)
                builder.Append(newbuilder.ToString().Replace(logEvent.LoggerName, string.Empty)
                    .Replace("JaldeMex.Automation.SoMachineBasic", "<ESMEB>"));
        }

        private static LogEventInfo FindLogEvent(LogEventInfo logEvent)
        {
            if (logEvent != null)
            {
                // Works on a copy, so the stack position stored in the original event is left
                // unchanged.
                var newEventLog = new LogEventInfo(logEvent.Level, logEvent.LoggerName, logEvent.FormatProvider,
                    logEvent.Message, logEvent.Parameters, logEvent.Exception);

                if (logEvent != null && logEvent.UserStackFrame != null)
                {
                    Type typ = logEvent.UserStackFrame.GetMethod().DeclaringType;
                    if (_excludesTypes.Contains(typ))
                    {
                        StackFrame[] frames = logEvent.StackTrace.GetFrames();
                        // Scanning starts at the user frame and moves toward outer callers; the
                        // first frame of a type outside the set becomes the copy's user frame. If
                        // every remaining frame is excluded, the original event is returned.
                        for (int i = logEvent.UserStackFrameNumber; i < frames.Length; i++)
                        {
                            typ = frames[i].GetMethod().DeclaringType;
                            if (!_excludesTypes.Contains(typ))
                            {
                                newEventLog.SetStackTrace(logEvent.StackTrace, i);
                                return newEventLog;
                            }
                        }
                    }
                }
            }
            return logEvent;
        }
    }
}
