using System;
using System.IO;
using System.Xml;
using GarreLix.Serialization.Exceptions;
using GarreLix.Serialization.ValueConverters;

namespace GarreLix.Serialization.Xml
{
    /// <summary>
    /// XML form of a simple key of a dictionary at the root of a graph: the "k" attribute of its
    /// "r" entry element. Written for the missing class from its callers in XmlDataSerializer.
    /// </summary>
    public class EntryNode : ValueNode
    {
        public override bool ReadFrom(Stream stream)
        {
            XmlReader reader = XmlDataSerializer.Readers[stream];
            if (!reader.MoveToAttribute("k")) return false;
            string text = reader.Value;
            reader.MoveToElement();
            bool succeeded;
            if (SerializerBase.HasValueSerializer(type))
            {
                value = Activator.CreateInstance(type);
                (value as IValueCodec).Parse(text, out succeeded);
            }
            else value = TypeStringConverter.ConvertFromString(type, text, out succeeded);
            if (!succeeded) throw new UnknownContainerException();
            return true;
        }

        public override void WriteTo(Stream stream)
        {
            XmlWriter writer = XmlDataSerializer.Writers[stream];
            writer.WriteStartAttribute("k");
            XmlValueSerializer.WriteValue(writer, type, value);
            writer.WriteEndAttribute();
        }
    }
}
