using System.Diagnostics;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Log
{
    /// <summary>
    /// A trace source of the given name; its switch and listeners come from the configuration.
    /// </summary>
    public class Tracer : TraceSource
    {
        public Tracer(string name) : base(name)
        {
        }

        /// <summary>
        /// Switches the tracer on
        /// </summary>
        public virtual void EnableTracer()
        {
            Switch.Level = SourceLevels.All;
        }

        /// <summary>
        /// Switches the tracer off
        /// </summary>
        public virtual void DisableTracer()
        {
            Switch.Level = SourceLevels.Off;
        }

        /// <summary>
        /// Gets whether the tracer writes its messages
        /// </summary>
        public virtual bool TraceEnabled
        {
            get { return Switch.ShouldTrace(TraceEventType.Information); }
        }

        /// <summary>
        /// Writes one event to the listeners when enabled; with dumpArguments the message is built
        /// by LogMessageBuilder.
        /// </summary>
        public void Trace(string message, bool dumpArguments, params object[] args)
        {
            if (!TraceEnabled)
            {
                return;
            }

            if (dumpArguments)
            {
                TraceEvent(TraceEventType.Information, 0, LogMessageBuilder.Build(message, args));
            }
            else
            {
                TraceEvent(TraceEventType.Information, 0, message, args);
            }
        }
    }
}
