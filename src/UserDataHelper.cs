using System;
using System.Configuration;
using System.Globalization;
using System.Windows.Forms;

using JaldeMex.CustomerSoftware.IdqsFoundations.UserDataManagement;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    public static class UserDataHelper
    {
        private static readonly UserData LocalSharedData = UserData.GetApplicationData(true, false, true);

        private const string PreferedLanguageKey = "preferedLanguage";

        /// <summary>
        /// Retrieves from sharedData the language to use for the application
        /// </summary>
        public static CultureInfo RetrievePreferedLanguage()
        {
            // Shared user data takes precedence over the configuration file; the null check covers
            // the shared store being unavailable.
            if((LocalSharedData != null) && (LocalSharedData.ContainsKey(PreferedLanguageKey)))
            {
                return LocalSharedData.Retrieve<CultureInfo>(PreferedLanguageKey);
            }

            // sharedData is not available yet: retrieve data from local configuration file
            var languageString = ConfigurationManager.AppSettings["Application.Language"];

            // A missing Application.Language setting skips parsing and goes straight to the en-GB
            // default.
            if (languageString != null)
            {
                try
                {
                    // Throws ArgumentException for an unknown or malformed name, caught below so a
                    // bad setting falls back to en-GB instead of failing startup.
                    return new CultureInfo(languageString);
                }
                catch (ArgumentException)
                {
                    // Not a valid language string
                    // Silently ignored
                    // Will return default language (see below)
                }
            }

            return new CultureInfo("en-GB");
        }
    }
}
