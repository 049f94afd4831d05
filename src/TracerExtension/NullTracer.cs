/*
 * A tracer named "null" whose enable and disable calls do nothing and which always reports tracing
 * as off; it can only be created inside this assembly.
 */
#region Imports

using JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Log;

#endregion

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.TracerExtension
{
    internal class NullTracer : Tracer
    {
        #region Constructors
        internal NullTracer() : base("null") { }
        #endregion

        #region Override methods
        public override void EnableTracer()
        {
        }

        public override void DisableTracer()
        {
        }

        public override bool TraceEnabled { get { return false; } }
        #endregion
    }
}
