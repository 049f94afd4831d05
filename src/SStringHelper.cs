using System;
using System.Linq;
using System.Security;
using System.Runtime.InteropServices;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    public static class SStringHelper
    {

        /// <summary>
        /// Initialize a SecureString from a string. If string is null or empty, return null
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static SecureString Initialize(string str)
        {
            // Null and empty input both yield null, so callers cannot tell an empty secret from an
            // absent one.
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }

            SecureString sstring = new SecureString();
            foreach (char c in str.ToCharArray())
            {
                sstring.AppendChar(c);
            }
            // Read-only prevents later changes to the shared instance.
            sstring.MakeReadOnly();

            return sstring;
        }

        /// <summary>
        /// Return a readOnly copy of a SecureString.
        /// </summary>
        /// <param name="sstring"></param>
        public static SecureString Initialize(SecureString sstring)
        {
            if (sstring == null)
            {
                return null;
            }

            // Copy gives an independent instance, so making it read-only leaves the caller's one
            // unchanged.
            var retSStr = sstring.Copy();
            retSStr.MakeReadOnly();

            return retSStr;
        }

        /// <summary>
        /// Return an uncruted string from a SecureString
        /// Warning, the return string should not be stored
        /// </summary>
        /// <param name="sstring"></param>
        /// <returns></returns>
        public static string Decode(this SecureString sstring)
        {
            if (sstring == null)
            {
                // A null SecureString decodes to the empty string, not null.
                return String.Empty;
            }
            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.SecureStringToGlobalAllocUnicode(sstring);
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                // Zeroes the unmanaged buffer before freeing it so the plain text does not stay in
                // memory; this also runs when the pointer is still zero.
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }

        /// <summary>
        /// Return if the SecureString is set (not null)
        /// </summary>
        /// <param name="sstring"></param>
        /// <returns></returns>
        public static bool IsSet(this SecureString sstring)
        {
            return sstring != null;
        }

        /// <summary>
        /// Compare attributed string with given string
        /// </summary>
        /// <param name="sstring"></param>
        /// <param name="str"></param>
        /// <param name="checkCase"></param>
        /// <returns></returns>
        public static bool IsSame(this SecureString sstring, string str, bool checkCase)
        {
            // Decodes to a plain managed string for the comparison; a null SecureString compares
            // as the empty string.
            return string.Equals(sstring.Decode(), str, checkCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
        }


        /// <summary>
        /// Return a display text of the SecureString, without the dots. It does not reveal the content.
        /// </summary>
        /// <param name="sstring"></param>
        /// <returns></returns>
        public static string Display(this SecureString sstring)
        {
            if (sstring != null)
            {
                // SecureString.ToString gives the type name, not the content, so this shows the
                // type name with its dots removed.
                return sstring.ToString().Replace(".", "");
            }
            return string.Empty;
        }

        /// <summary>
        /// Return a reverse string for given SecureString
        /// </summary>
        /// <param name="sstring"></param>
        /// <returns></returns>
        public static string Reverse(this SecureString sstring)
        {
            // Reverses the display text, not the protected content.
            string s = sstring.Display();
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }
            char[] cArr = s.ToCharArray();
            Array.Reverse(cArr);
            return new string(cArr);
        }
    }
}
