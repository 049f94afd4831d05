using System;
using System.Collections.Generic;



namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    public static class StringExt
    {
        /// <summary>
        /// Truncates the specified value and appends three periods (...) to indicate truncation. 
        /// </summary>
        /// <param name="value">The string to truncated</param>
        /// <param name="maxLength">The maximum permissible value length, excluding the length of the suffix.</param>
        /// <param name="suffix">The string to append</param>
        public static string Truncate(this string value, int maxLength, string suffix = "...")
        {
            // A zero or negative length gives the empty string even for null input, and without
            // the suffix.
            if (maxLength <= 0)
            {
                return string.Empty;
            }
            else if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            else if (value.Length > maxLength)
            {
                // The result can be longer than maxLength by the suffix length; for example
                // "abcdef" with 3 gives "abc...".
                return value.Substring(0, maxLength) + suffix;
            }

            return value;
        }

        /// <summary>
        /// Capitalize the first letter of the string
        /// </summary>
        /// <param name="value">The string value</param>
        /// <returns>The modified string</returns>
        public static string CapitalizeFirstLetter(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            // char.ToUpper uses the current culture, the same as string.ToUpper.
            if (value.Length == 1)
                return value.ToUpper();
            else
                return char.ToUpper(value[0]) + value.Substring(1);
        }

        /// <summary>
        /// Check if the given string contains the another one.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="toCheck">String to find in the current string</param>
        /// <param name="comp">A System.StringComparison value</param>
        /// <returns>Return true if the string exits, false otherwise</returns>
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            // Throws when either string is null; an empty toCheck always matches at index 0.
            return source.IndexOf(toCheck, comp) >= 0;
        }


        /// <summary>
        /// Replace a string with a specific string comparison thype
        /// </summary>
        /// <param name="str">String where we are going to replace stuff</param>
        /// <param name="oldValue">The value to be replaced</param>
        /// <param name="newValue">The new value used to replace the string</param>
        /// <param name="comparisonType">String compararison method</param>
        /// <returns>New string</returns>
        public static string Replace(this string str, string oldValue, string newValue, StringComparison comparisonType)
        {
            // Empty input returns before oldValue is checked, so a null oldValue does not throw in
            // that case.
            if (str == null)
                throw new ArgumentNullException("str");

            if (str.Length == 0)
                return str;

            if (oldValue == null)
                throw new ArgumentNullException("oldValue");

            // An empty oldValue would match at every position and never end the loop.
            if (oldValue.Length == 0)
                throw new ArgumentException("String cannot be of zero length.");

            // if newValue is null, set it to empty string
            newValue = newValue ?? string.Empty;

            int foundAt;
            int startSearchFromIndex = 0;
            while ((foundAt = str.IndexOf(oldValue, startSearchFromIndex, comparisonType)) != -1)
            {
                // Found text of oldValue's length is removed; under a culture-aware comparison the
                // matched text can be a different length.
                str = str.Remove(foundAt, oldValue.Length)
                         .Insert(foundAt, newValue);

                // Searching resumes after the inserted text, so a newValue that contains oldValue
                // is not replaced again; "aa" with "a" to "aa" gives "aaaa".
                startSearchFromIndex = foundAt + newValue.Length;
                // IndexOf with a start index equal to the length returns -1 anyway, so this only
                // ends the loop early.
                if (startSearchFromIndex == str.Length)
                {
                    break;
                }
            }

            return str;
        }
    }



    /// <summary>
    /// String sorter implementation
    /// </summary>
    public class StringSorter : IComparer<string>
    {
        /// <summary>
        /// Override the Compare method an make the object sortable
        /// </summary>
        #region IComparer<string> Members
        public int Compare(string x, string y)
        {
            // A null sorts before any string.
            if (x == null)
            {
                return y == null ? 0 : -1;
            }
            if (y == null)
            {
                return 1;
            }
            int len1 = x.Length;
            int len2 = y.Length;
            int marker1 = 0;
            int marker2 = 0;
            // Walk through two the strings with two markers.
            while (marker1 < len1 && marker2 < len2)
            {
                char ch1 = x[marker1];
                char ch2 = y[marker2];
                // Some buffers we can build up characters in for each chunk.
                char[] space1 = new char[len1];
                int loc1 = 0;
                char[] space2 = new char[len2];
                int loc2 = 0;
                // Walk through all following characters that are digits or
                // characters in BOTH strings starting at the appropriate marker.
                // Collect char arrays.
                do
                {
                    space1[loc1++] = ch1;
                    marker1++;

                    if (marker1 < len1)
                    {
                        ch1 = x[marker1];
                    }
                    else
                    {
                        break;
                    }
                }
                while (char.IsDigit(ch1) == char.IsDigit(space1[0]));

                do
                {
                    space2[loc2++] = ch2;
                    marker2++;

                    if (marker2 < len2)
                    {
                        ch2 = y[marker2];
                    }
                    else
                    {
                        break;
                    }
                }
                while (char.IsDigit(ch2) == char.IsDigit(space2[0]));
                // If we have collected numbers, compare them numerically.
                // Otherwise, if we have strings, compare them alphabetically.
                string str1 =new string(space1, 0, loc1);
                string str2 =new string(space2, 0, loc2);

                int result;
                long val1, val2;
                // Digit runs compare by value, so "item2" sorts before "item10"; a run that
                // overflows long falls back to ordinal comparison.
                if (long.TryParse(str1, out val1) && long.TryParse(str2, out val2))
                {
                    // Equal values with different leading zeros, such as "01" and "1", compare as
                    // equal here.
                    result = val1.CompareTo(val2);
                }
                else
                {
                    result = string.Compare(str1, str2, StringComparison.Ordinal);
                }

                if (result != 0)
                {
                    return result;
                }
            }

            // When every chunk compares equal, the shorter string sorts first.
            return len1 - len2;
        }

        #endregion
    }
}
