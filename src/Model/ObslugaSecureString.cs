/*
 * Turns SecureString values into ordinary strings so they can be compared or handed to APIs that
 * need text, and always zeroes and frees the unmanaged copy made on the way.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Magazyn.Model
{
    /// <summary>
    /// Reads and compares the passwords that the password boxes hand over as SecureString.
    /// </summary>
    public static class ObslugaSecureString
    {
        public static bool IsEqualTo(SecureString pierwszy, SecureString drugi)
        {
            // String equality is ordinal, so case and every character count.
            return SecureStringToString(pierwszy) == SecureStringToString(drugi);
        }

        public static string SecureStringToString(SecureString tekst)
        {
            IntPtr wskaznik = Marshal.SecureStringToGlobalAllocUnicode(tekst);
            try
            {
                return Marshal.PtrToStringUni(wskaznik);
            }
            finally
            {
                // Runs even when reading fails, so the unmanaged copy never stays in memory.
                Marshal.ZeroFreeGlobalAllocUnicode(wskaznik);
            }
        }
    }
}
