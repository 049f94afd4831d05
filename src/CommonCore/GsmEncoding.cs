using System.Collections.Generic;
using System.Text;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonCore
{
    /// <summary>
    /// GSM 03.38 default 7-bit alphabet, one septet per byte (not packed). The characters of the
    /// extension table are written as the escape 0x1B followed by their code. A character in
    /// neither table is written as '?'.
    /// </summary>
    public class GsmEncoding : Encoding
    {
        private const byte Escape = 0x1B;

        private const byte Question = 0x3F;

        /// <summary>
        /// The default alphabet, indexed by code; 0x1B is the escape and never decodes from here.
        /// </summary>
        private const string DefaultAlphabet =
            "@£$¥èéùìòÇ\nØø\rÅåΔ_ΦΓΛΩΠΨΣΘΞ\u00A0ÆæßÉ !\"#¤%&'()*+,-./0123456789:;<=>?" +
            "¡ABCDEFGHIJKLMNOPQRSTUVWXYZÄÖÑÜ§¿abcdefghijklmnopqrstuvwxyzäöñüà";

        /// <summary>
        /// The extension table: character and its code after the escape.
        /// </summary>
        private static readonly Dictionary<char, byte> Extension = new Dictionary<char, byte>
        {
            { '\f', 0x0A }, { '^', 0x14 }, { '{', 0x28 }, { '}', 0x29 }, { '\\', 0x2F },
            { '[', 0x3C }, { '~', 0x3D }, { ']', 0x3E }, { '|', 0x40 }, { '€', 0x65 }
        };

        private static readonly Dictionary<char, byte> DefaultCodes = BuildDefault();

        private static readonly Dictionary<byte, char> ExtensionChars = BuildExtensionChars();

        private static Dictionary<char, byte> BuildDefault()
        {
            var table = new Dictionary<char, byte>();
            for (int code = 0; code < DefaultAlphabet.Length; code++)
            {
                if (code != Escape)
                {
                    table[DefaultAlphabet[code]] = (byte)code;
                }
            }

            return table;
        }

        private static Dictionary<byte, char> BuildExtensionChars()
        {
            var table = new Dictionary<byte, char>();
            foreach (var pair in Extension)
            {
                table[pair.Value] = pair.Key;
            }

            return table;
        }

        public override int GetByteCount(char[] chars, int index, int count)
        {
            int byteCount = 0;
            for (int i = index; i < index + count; i++)
            {
                byteCount += Extension.ContainsKey(chars[i]) ? 2 : 1;
            }

            return byteCount;
        }

        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            int start = byteIndex;
            for (int i = charIndex; i < charIndex + charCount; i++)
            {
                byte code;
                if (DefaultCodes.TryGetValue(chars[i], out code))
                {
                    bytes[byteIndex++] = code;
                }
                else if (Extension.TryGetValue(chars[i], out code))
                {
                    bytes[byteIndex++] = Escape;
                    bytes[byteIndex++] = code;
                }
                else
                {
                    bytes[byteIndex++] = Question;
                }
            }

            return byteIndex - start;
        }

        public override int GetCharCount(byte[] bytes, int index, int count)
        {
            return GetChars(bytes, index, count, null, 0);
        }

        /// <summary>
        /// Decodes the septets; with a null array only counts. An escape followed by a code outside
        /// the extension table gives the default character of that code, a byte above 0x7F gives
        /// '?'.
        /// </summary>
        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
        {
            int start = charIndex;
            int end = byteIndex + byteCount;
            for (int i = byteIndex; i < end; i++)
            {
                char decoded;
                if (bytes[i] == Escape && i + 1 < end)
                {
                    i++;
                    if (!ExtensionChars.TryGetValue(bytes[i], out decoded))
                    {
                        decoded = DefaultChar(bytes[i]);
                    }
                }
                else
                {
                    decoded = DefaultChar(bytes[i]);
                }

                if (chars != null)
                {
                    chars[charIndex] = decoded;
                }

                charIndex++;
            }

            return charIndex - start;
        }

        private static char DefaultChar(byte code)
        {
            return code < DefaultAlphabet.Length ? DefaultAlphabet[code] : '?';
        }

        public override int GetMaxByteCount(int charCount)
        {
            return charCount * 2;
        }

        public override int GetMaxCharCount(int byteCount)
        {
            return byteCount;
        }
    }
}
