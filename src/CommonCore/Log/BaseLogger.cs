/*
 * Base class for the loggers that only stores the name given at construction. The level flags and
 * the four write methods stay abstract, and each concrete logger supplies them.
 */
namespace JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Log
{
    /// <summary>
    /// Base of the loggers, built with the logger's name.
    /// </summary>
    public abstract class BaseLogger : ILogger
    {
        /// <summary>
        /// The constructor is protected, so only subclasses create instances, and the name is fixed
        /// here because its setter is private.
        /// </summary>
        protected BaseLogger(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Gets the logger's name
        /// </summary>
        public string Name { get; private set; }

        public abstract bool IsDebugEnabled { get; }

        public abstract bool IsInfoEnabled { get; }

        public abstract bool IsWarnEnabled { get; }

        public abstract bool IsErrorEnabled { get; }

        public abstract void LogDebug(string message, params object[] args);

        public abstract void LogInfo(string message, params object[] args);

        public abstract void LogWarn(string message, params object[] args);

        public abstract void LogError(string message, params object[] args);
    }
}
