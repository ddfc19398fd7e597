/*
 * Hashes a string with MD5 after prefixing a class-wide salt and a per-call salt, and returns the
 * digest as 32 lowercase hex characters.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;


namespace IxnoZa.Util
{
    public class MD5
    {
        readonly static string salt = "SALT_PLACEHOLDER";

        public static string Convert(string data, string salt)
        {
            // The parameter hides the static field, so MD5.salt names the class-wide value, and
            // the parameter follows it.
            string txtSalt = MD5.salt + salt + data;


            Encoding iso = Encoding.GetEncoding(1252);
            byte[] utf = iso.GetBytes(txtSalt);

            MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();

            byte[] hash = md5Provider.ComputeHash(utf);
            StringBuilder output = new StringBuilder();

            for (int i = 0; i < hash.Length; ++i)
                output.Append(hash[i].ToString("x2"));

            return output.ToString();
        }
    }
}
