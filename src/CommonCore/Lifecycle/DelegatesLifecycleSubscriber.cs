using System;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Lifecycle
{
    /// <summary>
    /// Lifecycle subscriber made of delegates; a null delegate does nothing.
    /// </summary>
    public class DelegatesLifecycleSubscriber
    {
        public DelegatesLifecycleSubscriber(Action onStarting, Action onStarted, Action onExiting)
        {
            OnStarting = onStarting;
            OnStarted = onStarted;
            OnExiting = onExiting;
        }

        public Action OnStarting { get; private set; }

        public Action OnStarted { get; private set; }

        /// <summary>
        /// Gets the action run when the application exits
        /// </summary>
        public Action OnExiting { get; private set; }
    }
}
