namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.TracerExtension
{
    using System;

    /// <summary>
    /// Class TracerNameAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = false)]
    public sealed class TracerNameAttribute : Attribute
    {
        /// <summary>
        /// The _tracer name
        /// </summary>
        private readonly string _tracerName;

        /// <summary>
        /// Initializes a new instance of the <see cref="TracerNameAttribute"/> class.
        /// </summary>
        /// <param name="tracerName">Name of the tracer.</param>
        public TracerNameAttribute(string tracerName)
        {
            this._tracerName = tracerName;
        }

        /// <summary>
        /// Gets the name of the tracer.
        /// </summary>
        /// <value>The name of the tracer.</value>
        public string TracerName
        {
            get
            {
                return this._tracerName;
            }
        }

        /// <summary>
        /// Method to retrieve the tracer name of the tracer
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>System.String.</returns>
        public static string GetTracerName(Type type)
        {
            // The name is resolved in order: the class attribute, then the assembly attribute,
            // then the bare type name. A null type gives an empty string.
            string tracerName = String.Empty;
            if (type != null)
            {
                // Inherited attributes are ignored (inherit is false), so a subclass without its
                // own attribute falls through to its assembly's attribute rather than its base
                // class's.
                object[] tracerAttributes = type.GetCustomAttributes(typeof(TracerNameAttribute), false);
                if ((tracerAttributes != null) && (tracerAttributes.Length > 0))
                {
                    tracerName = (tracerAttributes[0] as TracerNameAttribute).TracerName;
                }

                // An attribute given an empty or whitespace name counts as absent, so resolution
                // moves on to the next level.
                if (String.IsNullOrWhiteSpace(tracerName))
                {
                    var globalTracerName = Attribute.GetCustomAttribute(type.Assembly, typeof(TracerNameAttribute)) as TracerNameAttribute;
                    if (globalTracerName != null)
                    {
                        tracerName = globalTracerName.TracerName;
                    }
                }

                if (String.IsNullOrWhiteSpace(tracerName))
                {
                    tracerName = type.Name;
                }
            }

            return tracerName;
        }
    }
}
