using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Galrilix.Network.Emails.ViewModels
{
  /// <summary>
  /// The master-key cryptography of MailboxViewModel, MailAccount and MailAccountViewModel, moved
  /// out of those WPF-bound classes so that it runs without PresentationCore: the passphrase hash,
  /// the Rijndael cipher, the hex-encoded account passwords and the encrypted mailbox-set files
  /// (*.mailboxes).
  /// </summary>
  public static class MailboxCrypto
  {
    /// <summary>Rijndael with a 256-bit block, CBC/PKCS7; key = SHA256(passphrase), IV = SHA256 of a constant.</summary>
    public static RijndaelManaged DeriveCipherKey(string passphrase)
    {
      SHA256Managed sha = new SHA256Managed();
      byte[] ivBytes = sha.ComputeHash(ASCIIEncoding.ASCII.GetBytes("www.vendor.example"));

      byte[] keyBytes = sha.ComputeHash(ASCIIEncoding.ASCII.GetBytes(passphrase));

      RijndaelManaged cipher = new RijndaelManaged();
      cipher.BlockSize   = 256 ;
      cipher.IV          = ivBytes ;
      cipher.Key         = keyBytes ;
      cipher.Mode        = System.Security.Cryptography.CipherMode.CBC;
      cipher.Padding     = PaddingMode.PKCS7;
      return cipher;
    }

    /// <summary>
    /// SHA-256 of the cipher key, upper-case hex, so that the stored hash is not the key itself; an
    /// empty passphrase gives "".
    /// </summary>
    public static string HashPassphrase(string phrase)
    {
      if ( string.IsNullOrEmpty(phrase) )
        return "";

      SHA256Managed      sha = new SHA256Managed();
      byte[] hashBytes = sha.ComputeHash(sha.ComputeHash(ASCIIEncoding.ASCII.GetBytes(phrase)));

      string result = "";
      for ( int i=0; i<hashBytes.Length; ++i )
      {
        byte val = hashBytes[i];
        result += val.ToString("X2");
      }
      return result;
    }

    /// <summary>Whether phrase is the passphrase of a stored hash, also of one kept in the earlier form, the hex of the cipher key.</summary>
    public static bool MatchesPassphraseHash(string phrase, string hash)
    {
      return HashPassphrase(phrase) == hash || ( ! string.IsNullOrEmpty(phrase) && ToHexString(DeriveCipherKey(phrase).Key) == hash );
    }

    /// <summary>The stored form of an account password: hex of its UTF-8 cipher text.</summary>
    public static string EncryptPassword(RijndaelManaged cipher, string password)
    {
      byte[] buf = Encoding.UTF8.GetBytes(password);
      var cipherText = cipher.CreateEncryptor().TransformFinalBlock(buf, 0, buf.Length);
      return ToHexString(cipherText);
    }

    public static string DecryptPassword(RijndaelManaged cipher, string encryptedPassword)
    {
      byte[] buf = FromHexString(encryptedPassword);
      var plain = cipher.CreateDecryptor().TransformFinalBlock(buf, 0, buf.Length);
      return Encoding.UTF8.GetString(plain);
    }

    /// <summary>A mailbox-set file is the whole settings document, encrypted.</summary>
    public static XmlDocument ReadEncryptedConfig(RijndaelManaged cipher, string fileName)
    {
        FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
        ICryptoTransform decryptor = cipher.CreateDecryptor();
        byte[] dataCrypted = new byte[fs.Length];
        fs.Read(dataCrypted, 0, dataCrypted.Length);
        fs.Close();

        MemoryStream target = new MemoryStream(decryptor.TransformFinalBlock(dataCrypted , 0 , dataCrypted.Length));
        target.Position = 0;

        XmlDocument      dst_doc = new XmlDocument();
        dst_doc.Load(target);
        return dst_doc;
    }

    public static void WriteEncryptedConfig(RijndaelManaged cipher, XmlDocument doc, string fileName)
    {
      ICryptoTransform encryptor = cipher.CreateEncryptor();

      MemoryStream stream = new MemoryStream();
      doc.Save(stream);
      stream.Position = 0;

      // copy all the content
      byte[] encrypted = encryptor.TransformFinalBlock(stream.GetBuffer(), 0, (int)stream.Length);


      FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
      fs.Write(encrypted, 0, encrypted.Length);
      fs.Close();
    }

    /// <summary>
    /// Two uppercase hex digits per byte, for example { 0x0A, 0xFF } becomes "0AFF". FromHexString
    /// reverses it.
    /// </summary>
    public static String ToHexString(Byte[] bytes)
    {
      string res = "";
      foreach (var bt in bytes)
        res += bt.ToString("X2");

      return res;
    }

    /// <summary>
    /// A trailing odd character is ignored: "0AF" gives { 0x0A }. A pair that is not hex throws
    /// FormatException.
    /// </summary>
    public static Byte[] FromHexString(String hex)
    {
      Byte[] foo = new Byte[hex.Length / 2];
      for (int i = 0; i < (hex.Length / 2); i++)
        foo[i] = Byte.Parse(hex.Substring(2 * i, 2), NumberStyles.AllowHexSpecifier);

      return foo;
    }
  }
}
