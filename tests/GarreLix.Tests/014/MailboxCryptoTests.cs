using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Pop3Downloader.ViewModels;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>
   /// 014's master key: the stored hash, the account passwords kept as hex ciphertext and the encrypted
   /// mailbox-set files, all under the Rijndael cipher that the key derives.
   /// </summary>
   public class MailboxCryptoTests : IDisposable
   {
      readonly string file = Path.Combine(Path.GetTempPath(), "pop014-" + Guid.NewGuid().ToString("N") + ".mailboxes");

      public void Dispose()
      {
	 if (File.Exists(file)) File.Delete(file);
      }

      [Fact]
      public void MasterKeyHashIsUpperCaseSha256HexAndEmptyWithoutAKey()
      {
	 Assert.Equal("4F8B42C22DD3729B519BA6F68D2DA7CC5B2D606D05DAED5AD5128CC03E6C6358", MailboxCrypto.ComputePassphraseHash("abc"));
	 Assert.Equal("", MailboxCrypto.ComputePassphraseHash(""));
	 Assert.Equal("", MailboxCrypto.ComputePassphraseHash(null));
      }

      [Fact]
      public void StoredMasterKeyHashIsNotTheCipherKeyAndTheEarlierFormStillMatches()
      {
	 string key = BitConverter.ToString(MailboxCrypto.InitializeCipher("master").Key).Replace("-", "");

	 Assert.NotEqual(key, MailboxCrypto.ComputePassphraseHash("master"));
	 Assert.True(MailboxCrypto.MatchesPassphraseHash("master", MailboxCrypto.ComputePassphraseHash("master")));
	 Assert.True(MailboxCrypto.MatchesPassphraseHash("master", key));
	 Assert.False(MailboxCrypto.MatchesPassphraseHash("other", key));
      }

      static string TryDecrypt(string key, string stored)
      {
	 try { return MailboxCrypto.DecryptPassword(MailboxCrypto.InitializeCipher(key), stored); }
	 catch (CryptographicException) { return null; }
      }

      [Fact]
      public void AccountPasswordIsStoredAsHexCiphertextThatOnlyTheSameKeyOpens()
      {
	 string stored = MailboxCrypto.EncryptPassword(MailboxCrypto.InitializeCipher("master"), "pässwörd");

	 Assert.Matches("^([0-9A-F]{64})+$", stored);
	 Assert.DoesNotContain(BitConverter.ToString(Encoding.UTF8.GetBytes("pässwörd")).Replace("-", ""), stored);
	 Assert.Equal("pässwörd", TryDecrypt("master", stored));
	 Assert.NotEqual("pässwörd", TryDecrypt("other", stored));
      }

      [Fact]
      public void MailboxSetFileIsEncryptedAndReadsBackOnlyWithTheSameKey()
      {
	 var doc = new XmlDocument();
	 doc.LoadXml("<mailboxes root_store_path=\"C:\\Mail\" passphrase_hash=\"AB\"><mailbox id=\"1\" name=\"Work\" host=\"pop.example.com\" /></mailboxes>");

	 MailboxCrypto.SaveEncrypted(MailboxCrypto.InitializeCipher("master"), doc, file);

	 Assert.DoesNotContain("mailbox", Encoding.UTF8.GetString(File.ReadAllBytes(file)));
	 Assert.Equal(doc.OuterXml, MailboxCrypto.LoadEncrypted(MailboxCrypto.InitializeCipher("master"), file).OuterXml);
	 Assert.ThrowsAny<Exception>(() => MailboxCrypto.LoadEncrypted(MailboxCrypto.InitializeCipher("other"), file));
      }
   }
}
