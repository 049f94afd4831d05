using System;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonCore
{
    /// <summary>
    /// Typed weak reference: the instance it points at can still be collected.
    /// </summary>
    /// <typeparam name="T">Type of the referenced instance</typeparam>
    public class WeakReference<T> where T : class
    {
        private readonly WeakReference _reference;

        private WeakReference(T instance)
        {
            _reference = new WeakReference(instance);
        }

        /// <summary>
        /// Creates a weak reference to the given instance
        /// </summary>
        public static WeakReference<T> Create(T instance)
        {
            return new WeakReference<T>(instance);
        }

        /// <summary>
        /// Gets whether the instance has not been collected yet
        /// </summary>
        public bool IsAlive
        {
            get { return _reference.IsAlive; }
        }

        /// <summary>
        /// Gets the instance, or null once it has been collected
        /// </summary>
        public T Instance
        {
            get { return _reference.Target as T; }
        }
    }
}
