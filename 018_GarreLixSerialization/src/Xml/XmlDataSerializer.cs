using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;

namespace GarreLix.Serialization.Xml
{
    /// <summary>
    /// Reads and writes the serializer's node model as one XML document on a stream. The document
    /// has a data_root element whose attributes describe the root type, an rts part holding the
    /// root item ids, an ets element of object nodes and an es element of value nodes. Each phase
    /// is split into Begin, item and End calls that all reach the same XmlReader or XmlWriter
    /// through the static Readers or Writers map, keyed by stream. The itemIndex field carries the
    /// position between successive item calls.
    /// </summary>
    public class XmlDataSerializer : SerializerBase
    {
        /// <summary>
        /// The clone points Parent back at this instance, so its Reset copies the parent's
        /// reference tables and its ClearCache becomes a no-op.
        /// </summary>
        public override SerializerBase Clone() 
        { 
            return new XmlDataSerializer() 
            {
                InstanceId = InstanceId,
                PreserveReferences = PreserveReferences,
                Parent = this
            }; 
        }
        public override NodeItem ReadObjectId()
        {
            var value = new XmlObjectReference();
            AttachId(value);
            return value;
        }
        /// <summary>
        /// Index UInt32.MaxValue together with IsNull marks a reference that stands for no object.
        /// </summary>
        public override NodeItem CreateObjectId()
        {
            var value = new XmlObjectReference();
            AttachId(value);
            value.Index = UInt32.MaxValue;
            value.IsNull = true;
            return value;
        }
        public override CompositeNode CreateObjectNode() 
        {
            CompositeNode value = new XmlTypeNode();
            AttachObjectNode(value);
            return value; 
        }
        public override ObjectNode CreateValueNode() 
        {
            ObjectNode value = new XmlObjectNode();
            AttachValueNode(value);
            return value; 
        }
        public override ComplexValueNode CreateMemberNode() 
        {
            ComplexValueNode value = new XmlValueSerializer();
            AttachMemberNode(value);
            return value; 
        }
        public override ValueNode CreateKeyNode() 
        {
            ValueNode value = new EntryNode();
            AttachKeyNode(value);
            return value; 
        }
        /// <summary>
        /// Copies the parent's keyed and indexed entries into this instance, setting each flag to
        /// false. The ReferenceInfo objects are shared with the parent, not copied. Dictionary.Add
        /// throws if a key is already present, so this has to run on empty tables, and Parent must
        /// be an XmlDataSerializer or the cast yields null.
        /// </summary>
        public override void Reset()
        {
            if (Parent != null)
            {
                foreach (var entry in (Parent as XmlDataSerializer).KeyedEntries)
                {
                    KeyedEntries.Add(entry.Key, new Tuple<XmlObjectReference.ReferenceInfo, Boolean>(entry.Value.Item1, false));
                }
                foreach (var entry in (Parent as XmlDataSerializer).IndexedEntries)
                {
                    IndexedEntries.Add(entry.Key, new Tuple<XmlObjectReference.ReferenceInfo, Boolean>(entry.Value.Item1, false));
                }
            }
        }

        public override void ResetState()
        {
            base.ResetState();
            // Clears fully, not markOnly, so a root instance drops every cached name and
            // reference.
            ClearCache();
            itemIndex = 0;
        }

        /// <summary>
        /// Only a root instance (Parent null) changes anything. With markOnly it keeps all entries
        /// and clears each IsWritten flag instead. ReferenceInfo must be a class for that
        /// assignment to compile through Tuple.Item1, so clones made by Reset see the cleared flags
        /// too.
        /// </summary>
        public void ClearCache(Boolean markOnly = false)
        {
            if (Parent == null)
            {
                if (!markOnly)
                {
                    ObjectNames = new System.Runtime.CompilerServices.ConditionalWeakTable<object, string>();
                    KeyedEntries.Clear();
                    IndexedEntries.Clear();
                }
                else
                {
                    foreach (var entry in KeyedEntries)
                    {
                        entry.Value.Item1.IsWritten = false;
                    }
                    foreach (var entry in IndexedEntries)
                    {
                        entry.Value.Item1.IsWritten = false;
                    }
                }
            }
        }

