using System;
using System.Collections.ObjectModel;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.Exceptions
{
    /// <summary>
    /// Helper class to deep copy ObservableCollection items
    /// </summary>
    public static class DeepCopyHelper
    {
        /// <summary>
        /// The function returns a new ObservableCollection, which has a replica of
        /// the parameter collection passed. The properties of the new collection are equal
        /// to that of the collection passed.
        /// </summary>
        /// <typeparam name="T">Generic type of the ObservableCollection to be cloned</typeparam>
        /// <param name="collection">Collection to clone</param>
        /// <returns>a clone of the collection passed</returns>
        public static ObservableCollection<T> DeepCopy<T>(ObservableCollection<T> collection) where T : ICloneable
        {
            // Clone the root collection
            var outputCollection = new ObservableCollection<T>();

            // Clone all child elements of the collection
            if (collection != null)
            {
                // Each item's Clone() decides how deep the copy goes. A null item throws
                // NullReferenceException.
                foreach (T item in collection)
                {
                    // The cast throws if Clone() returns an object of another type than T.
                    outputCollection.Add((T)item.Clone());
                }
            }

            return outputCollection;
        }

        /// <summary>
        /// The function returns a new ObservableCollection, which has a replica of
        /// the parameter collection passed. The properties of the new collection don't clone the item in the list.
        /// </summary>
        /// <typeparam name="T">Generic type of the ObservableCollection to be cloned</typeparam>
        /// <param name="collection">Collection to clone</param>
        /// <returns>a copy of the collection passed, with the elements not being cloned</returns>
        public static ObservableCollection<T> DeepCopyWithoutCloning<T>(ObservableCollection<T> collection)
        {
            // Clone the root collection
            var outputCollection = new ObservableCollection<T>();

            // Add all child elements of the collection
            if (collection != null)
            {
                foreach (T item in collection)
                {
                    // The items are shared with the source collection; only the collection object
                    // itself is new.
                    outputCollection.Add(item);
                }
            }

            return outputCollection;
        }
    }
}
