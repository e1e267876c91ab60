using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Use AES (currently defined as RijndaelManaged) to encrypt/decrypt.
    /// Set the BlockSize == 256 bits
    /// </summary>
    public class AesCipher : BinaryToBinaryEncoder
    {
        /// <summary>
        /// Ciphers are cached per Passphrase + ":" + Salt, so each pair derives its IV and key once
        /// and later calls reuse that instance.
        /// </summary>
        private Dictionary<string, RijndaelManaged> cipherCache = new Dictionary<string, RijndaelManaged>();

        public override string ID
        {
            get { return "AES"; }
        }

        public override bool Encode(CipherKey key, byte[] data, out byte[] encrypted)
        {
            // Each call gets its own encryptor. PKCS7 always adds padding, so 40 bytes in give 64
            // out and 32 bytes in also give 64.
            ICryptoTransform encryptor = GetCipher(key).CreateEncryptor();
            // Encrypt the data array using the encryptor from the Key.
            encrypted = encryptor.TransformFinalBlock(data, 0, data.Length);
            if (Options != null) Options.data = encrypted;
            return true;
        }

        public override bool Decode(CipherKey key, byte[] encrypted, out byte[] data)
        {
            // Needs the same Passphrase and Salt used for Encode. Input length must be a multiple
            // of 32 bytes.
            ICryptoTransform decryptor = GetCipher(key).CreateDecryptor();
            // Decrypt the data array using the decryptor from the Key.
            data = decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length);
            if (Options != null) Options.data = data;
            return true;
        }

        private RijndaelManaged GetCipher(CipherKey key)
        {
            // The key must be a SecretKey. Any other CipherKey makes apiKey null, and reading
            // Passphrase below throws.
            SecretKey apiKey = key as SecretKey;

            RijndaelManaged aes;
            if (!cipherCache.TryGetValue(apiKey.Passphrase + ":" + apiKey.Salt, out aes))
            {
                SHA256Managed sha = new SHA256Managed();

                // A SHA-256 digest is 32 bytes, which matches the 256-bit block size for the IV
                // and gives a 256-bit key.
                byte[] ivBytes = sha.ComputeHash(System.Text.Encoding.ASCII.GetBytes(apiKey.Passphrase));
                byte[] keyBytes = sha.ComputeHash(System.Text.Encoding.ASCII.GetBytes(apiKey.Salt));

                aes = new RijndaelManaged();
                // Set the block size of the algorithm.
                aes.BlockSize = 256;

                // Set the input vector for the algorithm.
                aes.IV = ivBytes;

                // Set the symmetric key that is used for encryption.
                aes.Key = keyBytes;

                // Set the mode for operation of the algorithm.
                aes.Mode = CipherMode.CBC;

                // Set the padding mode used in the algorithm.
                aes.Padding = PaddingMode.PKCS7;

                cipherCache.Add(apiKey.Passphrase + ":" + apiKey.Salt, aes);
            }

            return aes;
        }

    }
}
