/*
 * Converts a path to its Windows 8.3 short form through the kernel32 GetShortPathName call and
 * turns a zero return into an exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    public static class PathHelper
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int GetShortPathName(
            [MarshalAs(UnmanagedType.LPTStr)]
               string path,
            [MarshalAs(UnmanagedType.LPTStr)]
		          StringBuilder shortPath,
            int shortPathLength);

        public static string GetShortPathName(this string path)
        {
            StringBuilder result = new StringBuilder(500);
            // The buffer holds 500 characters; a zero return means failure, and Win32 error 2
            // (file not found) gets its own message because a short name exists only for an
            // existing file or folder.
            if (GetShortPathName(path, result, result.Capacity) == 0)
            {
                int error = Marshal.GetLastWin32Error();
                if (error == 2)
                    throw new Exception("Since the file/folder doesn't exist yet, the system can't generate short name.");
                throw new Exception("GetShortPathName Win32 error is " + Marshal.GetLastWin32Error());
            }

            return result.ToString();
        }
    }
}
