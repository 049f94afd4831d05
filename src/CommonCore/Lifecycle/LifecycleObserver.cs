using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Lifecycle
{
    /// <summary>
    /// Holds the lifecycle subscribers, weakly: a subscriber no longer referenced elsewhere is
    /// dropped.
    /// </summary>
    public static class LifecycleObserver
    {
        private static readonly object _syncRoot = new object();
        private static readonly List<WeakReference<DelegatesLifecycleSubscriber>> _subscribers = new List<WeakReference<DelegatesLifecycleSubscriber>>();

        public static void AddSubscriver(DelegatesLifecycleSubscriber subscriber)
        {
            lock (_syncRoot)
            {
                _subscribers.Add(WeakReference<DelegatesLifecycleSubscriber>.Create(subscriber));
            }
        }

        /// <summary>
        /// Called by the application when it exits: runs the exit action of every live subscriber,
        /// once.
        /// </summary>
        public static void NotifyExiting()
        {
            List<DelegatesLifecycleSubscriber> subscribers;
            lock (_syncRoot)
            {
                subscribers = _subscribers.Select(s => s.Instance).Where(s => s != null).ToList();
                _subscribers.Clear();
            }

            foreach (var subscriber in subscribers.Where(s => s.OnExiting != null))
            {
                subscriber.OnExiting();
            }
        }
    }
}
