using System.Text;
using JaldeMex.Automation.SoMachineBasic.Common.CommonCore;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    /// <summary>
    /// Helper class for encoding
    /// </summary>
    public static class EncodingHelper
    {
        /// <summary>
        /// GSM encoding used in the program
        /// </summary>
        public static readonly GsmEncoding GsmEncoding = new GsmEncoding();

        /// <summary>
        /// check if the string is ascii 7 bit compatible
        /// </summary>
        /// <param name="input">input string</param>
        /// <returns>is the string is ascii 7 bit compatible</returns>
        public static bool IsAscii7(string input)
        {
            if (input == null)
            {
                return false; // wrong value
            }

            // Characters outside 7-bit ASCII encode as '?', so the round trip differs from the
            // input exactly when such a character is present.
            var encodedBytes = Encoding.ASCII.GetBytes(input);
            var decodedInput = Encoding.ASCII.GetString(encodedBytes);

            return decodedInput.Equals(input);
        }

        /// <summary>
        /// check if the string is ascii 8 bit compatible
        /// </summary>
        /// <param name="input">input string</param>
        /// <returns>is the string is ascii 8 bit compatible</returns>
        public static bool IsAscii8(string input)
        {
            if (input == null)
            {
                return false; // wrong value
            }

            // Encoding.Default is the machine's ANSI code page, so the result depends on the
            // system locale.
            var encodedBytes = Encoding.Default.GetBytes(input);
            var decodedInput = Encoding.Default.GetString(encodedBytes);

            return input.Equals(decodedInput);
        }

        /// <summary>
        /// check if the string is unicode compatible
        /// </summary>
        /// <param name="input">input string</param>
        /// <returns>is the string is unicode compatible</returns>
        public static bool IsUnicode(string input)
        {
            if (input == null)
            {
                return false; // wrong value
            }

            // UTF-16 can represent any valid string; only unpaired surrogates can fail the round
            // trip.
            var encodedBytes = Encoding.Unicode.GetBytes(input);
            var decodedInput = Encoding.Unicode.GetString(encodedBytes);

            return string.Equals(input, decodedInput); // Unicode 16 bit flag
        }

        /// <summary>
        /// check if the string is GSM compatible
        /// </summary>
        /// <param name="input">input string</param>
        /// <returns>is the string is GSM compatible</returns>
        public static bool IsGsm(string input)
        {
            if (input == null)
            {
                return false; // wrong value
            }

            // The '@' character is rejected before encoding is tried, whatever GsmEncoding does
            // with it.
            if (input.Contains("@"))
            {
                return false; // GSM encoding does not take into account the @ char
            }

            // The string is GSM-compatible only if it survives a round trip through GsmEncoding
            // unchanged.
            var encodedBytes = GsmEncoding.GetBytes(input);
            var decodedInput = GsmEncoding.GetString(encodedBytes);

            return input.Equals(decodedInput);
        }
    }
}
