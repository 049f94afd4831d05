/*
 * Supplies NLog-backed loggers to LoggerManager. Constructing it stores it in Instance, and each
 * Found call wraps the NLog logger named by the type's full name or by the category in a new
 * NLogLogger.
 */
using NLog;
using JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Log;
using ILogger = JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Log.ILogger;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.NLogUsage
{
    public class NLogLoggerManager : LoggerManager
    {
        public NLogLoggerManager()
        {
            Instance = this;
        }

        protected override ILogger Found(System.Type parentType)
        {
            return new NLogLogger(LogManager.GetLogger(parentType.FullName));
        }

        protected override ILogger Found(string category)
        {
            return new NLogLogger(LogManager.GetLogger(category));
        }
    }
}
