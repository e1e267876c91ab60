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
         Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", MailboxCrypto.HashPassphrase("abc"));
         Assert.Equal("", MailboxCrypto.HashPassphrase(""));
         Assert.Equal("", MailboxCrypto.HashPassphrase(null));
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
