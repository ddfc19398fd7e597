using System.Security.Cryptography;
using System.Text;

namespace WELTERIX.Common.Util
{
    /// <summary>
    /// Password hashing for the logon and the password columns: the SHA-1 of the UTF-8 text.
    /// </summary>
    public static class Criptography
    {
        /// <summary>
        /// A null text gives null, which callers treat as "no password".
        /// </summary>
        public static byte[] Encrypt(string text)
        {
            if (text == null)
                return null;

            using (SHA1 sha1 = SHA1.Create())
            {
                return sha1.ComputeHash(Encoding.UTF8.GetBytes(text));
            }
        }
    }
}
