namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    using System;
    using System.Configuration;
    using System.IO;

    /// <summary>
    /// Class ApplicationPathHelper.
    /// </summary>
    public static class ApplicationPathHelper
    {
        /// <summary>
        /// The company name
        /// </summary>
        private const string COMPANY = "JaldeMex";

        /// <summary>
        /// The application folder name
        /// </summary>
        private const string EXE_NAME = "EcoStruxure Machine Expert - Basic";

        /// <summary>
        /// The application data path
        /// </summary>
        private static string _appDataPath;

        /// <summary>
        /// The _user samples path
        /// </summary>
        private static string _userSamplesPath;

        /// <summary>
        /// The _common path
        /// </summary>
        private static string _commonPath;

        /// <summary>
        /// The app log path
        /// </summary>
        private static string _appLogPath;

        /// <summary>
        /// The _backup path
        /// </summary>
        private static string _backupPath;

        /// <summary>
        /// Gets the application settings.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>System.String.</returns>
        private static string GetAppSettings(string key, string defaultValue)
        {
            string val = string.Empty;
            try
            {
                // A missing key yields the default; a broken configuration file also yields the
                // default instead of throwing.
                val = ConfigurationManager.AppSettings[key] ?? defaultValue;
            }
            catch
            {
                // If exception, return the default value.
                val = defaultValue;
            }

            return val;
        }

        /// <summary>
        /// Gets the application data path.
        /// </summary>
        /// <returns>System.String.</returns>
        public static string GetApplicationDataPath()
        {
            // The value is computed once and cached. The check is not locked, but concurrent
            // callers only compute the same string.
            if (string.IsNullOrEmpty(_appDataPath))
            {
                _appDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), COMPANY, EXE_NAME);
            }

            return _appDataPath;
        }

        /// <summary>
        /// Gets the user templates path.
        /// </summary>
        /// <returns>System.String.</returns>
        public static string GetUserTemplatesPath()
        {
            if (string.IsNullOrEmpty(_userSamplesPath))
            {
                // The parent of the shared Documents folder is used as the base, so the prefix
                // setting is read relative to that parent, not to Documents itself.
                var myDocPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);

                if (string.IsNullOrEmpty(myDocPath))
                {
                    // If no shared Documents folder is reported, a configured absolute prefix is
                    // used instead. Path.Combine throws if either setting is missing.
                    _userSamplesPath = Path.Combine(
                                                    ConfigurationManager.AppSettings["DefaultUserSampleProjectsPrefixPath"],
                                                    ConfigurationManager.AppSettings["SampleProjectsPath"]);
                }
                else
                {
                    _userSamplesPath = Path.Combine(
                                                    Directory.GetParent(myDocPath).FullName,
                                                    ConfigurationManager.AppSettings["UserSampleProjectsPrefixPath"],
                                                    ConfigurationManager.AppSettings["SampleProjectsPath"]);
                }

                // Unlike the application data path, this folder is created on first request.
                if (!Directory.Exists(_userSamplesPath))
                {
                    Directory.CreateDirectory(_userSamplesPath);
                }
            }

            return _userSamplesPath;
        }

        /// <summary>
        /// Returns the template file path
        /// </summary>
        /// <returns>the application services information path</returns>
        public static string GetTemplateFilePath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GetAppSettings("SampleProjectsPath", "Examples"));
        }

        /// <summary>
        /// Returns the help directory, by given language
        /// </summary>
        /// <param name="lang">The language.</param>
        /// <param name="isXintu">if set to <c>true</c> [is xintu].</param>
        /// <returns>the application help path</returns>
        public static string GetHelpFilePath(string lang, bool isXintu = false)
        {
            return Path.Combine(GetMainHelpFilePath(isXintu), lang);
        }


        /// <summary>
        /// Gets the main help file path.
        /// </summary>
        /// <param name="isXintu">if set to <c>true</c> [is xintu].</param>
        /// <returns>System.String.</returns>
        public static string GetMainHelpFilePath(bool isXintu = false)
        {
            if (isXintu)
            {
                // The default values end in a backslash, so the lang segment appended by
                // GetHelpFilePath becomes a subfolder.
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GetAppSettings("HelpLocalOfferPath", @"HelpLocalOffer\"));
            }

            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GetAppSettings("HelpPath", @"Help\"));
        }

        /// <summary>
        /// Gets the catalog root path.
        /// </summary>
        /// <returns>System.String.</returns>
        public static string GetCatalogRootPath()
        {
            return Path.Combine(
                                AppDomain.CurrentDomain.BaseDirectory,
                                GetAppSettings("CatalogResourcesPath", "CatalogResources"));
        }

        /// <summary>
        /// Gets the device description path.
        /// </summary>
        /// <returns>System.String.</returns>
        public static string GetDeviceDescriptionPath()
        {
            return Path.Combine(
                                GetCatalogRootPath(),
                                GetAppSettings("DeviceDescriptionFilePath", "catalogue"));
        }

        /// <summary>
        /// Gets the catalog image path.
        /// </summary>
        /// <returns>System.String.</returns>
        public static string GetCatalogImagePath()
        {
            return Path.Combine(
                GetCatalogRootPath(),
                GetAppSettings("CatalogImagePath", "Images"));
        }

        /// <summary>
        /// Gets the firmware root path.
        /// </summary>
        /// <returns>System.String.</returns>
        public static string GetFirmwareRootPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GetAppSettings("FirmwarePath", @"Firmwares & PostConfiguration"));
        }

        /// <summary>
        /// Gets the firmware path.
        /// </summary>
        /// <param name="family">The family.</param>
        /// <returns>System.String.</returns>
        public static string GetFirmwarePath(string family)
        {
            return Path.Combine(GetFirmwareRootPath(), family);
        }

        /// <summary>
        /// Gets the report file path.
        /// </summary>
        /// <returns>System.String.</returns>
        public static string GetReportFilePath()
        {
            // No default is given; if the key is missing, Path.Combine receives null and throws.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["ReportConfigurationFile"]);
        }

        /// <summary>
        /// Creates the temporary file.
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>FileInfo.</returns>
        public static FileInfo CreateTempFile(string extension)
        {
            string tempPath = Path.GetTempPath();
            // The name is the tick count followed by the extension, and the extension must include
            // its dot (for example ".xml" gives 638000000000000000.xml). The file itself is not
            // created.
            string file = DateTime.Now.Ticks + extension;
            string fileName = Path.Combine(tempPath, file);

            // If the name is taken, the call retries. The clock usually advances between attempts,
            // but nothing reserves the name against another process.
            if (File.Exists(fileName))
            {
                return CreateTempFile(extension);
            }

            return new FileInfo(fileName);
        }

        /// <summary>
        /// Gets the application data path.
        /// </summary>
        /// <returns>System.String.</returns>
        public static string GetCommonPath()
        {
            if (string.IsNullOrEmpty(_commonPath))
            {
                var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                _commonPath = Path.Combine(appDataPath, COMPANY, EXE_NAME);
            }

            return _commonPath;
        }

        /// <summary>
        /// Gets the application logs path.
        /// </summary>
        /// <returns>System.String.</returns>
        public static string GetApplicationLogsPath()
        {
            if (string.IsNullOrEmpty(_appLogPath))
            {
                var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // Logs live under the machine-wide ProgramData folder, shared by all users, and
                // the folder is created on first request.
                _appLogPath = Path.Combine(appDataPath, COMPANY, EXE_NAME, "logs");
                if (!Directory.Exists(_appLogPath))
                {
                    Directory.CreateDirectory(_appLogPath);
                }
            }

            return _appLogPath;
        }

        /// <summary>
        /// Returns the Xintu file helper program
        /// </summary>
        /// <returns>string.</returns>
        public static string GetXintuFileHelperProgram()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ActivationFileChecker.exe");
        }
        /// <summary>
        /// Gets the backup path
        /// </summary>
        /// <returns></returns>
        public static string GetBackupPath()
        {
            if (string.IsNullOrEmpty(_backupPath))
            {
                // Backups live in the per-user local folder, unlike logs.
                _backupPath = Path.Combine(GetApplicationDataPath(), "backups");
                if (!Directory.Exists(_backupPath))
                {
                    Directory.CreateDirectory(_backupPath);
                }
            }

            return _backupPath;
        }

        /// <summary>
        /// Create the backup file
        /// </summary>
        /// <returns></returns>
        public static string CreateBackupFile()
        {
            // The returned path is unique only at the time of the check; the caller creates the
            // file.
            var fileName = DateTime.Now.Ticks + ".bak";
            var path = Path.Combine(GetBackupPath(), fileName);
            if (File.Exists(path))
            {
                return CreateBackupFile();
            }

            return path;

        }
    }
}
