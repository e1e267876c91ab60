using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Pop3Downloader.ViewModels
{
    /// <summary>
    /// The master-key cryptography of MailboxViewModel and MailAccountViewModel, moved out of those WPF-bound classes
    /// so that it runs without PresentationCore: the passphrase hash, the Rijndael cipher, the hex-encoded account
    /// passwords and the encrypted mailbox-set files (*.mailboxes).
    /// </summary>
    public static class MailboxCrypto
    {
        /// <summary>
        /// Upper-case hex of SHA-256 of the cipher key, so that the stored hash is not the key itself; an empty
        /// passphrase gives "".
        /// </summary>
        public static String ComputePassphraseHash(string _passphrase_text)
        {
            if (String.IsNullOrEmpty(_passphrase_text))
                return "";

            SHA256Managed hasher = new SHA256Managed();

            byte[] crptBytesPassphrase = hasher.ComputeHash(hasher.ComputeHash(Encoding.ASCII.GetBytes(_passphrase_text)));

            string hash = "";

            foreach (byte __byte in crptBytesPassphrase)
                hash += __byte.ToString("X2");

            return hash;
        }

        /// <summary>Whether the passphrase matches a stored hash, also one kept in the earlier form, the hex of the cipher key.</summary>
        public static bool MatchesPassphraseHash(string _passphrase_text, string hash)
        {
            return ComputePassphraseHash(_passphrase_text) == hash
                || (!String.IsNullOrEmpty(_passphrase_text) && ToHex(InitializeCipher(_passphrase_text).Key) == hash);
        }

        public static RijndaelManaged InitializeCipher(string _mainPasswordText)
        {
            SHA256Managed sha = new SHA256Managed();

            byte[] _IV = sha.ComputeHash(Encoding.ASCII.GetBytes("www.vendor-site.example"));
            byte[] _key = sha.ComputeHash(Encoding.ASCII.GetBytes(_mainPasswordText));


            RijndaelManaged _rijndaelManagedProvider = new RijndaelManaged();
            _rijndaelManagedProvider.BlockSize = 256;
            _rijndaelManagedProvider.IV = _IV;
            _rijndaelManagedProvider.Key = _key;
            _rijndaelManagedProvider.Mode = System.Security.Cryptography.CipherMode.CBC;
            _rijndaelManagedProvider.Padding = PaddingMode.PKCS7;
            return _rijndaelManagedProvider;
        }

        /// <summary>The stored form of an account password: upper-case hex of its UTF-8 ciphertext.</summary>
        public static string EncryptPassword(RijndaelManaged cipher, string password)
        {
            var plain = System.Text.Encoding.UTF8.GetBytes(password);

            var encrypted = cipher.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
            return ToHex(encrypted);
        }

        public static string DecryptPassword(RijndaelManaged cipher, string encryptedPassword)
        {
            byte[] encrypted = FromHex(encryptedPassword);

            byte[] decrypted = cipher.CreateDecryptor().TransformFinalBlock(encrypted, 0, encrypted.Length);
            return System.Text.Encoding.UTF8.GetString(decrypted);
        }

        /// <summary>
        /// Two upper-case hex digits per byte: {0x0A, 0xFF} gives "0AFF".
        /// </summary>
        static string ToHex(byte[] data)
        {
            string hex = "";
            foreach (byte b in data) hex += b.ToString("X2");
            return hex;
        }
        /// <summary>
        /// Reverses ToHex: "0AFF" gives {0x0A, 0xFF}. An odd trailing character is ignored, and a
        /// non-hex pair makes byte.Parse throw FormatException.
        /// </summary>
        static byte[] FromHex(string hex)
        {
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < hex.Length / 2; i++)
                data[i] = byte.Parse(hex.Substring(2 * i, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            return data;
        }

        /// <summary>Writes the whole settings document, Rijndael-encrypted, as a mailbox-set file.</summary>
        public static void SaveEncrypted(RijndaelManaged Cipher, XmlDocument xmlDocument, string _fileName)
        {
            ICryptoTransform ct = Cipher.CreateEncryptor();

            System.IO.MemoryStream ms = new MemoryStream();
            xmlDocument.Save(ms);
            ms.Position = 0;

            byte[] encodedFile = ct.TransformFinalBlock(ms.GetBuffer(), 0, (int)ms.Length);

            FileStream fs = new FileStream(_fileName, FileMode.Create, FileAccess.Write);

            fs.Write(encodedFile, 0, encodedFile.Length);
            fs.Close();
        }

        /// <summary>Reads a mailbox-set file back; a wrong key throws (bad padding or no XML).</summary>
        public static XmlDocument LoadEncrypted(RijndaelManaged Cipher, string _fileName)
        {
            FileStream fs = new FileStream(_fileName, FileMode.Open, FileAccess.Read);

            ICryptoTransform ct = Cipher.CreateDecryptor();

            byte[] decoded = new byte[fs.Length];

            fs.Read(decoded, 0, decoded.Length);
            fs.Close();

            var buff = ct.TransformFinalBlock(decoded, 0, decoded.Length);

            System.IO.MemoryStream ms = new MemoryStream(buff);
            ms.Position = 0;

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;

            xmlDocument.Load(ms);
            return xmlDocument;
        }
    }
}
