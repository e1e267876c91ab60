/*
 * Holds the two strings AesCipher reads: Passphrase is hashed into the IV and Salt into the key.
 */
namespace GarreLix.Resources.Encoders
{
    public class SecretKey : CipherKey
    {
        public string Passphrase = "____RANDOM_A____";

        public string Salt = "____RANDOM_B____";

        public SecretKey()
        {
        }

        public SecretKey(string passphrase, string salt)
        {
            Passphrase = passphrase;
            Salt = salt;
        }
    }
}
