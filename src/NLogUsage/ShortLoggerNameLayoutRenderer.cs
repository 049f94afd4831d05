using NLog;
using System;
using System.Text;
using NLog.LayoutRenderers;
using NLog.Config;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.NLogUsage
{
    /// <summary>
    /// Registered as ${slogger}. It shortens the root namespace to "&lt;ESMEB&gt;"; for example
    /// "JaldeMex.Automation.SoMachineBasic.X.Y" renders as "&lt;ESMEB&gt;.X.Y".
    /// </summary>
    [LayoutRenderer("slogger")]
    [ThreadAgnostic]
    public class ShortLoggerNameLayoutRenderer : LoggerNameLayoutRenderer
    {
        #region Overriden methods
        /// <summary>
        /// Renders the logger name and appends it to the specified <see cref="StringBuilder"/>.
        /// </summary>
        /// <param name="builder">The <see cref="StringBuilder"/> to append the rendered data to.</param>
        /// <param name="logEvent">Logging event.</param>
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            if (builder == null || logEvent == null)
                return;
            string shorName = logEvent.LoggerName;
            if (!string.IsNullOrWhiteSpace(shorName))
            {
                builder.Append(shorName.Replace("JaldeMex.Automation.SoMachineBasic", "<ESMEB>"));
            }
        }
        #endregion
    }
}
