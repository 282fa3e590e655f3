using System;
using System.Security.Cryptography;
using System.Text;

namespace MacMBoxExport
{
    // Encrypts and decrypts one line of the config file
    public static class Security
    {
        /*******************************************************
        *  Function Name -  Encrypt
        *
        *  Parameters    - strText : plain text, strKey : key
        *  Returns       - Base64 text of one line
        *
        *  Description   - AES encryption with a key and IV derived from strKey
        ********************************************************/
        public static string Encrypt(string strText, string strKey)
        {
            try
            {
                using (Aes aes = CreateAes(strKey))
                {
                    byte[] byteInput = Encoding.UTF8.GetBytes(strText);
                    return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(byteInput, 0, byteInput.Length));
                }
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in Security.Encrypt func");
                throw;
            }
        }

        /*******************************************************
        *  Function Name -  Decrypt
        *
        *  Parameters    - strText : Base64 text of Encrypt, strKey : key
        *  Returns       - plain text
        *
        *  Description   - reverses Encrypt; a line that is not of Encrypt throws
        ********************************************************/
        public static string Decrypt(string strText, string strKey)
        {
            try
            {
                using (Aes aes = CreateAes(strKey))
                {
                    byte[] byteInput = Convert.FromBase64String(strText);
                    return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(byteInput, 0, byteInput.Length));
                }
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in Security.Decrypt func");
                throw;
            }
        }

        private static Aes CreateAes(string strKey)
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                byte[] byteHash = sha.ComputeHash(Encoding.UTF8.GetBytes(strKey));
                aes.Key = byteHash;
                byte[] byteIV = new byte[16];
                Array.Copy(byteHash, 16, byteIV, 0, 16);
                aes.IV = byteIV;
            }
            return aes;
        }
    }
}
