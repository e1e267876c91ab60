using System;
using System.Runtime.Serialization;

namespace GarreLix.Serialization.Exceptions
{
    /// <summary>
    /// The exception that is thrown when a serialization or deserialization process fails.
    /// </summary>
    public class SerializationFailureException2 : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SerializationFailureException2"/> class.
        /// </summary>
        public SerializationFailureException2()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializationFailureException2"/> class with a specified error message.
        /// </summary>
        /// <param name="Message">The message that describes the error.</param>
        public SerializationFailureException2(string Message) : base(Message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializationFailureException2"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="Message">The message that describes the error.</param>
        /// <param name="InnerException">The exception that is the cause of the current exception.</param>
        public SerializationFailureException2(string Message, Exception InnerException) : base(Message, InnerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializationFailureException2"/> class with serialized data.
        /// </summary>
        /// <param name="Info">The object that holds the serialized object data.</param>
        /// <param name="Context">The contextual information about the source or destination.</param>
        public SerializationFailureException2(SerializationInfo Info, StreamingContext Context) : base(Info, Context)
        {
        }
    }
}
