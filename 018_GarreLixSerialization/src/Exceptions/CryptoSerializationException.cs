/*
 * Declares an exception type that adds no fields or behaviour to System.Exception, only forwarding
 * its four constructor forms.
 */
namespace GarreLix.Serialization.Exceptions
{
    public class CryptoSerializationException : System.Exception
    {
        public CryptoSerializationException() {}
        public CryptoSerializationException(string message) : base(message) {}
        public CryptoSerializationException(string message, System.Exception innerException) : base(message, innerException) {}
        /// <summary>
        /// Restores a serialized instance by handing info and context to the base; nothing else is
        /// read because the class stores no state.
        /// </summary>
        public CryptoSerializationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
    }
}
