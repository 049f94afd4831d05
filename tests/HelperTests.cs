/*
 * xUnit tests of the common helpers, mostly driving extension methods with small inputs whose
 * expected outputs can be traced by hand. They cover encodings and the GSM table, IEC-style number
 * bases, 16-bit value arrays, strings, ordering, temperatures, null-safe calls, reflection, XML,
 * images and secure strings. The tests share no state, and the private Node and Settings classes
 * only give the reflection test something to inspect.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Dynamic;
using System.Linq;
using System.Xml.Linq;
using JaldeMex.Automation.SoMachineBasic.Common.CommonCore;
using Xunit;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.Tests
{
    public class HelperTests
    {
        [Fact]
        public void EncodingChecksTellWhichCharacterSetsHoldTheText()
        {
            Assert.True(EncodingHelper.IsAscii7("Plc 42 {ok}"));
            Assert.False(EncodingHelper.IsAscii7("Café"));
            Assert.True(EncodingHelper.IsAscii8("Plc 42"));
            Assert.True(EncodingHelper.IsUnicode("控制器"));
            // A lone high surrogate, with no low surrogate after it, is not valid Unicode text.
            Assert.False(EncodingHelper.IsUnicode("\uD800 lone surrogate"));

            // 'Å' comes from the default GSM table, and '€', '[', ']', '{' and '}' come from the
            // extension table, so the text passes; a CJK character or 'ĉ' is in neither table.
            Assert.True(EncodingHelper.IsGsm("Hello Åsa, 10€ [ok] {x}"));
            Assert.False(EncodingHelper.IsGsm("mail@plc"));
            Assert.False(EncodingHelper.IsGsm("控制器"));
            Assert.False(EncodingHelper.IsGsm("ĉ"));

            foreach (var check in new Func<string, bool>[] { EncodingHelper.IsAscii7, EncodingHelper.IsAscii8, EncodingHelper.IsUnicode, EncodingHelper.IsGsm })
            {
                Assert.False(check(null));
            }
        }

        [Fact]
        public void GsmEncodingWritesOneSeptetPerByteAndEscapesTheExtensionTable()
        {
            var gsm = new GsmEncoding();
            // Each character maps to its index in the default alphabet: '@' is 0x00, 'Δ' is 0x10,
            // 'A' is 0x41, 'à' is 0x7F and '¤' is 0x24.
            Assert.Equal(new byte[] { 0x00, 0x10, 0x41, 0x7F, 0x24 }, gsm.GetBytes("@ΔAà¤"));
            // Extension characters take two bytes, the escape 0x1B and then their code: '€' is
            // 0x65, '^' is 0x14 and form feed is 0x0A.
            Assert.Equal(new byte[] { 0x1B, 0x65, 0x1B, 0x14, 0x1B, 0x0A }, gsm.GetBytes("€^\f"));
            Assert.Equal(new byte[] { 0x3F }, gsm.GetBytes("中"));
            Assert.Equal("a€b", gsm.GetString(new byte[] { 0x61, 0x1B, 0x65, 0x62 }));
            // The escape and 0x65 make a single '€', so four bytes give three characters;
            // GetCharCount counts them by running GetChars without an output array.
            Assert.Equal(3, gsm.GetCharCount(new byte[] { 0x61, 0x1B, 0x65, 0x62 }));

            // Every code of the default table, but the escape, decodes and encodes back to itself.
            var codes = Enumerable.Range(0, 128).Where(c => c != 0x1B).Select(c => (byte)c).ToArray();
            // 0x1B is left out because decoding it would take the next byte as an extension code.
            Assert.Equal(codes, gsm.GetBytes(gsm.GetString(codes)));
        }

        [Fact]
        public void NumbersAreReadInIecBases()
        {
            int value;
            // "16#" and a bare "#" read hexadecimal, and "2#" reads binary: "#1a" is 1×16+10=26
            // and "2#101" is 4+1=5; a plain number is decimal and may carry a sign.
            Assert.True(NumberBaseHelper.NumberToInt("16#FF", out value));
            Assert.Equal(255, value);
            Assert.True(NumberBaseHelper.NumberToInt("#1a", out value));
            Assert.Equal(26, value);
            Assert.True(NumberBaseHelper.NumberToInt("2#101", out value));
            Assert.Equal(5, value);
            Assert.True(NumberBaseHelper.NumberToInt("-12", out value));
            Assert.Equal(-12, value);
            // Thirty-two ones make 0xFFFFFFFF, which is -1 as a signed int.
            Assert.True(NumberBaseHelper.BinaryToInt("2#" + new string('1', 32), out value));
            Assert.Equal(-1, value);

            // These are rejected because nine hex digits exceed 32 bits, 'G' is not a hex digit,
            // 33 binary digits are too many, and '2' is not a binary digit.
            Assert.False("16#123456789".IsAHexadecimal());
            Assert.False("16#FG".IsAHexadecimal());
            Assert.False(("2#" + new string('0', 33)).IsABinary());
            Assert.False("2#102".IsABinary());
            Assert.False(NumberBaseHelper.NumberToInt("twelve", out value));
            Assert.Equal(0, value);

            ushort small;
            Assert.True(NumberBaseHelper.NumberToUShort("16#FFFF", out small));
            Assert.Equal(ushort.MaxValue, small);
            // The ushort form accepts only 0 to 65535, so 70000 and -1 fail.
            Assert.False(NumberBaseHelper.NumberToUShort("70000", out small));
            Assert.False(NumberBaseHelper.NumberToUShort("-1", out small));
            Assert.Equal((ushort)5, "2#101".NumberToUshort());
        }

        [Fact]
        public void UShortArraysHoldLowByteFirst()
        {
            var bytes = "258;1;x;16#FFFF".StringToUShortArray();
            // Each value becomes two bytes, low byte first: 258 is 0x0102, giving 2 and then 1;
            // the unparsable "x" gives 0,0 and 16#FFFF gives 255,255.
            Assert.Equal(new byte[] { 2, 1, 1, 0, 0, 0, 255, 255 }, bytes);
            Assert.Equal("258;1;0;65535", bytes.UShortArrayToString());
            // The count limits how many values are read back, and a trailing odd byte, such as the
            // 9 below, is ignored.
            Assert.Equal("258;1", bytes.UShortArrayToString(2));
            Assert.Equal("258", new byte[] { 2, 1, 9 }.UShortArrayToString());
            Assert.Empty(((string)null).StringToUShortArray());
        }

        [Fact]
        public void StringHelpersTruncateCapitalizeSearchAndReplace()
        {
            // "..." is added only when the text is cut, and a length of 0 gives an empty string.
            Assert.Equal("abc...", "abcdef".Truncate(3));
            Assert.Equal("abc", "abc".Truncate(3));
            Assert.Equal(string.Empty, "abc".Truncate(0));
            Assert.Equal("Plc", "plc".CapitalizeFirstLetter());
            Assert.Equal("P", "p".CapitalizeFirstLetter());
            Assert.True("Controller".Contains("TROL", StringComparison.OrdinalIgnoreCase));
            Assert.False("Controller".Contains("TROL", StringComparison.Ordinal));

            // When case is ignored, both 'a' and 'A' match, so "a-b-A-B" becomes "x-b-x-B" while
            // the 'b's stay.
            Assert.Equal("x-b-x-B", "a-b-A-B".Replace("A", "x", StringComparison.OrdinalIgnoreCase));
            Assert.Equal("a-b", "a-b".Replace("A", "x", StringComparison.Ordinal));
            // Inserted text is not searched again, so replacing "a" with "aa" in "aa" gives "aaaa"
            // instead of looping.
            Assert.Equal("aaaa", "aa".Replace("a", "aa", StringComparison.Ordinal));
            Assert.Equal("-b", "a-b".Replace("A", null, StringComparison.OrdinalIgnoreCase));
            // An empty source returns at once, even with a null search value. A non-empty source
            // still throws for a null or empty search value, and a null source throws.
            Assert.Equal(string.Empty, string.Empty.Replace(null, "x", StringComparison.Ordinal));
            Assert.Throws<ArgumentNullException>(() => ((string)null).Replace("a", "b", StringComparison.Ordinal));
            Assert.Throws<ArgumentNullException>(() => "a".Replace(null, "b", StringComparison.Ordinal));
            Assert.Throws<ArgumentException>(() => "a".Replace(string.Empty, "b", StringComparison.Ordinal));
        }

        [Fact]
        public void StringSorterOrdersNumericChunksByValue()
        {
            var names = new List<string> { "item10", "item2", "Item1", "item2b", "item1", "item" };
            names.Sort(new StringSorter());
            // Digit runs compare by value, so item2 comes before item10. The upper-case "Item1"
            // comes first, a name comes before its longer forms, and item2 comes before item2b.
            Assert.Equal(new[] { "Item1", "item", "item1", "item2", "item2b", "item10" }, names);
            Assert.True(new StringSorter().Compare("item02", "item2") > 0);
            Assert.True(new StringSorter().Compare(null, "a") < 0);
        }

        [Fact]
        public void TemperaturesConvertBetweenUnits()
        {
            // 100 °C is 100×9/5+32=212 °F and 100+273.15=373.15 K; the other lines run the same
            // formulas backwards and are checked to 6 decimals.
            Assert.Equal(212, TemperatureConversionHelper.ConvertTemperature(100, TemperatureUnit.Celcius, TemperatureUnit.Fahrenheit), 6);
            Assert.Equal(373.15, TemperatureConversionHelper.ConvertTemperature(100, TemperatureUnit.Celcius, TemperatureUnit.Kelvin), 6);
            Assert.Equal(0, TemperatureConversionHelper.ConvertTemperature(273.15, TemperatureUnit.Kelvin, TemperatureUnit.Celcius), 6);
            Assert.Equal(32, TemperatureConversionHelper.ConvertTemperature(273.15, TemperatureUnit.Kelvin, TemperatureUnit.Fahrenheit), 6);
            Assert.Equal(100, TemperatureConversionHelper.ConvertTemperature(212, TemperatureUnit.Fahrenheit, TemperatureUnit.Celcius), 6);
            Assert.Equal(273.15, TemperatureConversionHelper.ConvertTemperature(32, TemperatureUnit.Fahrenheit, TemperatureUnit.Kelvin), 6);
            // Converting to the same unit gives 21.13 from 21.126, an exact match with no
            // precision argument.
            Assert.Equal(21.13, TemperatureConversionHelper.ConvertTemperature(21.126, TemperatureUnit.Celcius, TemperatureUnit.Celcius));
        }

        [Fact]
        public void NullSafeExecutionRunsOnlyWithAParent()
        {
            var list = new List<int>();
            // With a parent present, the delegate runs in either form, taking the list or as a
            // plain action.
            list.Execute(l => l.Add(1), true);
            list.Execute(() => list.Add(2), true);
            Assert.Equal(new[] { 1, 2 }, list);
            Assert.Equal(2, list.ExecuteAndReturn(l => l.Count, true));
            Assert.Equal("x", list.ExecuteAndReturn(() => "x", true));

            List<int> missing = null;
            // A null parent with false skips the call, and ExecuteAndReturn gives the default, 0;
            // with true, it throws ArgumentNullException.
            missing.Execute(l => l.Add(1), false);
            Assert.Equal(0, missing.ExecuteAndReturn(l => l.Count, false));
            Assert.Throws<ArgumentNullException>(() => missing.Execute(l => l.Add(1), true));
            Assert.Throws<ArgumentNullException>(() => missing.Execute(() => list.Add(3), true));
            Assert.Throws<ArgumentNullException>(() => missing.ExecuteAndReturn(l => l.Count, true));
            Assert.Throws<ArgumentNullException>(() => missing.ExecuteAndReturn(() => 1, true));
            // A null delegate does nothing and returns null, even when the parent is null and the
            // flag is true.
            missing.Execute((Action<List<int>>)null, true);
            Assert.Null(missing.ExecuteAndReturn((Func<string>)null, true));
        }

        [Fact]
        public void CheckArgumentNamesTheNullCapturedArgument()
        {
            string device = "M221";
            string project = null;
            MethodsHelper.CheckArgument(() => device);
            // The lambdas capture the variables, so the message names the null one, project, while
            // device passes.
            var error = Assert.Throws<ArgumentNullException>(() => MethodsHelper.CheckArgument(() => device, () => project));
            Assert.Contains("project cannot be null", error.Message);
        }

        /// <summary>
        /// Kind is a true constant and NotAConstant is only static readonly, which GetConstant must
        /// tell apart; Child lets property paths nest.
        /// </summary>
        private class Node
        {
            public const string Kind = "node";
            public static readonly string NotAConstant = "x";

            public Node Child { get; set; }

            public string Name { get; set; }
        }

        /// <summary>
        /// The class is serializable and holds a list field, so the test can check that the clone's
        /// list is a separate list with equal contents.
        /// </summary>
        [Serializable]
        private class Settings
        {
            public List<string> Values = new List<string>();
        }

        [Fact]
        public void ReflectionReadsConstantsPathsAndCopies()
        {
            Assert.Contains(typeof(ApplicationArgs).GetConstants(), c => c.Name == "IpAddressPrefix");
            Assert.Equal("node", typeof(Node).GetConstant("Kind").GetValue(null));
            Assert.Null(typeof(Node).GetConstant("NotAConstant"));

            var node = new Node { Child = new Node { Name = "inner" } };
            Assert.Equal("inner", node.GetPropertyValue("Child.Name"));
            Assert.Equal("inner", node.GetPropertyValue<string>("Child.Name"));
            // A path through a null Child gives null, as does a missing property; the generic form
            // gives the type's default, 0 for int.
            Assert.Null(node.GetPropertyValue("Child.Child.Name"));
            Assert.Null(node.GetPropertyValue("Missing"));
            Assert.Equal(0, node.GetPropertyValue<int>("Missing"));

            Assert.IsType<Node>(ReflectionHelper.Instanciate(typeof(Node)));
            Assert.Null(ReflectionHelper.Instanciate(typeof(Uri)));

            dynamic expando = new ExpandoObject();
            expando.Name = "plc";
            // Keys of an ExpandoObject count as properties, but a constant field on a class does
            // not.
            Assert.True(ReflectionHelper.IsPropertyExist(expando, "Name"));
            Assert.False(ReflectionHelper.IsPropertyExist(expando, "Child"));
            Assert.True(ReflectionHelper.IsPropertyExist(node, "Child"));
            Assert.False(ReflectionHelper.IsPropertyExist(node, "Kind"));

            var settings = new Settings { Values = { "a" } };
            var copy = ReflectionHelper.Clone(settings);
            Assert.NotSame(settings.Values, copy.Values);
            Assert.Equal(settings.Values, copy.Values);
            Assert.Null(ReflectionHelper.Clone<Settings>(null));
        }

        [Fact]
        public void XmlBecomesNestedObjectsAndLists()
        {
            var xml = XElement.Parse(
                "<Project version=' 2 '><Name> Demo </Name>" +
                "<Device><Ref>A</Ref></Device><Device><Ref>B</Ref></Device>" +
                "<Network><Address>10.0.0.1</Address></Network></Project>");
            dynamic root = new ExpandoObject();
            // Attribute values and text are trimmed, so ' 2 ' becomes "2" and ' Demo ' becomes
            // "Demo"; the repeated Device elements become a list.
            ExpandoObjectHelper.Parse(root, xml, new List<string>());

            var project = (IDictionary<string, object>)root.Project;
            Assert.Equal("2", project["version"]);
            Assert.Equal("Demo", project["Name"]);
            var devices = (List<object>)project["Device"];
            Assert.Equal(new[] { "A", "B" }, devices.Select(d => (string)((dynamic)d).Ref));
            // Beside repeated names, an element with children is a list too.
            Assert.Equal("10.0.0.1", ((dynamic)((List<object>)project["Network"]).Single()).Address);

            // A name in the known lists becomes a list even when it stands once.
            dynamic known = new ExpandoObject();
            ExpandoObjectHelper.Parse(known, XElement.Parse("<Project><Device><Ref>A</Ref></Device></Project>"), new List<string> { "Device" });
            Assert.Single((List<object>)((IDictionary<string, object>)known.Project)["Device"]);

            // Repeated text-only elements become lists too, also when two names alternate.
            dynamic io = new ExpandoObject();
            ExpandoObjectHelper.Parse(io, XElement.Parse("<Io><In>1</In><Out>2</Out><In>3</In><Out>4</Out></Io>"));
            var channels = (IDictionary<string, object>)io.Io;
            Assert.Equal(new object[] { "1", "3" }, (List<object>)channels["In"]);
            Assert.Equal(new object[] { "2", "4" }, (List<object>)channels["Out"]);
        }

        [Fact]
        public void ImagesCompareByTheirPixels()
        {
            using (var a = new Bitmap(4, 4))
            using (var b = new Bitmap(4, 4))
            using (var c = new Bitmap(4, 4))
            using (var wide = new Bitmap(5, 4))
            {
                a.SetPixel(1, 1, Color.Red);
                b.SetPixel(1, 1, Color.Red);
                c.SetPixel(1, 1, Color.Blue);

                // The hash is 32 bytes long. AreEqual matches a and b, which share their pixels,
                // but not c, which differs in one pixel, or wide, which is one column wider.
                Assert.Equal(32, ImageHelper.ShaHash(a).Length);
                Assert.True(ImageHelper.AreEqual(a, b));
                Assert.False(ImageHelper.AreEqual(a, c));
                Assert.False(ImageHelper.AreEqual(a, wide));
            }
        }

        [Fact]
        public void SecureStringsAreCopiedDecodedAndComparedWithoutShowingThem()
        {
            var secret = SStringHelper.Initialize("Pa55word");
            Assert.True(secret.IsReadOnly());
            Assert.Equal("Pa55word", secret.Decode());
            // The flag makes the comparison case-sensitive: with false the mixed-case text
            // matches, and with true it does not.
            Assert.True(secret.IsSame("pa55WORD", false));
            Assert.False(secret.IsSame("pa55WORD", true));
            Assert.DoesNotContain("Pa55", secret.Display());
            Assert.Equal(new string(secret.Display().Reverse().ToArray()), secret.Reverse());

            var copy = SStringHelper.Initialize(secret);
            Assert.NotSame(secret, copy);
            Assert.Equal("Pa55word", copy.Decode());

            // Empty text and a null source both give null, and the null checks give false and an
            // empty string.
            Assert.Null(SStringHelper.Initialize(string.Empty));
            Assert.Null(SStringHelper.Initialize((System.Security.SecureString)null));
            Assert.False(((System.Security.SecureString)null).IsSet());
            Assert.Equal(string.Empty, ((System.Security.SecureString)null).Decode());
        }
    }
}
