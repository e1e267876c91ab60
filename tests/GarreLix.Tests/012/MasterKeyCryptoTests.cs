using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using Galrilix.Network.Emails.ViewModels;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>012's master key: passphrase hash, stored account passwords and encrypted mailbox-set files (MailboxCrypto).</summary>
   public class MasterKeyCryptoTests
   {
      [Fact]
      public void PassphraseHashIsUpperHexSha256AndEmptyForNoPassphrase()
      {
         Assert.Equal("4F8B42C22DD3729B519BA6F68D2DA7CC5B2D606D05DAED5AD5128CC03E6C6358", MailboxCrypto.HashPassphrase("abc"));
         Assert.Equal("", MailboxCrypto.HashPassphrase(""));
         Assert.Equal("", MailboxCrypto.HashPassphrase(null));
      }

      [Fact]
      public void StoredPassphraseHashIsNotTheCipherKeyAndTheEarlierFormStillMatches()
      {
         string key = MailboxCrypto.ToHexString(MailboxCrypto.DeriveCipherKey("master").Key);

         Assert.NotEqual(key, MailboxCrypto.HashPassphrase("master"));
         Assert.True(MailboxCrypto.MatchesPassphraseHash("master", MailboxCrypto.HashPassphrase("master")));
         Assert.True(MailboxCrypto.MatchesPassphraseHash("master", key));
         Assert.False(MailboxCrypto.MatchesPassphraseHash("other", key));
      }

      [Fact]
      public void AccountPasswordOpensOnlyWithTheSameMasterKey()
      {
         string stored = MailboxCrypto.EncryptPassword(MailboxCrypto.DeriveCipherKey("master"), "pässwörd");

         Assert.Matches("^([0-9A-F]{2})+$", stored);
         Assert.Equal(32, stored.Length / 2);   // one 256-bit block
         Assert.Equal("pässwörd", MailboxCrypto.DecryptPassword(MailboxCrypto.DeriveCipherKey("master"), stored));
         Assert.ThrowsAny<CryptographicException>(() => MailboxCrypto.DecryptPassword(MailboxCrypto.DeriveCipherKey("other"), stored));
      }

      [Fact]
      public void MailboxSetFileIsTheSettingsDocumentEncrypted()
      {
         var doc = new XmlDocument();
         doc.LoadXml("<mailboxes root_store_path=\"C:\\Mail\"><mailbox name=\"Work\" host=\"pop.example.org\" password=\"0AFF\" /></mailboxes>");
         string file = Path.GetTempFileName();
         try
         {
            MailboxCrypto.WriteEncryptedConfig(MailboxCrypto.DeriveCipherKey("master"), doc, file);

            Assert.DoesNotContain("mailbox", File.ReadAllText(file));
            Assert.Equal(doc.OuterXml, MailboxCrypto.ReadEncryptedConfig(MailboxCrypto.DeriveCipherKey("master"), file).OuterXml);
            Assert.ThrowsAny<Exception>(() => MailboxCrypto.ReadEncryptedConfig(MailboxCrypto.DeriveCipherKey("wrong"), file));
         }
         finally
         {
            File.Delete(file);
         }
      }
   }
}
