namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    using Microsoft.Win32;

    /// <summary>
    /// Class UserInformationHelper.
    /// </summary>
    public class UserInformationHelper
    {
        /// <summary>
        /// The key path
        /// </summary>
        private const string keyPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\JaldeMex\COMMON\InstallRoot";

        /// <summary>
        /// Reads the registry.
        /// </summary>
        /// <param name="valueName">Name of the key.</param>
        /// <returns>System.String.</returns>
        private static string ReadRegistry(string valueName)
        {
            // The value is read from HKLM. A missing value gives an empty string, while a missing
            // key gives null, and so does a value of a non-string type.
            return Registry.GetValue(keyPath, valueName, string.Empty) as string;
        }

        /// <summary>
        /// Gets the user last name.
        /// </summary>
        /// <returns>System.String.</returns>
        public static string GetUserLastName()
        {
            // A 64-bit process and a 32-bit process may read different registry views here,
            // because of registry redirection.
            return ReadRegistry("OwnerLastName");
        }

        /// <summary>
        /// Gets the user first name.
        /// </summary>
        /// <returns>System.String.</returns>
        public static string GetUserFirstName()
        {
            return ReadRegistry("OwnerFirstName");
        }

        /// <summary>
        /// Gets the user company.
        /// </summary>
        /// <returns>System.String.</returns>
        public static string GetUserCompany()
        {
            return ReadRegistry("Company");
        }
    }
}
