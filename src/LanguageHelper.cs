namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Xml;

    /// <summary>
    /// Class LanguageHelper.
    /// </summary>
    public static class LanguageHelper
    {
        /// <summary>
        /// The prefered language file
        /// </summary>
        private const string PreferedLanguageFile = "PreferedLanguage.txt";
            
        /// <summary>
        /// The available languages
        /// </summary>
        private const string AvailableLanguages = @"AvailableLanguages\AvailableLanguages.xml";

        /// <summary>
        /// The language node
        /// </summary>
        private const string LanguageNode = "//Language";

        /// <summary>
        /// The code key
        /// </summary>
        private const string CodeKey = "Code";

        /// <summary>
        /// The name key
        /// </summary>
        private const string NameKey = "Name";

        /// <summary>
        /// The eula key
        /// </summary>
        private const string EulaKey = "Eula";

        /// <summary>
        /// The contact key
        /// </summary>
        private const string ContactKey = "Contact";

        /// <summary>
        /// The english code
        /// </summary>
        private const string EnglishCode = "en-GB";

        /// <summary>
        /// The chinese code
        /// </summary>
        private const string ChineseCode = "zh-CHS";

        /// <summary>
        /// The languages
        /// </summary>
        private static Dictionary<string, Language> _languages;

        /// <summary>
        /// Gets the languages.
        /// </summary>
        /// <value>The languages.</value>
        private static Dictionary<string, Language> Languages
        {
            get
            {
                // The list is loaded lazily and only once. If loading throws, nothing is cached,
                // so the next access tries the file again.
                return _languages ?? (_languages = InitializeLanguages());
            }
        }

        /// <summary>
        /// Initializes the languages.
        /// </summary>
        /// <returns>Dictionary&lt;System.String, Language&gt;.</returns>
        /// <exception cref="System.InvalidOperationException">
        /// Available Languages file corrupted
        /// or
        /// Impossible to load AvailableLanguages
        /// </exception>
        private static Dictionary<string, Language> InitializeLanguages()
        {
            var languagePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AvailableLanguages);
            if (File.Exists(languagePath))
            {
                var availableLanguages = new XmlDocumentSecure();
                try
                {
                    // The text is read first and parsed with LoadXml through the secure document
                    // type.
                    using (TextReader file = new StreamReader(languagePath))
                    {
                        var langs = file.ReadToEnd();
                        availableLanguages.LoadXml(langs);
                    }

                    var languages = new Dictionary<string, Language>();
                    foreach (XmlNode languageNode in availableLanguages.SelectNodes(LanguageNode))
                    {
                        var code = string.Empty;
                        var name = string.Empty;
                        var eula = string.Empty;
                        var contact = string.Empty;
                        foreach (XmlNode node in languageNode.ChildNodes)
                        {
                            switch (node.Name)
                            {
                                case CodeKey:
                                    code = node.InnerText;
                                    break;
                                case NameKey:
                                    name = node.InnerText;
                                    break;
                                case EulaKey:
                                    eula = node.InnerText;
                                    break;
                                case ContactKey:
                                    contact = node.InnerText;
                                    break;
                            }
                        }

                        // A language entry is kept only when all four child elements are present
                        // and non-empty; incomplete entries are silently dropped.
                        if (!string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(eula) && !string.IsNullOrEmpty(contact))
                        {
                            // Every language except en-GB must have a satellite folder named after
                            // its code beside the executable, so a language whose resources are
                            // not installed is never offered.
                            if (code == EnglishCode || Directory.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, code)))
                            {
                                // A code listed twice makes Add throw, and the catch below turns
                                // that into the generic load failure.
                                languages.Add(code, new Language(code, name, eula, contact));
                            }
                        }
                    }

                    // Both en-GB and zh-CHS are required; without them the file is treated as
                    // corrupted, so DefaultLanguage and GetLanguage always have an entry to fall
                    // back on.
                    if (!languages.ContainsKey(EnglishCode) || !languages.ContainsKey(ChineseCode))
                    {
                        throw new InvalidOperationException("Available Languages file corrupted");
                    }

                    return languages;
                }
                catch (Exception)
                {
                    // Every failure, including the "corrupted" error just above, is reported with
                    // this one message, and the original exception is discarded.
                    throw new InvalidOperationException("Impossible to load AvailableLanguages");
                }
            }
            else
            {
                // A missing file gives an empty set, so DefaultLanguage and GetLanguage will then
                // throw KeyNotFoundException.
                return new Dictionary<string, Language>();
            }
        }

        /// <summary>
        /// Gets all languages.
        /// </summary>
        /// <value>All languages.</value>
        public static Dictionary<string, Language>.ValueCollection AllLanguages
        {
            get
            {
                return Languages.Values;
            }
        }

        /// <summary>
        /// Gets the default language code.
        /// </summary>
        /// <value>The default language code.</value>
        public static string DefaultLanguageCode
        {
            get
            {
                return EnglishCode;
            }
        }

        /// <summary>
        /// Gets the default language.
        /// </summary>
        /// <value>The default language.</value>
        public static Language DefaultLanguage { get { return Languages[DefaultLanguageCode]; } }

        /// <summary>
        /// Gets the language.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns>Language.</returns>
        public static Language GetLanguage(string code)
        {
            if (Languages.ContainsKey(code))
            {
                return Languages[code];
            }

            // An unknown code falls back to English; a null code makes ContainsKey throw.
            return Languages[DefaultLanguageCode];
        }

        /// <summary>
        /// Retrieves the language to use for the Application.
        /// </summary>
        /// <returns>The culture info of the language that should be used.</returns>
        public static CultureInfo RetrievePreferedLanguage()
        {
            var preferedLanguage = string.Empty;
            var path = ApplicationPathHelper.GetApplicationDataPath();
            if (!string.IsNullOrEmpty(path))
            {
                var file = Path.Combine(path, PreferedLanguageFile);
                if (File.Exists(file))
                {
                    try
                    {
                        // The file contents are compared exactly, so a trailing newline or extra
                        // spaces make the stored choice be ignored.
                        var lang = File.ReadAllText(file);
                        if (Languages.ContainsKey(lang))
                        {
                            preferedLanguage = lang;
                        }
                    }
                    catch
                    {
                        // If exception is thrown, no prefered language is set.
                        // Attempt with languages specified in application's settings
                    }
                }
            }

            // The order of priority is: the per-user stored file, then the Application.Language
            // setting, then en-GB.
            if (string.IsNullOrEmpty(preferedLanguage) && ConfigurationManager.AppSettings["Application.Language"] != null)
            {
                var lang = ConfigurationManager.AppSettings["Application.Language"];
                if (Languages.ContainsKey(lang))
                {
                    preferedLanguage = lang;
                }
            }

            if (string.IsNullOrEmpty(preferedLanguage))
            {
                preferedLanguage = EnglishCode;
            }

            try
            {
                // The codes come from the languages file, so a code the framework does not
                // recognize as a culture still falls back to en-GB here.
                return new CultureInfo(preferedLanguage);
            }
            catch (ArgumentException)
            {
                // If the culture isn't found, use "en-GB".
            }

            return new CultureInfo(EnglishCode);
        }

        /// <summary>
        /// Stores the prefered language.
        /// </summary>
        /// <param name="preferedLanguage">The prefered language.</param>
        public static void StorePreferedLanguage(string preferedLanguage)
        {
            // Unknown or empty codes are saved as en-GB, so the file never holds a value that
            // RetrievePreferedLanguage would reject.
            if (string.IsNullOrEmpty(preferedLanguage) || !Languages.ContainsKey(preferedLanguage))
            {
                preferedLanguage = EnglishCode;
            }

            var path = ApplicationPathHelper.GetApplicationDataPath();

            if (!string.IsNullOrEmpty(path))
            {
                var file = Path.Combine(path, PreferedLanguageFile);
                try
                {
                    // The folder is not created here; if it does not exist the write fails and the
                    // choice is silently lost.
                    File.WriteAllText(file, preferedLanguage);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Class Language.
        /// </summary>
        public class Language
        {
            /// <summary>
            /// Gets the code.
            /// </summary>
            /// <value>The code.</value>
            public string Code{ get; private set;}
            
            /// <summary>
            /// Gets the name.
            /// </summary>
            /// <value>The name.</value>
            public string Name { get; private set; }
            
            /// <summary>
            /// Gets the eula.
            /// </summary>
            /// <value>The eula.</value>
            public string Eula { get; private set; }
            
            /// <summary>
            /// Gets the contact.
            /// </summary>
            /// <value>The contact.</value>
            public string Contact { get; private set; }
            
            /// <summary>
            /// Initializes a new instance of the <see cref="Language"/> class.
            /// </summary>
            /// <param name="code">The code.</param>
            /// <param name="name">The name.</param>
            /// <param name="eula">The eula.</param>
            /// <param name="contact">The contact.</param>
            public Language(string code, string name, string eula, string contact)
            {
                this.Code = code;
                this.Name = name;
                // Eula is stored as an absolute path below the application base folder; Contact is
                // kept exactly as read.
                this.Eula = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, eula);
                this.Contact = contact;
            }
        }
    }
}
