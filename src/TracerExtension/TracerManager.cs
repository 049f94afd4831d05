namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.TracerExtension
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Log;

    /// <summary>
    /// Class TracerManager.
    /// </summary>
    public static class TracerManager
    {
        /// <summary>
        /// The default tracer
        /// </summary>
        public const string DefaultTracer = "defaultTrace";

        /// <summary>
        /// The applications setting tracer enable
        /// </summary>
        public const string AppSettingsTracerEnable = "Trace.Enabled";

        #region Private members

        /// <summary>
        /// The synchronize root
        /// </summary>
        private static readonly object _syncRoot = new object();

        /// <summary>
        /// The cached traceSource
        /// </summary>
        /// <remarks>
        /// The key is the tracer name.
        /// the value is the instance of Tracer
        /// </remarks>
        private static readonly Dictionary<string, Tracer> _cachedTraceSources = Builder();

        /// <summary>
        /// The trace attribute cache, read without the lock
        /// </summary>
        private static readonly ConcurrentDictionary<Type, string> _tracerAttributeCache = new ConcurrentDictionary<Type, string>();

        /// <summary>
        /// The default
        /// </summary>
        private static Tracer _default;

        /// <summary>
        /// Builders this instance.
        /// </summary>
        /// <returns>Dictionary&lt;System.String, Tracer&gt;.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1309", Justification = "technical code comparison")]
        private static Dictionary<string, Tracer> Builder()
        {
            // Only the appSettings key decides whether tracing exists at all; if it is missing or
            // holds no "true" or "1" value, the cache below stays null and every public call falls
            // back to a NullTracer.
            string[] tracerEnabled = ConfigurationManager.AppSettings.GetValues(AppSettingsTracerEnable);
            if (tracerEnabled != null)
            {
                // Several values may be stored under the key, and any single one matching "true"
                // or "1" (case ignored) is enough to switch tracing on.
                if (tracerEnabled.Any(s => !string.IsNullOrWhiteSpace(s) && (string.Compare(s, "true", StringComparison.InvariantCultureIgnoreCase) == 0 || string.Compare(s, "1", StringComparison.InvariantCultureIgnoreCase) == 0)))
                {
                    // This is built only when tracing is on, so a null dictionary means "disabled"
                    // and an empty one means "enabled with no configured sources".
                    Dictionary<string, Tracer> cachetracer = new Dictionary<string, Tracer>();
                    var tracingConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    var diagnosticsSection = tracingConfig.GetSection("system.diagnostics");
                    if (diagnosticsSection != null && diagnosticsSection.ElementInformation.Properties["sources"] != null)
                    {
                        // Sources are read from the raw system.diagnostics section so that each
                        // configured source gets a Tracer before any code asks for one.
                        var sources = diagnosticsSection.ElementInformation.Properties["sources"].Value as ConfigurationElementCollection;
                        if (sources != null)
                        {
                            foreach (ConfigurationElement element in sources)
                            {
                                string name = element.ElementInformation.Properties["name"].Value.ToString();
                                Tracer tracer = InitializeNewTracer(name);

                                // A duplicate source name in the configuration makes Add throw,
                                // and since this runs inside the static initializer the whole
                                // class becomes unusable.
                                cachetracer.Add(name, tracer);
                                // Sources configured before "defaultTrace" are built while
                                // _default is still null, so they do not inherit its listeners;
                                // only sources after it, and tracers created later on demand, do.
                                if (string.CompareOrdinal(name, DefaultTracer) == 0)
                                {
                                    _default = tracer;
                                }
                            }
                        }
                    }

                    return cachetracer;
                }
            }

            // A null result is the "tracing disabled" marker that IsTraceEnabled tests.
            return null;
        }
        #endregion

        #region Services

        /// <summary>
        /// Determines whether [is trace enabled].
        /// </summary>
        /// <returns><c>true</c> if [is trace enabled]; otherwise, <c>false</c>.</returns>
        public static bool IsTraceEnabled()
        {
            // This reports the global switch only, and it stays true even when no sources are
            // configured.
            return _cachedTraceSources != null;
        }

        /// <summary>
        /// Determines whether [is trace enabled] [the specified tracer name].
        /// </summary>
        /// <param name="tracerName">Name of the tracer.</param>
        /// <returns><c>true</c> if [is trace enabled] [the specified tracer name]; otherwise, <c>false</c>.</returns>
        public static bool IsTraceEnabled(string tracerName)
        {
            // An unknown name counts as disabled here; unlike Get(string), this check never
            // creates a tracer.
            lock (_syncRoot)
            {
                if (_cachedTraceSources == null || _cachedTraceSources.Count == 0 || !_cachedTraceSources.ContainsKey(tracerName))
                {
                    return false;
                }

                return _cachedTraceSources[tracerName].TraceEnabled; 
            }
        }

        /// <summary>
        /// Traces the specified message.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="message">The message.</param>
        /// <param name="dumpArguments">if set to <c>true</c> [dump arguments].</param>
        /// <param name="args">The arguments.</param>
        public static void Trace<T>(this T parent, string message, bool dumpArguments, params object[] args)
        {
            if (IsTraceEnabled())
            {
                // With tracing enabled this resolves the name from the runtime type of parent, so
                // a null parent would fail at GetType.
                Tracer tracer = parent.GetTracer();
                tracer.Trace(message, dumpArguments, args);
            }
        }

        /// <summary>
        /// Gets the tracer.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <returns>Tracer.</returns>
        public static Tracer GetTracer<T>(this T parent)
        {
            if (IsTraceEnabled())
            {
                Type type = parent.GetType();
                return Get(type);
            }

            return new NullTracer();
        }

        /// <summary>
        /// Gets the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>Tracer.</returns>
        public static Tracer Get(Type type)
        {
            if (IsTraceEnabled())
            {
                // The first check runs without the lock to keep the common cached path cheap; the
                // second check inside the lock stops two threads from resolving the same type
                // twice.
                if (!_tracerAttributeCache.ContainsKey(type))
                {
                    lock (_syncRoot)
                    {
                        if (!_tracerAttributeCache.ContainsKey(type))
                        {
                            string tracerName = TracerNameAttribute.GetTracerName(type);
                            _tracerAttributeCache[type] = tracerName;
                        }
                    }
                }

                // A type whose name resolves to empty makes Get(string) throw
                // ArgumentNullException, though GetTracerName normally falls back to the type
                // name.
                return Get(_tracerAttributeCache[type]);
            }

            return new NullTracer();
        }

        /// <summary>
        /// Gets the specified tracer name.
        /// </summary>
        /// <param name="tracerName">Name of the tracer.</param>
        /// <returns>Tracer.</returns>
        /// <exception cref="System.ArgumentNullException">tracerName</exception>
        public static Tracer Get(string tracerName)
        {
            if (IsTraceEnabled())
            {
                // Whitespace-only names are rejected as well as null, even though the exception
                // type names only null.
                if (string.IsNullOrWhiteSpace(tracerName))
                {
                    throw new ArgumentNullException("tracerName");
                }

                lock (_syncRoot)
                {
                    if (_cachedTraceSources.Count == 0 || !_cachedTraceSources.ContainsKey(tracerName))
                    {
                        // Unknown names are added on first request, so after start-up the cache
                        // holds both configured sources and those created on demand, under the lock.
                        _cachedTraceSources.Add(tracerName, InitializeNewTracer(tracerName));
                    }

                    return _cachedTraceSources[tracerName];
                }
            }

            return new NullTracer();
        }

        /// <summary>
        /// Initializes the new tracer.
        /// </summary>
        /// <param name="tracerName">Name of the tracer.</param>
        /// <returns>Tracer</returns>
        private static Tracer InitializeNewTracer(string tracerName)
        {
            var tracer = new Tracer(tracerName);
            // A source with no listeners configured carries only the framework
            // DefaultTraceListener; it is swapped for the listeners of "defaultTrace" so its
            // output goes to the same place.
            if ((_default != null) && (tracer.Listeners.Count == 1) && (tracer.Listeners[0].GetType() == typeof(System.Diagnostics.DefaultTraceListener)))
            {
                tracer.Listeners.Clear();
                // The listener instances are shared with the default source rather than new
                // copies, so closing or flushing one affects every tracer that borrowed them.
                tracer.Listeners.AddRange(_default.Listeners);
            }

            return tracer;
        }
        /// <summary>
        /// Enables the tracer of the tracer specified name.
        /// </summary>
        /// <param name="tracerName">Name of the tracer.</param>
        public static void EnableTracer(string tracerName)
        {
            if (IsTraceEnabled())
            {
                // Get adds the tracer if it is unknown, so enabling a name that has not been used
                // yet registers it.
                var tracer = Get(tracerName);
                tracer.EnableTracer();
            }
        }

        /// <summary>
        /// Disables the tracer of the tracer specified name.
        /// </summary>
        /// <param name="tracerName">Name of the tracer.</param>
        public static void DisableTracer(string tracerName)
        {
            if (IsTraceEnabled())
            {
                var tracer = Get(tracerName);
                tracer.DisableTracer();
            }
        }

        #endregion
    }
}
