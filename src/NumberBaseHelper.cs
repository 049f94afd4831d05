/*
 * Parses number strings that carry a base prefix and packs lists of 16-bit values into bytes. A
 * string is tried as hexadecimal with a "16#" or "#" prefix, then as binary with "2#", then as a
 * decimal integer. The ushort helpers narrow that result and feed the semicolon-separated
 * converters, which store each value as two little-endian bytes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    public static class NumberBaseHelper
    {
        #region Hexadecimal
        /// <summary>
        /// Determines whether the specified string is A hexadecimal.
        /// </summary>
        /// <param name="hexadecimal">The hexadecimal.</param>
        /// <returns>
        /// 	<c>true</c> if the specified string is A hexadecimal; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsAHexadecimal(this string hexadecimal)
        {
            if (string.IsNullOrEmpty(hexadecimal))
                return false;

            string[] splittedHex = hexadecimal.Split('#');
            if (splittedHex.Any())
            {
                string val = splittedHex.Last();
                // Only the part after the last '#' is measured, so at most 8 hex digits, which fit
                // in 32 bits, are accepted; the check runs before Trim, so surrounding spaces
                // count toward the length.
                if (val.Length > 8)
                    return false;
            }

            var hex = new Regex("^(16)?#[0-9a-fA-F]+$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            return (hex.IsMatch(hexadecimal.Trim()));
        }


        /// <summary>
        /// Hexas to int.
        /// </summary>
        /// <param name="hexadecimal">The hexadecimal.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static bool HexaToInt(string hexadecimal, out int result)
        {
            try
            {
                if (!IsAHexadecimal(hexadecimal))
                {
                    result = 0;
                    return false;
                }
                // For example, "16#FF" becomes "FF" and parses to 255; eight digits with the top
                // bit set, such as "#FFFFFFFF", parse to a negative int (-1).
                hexadecimal = hexadecimal.Replace("16#", string.Empty).Replace("#", string.Empty);
                result = int.Parse(hexadecimal, NumberStyles.HexNumber);
                return true;
            }
            catch (Exception)
            {
                // Any parse failure is reported as false with result 0 rather than thrown.
                result = 0;
                return false;
            }
        }
        #endregion
        #region Binary

        /// <summary>
        /// Determines whether the specified string is A binary.
        /// </summary>
        /// <param name="binary">The binary.</param>
        /// <returns>
        /// 	<c>true</c> if the specified string is A binary; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsABinary(this string binary)
        {
            if (string.IsNullOrEmpty(binary))
                return false;

            string[] splittedBin = binary.Split('#');
            if (splittedBin.Any())
            {
                string val = splittedBin.Last();
                // Up to 32 digits are allowed; for example, "2#1010" gives 10, and a 32-digit
                // value starting with 1 converts to a negative int.
                if (val.Length > 32)
                    return false;
            }

            var bin = new Regex("^2#[01]+$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            return (bin.IsMatch(binary.Trim()));
        }
        /// <summary>
        /// Binaries to int.
        /// </summary>
        /// <param name="binary">The binary.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static bool BinaryToInt(string binary, out int result)
        {
            try
            {
                if (!IsABinary(binary))
                {
                    result = 0;
                    return false;
                }
                binary = binary.Replace("2#", string.Empty);
                result = Convert.ToInt32(binary, 2);
                return true;
            }
            catch (Exception)
            {
                result = 0;
                return false;
            }
        }
        #endregion

        public static bool NumberToInt(string number, out int result)
        {
            bool bResult = HexaToInt(number, out result);
            if (!bResult)
                bResult = BinaryToInt(number, out result);
            // Decimal is tried last with Int32.TryParse in the current culture, so a leading sign
            // or surrounding spaces, as in "-5" or " 42", are accepted here.
            if (!bResult)
                bResult = Int32.TryParse(number, out result);

            return bResult;
        }

        public static bool NumberToUShort(string number, out ushort result)
        {
            int intVal;
            bool bResult = NumberToInt(number, out intVal);

            // Values outside 0..65535, including negative results from full-width hex or binary
            // literals, fail with result 0.
            if (bResult && (intVal >= ushort.MinValue && intVal <= ushort.MaxValue))
            {
                result = (ushort) intVal;
            }
            else
            {
                bResult = false;
                result = 0;
            }

            return bResult;
        }

        public static byte[] StringToUShortArray(this string number)
        {
            if(number == null)
            {
                return new byte[0];
            }
            
            var stringValues = number.Split(new [] {';'});

            // Each entry takes two bytes, low byte first; for example, "258;16#FF" gives {2, 1,
            // 255, 0}.
            var arrayValues = new byte[stringValues.Length*2];
            for (var i = 0; i < stringValues.Length; i++)
            {
                ushort ivalue;

                // The return value is ignored, so an entry that does not parse, including the
                // empty one after a trailing ';', is stored as 0.
                NumberToUShort(stringValues[i], out ivalue);
                arrayValues[i * 2] = (byte) (ivalue & 255);
                arrayValues[i * 2 + 1] = (byte) (ivalue >> 8);
            }

            return arrayValues;
        }

        public static string UShortArrayToString(this byte[] number, int length = 0)
        {
            var stringValue = "";

            // A length of 0, or one that needs more bytes than exist, means all whole pairs, and
            // an odd trailing byte is ignored; for example, {2, 1, 255, 0} gives "258;255".
            if ((length == 0) || ((length * 2) > number.Length))
            {
                length = number.Length/2;
            }

            for (var i = 0; i < length; i++)
            {
                var ivalue = (ushort) ((number[i*2 + 1] << 8) + number[i*2]);

                stringValue += ivalue.ToString();
                if (i < length - 1)
                {
                    stringValue += ";";
                }
            }

            return stringValue;
        }

        public static ushort NumberToUshort(this string number)
        {
            ushort result;

            // Returns 0 for input that does not parse or does not fit a ushort, so a 0 result can
            // also mean failure.
            NumberToUShort(number, out result);

            return result;
        }
    }
}
