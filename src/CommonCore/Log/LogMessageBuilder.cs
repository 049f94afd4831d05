using System.Collections;
using System.Globalization;
using System.Linq;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Log
{
    /// <summary>
    /// Builds a log message whose arguments are dumped: null as "null", a collection item by item.
    /// </summary>
    public static class LogMessageBuilder
    {
        /// <summary>
        /// Formats the message once with the dumped arguments; without arguments the message is
        /// returned as it is, so its braces are kept.
        /// </summary>
        public static string Build(string message, params object[] arguments)
        {
            if (arguments == null || arguments.Length == 0)
            {
                return message;
            }

            return string.Format(CultureInfo.InvariantCulture, message, arguments.Select(Dump).ToArray());
        }

        private static object Dump(object argument)
        {
            if (argument == null)
            {
                return "null";
            }

            var collection = argument as IEnumerable;
            if (collection != null && !(argument is string))
            {
                return "[" + string.Join(", ", collection.Cast<object>().Select(Dump)) + "]";
            }

            return argument;
        }
    }
}