        public override void ReadHeader(Stream stream)
        {
            var settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            // CloseInput follows UsesFileStream, so closing the reader closes the stream only for
            // file streams.
            settings.CloseInput = UsesFileStream == true;
            var reader = XmlReader.Create(stream, settings);
            // Later Read* calls look the reader up by this stream, so the header must be read
            // first.
            Readers[stream] = reader;
            // Positions the reader on data_root, whose attributes carry the whole header.
            reader.MoveToContent();
            var hasVersion = reader.MoveToAttribute("version");
            var version = reader.Value;
            if (version != FormatVersion)
            {
                FormatVersion = version;
            }
            reader.MoveToAttribute("entry_kind");
            // Enum.Parse throws if entry_kind is missing or names no ValueKind member.
            Container = (ValueKind)System.Enum.Parse(typeof(ValueKind), reader.Value);
            Boolean hasGenericDeclaration = false;
            Type containerType = null;
            switch (Container)
            {
                case ValueKind.Scalar:
                    break;
                case ValueKind.Vector:
                    // Only the presence of is_array counts, not its value. RootType then becomes
                    // typeof(Array) itself, because Array is not generic.
                    if (reader.MoveToAttribute("is_array"))
                        containerType = typeof(Array);
                    else
                    {
                        // A failed MoveToAttribute leaves the reader where it was, so it returns
                        // to the element before trying entry_set.
                        reader.MoveToElement();
                        reader.MoveToAttribute("entry_set");
                        containerType = XmlTypeNode.FindParamType(reader.Value);
                    }
                    break;
                case ValueKind.SimpleDictionary:
                    reader.MoveToAttribute("entry_set");
                    containerType = XmlTypeNode.FindParamType(reader.Value);
                    reader.MoveToAttribute("entry_key");
                    KeyType2 = XmlTypeNode.FindParamType(reader.Value);
                    break;
                case ValueKind.CompltexDictionary:
                    reader.MoveToAttribute("entry_set");
                    containerType = XmlTypeNode.FindParamType(reader.Value);
                    reader.MoveToAttribute("entry_key");
                    hasGenericDeclaration = false;
                    KeyType2 = ResolveType(reader.Value, ref hasGenericDeclaration);
                    break;
            }
            reader.MoveToAttribute("entry_type");
            hasGenericDeclaration = false;
            // The element type is needed by every kind and completes the container types below.
            // For example, entry_set System.Collections.Generic.List`1 with entry_type
            // System.Int32 gives RootType List<int>.
            ValueType = ResolveType(reader.Value, ref hasGenericDeclaration);
            switch (Container)
            {
                case ValueKind.Vector:
                    if (!containerType.IsGenericType)
                    {
                        RootType = containerType;
                    }
                    else
                    {
                        RootType = containerType.MakeGenericType(new Type[] { ValueType });
                    }
                    break;
                case ValueKind.SimpleDictionary:
                case ValueKind.CompltexDictionary:
                    RootType = containerType.MakeGenericType(new Type[] { KeyType2, ValueType });
                    break;
            }
            // family_id is optional, and InstanceId keeps its current value when it is absent.
            if (reader.MoveToAttribute("family_id"))
                InstanceId = Guid.Parse(reader.Value);
            // Leaves the reader on data_root so ReadItemsBegin can move straight to the rts
            // attribute.
            reader.MoveToElement();
        }

        /// <summary>
        /// Consumes any pending end tags and then drops this stream's reader from the shared map.
        /// For file streams it also closes the stream itself, ignoring any exception that raises.
        /// </summary>
        public override void ReadFooter(Stream stream)
        {
            var reader = Readers[stream];
            if (reader.NodeType == XmlNodeType.EndElement)
            {
                reader.ReadEndElement();
                while (reader.NodeType == XmlNodeType.EndElement)
                reader.ReadEndElement();
            }
            Readers.Remove(stream);
            reader.Close();
            if (UsesFileStream.HasValue)
            {
                if (UsesFileStream.Value)
                {
                    try
                    {
                        stream.Close();
                    } catch {}
                }
            }
        }

