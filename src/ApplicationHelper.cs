using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    /// <summary>
    /// Static helpers that read process and assembly information; nothing here holds per-instance
    /// state.
    /// </summary>
    public class ApplicationHelper
    {
        private static Assembly mainAssembly;
        /// <summary>
        /// Return the main assembly of our application
        /// </summary>
        /// <returns></returns>
        public static Assembly GetMainAssembly()
        {
            // The lookup runs once and is cached. A null result is not cached, so a failed lookup
            // is retried on every call.
            if (mainAssembly == null)
            {
                // CodeBase is a file URI with forward slashes, so the exe path is normalised to
                // forward slashes before the substring match.
                var exeName = Process.GetCurrentProcess().MainModule.FileName.Replace('\\', '/');
                // Returns null when no loaded assembly's CodeBase contains the exe path.
                mainAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.CodeBase.Contains(exeName));
            }
            return mainAssembly;
        }

        /// <summary>
        /// Get the company value stored in the assembly AssemblyCompanyAttribute.
        /// </summary>
        /// <param name="assembly">Assembly where we want to get the company value.</param>
        /// <returns>Company value. If not found empty string.</returns>
        public static string GetCompany(Assembly assembly)
        {
            try
            {
                // Only attributes declared directly on the assembly are read.
                var info = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (info.Length > 0)
                {
                    var company = info[0] as AssemblyCompanyAttribute;
                    return company.Company;
                }
            }
            catch
            {
            }
            // A null assembly or any reflection failure also ends here with an empty string,
            // because the catch swallows everything.
            return string.Empty;
        }

        /// <summary>
        /// Get the copyright value stored in the assembly AssemblyCopyrightAttribute.
        /// </summary>
        /// <param name="assembly">Assembly where we want to get the copyright value.</param>
        /// <returns>Copyright value. If not found empty string.</returns>
        public static string GetCopyright(Assembly assembly)
        {
            try
            {
                var info = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (info.Length > 0)
                {
                    var copyright = info[0] as AssemblyCopyrightAttribute;
                    return copyright.Copyright;
                }
            }
            catch
            {
            }
            return string.Empty;
        }

    }
}
