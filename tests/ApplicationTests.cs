/*
 * xUnit tests of the application helpers: command-line prefixes, assembly attributes, folder
 * paths, call stacks, collection copies, exception serialization and registry reads. Each test
 * stands alone, but several of them act on the machine. The path test creates folders and a backup
 * file and expects the Mono folder layout. The registry test writes under HKEY_LOCAL_MACHINE and
 * deletes its key tree in a finally block.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.Exceptions;
using Microsoft.Win32;
using Xunit;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.Tests
{
    public class ApplicationTests
    {
        private static readonly string BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void ArgumentPrefixesCutTheirValueFromTheCommandLine()
        {
            var arg = "/ipaddress=192.168.1.10";
            Assert.StartsWith(ApplicationArgs.IpAddressPrefix, arg);
            // Cutting the prefix's length off the argument leaves the value, which is how Program
            // reads its arguments.
            Assert.Equal("192.168.1.10", arg.Substring(ApplicationArgs.IpAddressPrefix.Length));
            Assert.Equal("/uilanguage=", ApplicationArgs.UiLanguageArgPrefix);
            Assert.Equal("/port=", ApplicationArgs.IpPortPrefix);
        }

        [Fact]
        public void CompanyAndCopyrightAreReadFromTheAssembly()
        {
            var assembly = typeof(ApplicationHelper).Assembly;
            Assert.Equal("JaldeMex", ApplicationHelper.GetCompany(assembly));
            Assert.Contains("JaldeMex", ApplicationHelper.GetCopyright(assembly));
            // A null assembly yields an empty string instead of an exception.
            Assert.Equal(string.Empty, ApplicationHelper.GetCompany(null));
            Assert.Equal(string.Empty, ApplicationHelper.GetCopyright(null));
        }

        [Fact]
        public void PathsFollowTheSettingsAndTheirDefaults()
        {
            // The folder name is taken from the helper's own result, so the test checks the layout
            // without fixing that name; the common and the per-user data paths share it.
            var appFolder = Path.GetFileName(ApplicationPathHelper.GetCommonPath());
            Assert.NotEmpty(appFolder);
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "JaldeMex", appFolder), ApplicationPathHelper.GetCommonPath());
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "JaldeMex", appFolder), ApplicationPathHelper.GetApplicationDataPath());
            Assert.Equal(Path.Combine(ApplicationPathHelper.GetCommonPath(), "logs"), ApplicationPathHelper.GetApplicationLogsPath());
            // Asking for the logs path leaves that folder in place, as the check right after the
            // call shows.
            Assert.True(Directory.Exists(ApplicationPathHelper.GetApplicationLogsPath()));

            // The backup file path lies in the backup folder and ends in ".bak", and the folder
            // exists afterwards.
            var backup = ApplicationPathHelper.CreateBackupFile();
            Assert.Equal(ApplicationPathHelper.GetBackupPath(), Path.GetDirectoryName(backup));
            Assert.EndsWith(".bak", backup);
            Assert.True(Directory.Exists(ApplicationPathHelper.GetBackupPath()));

            // Mono reports no shared Documents folder: the default prefix setting is taken.
            Assert.Equal(Path.Combine("/tmp/CommonHelper.Tests", "Examples"), ApplicationPathHelper.GetUserTemplatesPath());
            Assert.True(Directory.Exists(ApplicationPathHelper.GetUserTemplatesPath()));

            // These paths are built under the AppDomain base directory, so they follow the place
            // the tests run from.
            Assert.Equal(Path.Combine(BaseDirectory, "Examples"), ApplicationPathHelper.GetTemplateFilePath());
            Assert.Equal(Path.Combine(BaseDirectory, "Report/ReportConfiguration.xml"), ApplicationPathHelper.GetReportFilePath());
            Assert.Equal(Path.Combine(BaseDirectory, @"Help\", "fr-FR"), ApplicationPathHelper.GetHelpFilePath("fr-FR"));
            Assert.Equal(Path.Combine(BaseDirectory, @"HelpLocalOffer\"), ApplicationPathHelper.GetMainHelpFilePath(true));
            Assert.Equal(Path.Combine(BaseDirectory, "CatalogResources", "catalogue"), ApplicationPathHelper.GetDeviceDescriptionPath());
            Assert.Equal(Path.Combine(BaseDirectory, "CatalogResources", "Images"), ApplicationPathHelper.GetCatalogImagePath());
            Assert.Equal(Path.Combine(BaseDirectory, "Firmwares & PostConfiguration", "M221"), ApplicationPathHelper.GetFirmwarePath("M221"));
            Assert.Equal(Path.Combine(BaseDirectory, "ActivationFileChecker.exe"), ApplicationPathHelper.GetXintuFileHelperProgram());

            var temp = ApplicationPathHelper.CreateTempFile(".xml");
            // GetTempPath ends with '/', which DirectoryName lacks, hence the trim; the temp file
            // is only named, not created.
            Assert.Equal(Path.GetTempPath().TrimEnd('/'), temp.DirectoryName);
            Assert.Equal(".xml", temp.Extension);
            Assert.False(temp.Exists);
        }

        [Fact]
        public void CallstackListsTheCallers()
        {
            // Frame 0 is PrintCallstack itself, and frame 1 is its caller, this test.
            var whole = DebugHelper.PrintCallstack().ToList();
            Assert.Contains("PrintCallstack", whole[0]);
            Assert.Contains(nameof(CallstackListsTheCallers), whole[1]);

            // Mono's frames carry no CRLF, so the carriage return is kept here.
            var part = DebugHelper.PrintCallstack(2, 1, false).ToList();
            // With these arguments two frames come back, and the first one is this test method.
            Assert.Equal(2, part.Count);
            Assert.Contains(nameof(CallstackListsTheCallers), part[0]);
        }

        /// <summary>
        /// Clone returns a new instance with the same Name, so copies can be told apart from the
        /// source items by reference.
        /// </summary>
        private class Item : ICloneable
        {
            public string Name { get; set; }

            public object Clone()
            {
                return new Item { Name = Name };
            }
        }

        [Fact]
        public void DeepCopyClonesTheItemsOrSharesThem()
        {
            var source = new ObservableCollection<Item> { new Item { Name = "a" }, new Item { Name = "b" } };

            // DeepCopy builds a new collection of clones, and DeepCopyWithoutCloning builds a new
            // collection that holds the same items; both give an empty collection for null.
            var cloned = DeepCopyHelper.DeepCopy(source);
            Assert.NotSame(source, cloned);
            Assert.Equal(new[] { "a", "b" }, cloned.Select(i => i.Name));
            Assert.NotSame(source[0], cloned[0]);

            var shared = DeepCopyHelper.DeepCopyWithoutCloning(source);
            Assert.NotSame(source, shared);
            Assert.Same(source[1], shared[1]);

            Assert.Empty(DeepCopyHelper.DeepCopy<Item>(null));
            Assert.Empty(DeepCopyHelper.DeepCopyWithoutCloning<Item>(null));
        }

        [Fact]
        public void FunctionalExceptionKeepsItsErrorCodeThroughSerialization()
        {
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, new FunctionalBaseException(42, "failed", new InvalidOperationException("inner")));
                // The stream is rewound so that Deserialize reads from the start of what Serialize
                // wrote.
                stream.Position = 0;
                var copy = (FunctionalBaseException)formatter.Deserialize(stream);

                // The error code, the message and the inner exception type all come back from the
                // round trip.
                Assert.Equal(42, copy.ErrorCode);
                Assert.Equal("failed", copy.Message);
                Assert.IsType<InvalidOperationException>(copy.InnerException);
            }

            // The error type passed in is read back unchanged.
            var error = new ManagementLevelException(ManagementLevelErrorType.ManagementLevelUnknown, "3");
            Assert.Equal(ManagementLevelErrorType.ManagementLevelUnknown, error.ManagementLevelErrorType);
        }

        [Fact]
        public void OwnerAndCompanyAreReadFromTheRegistry()
        {
            const string keyPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\JaldeMex\COMMON\InstallRoot";
            // Only the owner names are written, so the company value read back is the empty
            // default.
            Registry.SetValue(keyPath, "OwnerLastName", "Doe");
            Registry.SetValue(keyPath, "OwnerFirstName", "Jane");
            try
            {
                Assert.Equal("Doe", UserInformationHelper.GetUserLastName());
                Assert.Equal("Jane", UserInformationHelper.GetUserFirstName());
                Assert.Equal(string.Empty, UserInformationHelper.GetUserCompany());
            }
            finally
            {
                // Deleting the whole subtree undoes both writes, even when an assertion fails.
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\JaldeMex");
            }
        }
    }
}
