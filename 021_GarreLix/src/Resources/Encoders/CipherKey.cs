namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// The key handed to every Encode and Decode; each cipher reads its own kind of key from it
    /// (AesCipher takes a SecretKey).
    /// </summary>
    public abstract class CipherKey
    {
    }

    /// <summary>
    /// Common base of the chains, so that a chain can hand out the steps inside it.
    /// </summary>
    public abstract class EncodingStep
    {
        /// <summary>
        /// A new copy of the chain's next step; null when the chain names none.
        /// </summary>
        public virtual EncodingStep CreateNext()
        {
            return null;
        }
    }

    /// <summary>
    /// Closes a chain: the chain type that ends in it has no inner chain.
    /// </summary>
    public class EncodingTerminal : NullEncoder
    {
    }
}
