/*
 * Reads and writes one value node as an XML element named v, using the XmlReader or XmlWriter that
 * XmlDataSerializer has registered for the given stream. Kind selects the layout inside that
 * element: plain text for a scalar, nested v items for a list of values, o elements carrying an
 * index attribute for a list of objects, and e entries for the three dictionary forms. Objects are
 * never written inline; they appear as the Index of an XmlObjectReference, and -1 marks a null.
 * ParseValue reports failure only through the parseFailed field, which ReadContent checks straight
 * after each call, throwing UnknownContainerException when it is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;
using GarreLix.Serialization.Exceptions;
using GarreLix.Serialization.ValueConverters;

namespace GarreLix.Serialization.Xml
{
    public class XmlValueSerializer : ComplexValueNode
    {

        public override
            bool ReadFrom(Stream pStream)
        {
            // The indexer lookup needs a reader already registered for this stream; ReadFrom does
            // not create one.
            XmlReader lXmlReader = XmlDataSerializer.Readers[pStream];

            if (lXmlReader.NodeType != XmlNodeType.Element) lXmlReader.MoveToElement();
            // Steps past the current node and skips text, whitespace and comments until the next
            // start or end tag, so the name test below sees a real element.
            lXmlReader.Read();
            while (lXmlReader.NodeType != XmlNodeType.Element
                && lXmlReader.NodeType != XmlNodeType.EndElement) lXmlReader.Read();

            // Returning false leaves the reader on the tag that was found, which the caller can
            // then process itself.
            if (lXmlReader.Name == "v")
            {
                EnsureMember();

                // WriteTo emits no content for a null node, which XmlWriter writes as a
                // self-closing tag, so an empty element is read back as null.
                if (!lXmlReader.IsEmptyElement) ReadContent(lXmlReader);
                else value = null;

                return true;
            }

            return false;
        }

        protected
            void ReadContent(XmlReader pXmlReader)
        {
            object lKey;
            object lItem;
            XmlObjectReference lReference;
            int lIndex;

            // Each case must mirror the layout of the matching case in WriteTo, because the reader
            // expects the same element and attribute names in the same order.
            switch (Kind)
            {
                case ValueKind.Scalar:
                    // ReadString collects the element's text, e.g. <v>42</v> with type int gives
                    // 42.
                    value = ParseValue(type, pXmlReader.ReadString());
                    if (parseFailed) throw new UnknownContainerException();
                    break;

                case ValueKind.VectorValue:
                    List<object> lItems = new List<object>();
                    if (pXmlReader.NodeType != XmlNodeType.Element) pXmlReader.MoveToElement();
                    // With no child v the list stays empty; <v><v>1</v><v>2</v></v> with type int
                    // gives [1, 2].
                    if (pXmlReader.ReadToDescendant("v"))
                    {
                        do
                        {
                            // Every item is parsed with the node's type, just as WriteTo writes
                            // each item with it.
                            lItem = ParseValue(type, pXmlReader.ReadString());
                            if (!parseFailed) lItems.Add(lItem);
                            else throw new UnknownContainerException();
                        } while (pXmlReader.ReadToNextSibling("v"));
                    }
                    valueItems = lItems.ToArray();
                    break;

                case ValueKind.Vector:
                    List<NodeItem> lReferences = new List<NodeItem>();
                    if (pXmlReader.NodeType != XmlNodeType.Element) pXmlReader.MoveToElement();
                    if (pXmlReader.ReadToDescendant("o"))
                    {
                        do
                        {
                            pXmlReader.MoveToAttribute("e");
                            // The reference comes from Parent, and only its Index is taken from
                            // this element's e attribute.
                            lReference = Parent.ReadObjectId() as XmlObjectReference;
                            // uint.Parse throws on any other negative or missing id. WriteTo
                            // writes -1 for a null entry, which is read back as a null entry.
                            if (pXmlReader.Value != "-1") lReference.Index = uint.Parse(pXmlReader.Value);
                            else lReference = null;
                            lReferences.Add(lReference);
                            // Returns from the attribute to the o element, so that
                            // ReadToNextSibling continues from the element and not from the
                            // attribute.
                            pXmlReader.MoveToElement();
                        } while (pXmlReader.ReadToNextSibling("o"));
                    }
                    vectorIds = lReferences.ToArray();
                    break;

                case ValueKind.SimpleValueDictionary:
                    List<KeyValuePair<object, object>> lValuePairs = new List<KeyValuePair<object, object>>();
                    if (pXmlReader.NodeType != XmlNodeType.Element) pXmlReader.MoveToElement();
                    if (pXmlReader.ReadToDescendant("e"))
                    {
                        do
                        {
                            pXmlReader.ReadToDescendant("k");
                            // Keys are parsed with ElementType and values with type, the same
                            // pairing WriteTo uses; <e><k>a</k><v>1</v></e> gives the pair ("a",
                            // 1).
                            lKey = ParseValue(ElementType, pXmlReader.ReadString());
                            if (parseFailed) throw new UnknownContainerException();
                            // After ReadString the reader sits on </k>; consuming it is needed so
                            // that ReadStartElement finds <v> next.
                            pXmlReader.ReadEndElement();

                            pXmlReader.ReadStartElement("v");
                            lItem = ParseValue(type, pXmlReader.ReadString());
                            if (parseFailed) throw new UnknownContainerException();
                            // Consuming </v> leaves the reader on </e>, from where
                            // ReadToNextSibling finds the next entry.
                            pXmlReader.ReadEndElement();

                            lValuePairs.Add(new KeyValuePair<object, object>(lKey, lItem));
                        } while (pXmlReader.ReadToNextSibling("e"));
                    }
                    valuePairs = lValuePairs.ToArray();
                    break;

                case ValueKind.SimpleDictionary:
                    List<KeyValuePair<object, NodeItem>> lEntries = new List<KeyValuePair<object, NodeItem>>();
                    if (pXmlReader.NodeType != XmlNodeType.Element) pXmlReader.MoveToElement();
                    if (pXmlReader.ReadToDescendant("e"))
                    {
                        do
                        {
                            lReference = Parent.ReadObjectId() as XmlObjectReference;
                            pXmlReader.MoveToAttribute("e");
                            // The e attribute is parsed as a signed int, so -1 becomes a null
                            // reference; e="3" sets Index to 3.
                            lIndex = int.Parse(pXmlReader.Value);
                            if (lIndex > -1) lReference.Index = (uint)lIndex;
                            else lReference = null;
                            pXmlReader.MoveToElement();

                            pXmlReader.ReadToDescendant("k");
                            lKey = ParseValue(ElementType, pXmlReader.ReadString());
                            if (parseFailed) throw new UnknownContainerException();
                            pXmlReader.ReadEndElement();

                            // A null reference is kept as the entry's value, so the key survives
                            // even when the value object is absent.
                            lEntries.Add(new KeyValuePair<object, NodeItem>(lKey, lReference));
                        } while (pXmlReader.ReadToNextSibling("e"));
                    }
                    dictionaryEntries = lEntries.ToArray();
                    break;

                case ValueKind.CompltexDictionary:
                    List<KeyValuePair<NodeItem, NodeItem>> lComplexEntries = new List<KeyValuePair<NodeItem, NodeItem>>();
                    if (pXmlReader.NodeType != XmlNodeType.Element) pXmlReader.MoveToElement();
                    if (pXmlReader.ReadToDescendant("e"))
                    {
                        do
                        {
                            XmlObjectReference lKeyReference = Parent.ReadObjectId() as XmlObjectReference;
                            lReference = Parent.ReadObjectId() as XmlObjectReference;

                            // The key index has no -1 case, matching WriteTo, which always writes
                            // an index for the key.
                            pXmlReader.MoveToAttribute("k");
                            lIndex = int.Parse(pXmlReader.Value);
                            lKeyReference.Index = uint.Parse(pXmlReader.Value);

                            pXmlReader.MoveToAttribute("e");
                            lIndex = int.Parse(pXmlReader.Value);
                            // Only the value index can be -1, which stores a null value reference
                            // for that key.
                            if (lIndex > -1) lReference.Index = uint.Parse(pXmlReader.Value);
                            else lReference = null;

                            lComplexEntries.Add(new KeyValuePair<NodeItem, NodeItem>(lKeyReference, lReference));
                            pXmlReader.MoveToElement();
                        } while (pXmlReader.ReadToNextSibling("e"));
                    }
                    complexEntries = lComplexEntries.ToArray();
                    break;

                case ValueKind.Unknown:
                    // When the member is a Sequence of unknown kind, the whole subtree is skipped:
                    // reading stops at the first end tag back at the starting depth, so an element
                    // at depth 2 with children at depth 3 ends on its own closing tag.
                    if (MemberRef.Status == ValueCategory.Sequence)
                    {
                        int lDepth = pXmlReader.Depth;
                        pXmlReader.Read();
                        while (pXmlReader.NodeType != XmlNodeType.EndElement || pXmlReader.Depth != lDepth) pXmlReader.Read();
                    }
                    break;
            }
        }

        private
            object ParseValue(Type pType, string pText)
        {
            // Both text types return early and leave parseFailed as it was.
            if (pType == typeof(string)) return pText;
            if (pType == typeof(StringBuilder)) return new StringBuilder(pText);

            bool lSucceeded;
            object lValue;
            // Types with a value serializer are created through their parameterless constructor
            // and filled by IValueCodec.Parse; all other types go through TypeStringConverter.
            if (!SerializerBase.HasValueSerializer(pType))
            {
                lValue = TypeStringConverter.ConvertFromString(pType, pText, out lSucceeded);
            }
            else
            {
                lValue = Activator.CreateInstance(pType);
                (lValue as IValueCodec).Parse(pText, out lSucceeded);
            }
            // This flag is the only failure signal, so every caller has to test it right after the
            // call, before the next parse overwrites it.
            parseFailed = !lSucceeded;

            return lValue;
        }

        public override
            void WriteTo(Stream pStream)
        {
            // As in ReadFrom, the stream must already have a writer registered in
            // XmlDataSerializer.
            XmlWriter lXmlWriter = XmlDataSerializer.Writers[pStream];

            lXmlWriter.WriteStartElement("v");
            // A null node gets an element with no content, which ReadFrom turns back into null.
            if (!IsNull)
            {
                switch (Kind)
                {
                    case ValueKind.Scalar:
                        WriteValue(lXmlWriter, type, value);
                        break;

                    case ValueKind.VectorValue:
                        // Each item gets its own child v element, the shape that ReadContent walks
                        // with ReadToNextSibling.
                        foreach (object lItem in valueItems)
                        {
                            lXmlWriter.WriteStartElement("v");
                            WriteValue(lXmlWriter, type, lItem);
                            lXmlWriter.WriteEndElement();
                        }
                        break;

                    case ValueKind.Vector:
                        foreach (NodeItem lItem in vectorIds)
                        {
                            XmlObjectReference lReference = (XmlObjectReference)lItem;
                            // A null reference is written as -1, so the list read back keeps its
                            // length and positions.
                            lXmlWriter.WriteStartElement("o");
                            lXmlWriter.WriteAttributeString("e", lReference == null ? "-1" : lReference.Index.ToString());
                            lXmlWriter.WriteEndElement();
                        }
                        break;

                    case ValueKind.SimpleValueDictionary:
                        foreach (KeyValuePair<object, object> lPair in valuePairs)
                        {
                            lXmlWriter.WriteStartElement("e");

                            lXmlWriter.WriteStartElement("k");
                            WriteValue(lXmlWriter, ElementType, lPair.Key);
                            lXmlWriter.WriteEndElement();

                            lXmlWriter.WriteStartElement("v");
                            WriteValue(lXmlWriter, type, lPair.Value);
                            lXmlWriter.WriteEndElement();

                            lXmlWriter.WriteEndElement();
                        }
                        break;

                    case ValueKind.SimpleDictionary:
                        foreach (KeyValuePair<object, NodeItem> lPair in dictionaryEntries)
                        {
                            lXmlWriter.WriteStartElement("e");
                            // The value's index goes in the entry's e attribute and the key's text
                            // goes in a child k element, with -1 standing for a null value.
                            lXmlWriter.WriteAttributeString("e", lPair.Value == null ? "-1" : (lPair.Value as XmlObjectReference).Index.ToString());

                            lXmlWriter.WriteStartElement("k");
                            WriteValue(lXmlWriter, ElementType, lPair.Key);
                            lXmlWriter.WriteEndElement();

                            lXmlWriter.WriteEndElement();
                        }
                        break;

                    case ValueKind.CompltexDictionary:
                        foreach (KeyValuePair<NodeItem, NodeItem> lPair in complexEntries)
                        {
                            lXmlWriter.WriteStartElement("e");
                            // Complex entries carry no child elements; both key and value are
                            // stored only as object indices in the k and e attributes.
                            lXmlWriter.WriteAttributeString("k", (lPair.Key as XmlObjectReference).Index.ToString());
                            lXmlWriter.WriteAttributeString("e", lPair.Value == null ? "-1" : (lPair.Value as XmlObjectReference).Index.ToString());
                            lXmlWriter.WriteEndElement();
                        }
                        break;
                }
            }
            lXmlWriter.WriteEndElement();
        }

        internal static
            void WriteValue(XmlWriter pXmlWriter, Type pType, object pValue)
        {
            if (pType == typeof(string) || pType == typeof(StringBuilder))
            {
                // XmlWriter escapes markup characters in the text, so any string can be written
                // and read back through ReadString.
                pXmlWriter.WriteString(pType == typeof(string) ? pValue as string : (pValue as StringBuilder).ToString());
                return;
            }

            bool lSucceeded = SerializerBase.HasValueSerializer(pType);
            if (lSucceeded)
            {
                // A null value with a value serializer is written as empty text.
                pXmlWriter.WriteString(pValue == null ? "" : (pValue as IValueCodec).Serialize());
            }
            else
            {
                // The converter is called twice: the first call's output is discarded and only its
                // success flag decides, then the second call's output is written; on failure
                // GatewaySerializationException is thrown with the type's full name.
                TypeStringConverter.Serialize(pType, pValue, ref lSucceeded, true);
                if (lSucceeded) pXmlWriter.WriteString(TypeStringConverter.Serialize(pType, pValue, ref lSucceeded, false));
                else throw new GatewaySerializationException(pType.FullName);
            }
        }

        public
            XmlValueSerializer()
        {}

        /// <summary>
        /// Set by ParseValue and read by ReadContent; it belongs to this instance, so parses on
        /// separate nodes do not share it.
        /// </summary>
        private
            bool parseFailed = false;
    }
}
