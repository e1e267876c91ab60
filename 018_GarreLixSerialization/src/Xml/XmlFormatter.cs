/*
 * Stores and restores a serialized object graph as XML under one data_root element. Header
 * attributes give the version, entry kind, collection, key and entry types, and family id. Values
 * are stored as reference ids: scalar and vector ids go in a '|'-separated "rts" attribute, and
 * dictionary pairs go in "r" elements inside an "rts" element. Type descriptions go in "t"
 * elements under "ets", and array records go under "es". The XmlReader or XmlWriter for a stream
 * lives in a static dictionary keyed by that stream. ReadHeader or WriteHeader must run first to
 * register it, and CloseReader or CloseWriter removes it, so TypeRecord can reach the same reader
 * or writer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Xml;
using GarreLix.Serialization;
using GarreLix.Serialization.Exceptions;
using GarreLix.Serialization.ValueConverters;

namespace GarreLix.Serialization.Xml
{
    /// <summary>
    /// Formatter that turns the base resolver's calls into XML reads and writes. The counter in
    /// position is shared by the record and entry loops on both the load and save paths.
    /// </summary>
    public class XmlFormatter : ContractResolver
    {
        #region Save
        /// <summary>
        /// The clone shares FamilyId and Options and keeps this instance as Source, so CopyFrom can
        /// seed its entry tables from it and ResetEntries leaves them alone.
        /// </summary>
        public override ContractResolver Clone()
        {
            return new XmlFormatter { FamilyId = FamilyId, Options = Options, Source = this };
        }

        public override ObjectNode CreateValue()
        {
            XmlReferenceId ID = new XmlReferenceId();
            InitializeValue(ID);
            return ID;
        }

        /// <summary>
        /// Builds a node with ReferenceId set to uint.MaxValue and flagged as a reference, which
        /// sets it apart from nodes made by CreateValue.
        /// </summary>
        public override ObjectNode CreateEmptyValue()
        {
            XmlReferenceId ID = new XmlReferenceId();
            InitializeValue(ID);
            ID.ReferenceId = uint.MaxValue;
            ID.isReference = true;
            return ID;
        }

        public override ContractDescriptor CreateTypeRecord()
        {
            ContractDescriptor typeRecord = new TypeRecord();
            InitializeTypeRecord(typeRecord);
            return typeRecord;
        }

        public override ArrayRecordBase CreateArrayRecord()
        {
            ArrayRecordBase arrayRecord = new ArrayRecord();
            InitializeArrayRecord(arrayRecord);
            return arrayRecord;
        }

        public override MapRecordBase CreateMapRecord()
        {
            MapRecordBase mapRecord = new MapRecord();
            InitializeMapRecord(mapRecord);
            return mapRecord;
        }

        public override EntryRecordBase CreateEntryRecord()
        {
            EntryRecordBase entryRecord = new EntryRecord();
            InitializeEntryRecord(entryRecord);
            return entryRecord;
        }
        #endregion

        #region Shared Members

        /// <summary>
        /// Entries and MemberEntries map a string key to a reference slot and a flag. A clone gets
        /// the same slot objects but with the flag set to false.
        /// </summary>
        internal Dictionary<string, Tuple<XmlReferenceId.ReferenceSlot, bool>> Entries = new Dictionary<string, Tuple<XmlReferenceId.ReferenceSlot, bool>>();
        internal Dictionary<string, Tuple<XmlReferenceId.ReferenceSlot, bool>> MemberEntries = new Dictionary<string, Tuple<XmlReferenceId.ReferenceSlot, bool>>();

        /// <summary>
        /// Does nothing unless Source is set. It throws if a key already exists in this instance's
        /// tables, so it expects empty tables, as a fresh Clone has.
        /// </summary>
        public override void CopyFrom()
        {
            if (Source != null)
            {
                foreach (KeyValuePair<string, Tuple<XmlReferenceId.ReferenceSlot, bool>> pair in (Source as XmlFormatter).Entries)
                {
                    Entries.Add(pair.Key, new Tuple<XmlReferenceId.ReferenceSlot, bool>(pair.Value.Item1, false));
                }

                foreach (KeyValuePair<string, Tuple<XmlReferenceId.ReferenceSlot, bool>> pair in (Source as XmlFormatter).MemberEntries)
                {
                    MemberEntries.Add(pair.Key, new Tuple<XmlReferenceId.ReferenceSlot, bool>(pair.Value.Item1, false));
                }
            }
        }

        public override void Reset()
        {
            base.Reset();
            ResetEntries();
            position = 0;
        }

        /// <summary>
        /// Acts only on a formatter with no Source, so clones never clear the tables they share
        /// slots with. With keepSlots the entries stay, but every slot's IsFirstUse is set to
        /// false.
        /// </summary>
        public void ResetEntries(bool keepSlots = false)
        {
            if (Source == null)
            {
                if (!keepSlots)
                {
                    Entries.Clear();
                    MemberEntries.Clear();
                }
                else
                {
                    foreach (KeyValuePair<string, Tuple<XmlReferenceId.ReferenceSlot, bool>> pair in Entries)
                    {
                        pair.Value.Item1.IsFirstUse = false;
                    }

                    foreach (KeyValuePair<string, Tuple<XmlReferenceId.ReferenceSlot, bool>> pair in MemberEntries)
                    {
                        pair.Value.Item1.IsFirstUse = false;
                    }
                }
            }
        }
        #endregion

        #region Load

        /// <summary>
        /// Static and keyed by stream, so every formatter instance and TypeRecord.ReadFrom find the
        /// reader that ReadHeader opened for that stream.
        /// </summary>
        internal static Dictionary<Stream, XmlReader> Readers = new Dictionary<Stream, XmlReader>();

        /// <summary>
        /// Parses the data_root start tag and sets Version, EntryKind, KeyType, EntryType,
        /// CollectionType and, when present, FamilyId. The reader is left on the root element for
        /// the Begin* calls that follow.
        /// </summary>
        public override void ReadHeader(System.IO.Stream stream)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // Skipping whitespace lets indented output from WriteHeader read back without
            // whitespace nodes between elements.
            settings.IgnoreWhitespace = true;
            settings.CloseInput = CloseStream == true;

            XmlReader reader = XmlReader.Create(stream, settings);
            Readers[stream] = reader;

            // Moves past any XML declaration to the data_root element so its attributes can be
            // read.
            reader.MoveToContent();

            // Version is replaced by whatever the document declares; any mismatch is accepted
            // rather than rejected.
            bool commentEncountered = reader.MoveToAttribute("version");
            string version = reader.Value;

            if (version != Version)
            {
                Version = version;
            }

            // Enum.Parse throws if entry_kind is not a SerializationKind name.
            reader.MoveToAttribute("entry_kind");
            EntryKind = (SerializationKind)Enum.Parse(typeof(SerializationKind), reader.Value);

            bool tryAgain = false;
            Type adapterType = null;
            // Picks the collection adapter type. WriteHeader writes is_array only for arrays and
            // entry_set otherwise; for dictionaries it also writes entry_key.
            switch (EntryKind)
            {
            case SerializationKind.Scalar:
                break;
            case SerializationKind.Vector:
                // Only the attribute's presence is checked, not its value. On a miss the reader
                // returns to the element before looking for entry_set.
                if (reader.MoveToAttribute("is_array"))
                    adapterType = typeof(Array);
                else
                {
                    reader.MoveToElement();
                    reader.MoveToAttribute("entry_set");
                    adapterType = XmlTypeNode.FindParamType(reader.Value);
                }
                break;
            case SerializationKind.SimpleDictionary:
                reader.MoveToAttribute("entry_set");
                adapterType = XmlTypeNode.FindParamType(reader.Value);
                reader.MoveToAttribute("entry_key");
                KeyType = XmlTypeNode.FindParamType(reader.Value);
                break;
            // A complex key is resolved with ResolveType because WriteHeader stored KeyTypeName
            // for it, whereas a simple key's FullName goes through FindParamType.
            case SerializationKind.CompltexDictionary:
                reader.MoveToAttribute("entry_set");
                adapterType = XmlTypeNode.FindParamType(reader.Value);
                reader.MoveToAttribute("entry_key");
                tryAgain = false;
                KeyType = ResolveType(reader.Value, ref tryAgain);
                break;
            }
            reader.MoveToAttribute("entry_type");
            tryAgain = false;
            EntryType = ResolveType(reader.Value, ref tryAgain);

            // Closes the adapter over the element types. For example, an entry_set naming the
            // generic List definition plus an entry_type of int gives List<int>, while the array
            // case keeps typeof(Array) itself.
            switch (EntryKind)
            {
            case SerializationKind.Vector:
                CollectionType = !adapterType.IsGenericType ? adapterType : adapterType.MakeGenericType(EntryType);
                break;
            case SerializationKind.SimpleDictionary:
            case SerializationKind.CompltexDictionary:
                CollectionType = adapterType.MakeGenericType( KeyType, EntryType );
                break;
            }

            // family_id is optional; without it FamilyId keeps its current value.
            if (reader.MoveToAttribute("family_id"))
                FamilyId = Guid.Parse(reader.Value);

            // Returns from the attribute list to the element, so later navigation starts from the
            // root start tag.
            reader.MoveToElement();
        }

        /// <summary>
        /// Consumes any trailing end tags, then drops and closes the reader. The stream is closed
        /// only when CloseStream is true, and errors from that close are ignored.
        /// </summary>
        public override void CloseReader(System.IO.Stream stream)
        {
            XmlReader reader = Readers[stream];

            if (reader.NodeType == XmlNodeType.EndElement)
            {
                reader.ReadEndElement();
                while (reader.NodeType == XmlNodeType.EndElement)
                    reader.ReadEndElement();
            }

            Readers.Remove(stream);
            reader.Close();
            if (CloseStream == true)
                try { stream.Close(); } catch { }
        }

        /// <summary>
        /// Resets the shared counter. Scalar and vector ids are read from the root's "rts"
        /// attribute, and dictionary data from the next "rts" element.
        /// </summary>
        public override void BeginReadRecords(System.IO.Stream stream)
        {
            position = 0;
            XmlReader reader = Readers[stream];

            if (EntryKind == SerializationKind.Scalar || EntryKind == SerializationKind.Vector)
                reader.MoveToAttribute("rts");
            else
                reader.ReadToFollowing("rts");
        }

        public override void EndReadRecords(System.IO.Stream stream) { }

        /// <summary>
        /// Each call returns one id from the '|'-separated "rts" attribute, using position as the
        /// index. For "3|7|9" the calls return ids 3, 7 and 9, and the fourth call returns null and
        /// moves the reader back to the element.
        /// </summary>
        public override void ReadValue(System.IO.Stream stream, out ObjectNode value)
        {
            XmlReader reader;

            if (position == 0)
            {
                reader = Readers[stream];
                // The split happens once, on the first call, while the reader still sits on the
                // "rts" attribute; later calls only index valueTokens.
                valueTokens = reader.Value.Split('|');

                uint id;
                // A first token that is not an unsigned integer, such as the empty text of an
                // empty attribute, yields null instead of an exception.
                if (uint.TryParse(valueTokens[0].Trim(), out id))
                {
                    value = CreateValue();
                    (value as XmlReferenceId).ReferenceId = id;

                    // More than one stored id means the data is a sequence, so EntryKind becomes
                    // Vector even if the header said Scalar.
                    if (valueTokens.Length > 1)
                        EntryKind = SerializationKind.Vector;
                }
                else
                    value = null;
            }
            else if (position < valueTokens.Length)
            {
                // Later tokens go through uint.Parse, so a malformed token throws here.
                value = CreateValue();
                (value as XmlReferenceId).ReferenceId = uint.Parse(valueTokens[position].Trim());
            }
            else
            {
                // Past the last token the reader goes back to the element so that reading can go
                // on to the child elements.
                reader = Readers[stream];
                reader.MoveToElement();
                value = null;
            }

            position ++;
        }

        /// <summary>
        /// Reads one "r" element per call: the first call steps into the "rts" children and later
        /// calls move to the next sibling. It returns null once no "r" remains.
        /// </summary>
        public override void ReadEntry(System.IO.Stream stream, out Tuple<EntryRecordBase, ObjectNode> pair)
        {
            XmlReader reader = Readers[stream];

            if (position == 0)
                reader.ReadToDescendant("r");
            else if (!reader.ReadToNextSibling("r"))
            {
                pair = null;
                return;
            }

            XmlReferenceId id = CreateValue() as XmlReferenceId;
            reader.MoveToElement();
            reader.MoveToAttribute("e");

            // -1 in "e" marks a null value, as written by WriteEntry; any other number is parsed
            // again as the id.
            int count = int.Parse(reader.Value);

            if (count > -1)
                id.ReferenceId = uint.Parse(reader.Value);
            else
                id = null;

            reader.MoveToElement();
            // The key's record was written inside the same "r" element, so it is read from there,
            // typed with the KeyType taken from the header.
            EntryRecordBase record = CreateEntryRecord();
            record.type = KeyType;
            record.ReadFrom(stream);
            
            pair = new Tuple<EntryRecordBase, ObjectNode>(record, id);

            position ++;
        }

        /// <summary>
        /// Same walk over "r" elements as ReadEntry, but both sides are plain ids: "k" is always an
        /// id, and an "e" of -1 gives a null value.
        /// </summary>
        public override void ReadValuePair(System.IO.Stream stream, out Tuple<ObjectNode, ObjectNode> pair)
        {
            XmlReader reader = Readers[stream];

            if (position == 0)
                reader.ReadToDescendant("r");
            else if (!reader.ReadToNextSibling("r"))
            {
                pair = null;
                return;
            }

            XmlReferenceId ID1 = CreateValue() as XmlReferenceId;
            // The key has no null marker; uint.Parse throws if "k" is missing or not a number.
            reader.MoveToAttribute("k");
            ID1.ReferenceId = uint.Parse(reader.Value);

            XmlReferenceId ID2 = CreateValue() as XmlReferenceId;
            reader.MoveToAttribute("e");
            int count = int.Parse(reader.Value);

            if (count > -1)
                ID2.ReferenceId = uint.Parse(reader.Value);
            else
                ID2 = null;

            reader.MoveToElement();

            pair = new Tuple<ObjectNode, ObjectNode>(ID1, ID2);
            position ++;
        }

        /// <summary>
        /// Skips forward to the "ets" element that WriteTo output sits under, so ReadTypeRecord can
        /// start there.
        /// </summary>
        public override void BeginReadEntries(System.IO.Stream stream)
        {
            XmlReader reader = Readers[stream];
            reader.ReadToFollowing("ets");
        }

        public override void EndReadEntries(System.IO.Stream stream)
        {
            XmlReader reader = Readers[stream];

            // After the last "t" the reader may be on closing tags, which are consumed. If "ets"
            // was empty (no type records), it moves straight to the "es" sibling.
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
        /// A null record tells the caller that there are no more "t" elements.
        /// </summary>
        public override void ReadTypeRecord(System.IO.Stream stream, out ContractDescriptor record)
        {
            record = CreateTypeRecord();
            if (!record.ReadFrom(stream))
            {
                record = null;
            }
        }

        /// <summary>
        /// Consumes the "es" start tag only when the reader is not already on an element named
        /// "es".
        /// </summary>
        public override void BeginReadElements(System.IO.Stream stream)
        {
            XmlReader reader = Readers[stream];

            if (reader.Name != "es")
                reader.ReadStartElement("es");
        }

        /// <summary>
        /// An empty "es" element has no end tag to read, so nothing is consumed then.
        /// </summary>
        public override void EndReadElements(Stream stream)
        {
            XmlReader reader = Readers[stream];
            if (!reader.IsEmptyElement)
                reader.ReadEndElement();
        }

        /// <summary>
        /// As with type records, a null result means ReadFrom found no further array record.
        /// </summary>
        public override void ReadArrayRecord(Stream stream, out ArrayRecordBase record)
        {
            record = CreateArrayRecord();

            if (!record.ReadFrom(stream))
                record = null;
        }
        #endregion

        #region Save

        /// <summary>
        /// Static counterpart of Readers. TypeRecord.WriteTo finds the writer that WriteHeader
        /// opened for the stream here.
        /// </summary>
        internal static Dictionary<Stream, XmlWriter> Writers = new Dictionary<Stream, XmlWriter>();

        /// <summary>
        /// Opens data_root and writes the header attributes that ReadHeader parses. The start tag
        /// is left open so BeginWriteRecords can still add the "rts" attribute.
        /// </summary>
        public override void WriteHeader(Stream stream)
        {
            XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
            settings.Indent = IndentOutput;
            settings.IndentChars = "  ";
            // With CloseOutput set, closing the writer also closes the stream; CloseWriter
            // therefore only flushes when CloseStream is false.
            settings.CloseOutput = true;

            XmlWriter writer = XmlWriter.Create(stream, settings);
            Writers[stream] = writer;

            writer.WriteStartElement("data_root");
            writer.WriteAttributeString("version", Version);
            writer.WriteAttributeString("entry_kind", EntryKind.ToString());
            
            if (EntryKind != SerializationKind.Scalar)
            {
                // Arrays are marked by an is_array attribute instead of a type name. Generic
                // collections store their generic definition, which ReadHeader closes again over
                // the key and entry types.
                if(!CollectionType.IsArray)
                    writer.WriteAttributeString("entry_set", CollectionType.IsGenericType ? CollectionType.GetGenericTypeDefinition().FullName : CollectionType.FullName);
                else
                    writer.WriteAttributeString("is_array", CollectionType.IsArray.ToString());

                // Only dictionaries get entry_key: a complex key is stored as KeyTypeName, a
                // simple one as its CLR FullName.
                if (EntryKind == SerializationKind.CompltexDictionary)
                    writer.WriteAttributeString("entry_key", KeyTypeName);
                else if (EntryKind == SerializationKind.SimpleDictionary)
                    writer.WriteAttributeString("entry_key", KeyType.FullName);
            }

            writer.WriteAttributeString("entry_type", EntryTypeName);
            writer.WriteAttributeString("family_id", FamilyId.ToString());
        }

        /// <summary>
        /// WriteEndElement closes the innermost open element, which by this point is expected to be
        /// data_root.
        /// </summary>
        public override void CloseWriter( Stream stream )
        {
            XmlWriter writer = Writers[stream];
            writer.WriteEndElement();
            Writers.Remove(stream);

            // When CloseStream is false the writer is flushed but not closed, so the stream stays
            // open for the caller.
            if (CloseStream == true)
                writer.Close();
            else
                writer.Flush();
        }

        public override void BeginWriteRecords(Stream stream)
        {
            XmlWriter writer = Writers[stream];

            // For scalar and vector data the ids go in an "rts" attribute, which XmlWriter only
            // accepts while the data_root start tag is still open. Other kinds use an "rts"
            // element.
            if (EntryKind == SerializationKind.Scalar || EntryKind == SerializationKind.Vector)
                writer.WriteStartAttribute("rts");
            else
                writer.WriteStartElement("rts");

            position = 0;
        }

        public override void EndWriteRecords(Stream stream)
        {
            XmlWriter writer = Writers[stream];

            if (EntryKind == SerializationKind.Scalar || EntryKind == SerializationKind.Vector)
                writer.WriteEndAttribute();
            else
                writer.WriteEndElement();
        }

        /// <summary>
        /// position is the index of the current value or entry in the running loop; valueTokens
        /// holds the split "rts" text on load; valueBuffer gathers the joined ids on save.
        /// </summary>
        private int position = 0;
        private string[] valueTokens = null;
        private string valueBuffer = "";

        /// <summary>
        /// Gathers the values into one string and writes it once, on the value flagged isLast. For
        /// values 3, 7 and 9 it writes "3|7|9"; if no call passes isLast, nothing is written.
        /// </summary>
        public override void WriteValue(Stream stream, ObjectNode value, bool isLast)
        {
            // BeginWriteRecords resets position, so the first value of each run clears what the
            // previous run left.
            if (position == 0)
                valueBuffer = "";

            // value.ToString() is what ReadValue later parses back as an unsigned id.
            valueBuffer += value.ToString();
            if (!isLast)
                valueBuffer += "|";

            if (isLast)
            {
                XmlWriter writer = Writers[stream];
                writer.WriteString(valueBuffer);
            }

            position ++;
        }

        /// <summary>
        /// Each entry becomes one "r" element that holds the value id in "e" and the key's own
        /// record as its content.
        /// </summary>
        public override void WriteEntry(Stream stream, KeyValuePair<EntryRecordBase, ObjectNode> pair, bool isLast)
        {
            XmlWriter writer = Writers[stream];

            writer.WriteStartElement("r");
            // -1 stands for a null value, and ReadEntry maps it back to null.
            writer.WriteAttributeString("e", pair.Value == null ? "-1" : pair.Value.ToString());
            // The key record is nested inside "r" so that ReadEntry can read it right after the
            // "e" attribute.
            pair.Key.WriteTo(stream);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes an "r" element with key id "k" and value id "e", using -1 for a null value as
        /// ReadValuePair expects.
        /// </summary>
        public override void WriteValuePair(Stream stream, KeyValuePair<ObjectNode, ObjectNode> pair, bool isLast)
        {
            XmlWriter writer = Writers[stream];

            writer.WriteStartElement("r");
            writer.WriteAttributeString("k", pair.Key.ToString());
            writer.WriteAttributeString("e", pair.Value == null ? "-1" : pair.Value.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// "ets" wraps the type records; BeginReadEntries seeks to this name on load.
        /// </summary>
        public override void BeginWriteEntries(Stream stream)
        {
            XmlWriter writer = Writers[stream];
            writer.WriteStartElement("ets");
        }

        public override void EndWriteEntries(Stream stream)
        {
            XmlWriter writer = Writers[stream];
            writer.WriteEndElement();
        }

        /// <summary>
        /// "es" wraps the elements section and is what BeginReadElements and EndReadElements look
        /// for.
        /// </summary>
        public override void BeginWriteElements(Stream stream)
        {
            XmlWriter writer = Writers[stream];
            writer.WriteStartElement("es");
        }

        public override void EndWriteElements(Stream stream)
        {
            XmlWriter writer = Writers[stream];
            writer.WriteEndElement();
        }
        #endregion
    }

    /// <summary>
    /// One type description, stored as a "t" element. Records are registered in
    /// TypeRegistry.Descriptors by ID so that later records can refer to their base or their
    /// generic arguments by id.
    /// </summary>
    public class TypeRecord : ContractDescriptor
    {
        /// <summary>
        /// Stored as XmlReferenceId; the ID setter converts with as, so a node of another type is
        /// stored as null.
        /// </summary>
        private XmlReferenceId id = null;

        public override ObjectNode ID
        {
            get { return id; }
            set { id = value as XmlReferenceId; }
        }

        /// <summary>
        /// Reads the next "t" element into this record and returns false when none is left. Base
        /// types and type arguments given by id must already be registered, so records must be read
        /// in the order WriteTo produced them.
        /// </summary>
        public override bool ReadFrom(System.IO.Stream stream)
        {
            XmlReader reader = XmlFormatter.Readers[stream];
            // An empty element, such as an "ets" with no type records, has no "t" inside.
            if (reader.IsEmptyElement)
                return false;

            // The first call starts on "ets" and steps into its first "t"; later calls either
            // consume the closing tags left by the previous record or move to the next sibling.
            if (reader.Name == "ets")
                reader.ReadToDescendant("t");
            else 
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    while (reader.NodeType == XmlNodeType.EndElement)
                        reader.ReadEndElement();

                    if (reader.Name != "t")
                        return false;
                }
                else if (!reader.ReadToNextSibling("t"))
                    return false;
            }

            // The id attribute is read by the node itself from the same stream.
            ID = TypeRegistry.CreateValue();
            ID.ReadReferenceId(stream);

            reader.MoveToAttribute("n");    // name
            ContractName = reader.Value;

            // "b" holds the base type's id. The parent is taken from the descriptors already read
            // and gets this record added as a child.
            if (reader.MoveToAttribute("b"))// baseId
            {
                ObjectNode baseId = TypeRegistry.CreateValue();
                (baseId as XmlReferenceId).ReferenceId = uint.Parse(reader.Value);

                Parent = TypeRegistry.Descriptors[baseId];
                Parent.Children.Add(this);
            }

            bool isPossible = false;
            // ResolveType sets isPossible, but its value is not used afterwards.
            Type resolvedType = TypeRegistry.ResolveType(ContractName, ref isPossible);
            // A non-generic type goes straight to the value list. An open generic definition is
            // first closed over the arguments listed in "ps".
            if (!resolvedType.IsGenericTypeDefinition)
            {
                ContractType = resolvedType;
                reader.MoveToElement();
                reader.ReadToDescendant("vs");
            }
            else
            {
                // Each "p" gives one type argument, either as a type name in "tn" or as the id of
                // an earlier record in "t". For example "tn" naming Int32 followed by "t" of 4
                // closes the definition over int and record 4's type.
                reader.MoveToElement();
                reader.ReadToDescendant("ps");
                reader.ReadToDescendant("p");

                List<Type> typeArguments = new List<Type>();

                do
                {
                    bool tryAgain = false;
                    for (int i = 0; i < reader.AttributeCount; i++)
                    {
                        reader.MoveToAttribute(i);
                        if (reader.Name == "tn")
                            typeArguments.Add(XmlTypeNode.FindParamType(reader.Value));
                        else if(reader.Name == "t")
                        {
                            XmlReferenceId argumentId = TypeRegistry.CreateValue() as XmlReferenceId;
                            argumentId.ReferenceId = uint.Parse(reader.Value);

                            typeArguments.Add(TypeRegistry.Descriptors[argumentId].ContractType);
                        }
                    }
                } while (reader.ReadToNextSibling("p"));

                ContractType = resolvedType.MakeGenericType(typeArguments.ToArray());

                // Consumes the end tags of the last "p" and of "ps", leaving the reader on the
                // "vs" element.
                while (reader.NodeType == XmlNodeType.EndElement)
                    reader.ReadEndElement();
            }

            // Value member names come as one '|'-separated string, as built by WriteTo. An empty
            // list splits into a single blank name, which is skipped below.
            string valueList = reader.ReadString();
            string[] valueNames = valueList.Split('|');

            List<ValueMember> valueMembers = new List<ValueMember>();
            foreach (string str in valueNames)
            {
                if (str.Trim() == "")
                    continue;

                bool isPossibleMember = false;
                // FindMember sets isPossibleMember, which becomes ExportState.Possible rather than
                // Exist on the member.
                MemberInfo member = FindMember(str, ContractType, ref isPossibleMember);

                // A property or field gets a typed member that is analyzed against this record. A
                // name with no matching member still gets an entry with Completed status, so its
                // stored name is kept.
                if (member is PropertyInfo)
                {
                    PropertyValueMember propertyMember = new PropertyValueMember();
                    propertyMember.Name = str;
                    propertyMember.Property = member as PropertyInfo;
                    propertyMember.Status = isPossibleMember ? ExportState.Possible : ExportState.Exist;
                    propertyMember.Owner = this;
                    propertyMember.Analyze();
                    valueMembers.Add(propertyMember);
                }
                else if (member is FieldInfo)
                {
                    FieldValueMember fieldMember = new FieldValueMember();
                    fieldMember.Name = str;
                    fieldMember.Field = member as FieldInfo;
                    fieldMember.Status = isPossibleMember ? ExportState.Possible : ExportState.Exist;
                    fieldMember.Owner = this;
                    fieldMember.Analyze();
                    valueMembers.Add(fieldMember);
                }
                else
                {
                    ValueMember missingMember = new ValueMember();
                    missingMember.Name = str;
                    missingMember.Status = ExportState.Completed;
                    missingMember.Owner = this;

                    valueMembers.Add(missingMember);
                }
            }
            // The members are sorted by name after reading, whatever order the names had in the
            // file.
            ValueMembers = valueMembers.OrderBy(d => d.Name).ToArray();

            // Closes the "vs" element.
            reader.ReadEndElement();

            List<SerializedMember> objectMembers = new List<SerializedMember>();
            // WriteTo writes "os" only when there are object members, so an end tag here means the
            // list is absent and ObjectMembers becomes empty.
            if (reader.NodeType != XmlNodeType.EndElement)
            {
                // Object member names are matched the same way as value names, but become
                // PropertyMember, FieldMember or SerializedMember entries bound through Target
                // rather than Owner.
                reader.ReadStartElement("os");

                string objectList = reader.ReadString();
                string[] objectNames = objectList.Split('|');

                if (!reader.IsEmptyElement)
                {
                    foreach (string str in objectNames)
                    {
                        if (str.Trim() == "")
                            continue;

                        bool isPossibleMember = false;
                        MemberInfo member = FindMember(str, ContractType, ref isPossibleMember);

                        if (member is PropertyInfo)
                        {
                            PropertyMember propertyMember = new PropertyMember();
                            propertyMember.Name = str;
                            propertyMember.Property = member as PropertyInfo;
                            propertyMember.Status = isPossibleMember ? ExportState.Possible : ExportState.Exist;
                            propertyMember.Target = this;
                            objectMembers.Add(propertyMember);
                        }
                        else if (member is FieldInfo)
                        {
                            FieldMember fieldMember = new FieldMember();
                            fieldMember.Name = str;
                            fieldMember.Field = member as FieldInfo;
                            fieldMember.Status = isPossibleMember ? ExportState.Possible : ExportState.Exist;
                            fieldMember.Target = this;
                            objectMembers.Add(fieldMember);
                        }
                        else
                        {
                            SerializedMember missingMember = new SerializedMember();
                            missingMember.Name = str;
                            missingMember.Status = ExportState.Completed;
                            missingMember.Target = this;

                            objectMembers.Add(missingMember);
                        }
                    }
                }
            }

            // Sorted by name, like the value members.
            ObjectMembers = objectMembers.OrderBy(d => d.Name).ToArray();

            // Registering by ID lets later records resolve their "b" and "p t" references to this
            // one.
            TypeRegistry.Descriptors.Add(ID, this);

            return true;
        }

        /// <summary>
        /// Writes the "t" element: id, name "n", optional base id "b", optional generic arguments
        /// in "ps", value names in "vs" and object names in "os".
        /// </summary>
        public override void WriteTo(System.IO.Stream stream)
        {
            XmlWriter writer = XmlFormatter.Writers[stream];

            writer.WriteStartElement("t");
            // The id is written as an attribute, so this must come before any child element.
            ID.WriteReferenceId(stream);
            writer.WriteAttributeString("n", ContractName);

            // Only the parent's id is written; ReadFrom finds the parent among records already
            // read.
            if (Parent != null)
                writer.WriteAttributeString("b", Parent.ID.ToString());

            // Each argument with a known CLR type is written by FullName in "tn". Otherwise the id
            // of its descriptor goes in "t", which ReadFrom looks up among earlier records.
            if (ChildNodes != null)
            {
                writer.WriteStartElement("ps");

                foreach (ChildNode child in ChildNodes)
                {
                    writer.WriteStartElement("p");

                    if (child.type != null)
                        writer.WriteAttributeString("tn", child.type.FullName);
                    else
                        writer.WriteAttributeString("t", child.Descriptor.ID.ToString());

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            // "vs" is always written, even when empty, because ReadFrom always reads a value list.
            // Names are joined with '|' with no trailing separator.
            writer.WriteStartElement("vs");
            string str = "";
            for (int i = 0; i < ValueMembers.Length; i++)
            {
                ValueMember valueMember = ValueMembers[i];
                str += valueMember.Name;
                if (i < ValueMembers.Length - 1) str += "|";
            }
            writer.WriteString(str);
            writer.WriteEndElement();

            // "os" is left out when there are no object members, and ReadFrom checks for that by
            // looking for an end tag.
            if (ObjectMembers.Length > 0)
            {
                writer.WriteStartElement("os");
                str = "";
                for (int i = 0; i < ObjectMembers.Length ;i ++)
                {
                    SerializedMember objectMember = ObjectMembers[i];
                    str += objectMember.Name;
                    if (i < ObjectMembers.Length - 1) str += "|";
                }
                if (str != "") writer.WriteString(str);
                writer.WriteEndElement();
            }

            // Closes "t"; on load, ReadFrom's next call consumes this end tag before looking for
            // the next "t".
            writer.WriteEndElement();
        }
    }
}
