/*
 * Checks an IP address passed on the command line. It sets the UI culture from an argument or from
 * the preferred language, then validates the address. It reports the result to the console, the
 * logger and the tracer, and prints the logs and backup folders. The finally block in Main sends
 * the lifecycle exit notice even when Run throws.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Lifecycle;
using JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.NLogUsage;
using JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.TracerExtension;

[assembly: TracerName("Example")]

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.Example
{
    /// <summary>
    /// Plays the part of the program that uses the library: it holds the settings, registers the
    /// NLog logger manager, and makes the lifecycle exit call.
    /// </summary>
    internal class Program
    {
        private static int Main(string[] args)
        {
            // The instance is not kept: a concrete LoggerManager registers itself when it is
            // constructed, so this line has to come before any logging.
            new NLogLoggerManager();
            try
            {
                return new Program().Run(args);
            }
            finally
            {
                LifecycleObserver.NotifyExiting();
            }
        }

        private static string Argument(string[] args, string prefix)
        {
            // Returns the rest of the first argument that starts with the prefix, ignoring case,
            // or null when no argument does; "/UILANGUAGE=en-GB" with the prefix "/uilanguage="
            // gives "en-GB".
            return args.Where(a => a.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).Select(a => a.Substring(prefix.Length)).FirstOrDefault();
        }

        private int Run(string[] args)
        {
            var language = Argument(args, ApplicationArgs.UiLanguageArgPrefix);
            Thread.CurrentThread.CurrentUICulture = language != null
                ? new CultureInfo(LanguageHelper.GetLanguage(language).Code)
                : LanguageHelper.RetrievePreferedLanguage();

            var address = Argument(args, ApplicationArgs.IpAddressPrefix);
            if (string.IsNullOrWhiteSpace(address))
            {
                Console.WriteLine("Usage: mono Example.exe {0}<address> [{1}en-GB|zh-CHS]", ApplicationArgs.IpAddressPrefix, ApplicationArgs.UiLanguageArgPrefix);
                return 2;
            }

            var error = IpAddressHelper.GetErrorOnIpAddress(address);
            var result = string.IsNullOrEmpty(error) ? address + " is valid." : error;
            Console.WriteLine(result);
            this.LogInfo("{0}: {1}", address, result);
            this.Trace("{0}: {1}", false, address, result);

            Console.WriteLine("Logs: " + ApplicationPathHelper.GetApplicationLogsPath());
            Console.WriteLine("Backups: " + ApplicationPathHelper.GetBackupPath());
            // The exit code is 2 when no address is given, 1 when the helper returns error text,
            // and 0 when it returns an empty string.
            return string.IsNullOrEmpty(error) ? 0 : 1;
        }
    }
}
