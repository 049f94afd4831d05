/*
 * Checks the address validators, address conversion and ordering, and the localized message and
 * language lookups against fixed inputs and the resource texts they must return. Each validator
 * returns string.Empty for an accepted value and otherwise one LocalizationResources string, so
 * most assertions compare against those properties rather than literal text. Two tests change
 * shared state, the thread's UI culture or the stored preferred-language file, and undo the change
 * in a finally block so that later tests start from the defaults.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.Resources;
using Xunit;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.Tests
{
    public class IpAddressAndLanguageTests
    {
        [Fact]
        public void AddressCheckGivesTheMessageOfTheFirstFault()
        {
            Assert.Equal(string.Empty, IpAddressHelper.GetErrorOnIpAddress("192.168.001.010"));
            Assert.Equal(string.Empty, IpAddressHelper.GetErrorOnIpAddress("0.0.0.0"));
            // The first part alone picks these three: 127 gives loopback, 224 multicasting and 240
            // experimental.
            Assert.Equal(LocalizationResources.InvalidIpAddressLoopback, IpAddressHelper.GetErrorOnIpAddress("127.1.2.3"));
            Assert.Equal(LocalizationResources.InvalidIpAddressMulticasting, IpAddressHelper.GetErrorOnIpAddress("224.0.0.1"));
            Assert.Equal(LocalizationResources.InvalidIpAddressExperimental, IpAddressHelper.GetErrorOnIpAddress("240.0.0.1"));
            // Three parts is a format error. An empty part, a letter or minus sign, a part above
            // 255, and a leading 0 before nonzero parts each have a message of their own.
            Assert.Equal(LocalizationResources.InvalidAddressFormat, IpAddressHelper.GetErrorOnIpAddress("192.168.1"));
            Assert.Equal(LocalizationResources.BoxEmpty, IpAddressHelper.GetErrorOnIpAddress("192..1.1"));
            Assert.Equal(LocalizationResources.BoxNonNumeric, IpAddressHelper.GetErrorOnIpAddress("192.a.1.1"));
            Assert.Equal(LocalizationResources.BoxNonNumeric, IpAddressHelper.GetErrorOnIpAddress("192.-1.1.1"));
            Assert.Equal(LocalizationResources.Box255, IpAddressHelper.GetErrorOnIpAddress("192.256.1.1"));
            Assert.Equal(LocalizationResources.Box0, IpAddressHelper.GetErrorOnIpAddress("0.1.2.3"));
            // These literal texts match only while the UI culture resolves to the English
            // resources.
            Assert.StartsWith("The value you entered is invalid.", IpAddressHelper.GetErrorOnIpAddress("127.0.0.1"));
            Assert.EndsWith("between 0 and 255.", LocalizationResources.InvalidAddressFormat);

            // Null throws with or without the second argument, and a blank string throws too. With
            // the second argument true, an empty string is reported as a format error instead.
            Assert.Throws<ArgumentNullException>(() => IpAddressHelper.GetErrorOnIpAddress(null));
            Assert.Throws<ArgumentNullException>(() => IpAddressHelper.GetErrorOnIpAddress(null, true));
            Assert.Throws<ArgumentNullException>(() => IpAddressHelper.GetErrorOnIpAddress(" "));
            Assert.Equal(LocalizationResources.InvalidAddressFormat, IpAddressHelper.GetErrorOnIpAddress(string.Empty, true));
        }

        [Fact]
        public void SubnetMaskMustBeContiguousAndNotZero()
        {
            // An all-zero mask is allowed only together with the unset address 0.0.0.0.
            Assert.Equal(string.Empty, IpAddressHelper.GetErrorOnSubnetMask("192.168.1.10", "255.255.255.000"));
            Assert.Equal(string.Empty, IpAddressHelper.GetErrorOnSubnetMask("0.0.0.0", "0.0.0.0"));
            Assert.Equal(LocalizationResources.InvalidZeroSubnetMask, IpAddressHelper.GetErrorOnSubnetMask("192.168.1.10", "0.0.0.0"));
            Assert.Equal(LocalizationResources.InvalidSubnetMask, IpAddressHelper.GetErrorOnSubnetMask("192.168.1.10", "255.0.255.0"));
            Assert.Equal(LocalizationResources.InvalidSubnetMask, IpAddressHelper.GetErrorOnSubnetMask("192.168.1.10", "255.255.255.255"));
            // A part above 255 gets the same message as it does in an address.
            Assert.Equal(LocalizationResources.Box255, IpAddressHelper.GetErrorOnSubnetMask("192.168.1.10", "255.255.256.0"));
        }

        [Fact]
        public void AddressWithMaskIsNeitherNetworkNorBroadcastAndFitsTheMask()
        {
            Assert.Equal(string.Empty, IpAddressHelper.GetErrorOnIpAddressAndSubnetMask("192.168.1.10", "255.255.255.0"));
            Assert.Equal(string.Empty, IpAddressHelper.GetErrorOnIpAddressAndSubnetMask("0.0.0.0", "255.255.255.0"));
            Assert.Equal(LocalizationResources.InvalidIpAddressNetwork, IpAddressHelper.GetErrorOnIpAddressAndSubnetMask("192.168.001.0", "255.255.255.0"));
            Assert.Equal(LocalizationResources.InvalidIpAddressBroadcast, IpAddressHelper.GetErrorOnIpAddressAndSubnetMask("192.168.1.255", "255.255.255.0"));
            Assert.Equal(LocalizationResources.InvalidIpAdressAndSubnetMask, IpAddressHelper.GetErrorOnIpAddressAndSubnetMask("0.0.0.5", "255.0.0.0"));
        }

        [Fact]
        public void GatewayMustShareTheNetworkOfTheAddress()
        {
            Assert.Equal(string.Empty, IpAddressHelper.GetErrorOnGatewayAddress("192.168.1.10", "192.168.1.1", "255.255.255.0"));
            Assert.Equal(string.Empty, IpAddressHelper.GetErrorOnGatewayAddress("192.168.1.10", "0.0.0.0", "255.255.255.0"));
            Assert.Equal(string.Empty, IpAddressHelper.GetErrorOnGatewayAddress("0.0.0.0", "10.0.0.1", "255.255.255.0"));
            Assert.Equal(LocalizationResources.InvalidGatwayNetwork, IpAddressHelper.GetErrorOnGatewayAddress("192.168.1.10", "192.168.2.1", "255.255.255.0"));
        }

        [Fact]
        public void RemoteLookupNameTakesLettersDigitsAndInnerSeparators()
        {
            // Letters, digits, hyphens, dots and a colon are accepted. An underscore, a trailing
            // dot or two dots in a row are not.
            Assert.Equal(string.Empty, IpAddressHelper.RemoteLookupError("plc-01.site:502"));
            Assert.Equal(LocalizationResources.InvalidAddressFormat, IpAddressHelper.RemoteLookupError("plc_01"));
            Assert.Equal(LocalizationResources.InvalidAddressFormat, IpAddressHelper.RemoteLookupError("plc."));
            Assert.Equal(LocalizationResources.InvalidAddressFormat, IpAddressHelper.RemoteLookupError("plc..site"));
        }

        [Fact]
        public void AddressesConvertAndSortAsNumbers()
        {
            // Parts are read as numbers and packed high byte first: 192·16777216 + 168·65536 +
            // 0·256 + 2 = 3232235522.
            Assert.Equal(3232235522u, IpAddressHelper.ToUint32("192.168.000.002"));
            // Leading zeros are removed from each dot-separated part, and a part of all zeros
            // keeps one 0. A non-numeric part is left as it is, and a fifth part is handled like
            // the others.
            Assert.Equal("10.1.0.1.x", IpAddressHelper.RemoveUnwantedZeroOnIpAddressString("010.001.000.01.x"));

            var addresses = new[] { "plc", "10.0.0.10", "abc", "10.0.0.2", "9.255.255.255" }.ToList();
            addresses.Sort(IpAddressHelper.Compare);
            Assert.Equal(new[] { "9.255.255.255", "10.0.0.2", "10.0.0.10", "abc", "plc" }, addresses);
            // Leading zeros do not change the value, so these two compare equal.
            Assert.Equal(0, IpAddressHelper.Compare("10.0.0.1", "010.0.0.01"));
        }

        [Fact]
        public void MessagesFollowTheUiCulture()
        {
            // The resource properties are static and non-public, so they are found by reflection;
            // only the string-typed ones are messages.
            var messages = typeof(LocalizationResources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic).Where(p => p.PropertyType == typeof(string)).ToList();
            var previous = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // From here on, every property read comes from the zh-CHS resources.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CHS");
                Assert.All(messages, p => Assert.NotEmpty((string)p.GetValue(null)));
                Assert.Equal("输入的子网掩码无效。", IpAddressHelper.GetErrorOnSubnetMask("192.168.1.10", "255.0.255.0"));
            }
            finally
            {
                // Restoring the culture keeps the English texts for the asserts after this block
                // and for other tests on the same thread.
                Thread.CurrentThread.CurrentUICulture = previous;
            }

            Assert.Equal("The subnet mask you entered is invalid.", IpAddressHelper.GetErrorOnSubnetMask("192.168.1.10", "255.0.255.0"));
            // There are 17 message properties, and each has a non-empty text in both cultures.
            Assert.Equal(17, messages.Count);
            Assert.All(messages, p => Assert.NotEmpty((string)p.GetValue(null)));
        }

        [Fact]
        public void LanguagesComeFromTheFileAndFallBackToEnglish()
        {
            // The codes are sorted before comparing, so the order they are listed in does not
            // matter.
            Assert.Equal(new[] { "en-GB", "zh-CHS" }, LanguageHelper.AllLanguages.Select(l => l.Code).OrderBy(c => c));
            Assert.Equal("en-GB", LanguageHelper.DefaultLanguage.Code);
            // A code that is not listed gives the default language.
            Assert.Equal("en-GB", LanguageHelper.GetLanguage("fr-FR").Code);

            var chinese = LanguageHelper.GetLanguage("zh-CHS");
            Assert.Equal("中文", chinese.Name);
            // The EULA path is built from the application base directory, an Eula folder and the
            // language code.
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Eula\zh-CHS\Eula.rtf"), chinese.Eula);
        }

        [Fact]
        public void PreferedLanguageIsStoredThenSettingThenEnglish()
        {
            // The stored preference lives in PreferedLanguage.txt in the application data folder,
            // which is created first.
            var folder = ApplicationPathHelper.GetApplicationDataPath();
            var file = Path.Combine(folder, "PreferedLanguage.txt");
            Directory.CreateDirectory(folder);
            try
            {
                LanguageHelper.StorePreferedLanguage("en-GB");
                Assert.Equal("en-GB", LanguageHelper.RetrievePreferedLanguage().Name);

                // After storing a code that is not listed, the file holds en-GB.
                LanguageHelper.StorePreferedLanguage("xx-XX");
                Assert.Equal("en-GB", File.ReadAllText(file));

                // Without a stored language, the Application.Language setting (zh-CHS here) is used.
                File.Delete(file);
                Assert.Equal(new CultureInfo("zh-CHS").Name, LanguageHelper.RetrievePreferedLanguage().Name);

                // Storing a listed code writes it to the file unchanged.
                LanguageHelper.StorePreferedLanguage("zh-CHS");
                Assert.Equal("zh-CHS", File.ReadAllText(file));
            }
            finally
            {
                // Deleting the file leaves later runs to fall back on the setting.
                File.Delete(file);
            }
        }
    }
}
