/*
 * Declares an exception type that adds no state of its own; each constructor only forwards its
 * arguments to Exception.
 */
using System;

namespace GarreLix.Serialization.Exceptions
{
    public class GatewaySerializationException : Exception
    {
        public GatewaySerializationException()
        {
        }

        public GatewaySerializationException(string message) : base(message)
        {
        }

        public GatewaySerializationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Hands the serialized data to the Exception base so that its message and inner exception
        /// are restored when an instance is deserialized.
        /// </summary>
        public GatewaySerializationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
