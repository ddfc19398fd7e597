/*
 * Wraps an RSA provider bound to a named machine-level key container, so every instance on the
 * same machine works with the same persisted key pair. GenerateKeyFiles exports that pair as XML
 * files. EncryptData loads the private-key file back into the provider before encrypting, so that
 * file must already exist in the given folder. Both methods swallow every exception and report
 * failure through their return value.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace WELTERIX.Common.Util
{
    public class AssymmetricCryptography
    {
        private RSACryptoServiceProvider rsa;

        public AssymmetricCryptography()
        {
            CspParameters cspParam = new CspParameters(1);

            cspParam.KeyContainerName = "SyvatorFinanceContainer";
            cspParam.Flags = CspProviderFlags.UseMachineKeyStore;
            cspParam.ProviderName = "Microsoft Strong Cryptographic Provider";

            rsa = new RSACryptoServiceProvider(cspParam);
        }

        public bool GenerateKeyFiles(String destinationFolder)
        {
            try
            {
                StreamWriter oStreamWriter = new StreamWriter(destinationFolder + "\\publicKey.xml");
                String strPublicKey = rsa.ToXmlString(false);

                oStreamWriter.Write(strPublicKey);
                oStreamWriter.Close();
                oStreamWriter.Dispose();


                // The public file is written first, so if this second write fails, publicKey.xml
                // stays on disk while the method returns false.
                StreamWriter oStreamWriterPrivateKey = new StreamWriter(destinationFolder + "\\privateKey.xml");
                String strPrivateKey = rsa.ToXmlString(true);

                oStreamWriterPrivateKey.Write(strPrivateKey);
                oStreamWriterPrivateKey.Close();
                oStreamWriterPrivateKey.Dispose();

                return true;
            }
            catch
            {
                return false;
            }
        }

        public String EncryptData(String data, String privateKeyFolder)
        {
            try
            {
                StreamReader oStreamReader = new StreamReader(privateKeyFolder + "\\privateKey.xml");
                String strPrivateKey = oStreamReader.ReadToEnd();

                rsa.FromXmlString(strPrivateKey);
                oStreamReader.Close();
                oStreamReader.Dispose();

                byte[] dataToEncrypt = UTF8Encoding.UTF8.GetBytes(data);
                // Without OAEP, PKCS#1 v1.5 padding limits input to the key size in bytes minus
                // 11; longer UTF-8 text throws and comes back as an empty string.
                Byte[] encryptedData = rsa.Encrypt(dataToEncrypt, false);

                return Convert.ToBase64String(encryptedData);
            }
            catch
            {
                return String.Empty;
            }
        }
    }
}
