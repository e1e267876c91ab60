using System;

// The part's exceptions that its code throws and no file defined; written from their callers.
namespace GarreLix.Serialization.Exceptions
{
    /// <summary>
    /// A document names no known container kind, or a value in it cannot be read as its type.
    /// </summary>
    public class UnknownContainerException : SerializationFailureException2
    {
        public UnknownContainerException() : base("The document holds an unknown container kind or an unreadable value.")
        {
        }
    }

    /// <summary>
    /// A type name in a document matches more than one data contract type; the message lists them.
    /// </summary>
    public class AmbiguousTypeException : SerializationFailureException2
    {
        public AmbiguousTypeException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A collection member holds elements that can be written neither as a contract nor as text.
    /// </summary>
    public class UnsupportedTypeException : SerializationFailureException2
    {
        public UnsupportedTypeException() : base("The member type cannot be serialized.")
        {
        }
    }

    /// <summary>
    /// A data member's type can be written neither as a contract nor as text.
    /// </summary>
    public class SerializationStateException : SerializationFailureException2
    {
        public SerializationStateException() : base("The member type has no data contract and no text form.")
        {
        }
    }
}