        /// <summary>
        /// Mirrors WriteItemsBegin. For Scalar and Vector, rts is an attribute of data_root. For
        /// dictionaries it is a child element, found with ReadToFollowing.
        /// </summary>
        public override void ReadItemsBegin(Stream stream)
        {
            itemIndex = 0;
            var reader = Readers[stream];
            // read "wrapper" element
            if (Container == ValueKind.Scalar || Container == ValueKind.Vector)
                reader.MoveToAttribute("rts");
            else reader.ReadToFollowing("rts");
        }

        public override void ReadItemsEnd(Stream stream) { }

        /// <summary>
        /// The first call splits the rts attribute once and caches the parts. Later calls step
        /// through that cache, and the call after the last id returns the reader to its element and
        /// yields null. For example, "3|7|9" yields 3, 7 and 9, then null. Because there is more
        /// than one id, Container also switches to Vector.
        /// </summary>
        public override void ReadScalarId(Stream stream,out NodeItem id)
        {
            if (itemIndex == 0)
            {
                var reader = Readers[stream];
                scalarIds = reader.Value.Split('|');
                UInt32 firstId;
                // A first part that is not a number yields null, which ends the item list at once.
                if (UInt32.TryParse(scalarIds[0].Trim(), out firstId))
                {
                    id = ReadObjectId();
                    (id as XmlObjectReference).Index = firstId;
                    if (scalarIds.Length > 1) Container = ValueKind.Vector;
                }
                else id = null;
            }
            else if (itemIndex < scalarIds.Length)
            {
                id = ReadObjectId();
                (id as XmlObjectReference).Index = UInt32.Parse(scalarIds[itemIndex].Trim());
            }
            else
            {
                var reader = Readers[stream]; reader.MoveToElement();
                id = null;
            }
            itemIndex++;
        }

        /// <summary>
        /// The first call descends into the first r element, and later calls move to the next r
        /// sibling. A null entry means no r is left. The value reference comes from the e
        /// attribute, and the key node then reads its own content inside r using KeyType2.
        /// </summary>
        public override void ReadSimpleEntry(Stream stream, out Tuple<ValueNode,NodeItem> entry)
        {
            var reader = Readers[stream];
            if (itemIndex == 0) { if (!reader.ReadToDescendant("r")) { entry = null; return; } }
            else
            {
                if (!reader.ReadToNextSibling("r"))
                {
                    entry = null;
                    return;
                }
            }
            var e1 = ReadObjectId() as XmlObjectReference;
            reader.MoveToElement();
            reader.MoveToAttribute("e");
            // The value must fit Int32, because it is parsed as Int32 before being parsed again as
            // the unsigned index. -1 maps to a null value reference.
            int e = Int32.Parse(reader.Value);
            if (e > -1) e1.Index = UInt32.Parse(reader.Value);
            else e1 = null;
            reader.MoveToElement();
            var keyNode = CreateKeyNode(); keyNode.type = KeyType2;
            keyNode.ReadFrom(stream);
            entry = new Tuple<ValueNode, NodeItem>(keyNode,e1);
            itemIndex++;
        }

        /// <summary>
        /// Works like ReadSimpleEntry, but both key and value are plain references held in the k
        /// and e attributes, and the r element has no content.
        /// </summary>
        public override void ReadComplexEntry(Stream stream, out Tuple<NodeItem,NodeItem> entry)
        {
            var reader = Readers[stream];
            if (itemIndex == 0) { if (!reader.ReadToDescendant("r")) { entry = null; return; } }
            else
            {
                if (!reader.ReadToNextSibling("r"))
                {
                    entry = null;
                    return;
                }
            }
            var k1 = ReadObjectId() as XmlObjectReference;
            reader.MoveToAttribute("k");
            k1.Index = UInt32.Parse(reader.Value);
            var e2 = ReadObjectId() as XmlObjectReference;
            // The reader can move from one attribute to another without returning to the element.
            reader.MoveToAttribute("e");
            int e = Int32.Parse(reader.Value);
            if (e > -1) e2.Index = UInt32.Parse(reader.Value);
            else e2 = null;
            reader.MoveToElement();
            entry = new Tuple<NodeItem, NodeItem>(k1, e2);
            itemIndex++;
        }

