using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Runtime.Serialization;

#region IDE Disable Warnings

#pragma warning disable 1591

#endregion

namespace GarreLix.Serialization.Xml
{
    /// <summary>
    /// XML node carrying the numeric "i" attribute that links repeated types and objects to the
    /// first written copy.
    /// </summary>
    public class XmlObjectReference : NodeItem
    {
        private uint index;
        /// <summary>
        /// Setting an id marks the node non-empty, so even id 0 counts as present.
        /// </summary>
        public uint Index { get { return index; } set { index = value; isEmpty = false; } }
        public override bool IsEmpty { get { return isEmpty; } }

        public override int GetHashCode()
        {
            return (int)Index;
        }

        private bool isEmpty = true;

        private XmlDataSerializer Context { get { return Parent as XmlDataSerializer; } }

        /// <summary>
        /// Registers the slot in this store and every ancestor store; the bool is true only in the
        /// store that owns the node. Add throws if an ancestor already has the key.
        /// </summary>
        private void AddTypeReference(string key, ReferenceInfo slot)
        {
            for (XmlDataSerializer store = Context; store != null; store = store.Parent as XmlDataSerializer)
                store.KeyedEntries.Add(key, new Tuple<ReferenceInfo, bool>(slot, store == Context));
        }
        private void AddObjectReference(string key, ReferenceInfo slot)
        {
            for (XmlDataSerializer store = Context; store != null; store = store.Parent as XmlDataSerializer)
                store.IndexedEntries.Add(key, new Tuple<ReferenceInfo, bool>(slot, store == Context));
        }

        /// <summary>
        /// Reads the "i" attribute from the reader bound to this stream; false means the element
        /// carries no reference id.
        /// </summary>
        public override bool ReadFrom(Stream stream)
        {
            XmlReader reader = XmlDataSerializer.Readers[stream];
            if (reader.MoveToAttribute("i"))
            {
                Index = uint.Parse(reader.Value);
                return true;
            }
            return false;
        }
        public override void WriteTo(Stream stream)
        {
            XmlWriter writer = XmlDataSerializer.Writers[stream];
            writer.WriteAttributeString("i", Index.ToString());
        }

        /// <summary>
        /// Assigns a reference id: a new key gets one past the highest id in the current store (0
        /// when it is empty), a known key reuses its id.
        /// </summary>
        public override void Inspect(Object obj, out DataExportMode exportMode)
        {
            exportMode = DataExportMode.None;
            if (obj is Type)
            {
                Type t = obj as Type;
                DataContractAttribute contract = SerializerBase.GetDataContract(t);

                if (contract != null)
                {
                    string name = t.FullName;
                    Dictionary<string, Tuple<ReferenceInfo, bool>> references = Context.KeyedEntries;
                    Tuple<ReferenceInfo, bool> entry;
                    if (!references.TryGetValue(name, out entry))
                    {
                        // Ids are per store, so the first type in a store always gets 0.
                        if (Context.KeyedEntries.Count == 0)
                            Index = 0; else
                        {
                            entry =
                                (from d in references
                                 orderby d.Value.Item1.Id descending
                                 select d.Value).First();
                            Index = entry.Item1.Id + 1;
                        }
                        AddTypeReference(name, new ReferenceInfo(Index));
                        IsSerializable = true;
                        IsRegistered = true;
                    }
                    else
                    {
                        // A known slot still reports IsSerializable until its first reuse flips IsWritten,
                        // after which every later use is a plain reference.
                        IsSerializable = !entry.Item1.IsWritten;
                        Index = entry.Item1.Id;
                        if (!entry.Item1.IsWritten)
                            entry.Item1.IsWritten = true;
                        // Item2 is false when the slot was inherited from a parent store, which
                        // tells callers the type is not fully described here.
                        IsRegistered = entry.Item2;
                    }
                }
            }
            else
            {
                // Objects are keyed by the name the root serializer gives each instance, so one
                // instance reached twice gets one id and distinct instances never share one.
                string key = GetObjectKey(obj);
                Dictionary<string, Tuple<ReferenceInfo, bool>> references = Context.IndexedEntries;
                Tuple<ReferenceInfo, bool> entry;
                if (!references.TryGetValue(key, out entry))
                {
                    if (references.Count == 0)
                        Index = 0; else
                    {
                        entry =
                            (from d in references
                             orderby d.Value.Item1.Id descending
                             select d.Value).First();
                        Index = entry.Item1.Id + 1;
                    }
                    AddObjectReference(key, new ReferenceInfo(Index));
                    IsSerializable = true;
                    IsRegistered = true;
                }
                else
                {
                    IsSerializable = !entry.Item1.IsWritten;
                    Index = entry.Item1.Id;
                    if (!entry.Item1.IsWritten)
                        entry.Item1.IsWritten = true;
                    IsRegistered = entry.Item2;
                }
            }
        }
        /// <summary>
        /// On reading, records the restored target under the id read from the stream, so later
        /// references resolve to it; known keys are left unchanged.
        /// </summary>
        public override void ToObject(out Object obj)
        {
            obj = Value;
            if (obj == null) return;
            if (obj is CompositeNode)
            {
                Type t = (obj as CompositeNode).ObjectType;
                DataContractAttribute contract = SerializerBase.GetDataContract(t);

                if (contract != null)
                {
                    string name = t.FullName;
                    Dictionary<string, Tuple<ReferenceInfo, bool>> references = Context.KeyedEntries;
                    Tuple<ReferenceInfo, bool> entry;
                    if (!references.TryGetValue(name, out entry))
                        AddTypeReference(name, new ReferenceInfo(Index));
                }
            }
            else
            {
                string key = GetObjectKey(obj);
                Dictionary<string, Tuple<ReferenceInfo, bool>> references = Context.IndexedEntries;
                Tuple<ReferenceInfo, bool> entry;
                if (!references.TryGetValue(key, out entry))
                    AddObjectReference(key, new ReferenceInfo(Index));
            }
        }

        private string GetObjectKey(object obj)
        {
            XmlDataSerializer root = Context;
            while (root.Parent != null) root = root.Parent as XmlDataSerializer;
            return root.ObjectNames.GetValue(obj, o => o.GetType().FullName + "#" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// Copies id, serializer and flags but not Value or IsRegistered.
        /// </summary>
        public override NodeItem Copy()
        {
            XmlObjectReference copy = Parent.ReadObjectId() as XmlObjectReference;
            copy.Index = Index;
            copy.IsNull = this.IsNull;
            copy.IsSerializable = this.IsSerializable;
            return copy;
        }

        public override bool IsEqualTo(NodeItem other)
        {
            if (other is XmlObjectReference)
                return Index == (other as XmlObjectReference).Index;
            return false;
        }

        public override string ToString()
        {
            return Index.ToString();
        }

        /// <summary>
        /// One numbered slot shared by every store in the chain, so marking first use in one store
        /// is seen by all of them.
        /// </summary>
        public class ReferenceInfo
        {
            public uint Id;
            public bool IsWritten = true;

            public ReferenceInfo(uint id)
            {
                Id = id;
            }
        }
    }
}
