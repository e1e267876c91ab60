using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Runtime.Serialization;
using GarreLix.Serialization.ValueConverters;

#region IDE Disable Warnings

#pragma warning disable 1591

#endregion

namespace GarreLix.Serialization.Xml
{
    /// <summary>
    /// XML node carrying the numeric "i" attribute that links repeated types and objects to the
    /// first written copy.
    /// </summary>
    public class XmlReferenceId : ObjectNode
    {
        private uint referenceId;
        /// <summary>
        /// Setting an id marks the node non-empty, so even id 0 counts as present.
        /// </summary>
        public uint ReferenceId { get { return referenceId; } set { referenceId = value; isEmpty = false; } }
        public override bool IsEmpty { get { return isEmpty; } }

        public override int GetHashCode()
        {
            return (int)ReferenceId;
        }

        private bool isEmpty = true;

        /// <summary>
        /// Registers the slot in this store and every ancestor store; the bool is true only in the
        /// store that owns the node. Add throws if an ancestor already has the key.
        /// </summary>
        private void AddTypeReference(string key, ReferenceSlot slot)
        {
            for (ReferenceStore store = Context as ReferenceStore; store != null; store = store.Parent as ReferenceStore)
                store.TypeReferences.Add(key, new Tuple<ReferenceSlot, bool>(slot, store == Context));
        }
        private void AddObjectReference(string key, ReferenceSlot slot)
        {
            for (ReferenceStore store = Context as ReferenceStore; store != null; store = store.Parent as ReferenceStore)
                store.ObjectReferences.Add(key, new Tuple<ReferenceSlot, bool>(slot, store == Context));
        }

        /// <summary>
        /// Reads the "i" attribute from the reader bound to this stream; false means the element
        /// carries no reference id.
        /// </summary>
        public override bool ReadReferenceId(Stream stream)
        {
            XmlReader reader = ReferenceStore.Readers[stream];
            if (reader.MoveToAttribute("i"))
            {
                ReferenceId = uint.Parse(reader.Value);
                return true;
            }
            return false;
        }
        public override void WriteReferenceId(Stream stream)
        {
            XmlWriter writer = ReferenceStore.Writers[stream];
            writer.WriteAttributeString("i", ReferenceId.ToString());
        }

        /// <summary>
        /// Assigns a reference id: a new key gets one past the highest id in the current store (0
        /// when it is empty), a known key reuses its id.
        /// </summary>
        public override void Analyze(Object obj, out DataExportMode exportMode)
        {
            exportMode = DataExportMode.None;
            if (obj is Type)
            {
                Type t = obj as Type;
                DataContractAttribute contract = ContractResolver.GetDataContract(t);

                if (contract != null)
                {
                    string name = GetContractName(t, contract);
                    Dictionary<string, Tuple<ReferenceSlot, bool>> references = (Context as ReferenceStore).TypeReferences;
                    Tuple<ReferenceSlot, bool> entry;
                    if (!references.TryGetValue(name, out entry))
                    {
                        // Ids are per store, so the first type in a store always gets 0.
                        if ((Context as ReferenceStore).TypeReferences.Count == 0)
                            ReferenceId = 0; else
                        {
                            entry =
                                (from d in references
                                 orderby d.Value.Item1.Id descending
                                 select d.Value).First();
                            ReferenceId = entry.Item1.Id + 1;
                        }
                        AddTypeReference(name, new ReferenceSlot(ReferenceId));
                        IsNew = true;
                        isComplete = true;
                    }
                    else
                    {
                        // A known slot still reports IsNew until its first reuse flips IsFirstUse,
                        // after which every later use is a plain reference.
                        IsNew = !entry.Item1.IsFirstUse;
                        ReferenceId = entry.Item1.Id;
                        if (!entry.Item1.IsFirstUse)
                            entry.Item1.IsFirstUse = true;
                        // Item2 is false when the slot was inherited from a parent store, which
                        // tells callers the type is not fully described here.
                        isComplete = entry.Item2;
                    }
                }
            }
            else
            {
                // Objects are keyed by type name plus hash code, so distinct objects with equal
                // hashes share one id.
                string key = GetObjectKey(obj);
                Dictionary<string, Tuple<ReferenceSlot, bool>> references = (Context as ReferenceStore).ObjectReferences;
                Tuple<ReferenceSlot, bool> entry;
                if (!references.TryGetValue(key, out entry))
                {
                    if (references.Count == 0)
                        ReferenceId = 0; else
                    {
                        entry =
                            (from d in references
                             orderby d.Value.Item1.Id descending
                             select d.Value).First();
                        ReferenceId = entry.Item1.Id + 1;
                    }
                    AddObjectReference(key, new ReferenceSlot(ReferenceId));
                    IsNew = true;
                    isComplete = true;
                }
                else
                {
                    IsNew = !entry.Item1.IsFirstUse;
                    ReferenceId = entry.Item1.Id;
                    if (!entry.Item1.IsFirstUse)
                        entry.Item1.IsFirstUse = true;
                    isComplete = entry.Item2;
                }
            }
        }
        /// <summary>
        /// On reading, records the restored target under the id read from the stream, so later
        /// references resolve to it; known keys are left unchanged.
        /// </summary>
        public override void Restore(out Object obj)
        {
            obj = Target;
            if (obj is Type)
            {
                Type t = obj as Type;
                DataContractAttribute contract = ContractResolver.GetDataContract(t);

                if (contract != null)
                {
                    string name = GetContractName(t, contract);
                    Dictionary<string, Tuple<ReferenceSlot, bool>> references = (Context as ReferenceStore).TypeReferences;
                    Tuple<ReferenceSlot, bool> entry;
                    if (!references.TryGetValue(name, out entry))
                        AddTypeReference(name, new ReferenceSlot(ReferenceId));
                }
            }
            else
            {
                string key = GetObjectKey(obj);
                Dictionary<string, Tuple<ReferenceSlot, bool>> references = (Context as ReferenceStore).ObjectReferences;
                Tuple<ReferenceSlot, bool> entry;
                if (!references.TryGetValue(key, out entry))
                    AddObjectReference(key, new ReferenceSlot(ReferenceId));
            }
        }

        private string GetObjectKey(object obj)
        {
            return obj.GetType().FullName + obj.GetHashCode();
        }

        /// <summary>
        /// Runs the value serializer in check-only mode with no value; flag comes back false when
        /// the type cannot be written as text.
        /// </summary>
        protected override bool IsSerializableType(Type t)
        {
            bool flag = true;
            ValueSerializer.Serialize(t, null, ref flag, true);
            return flag;
        }

        /// <summary>
        /// Copies id, context and flags but not Target or isComplete.
        /// </summary>
        public override ObjectNode Clone()
        {
            XmlReferenceId copy = Context.CreateNode() as XmlReferenceId;
            copy.ReferenceId = ReferenceId;
            copy.Context = Context;
            copy.isReference = this.isReference;
            copy.IsNew = this.IsNew;
            return copy;
        }

        public override bool IsEqualTo(ObjectNode other)
        {
            if (other is XmlReferenceId)
                return ReferenceId == (other as XmlReferenceId).ReferenceId;
            return false;
        }

        public override string ToString()
        {
            return ReferenceId.ToString();
        }

        /// <summary>
        /// One numbered slot shared by every store in the chain, so marking first use in one store
        /// is seen by all of them.
        /// </summary>
        public class ReferenceSlot
        {
            public uint Id;
            public bool IsFirstUse = true;

            public ReferenceSlot(uint id)
            {
                Id = id;
            }
        }
    }
}
