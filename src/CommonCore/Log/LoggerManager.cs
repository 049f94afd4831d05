using System;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Log
{
    /// <summary>
    /// Gives the loggers of the registered manager. A concrete manager registers itself as
    /// Instance when constructed; while none is registered, no logger is given.
    /// </summary>
    public abstract class LoggerManager
    {
        /// <summary>
        /// Gets the registered manager
        /// </summary>
        public static LoggerManager Instance { get; protected set; }

        /// <summary>
        /// Gets the logger of the given type, or null while no manager is registered
        /// </summary>
        public static ILogger Get<T>()
        {
            var instance = Instance;
            return instance != null ? instance.Found(typeof(T)) : null;
        }

        /// <summary>
        /// Gets the logger of the given category, or null while no manager is registered
        /// </summary>
        public static ILogger Get(string category)
        {
            var instance = Instance;
            return instance != null ? instance.Found(category) : null;
        }

        protected abstract ILogger Found(Type parentType);

        protected abstract ILogger Found(string category);
    }
}