        public override void ReadObjectNodesBegin(Stream stream)
        {
            var reader =  Readers[stream];
            reader.ReadToFollowing("ets");
        }

        /// <summary>
        /// An ets element written with no object nodes is empty and has no end tag, so the reader
        /// moves on to the es sibling instead.
        /// </summary>
        public override void ReadObjectNodesEnd(Stream stream)
        {
            var reader = Readers[stream];
            if (reader.NodeType == XmlNodeType.EndElement)
            {
                reader.ReadEndElement();
                while (reader.NodeType == XmlNodeType.EndElement)
                    reader.ReadEndElement();
            }
            else if (reader.IsEmptyElement)
                reader.ReadToNextSibling("es");
        }

        /// <summary>
        /// A false result from ReadFrom marks the end of the object nodes, and the caller receives
        /// null.
        /// </summary>
        public override void ReadObjectNode(Stream stream, out CompositeNode node)
        {
            node = CreateObjectNode();
            if (!node.ReadFrom(stream))
            {
                node = null;
            }
        }

        public override void ReadValueNodesBegin(Stream stream)
        {
            var reader = Readers[stream];
            // ReadObjectNodesEnd may already have left the reader on es, so the start tag is read
            // only when it is elsewhere.
            if (reader.Name != "es") reader.ReadStartElement("es");
        }

        public override void ReadValueNodesEnd(Stream stream)
        {
            var reader = Readers[stream];
            // An empty es element has no end tag to consume.
            if (!reader.IsEmptyElement)
                reader.ReadEndElement();
        }

        public override void ReadValueNode(Stream stream, out ObjectNode node)
        {
            node = CreateValueNode();
            if (!node.ReadFrom(stream))
                node = null;
        }

        /// <summary>
        /// Opens data_root and writes the header attributes that ReadHeader parses. The element
        /// stays open until WriteFooter. CloseOutput means closing the writer also closes the
        /// stream.
        /// </summary>
        public override void WriteHeader(Stream stream)
        {
            var settings = new XmlWriterSettings();
            settings.Indent = ForceTypeInfo;
            settings.IndentChars = "  ";
            settings.CloseOutput = true;
            var writer = XmlWriter.Create(stream,settings);
            Writers[stream] = writer;
            writer.WriteStartElement("data_root");
            writer.WriteAttributeString("version",FormatVersion);
            writer.WriteAttributeString("entry_kind",Container.ToString());
            if (Container != ValueKind.Scalar)
            {
                // For a non-array root, GetGenericTypeDefinition throws unless RootType is
                // generic. List<int>, for example, gives System.Collections.Generic.List`1.
                if (!RootType.IsArray)
                    writer.WriteAttributeString("entry_set", RootType.GetGenericTypeDefinition().FullName);
                else
                    writer.WriteAttributeString("is_array", RootType.IsArray.ToString());
                if (Container == ValueKind.CompltexDictionary)
                    writer.WriteAttributeString("entry_key", KeyName);
                else if (Container == ValueKind.SimpleDictionary)
                    writer.WriteAttributeString("entry_key", KeyType2.FullName);
            }
            writer.WriteAttributeString("entry_type", ValueName);
            writer.WriteAttributeString("family_id", InstanceId.ToString());
        }

        /// <summary>
        /// Ends data_root and unregisters the writer. A file stream is closed with the writer. Any
        /// other stream is only flushed, so it stays open for the caller.
        /// </summary>
        public override void WriteFooter(Stream stream)
        {
            var writer = Writers[stream];
            writer.WriteEndElement();
            Writers.Remove(stream);
            if (UsesFileStream.HasValue && UsesFileStream.Value) writer.Close();
            else writer.Flush();
        }

        /// <summary>
        /// For Scalar and Vector, rts is an attribute of data_root, so this must run before any
        /// child element is written.
        /// </summary>
        public override void WriteItemsBegin(Stream stream)
        {
            var writer = Writers[stream];
            if (Container == ValueKind.Scalar || Container == ValueKind.Vector)
                writer.WriteStartAttribute("rts");
            else writer.WriteStartElement("rts");
            itemIndex = 0;
        }

