using System.IO;

namespace GarreLix.Serialization
{
    /// <summary>
    /// Reads one serialized document (a DocumentModel, Document or StyleResources graph) back from a
    /// stream; -1 reads from the current position. 003's StyleResources calls it.
    /// </summary>
    public interface IDocumentDeserializer
    {
        object Deserialize(Stream stream, long position);
    }

    /// <summary>
    /// The same reading contract under the name 004's DocumentLoader and DocumentStore call.
    /// </summary>
    public interface ISerializer : IDocumentDeserializer
    {
    }
}

namespace GarreLix.Serialization.Xml
{
    /// <summary>
    /// The XML serializer under the name the document readers (003/004) create.
    /// </summary>
    public class XmlDocumentSerializer : XmlDataSerializer, ISerializer
    {
    }
}
