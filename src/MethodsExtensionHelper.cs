using System;
namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    /// <summary>
    /// Null-tolerant wrappers. A null action is always a silent no-op or returns default, whatever
    /// throwIfNull says. Only a null parent with throwIfNull set throws.
    /// </summary>
    public static class MethodsExtensionHelper
    {
        #region Execute return result
        /// <summary>
        /// Executes a function on the parent after a null check and returns its result
        /// </summary>
        /// <typeparam name="TArg">The parent type</typeparam>
        /// <typeparam name="TResult">The result type</typeparam>
        /// <param name="parent">The object containing the properties</param>
        /// <param name="doAction">The executed method</param>
        /// <param name="throwIfNull">Force to throw an exception if parent is null</param>
        public static TResult ExecuteAndReturn<TArg, TResult>(this TArg parent, Func<TArg, TResult> doAction, bool throwIfNull)
            where TArg : class
        {
            if (parent == null || doAction == null)
            {
                // The action check comes first, so a null action with a null parent never throws.
                if (doAction == null)
                    return default(TResult);
                if (throwIfNull)
                    throw new ArgumentNullException("parent");
                return default(TResult);
            }
            return doAction(parent);
        }

        /// <summary>
        /// Executes a function after a null check on the parent and returns its result
        /// </summary>
        /// <typeparam name="T">The parent type</typeparam>
        /// <typeparam name="TResult">The result type</typeparam>
        /// <param name="parent">The object containing the properties</param>
        /// <param name="doAction">The executed method</param>
        /// <param name="throwIfNull">Force to throw an exception if parent is null</param>
        public static TResult ExecuteAndReturn<T, TResult>(this T parent, Func<TResult> doAction, bool throwIfNull)
            where T : class
        {
            if (parent == null || doAction == null)
            {
                if (doAction == null)
                    return default(TResult);

                if (throwIfNull)
                    throw new ArgumentNullException("parent");
                return default(TResult);
            }
            return doAction();
        }
        #endregion
        #region Execute no result
        /// <summary>
        /// Executes an action on the parent after a null check
        /// </summary>
        /// <typeparam name="T">The parent type</typeparam>
        /// <param name="parent">The object containing the properties</param>
        /// <param name="doAction">The executed method</param>
        /// <param name="throwIfNull">Force to throw an exception if parent is null</param>
        public static void Execute<T>(this T parent, Action<T> doAction, bool throwIfNull)
            where T : class
        {
            if (parent == null || doAction == null)
            {
                if (doAction == null)
                    return;
                if (throwIfNull)
                    throw new ArgumentNullException("parent");
                return;
            }
            doAction(parent);
        }

        /// <summary>
        /// Executes an action after a null check on the parent
        /// </summary>
        /// <typeparam name="T">The parent type</typeparam>
        /// <param name="parent">The object containing the properties</param>
        /// <param name="doAction">The executed method</param>
        /// <param name="throwIfNull">Force to throw an exception if parent is null</param>
        public static void Execute<T>(this T parent, Action doAction, bool throwIfNull)
            where T : class
        {
            if (parent == null || doAction == null)
            {
                if (doAction == null)
                    return;

                if (throwIfNull)
                    throw new ArgumentNullException("parent");
                return;
            }
            doAction();
        }

        #endregion
    }
}