        public override void WriteItemsEnd(Stream stream)
        {
            var writer = Writers[stream];
            if (Container == ValueKind.Scalar || Container == ValueKind.Vector)
                writer.WriteEndAttribute();
            else writer.WriteEndElement();
        }

        /// <summary>
        /// Collects ids into one string and writes it once, when isLast is set. For example, ids 3,
        /// 7 and 9 become "3|7|9", which ReadScalarId splits again. If no call passes isLast,
        /// nothing is written.
        /// </summary>
        public override void WriteItem(Stream stream, NodeItem id, Boolean isLast)
        {
            if (itemIndex == 0) itemBuffer = "";
            itemBuffer += id.ToString();
            if (!isLast) itemBuffer += '|';
            if (isLast)
            {
                var writer = Writers[stream];
                writer.WriteString(itemBuffer);
            }
            itemIndex++;
        }

        /// <summary>
        /// The key node writes its own content through the same writer, inside the r element.
        /// </summary>
        public override void WriteSimpleEntry(Stream stream, KeyValuePair<ValueNode,NodeItem> entry, Boolean isLast)
        {
            var writer = Writers[stream];
            writer.WriteStartElement("r");
            // -1 stands for a null or skipped value, and ReadSimpleEntry maps it back to null.
            writer.WriteAttributeString("e", entry.Value == null ? "-1" : entry.Value.ToString());
            entry.Key.WriteTo(stream);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Both key and value are written as reference attributes, and the key must not be null.
        /// </summary>
        public override void WriteComplexEntry(Stream stream, KeyValuePair<NodeItem,NodeItem> entry, Boolean isLast)
        {
            var writer = Writers[stream];
            writer.WriteStartElement("r");
            writer.WriteAttributeString("k", entry.Key.ToString());
            writer.WriteAttributeString("e", entry.Value == null ? "-1" : entry.Value.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// ets must come before es, because the read side looks for ets first and then es.
        /// </summary>
        public override void WriteObjectNodesBegin(Stream stream)
        {
            var writer = Writers[stream];
            writer.WriteStartElement("ets");
        }

        public override void WriteObjectNodesEnd(Stream stream)
        {
            var writer = Writers[stream];
            writer.WriteEndElement();
        }

        public override void WriteValueNodesBegin(Stream stream)
        {
            var writer = Writers[stream];
            writer.WriteStartElement("es");
        }

        public override void WriteValueNodesEnd(Stream stream)
        {
            var writer = Writers[stream];
            writer.WriteEndElement();
        }

        /// <summary>
        /// A weak table, so cached names do not keep their objects alive.
        /// </summary>
        internal System.Runtime.CompilerServices.ConditionalWeakTable<object, string> ObjectNames = new System.Runtime.CompilerServices.ConditionalWeakTable<object, string>();
        /// <summary>
        /// Maps a key to a shared ReferenceInfo and a flag. Reset sets the flag to false when it
        /// copies entries into a clone.
        /// </summary>
        internal Dictionary<string, Tuple<XmlObjectReference.ReferenceInfo, Boolean>> KeyedEntries = new Dictionary<string, Tuple<XmlObjectReference.ReferenceInfo, Boolean>>();
        internal Dictionary<string, Tuple<XmlObjectReference.ReferenceInfo, Boolean>> IndexedEntries = new Dictionary<string, Tuple<XmlObjectReference.ReferenceInfo, Boolean>>();
        /// <summary>
        /// Counts calls within the current item or entry sequence. Both read and write paths use
        /// it, and WriteItemsBegin, ReadItemsBegin and ResetState set it back to zero.
        /// </summary>
        private int itemIndex = 0;
        /// <summary>
        /// The split rts values, cached by the first ReadScalarId call.
        /// </summary>
        private string[] scalarIds = null;
        private string itemBuffer = "";
        /// <summary>
        /// These maps are static and shared by every instance and clone, so each stream can have
        /// only one active reader and one active writer at a time.
        /// </summary>
        internal static Dictionary<Stream, XmlReader> Readers = new Dictionary<Stream, XmlReader>();
        internal static Dictionary<Stream, XmlWriter> Writers = new Dictionary<Stream, XmlWriter>();
    }
}
