namespace Honeycomb.Shared
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    public static class StringExtensions
    {
        /// <summary>
        /// Decrypts a text that was encrypted for the current user with the data protection API (base64 of
        /// ProtectedData.Protect of its UTF-8 bytes, no entropy); an empty text stays empty.
        /// </summary>
        public static string Decrypt(this string i_Text)
        {
            if (string.IsNullOrEmpty(i_Text))
            {
                return i_Text;
            }
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(i_Text), null, DataProtectionScope.CurrentUser));
        }
    }
}
