using System;
using System.Security.Cryptography;
using System.Text;

namespace SolveVan
{
    /// <summary>
    /// AES-128 in CBC mode with PKCS7 padding. The key is the first 16 UTF-8 bytes of the given
    /// string, zero-filled when shorter, and the IV is the same bytes. Output is therefore
    /// deterministic: equal input always gives equal Base64.
    /// </summary>
    class CRHelper
    {
        string SECRET_KEY = string.Empty;

        #region (Constructor)

        public CRHelper(string key)
        {
            SECRET_KEY = key;
        }

        #endregion (Constructor)

        #region (Decrypt)

        /// <summary>
        /// This function will used to decrypt given string use default key
        /// </summary>
        /// <param name="textToDecrypt">Text to be decrypt</param>
        /// <returns>Decrypted Value</returns>
        public string Decrypt(string textToDecrypt)
        {
            // Call Process
            return Decrypt(textToDecrypt, SECRET_KEY);
        }

        #endregion (Decrypt)

        #region (Convert Name Direct Function)

        public string name_encrypt(string text)
        {
            return Encrypt(text,SECRET_KEY);
        }

        public string name_decrypt(string text)
        {
            return Decrypt(text, SECRET_KEY);
        }

        #endregion (Convert Name Direct Function)

        #region (Decrypt Core)

        /// <summary>
        /// This function will used to decrypt given string and Key
        /// </summary>
        /// <param name="textToDecrypt">Text to be decrypt</param>
        /// <param name="key">Security Key</param>
        /// <returns>Decrypted Value</returns>
        private string Decrypt(string textToDecrypt, string key)
        {
            try
            {
                // "" and "0" return "0" without decrypting. Bad Base64, a wrong key or bad padding
                // return null instead of throwing.
                string decryptedString = "0";

                // Check given text and KEY
                if (textToDecrypt != "" && textToDecrypt != "0")
                {
                    // Create Manager
                    RijndaelManaged rijndaelCipher = new RijndaelManaged();
                    rijndaelCipher.Mode = CipherMode.CBC;   // for Android
                    rijndaelCipher.Padding = PaddingMode.PKCS7; // for Android
                    rijndaelCipher.KeySize = 0x80;
                    rijndaelCipher.BlockSize = 0x80;

                    // convert text to be decryp to bytes
                    byte[] encryptedData = Convert.FromBase64String(textToDecrypt);

                    // convert KEY to bytes
                    byte[] pwdBytes = Encoding.UTF8.GetBytes(key);

                    // convert KEY bytes to ass-128 bit
                    byte[] keyBytes = new byte[0x10]; // 128 bit
                    // Longer keys are cut to 16 bytes, so keys that differ only after byte 16 act
                    // alike. A 10-byte key gets 6 trailing zero bytes.
                    int len = pwdBytes.Length;

                    if (len > keyBytes.Length)
                    {
                        len = keyBytes.Length;
                    }
                    System.Array.Copy(pwdBytes, keyBytes, len);

                    // set key and verify bytes
                    rijndaelCipher.Key = keyBytes;
                    // Encrypt derives its IV the same way; both must change together or stored
                    // values stop decrypting.
                    rijndaelCipher.IV = keyBytes;

                    // Decryption
                    byte[] plainText = rijndaelCipher.CreateDecryptor().TransformFinalBlock(encryptedData, 0, encryptedData.Length);

                    // convert decripted byte to string
                    decryptedString = Encoding.UTF8.GetString(plainText);
                }
                return decryptedString;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion (Decrypt Core)

        #region (Encrypt)

        /// <summary>
        /// This function will used to Encrypt given string use default key
        /// </summary>
        /// <param name="textToEncrypt">Text to be Encrypt</param>
        /// <returns>Encrypted Value</returns>
        public string Encrypt(string textToEncrypt)
        {
            // Call Process
            return Encrypt(textToEncrypt, SECRET_KEY);
        }

        /// <summary>
        /// This function will used to Encrypt given string and Key
        /// </summary>
        /// <param name="textToEncrypt">Text to be Encrypt</param>
        /// <param name="key">Security Key</param>
        /// <returns>Encrypted Value</returns>
        private string Encrypt(string textToEncrypt, string key)
        {
            // Check given text
            if (textToEncrypt == null)
                textToEncrypt = "";

            // Create Manager
            RijndaelManaged rijndaelCipher = new RijndaelManaged();

            rijndaelCipher.Mode = CipherMode.CBC; // cipher block chaining for android
            rijndaelCipher.Padding = PaddingMode.PKCS7; // privacy-enhanced mail for android

            rijndaelCipher.KeySize = 0x80; // 128 bit
            rijndaelCipher.BlockSize = 0x80; // 128 bit

            // Split key and bytes
            byte[] pwdBytes = System.Text.Encoding.UTF8.GetBytes(key);
            // Ciphertext is the text length rounded up to the next 16-byte multiple, and always at
            // least one block bigger. 5 bytes give 16 (24 Base64 chars), 16 bytes give 32 (44
            // chars), and null or empty still gives 24 chars.
            byte[] keyBytes = new byte[0x10]; // 128 bit
            int len = pwdBytes.Length;

            if (len > keyBytes.Length)
            {
                len = keyBytes.Length;
            }
            System.Array.Copy(pwdBytes, keyBytes, len);

            // Set Manger key and verification bytes
            rijndaelCipher.Key = keyBytes;
            rijndaelCipher.IV = keyBytes;

            // Manger Initializing
            ICryptoTransform transform = rijndaelCipher.CreateEncryptor();

            // Convert String to byte
            byte[] plainText = Encoding.UTF8.GetBytes(textToEncrypt);

            // encrypt to get cipher text
            return Convert.ToBase64String(transform.TransformFinalBlock(plainText, 0, plainText.Length));
        }

        #endregion (Encrypt)
    }
}
