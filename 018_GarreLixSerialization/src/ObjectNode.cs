/*
 * Builds a serializable tree from an object graph and turns that tree back into objects. Inspect
 * captures an object. It takes an ID from the owning serializer (Parent) and registers the node in
 * Parent.ValueNodes. It resolves the data-contract type chain into descriptor nodes kept in
 * Parent.ObjectNodes, and records scalar members as ComplexValueNode entries and object-valued
 * members as NodeItem references, both indexed across the whole chain. ToObject reverses this: it
 * reuses any instance already built for the same ID, or else creates one and fills members and
 * references in the same base-first order. Objects implementing IExportOptions can go to, or come
 * from, a companion file beside the main file through a cloned, reset serializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace GarreLix.Serialization
{
    public abstract class ObjectNode : SerializedNode
    {
        /// <summary>
        /// Objects currently being written to their own companion file, shared by every node of
        /// every serializer. When an object is found here, the export branch in Inspect is bypassed
        /// for it, so writing the companion does not start a second export of the same object.
        /// </summary>
        static Dictionary<Object, Boolean> exportingObjects = new Dictionary<object, bool>();

        /// <summary>
        /// Held weakly, so the node does not keep its type descriptor alive; the getter returns
        /// null once the target is collected or was never set.
        /// </summary>
        WeakReference descriptorRef = null;
        public CompositeNode Descriptor { get { return descriptorRef == null ? null : descriptorRef.Target as CompositeNode; } set { descriptorRef = new WeakReference(value); } }

        /// <summary>
        /// One reference per object-valued data member, in base-first order of the type chain; each
        /// reference's MemberIndex is its position, which GetDataMember maps back to the member.
        /// </summary>
        public NodeItem[] MemberReferences = null;

        public String EnumName = null;
        /// <summary>
        /// Positions of members whose value is null, as read from or written to the XML form; these
        /// members carry no data of their own.
        /// </summary>
        protected int[] NullMemberIndexes = null;

        String elementName;
        public String ElementName { get { return elementName; } set { elementName = value; } }

        public Boolean IsMarked = false;

        /// <summary>
        /// Also weak: the node points at its object without keeping it alive, so Value can become
        /// null after collection, and ToObject then looks the object up again or rebuilds it.
        /// </summary>
        WeakReference valueRef = null;
        public Object Value { get { return valueRef == null ? null : valueRef.Target; } set { valueRef = new WeakReference(value); } }

        /// <summary>
        /// Scalar member nodes, one slot per MemberDescriptor entry of every level of the type
        /// chain, numbered across all levels.
        /// </summary>
        public ComplexValueNode[] Members;

        protected ObjectNode() { }

        public override void Inspect(object obj, out DataExportMode mode)
        {
            // Value is set even for a null object or a type without a data contract; in those
            // cases mode stays None and the node gets no ID.
            Value = obj;
            mode = DataExportMode.None;
            if (obj != null)
            {
                Type type = obj.GetType();

                DataContractAttribute contract = SerializerBase.GetDataContract(type);
                if (contract == null) return;
                Boolean skipExport;
                // The export branch runs only with reference preservation on, only for types
                // implementing IExportOptions, and only for an object not already in
                // exportingObjects.
                if (Parent.PreserveReferences && type.GetInterfaces().Where(d => d == typeof(IExportOptions)).Any())
                    skipExport = exportingObjects.ContainsKey(obj);
                else
                    skipExport = true;
                if (!skipExport)
                {
                    IExportOptions options = obj as IExportOptions;
                    mode = options.ExportMode;

                    switch (mode)
                    {
                        // Skip returns before any ID is assigned; callers check the returned mode
                        // and store a fresh object ID in place of this node.
                        case DataExportMode.Skip:
                            {
                                return;
                            }
                        // BranchOut and Duplicate both write the object to a companion file;
                        // Duplicate also keeps the members inline below, while BranchOut leaves
                        // only the ID and mode.
                        case DataExportMode.BranchOut:
                        case DataExportMode.Duplicate:
                            {
                                // Without a file name there is nothing to export to, so the object
                                // is written inline as mode None.
                                if (!String.IsNullOrEmpty(options.ExportFileName))
                                {
                                    Stream output = null;
                                    // A compressed source stays compressed: for source
                                    // 'C:\d\scene.xmlz' and file name 'part', the extension
                                    // '.xmlz' trims to '.xml' and gains 'cz', giving
                                    // 'C:\d\part.xmlcz'. A path with no backslash yields an empty
                                    // directory part, so the file lands in the current directory.
                                    if (Parent.CurrentStream is GZipStream)
                                    {
                                        String path = Parent.StreamFileName;
                                        String ext = path.Substring(path.LastIndexOf('.')).TrimEnd('z') + "cz";
                                        FileStream fs = new FileStream(path.Substring(0, path.LastIndexOf('\\') + 1) + options.ExportFileName + ext, FileMode.Create, FileAccess.Write);
                                        output = new GZipStream(fs, CompressionMode.Compress);
                                    }
                                    else if (Parent.CurrentStream is FileStream)
                                    {
                                        // An uncompressed source gets 'c' appended to its
                                        // extension: 'C:\d\scene.xml' with 'part' gives
                                        // 'C:\d\part.xmlc'.
                                        String path = (Parent.CurrentStream as FileStream).Name;
                                        String ext = path.Substring(path.LastIndexOf('.'));
                                        output = new FileStream(path.Substring(0, path.LastIndexOf('\\') + 1) + options.ExportFileName + ext + "c", FileMode.Create, FileAccess.Write);
                                    }
                                    // The companion file is written by a reset clone of the owning
                                    // serializer, not by Parent itself.
                                    SerializerBase exporter = Parent.Clone();
                                    exporter.Reset();
                                    // With a stream that is neither GZip nor a file, there is no
                                    // path to place a companion beside, so mode falls back to None
                                    // and the object is written inline.
                                    if (output != null)
                                    {
                                        // Marking obj before the nested Serialize means the
                                        // clone's inspection of obj through this method bypasses
                                        // the export branch; removing the mark afterwards lets
                                        // later encounters export again.
                                        exportingObjects[obj] = true;
                                        exporter.Serialize(output, obj, Parent.ForceTypeInfo);
                                        exportingObjects.Remove(obj);
                                    }
                                    else
                                        mode = DataExportMode.None;
                                }
                                else
                                {
                                    mode = DataExportMode.None;
                                }
                            }
                            break;
                    }
                }
                // The contract's name is used when it has one, otherwise the CLR type name.
                ElementName = !String.IsNullOrEmpty(contract.Name) ? contract.Name : type.Name;
                // The ID node takes the export mode before it inspects obj, so the mode travels
                // with the ID; the ID's IsSerializable then decides whether this node carries the
                // object's data.
                NodeItem id = Parent.ReadObjectId();
                id.ExportMode = mode;
                DataExportMode idMode;
                id.Inspect(obj, out idMode);
                ID = id;
                IsSerializable = id.IsSerializable;
                // Data is gathered only for an ID that is serializable or not yet registered;
                // otherwise this node carries just the ID.
                if (id.IsSerializable || !id.IsRegistered)
                {
                    // The first node seen for an ID stays in ValueNodes; later nodes with the same
                    // ID are not added.
                    if (!Parent.ValueNodes.ContainsKey(id))
                        Parent.ValueNodes.Add(id, this);
                    // The hierarchy is base-first, so its last entry describes the object's own
                    // type.
                    CompositeNode[] hierarchy = GetTypeHierarchy(type);
                    Descriptor = hierarchy[hierarchy.Length - 1];
                    // Enums keep only their name. BranchOut objects keep no members, because their
                    // content lives in the companion file.
                    if (type.IsEnum) EnumName = Enum.GetName(type, obj);
                    else if (mode == DataExportMode.None || mode == DataExportMode.Duplicate)
                    {
                        List<ComplexValueNode> members = new List<ComplexValueNode>();
                        List<NodeItem> references = new List<NodeItem>();
                        // index runs across all levels: with a base type of two entries and a
                        // derived type of one, the derived entry gets index 2.
                        Int32 index = 0;
                        foreach (CompositeNode level in hierarchy)
                        {
                            foreach (MemberDescriptor entry in level.Entries)
                            {
                                // Each member node gets its owner and index before Inspect runs.
                                // An entry that is neither a property nor a field still takes a
                                // slot, uninspected, so positions stay aligned with the entries.
                                ComplexValueNode member = Parent.CreateMemberNode();
                                DataExportMode memberMode;
                                if (entry is PropertyMemberDescriptor)
                                {
                                    Object o = (entry as PropertyMemberDescriptor).Property.GetValue(obj, null);
                                    member.TargetNode = this;
                                    member.memberIndex = index;
                                    member.Inspect(o, out memberMode);
                                }
                                else if (entry is FieldMemberDescriptor)
                                {
                                    Object o = (entry as FieldMemberDescriptor).Field.GetValue(obj);
                                    member.TargetNode = this;
                                    member.memberIndex = index;
                                    member.Inspect(o, out memberMode);
                                }
                                members.Add(member);
                                index++;
                            }
                        }
                        Members = members.ToArray();

                        // Second pass over the object-valued data members, restarting index so
                        // MemberIndex counts data members base-first, the order GetDataMember
                        // reads them back in.
                        index = 0;
                        foreach (CompositeNode level in hierarchy)
                        {
                            foreach (DataMember dataMember in level.Members)
                            {
                                NodeItem reference = null;
                                if (dataMember is ObjectPropertyMember)
                                {
                                    Object o = (dataMember as ObjectPropertyMember).Property.GetValue(obj, null);
                                    // A non-null value gets its own node, and that node's Inspect
                                    // registers it; the reference stored here is a copy of that
                                    // node's ID.
                                    if (o != null)
                                    {
                                        ObjectNode valueNode = Parent.CreateValueNode();
                                        DataExportMode valueMode;
                                        valueNode.Inspect(o, out valueMode);
                                        if (valueMode != DataExportMode.Skip)
                                        {
                                            // A node that is not serializable stands for an ID
                                            // already registered, so the registered node is looked
                                            // up and its ID is copied.
                                            if (!valueNode.IsSerializable) valueNode = Parent.FindValueNode(valueNode.ID);
                                            reference = valueNode.ID.Copy();
                                        }
                                        else
                                            reference = Parent.CreateObjectId();
                                        // A skipped value still stores a fresh object ID, so every
                                        // data member keeps one reference slot.
                                        references.Add(reference);
                                    }
                                    else
                                    {
                                        // A null value likewise gets a fresh object ID, keeping
                                        // one slot per data member.
                                        reference = Parent.CreateObjectId();
                                        references.Add(reference);
                                    }
                                }
                                else if (dataMember is FieldDataMember)
                                {
                                    // Same steps as the property branch, with the value read
                                    // through the field.
                                    Object o = (dataMember as FieldDataMember).Field.GetValue(obj);
                                    if (o != null)
                                    {
                                        ObjectNode valueNode = Parent.CreateValueNode();
                                        DataExportMode valueMode;
                                        valueNode.Inspect(o, out valueMode);
                                        if (valueMode != DataExportMode.Skip)
                                        {
                                            if (!valueNode.IsSerializable) valueNode = Parent.FindValueNode(valueNode.ID);
                                            reference = valueNode.ID.Copy();
                                        }
                                        else
                                            reference = Parent.CreateObjectId();
                                        references.Add(reference);
                                    }
                                    else
                                    {
                                        reference = Parent.CreateObjectId();
                                        references.Add(reference);
                                    }
                                }
                                // Positional index, which ToObject resolves through GetDataMember.
                                reference.MemberIndex = index;
                                index++;
                            }
                        }
                        MemberReferences = references.ToArray();
                    }
                }
            }
        }
        /// <summary>
        /// Collects the type and its bases up to the first base without a data contract. They go on
        /// a stack so they pop base-first: for C : B : A, all under contract, the result is [A, B,
        /// C].
        /// </summary>
        private CompositeNode[] GetTypeHierarchy(Type startType)
        {
            List<CompositeNode> result = new List<CompositeNode>();
            Type type = startType;
            Stack<Type> types = new Stack<Type>();
            types.Push(type);
            while (type.BaseType != null)
            {
                type = type.BaseType;
                DataContractAttribute contract = SerializerBase.GetDataContract(type);
                if (contract == null)
                {
                    break;
                }
                else
                {
                    types.Push(type);
                }
            }
            CompositeNode previous = null;
            CompositeNode current = null;
            while (types.Count > 0)
            {
                type = types.Pop();
                // Object never gets a descriptor node, even if it reaches the stack.
                if (type == typeof(Object))
                {
                    continue;
                }

                // A new node is inspected with the Type itself to obtain its ID; for an already
                // registered type it is replaced by the stored node.
                current = Parent.CreateObjectNode();
                DataExportMode mode;
                current.Inspect(type, out mode);
                if (current.IsSerializable || !current.ID.IsRegistered)
                {
                    // Generic type arguments become annotations on the descriptor, each built by
                    // CreateTypeArgument.
                    if (type.IsGenericType)
                    {
                        List<WeakValueHolder> arguments = new List<WeakValueHolder>();
                        Type[] argumentTypes = type.GetGenericArguments();
                        for (int i = 0; i < argumentTypes.Length; i++) arguments.Add(CreateTypeArgument(argumentTypes[i], i));
                        current.Annotations = arguments.ToArray();
                    }
                    // If the ID is already in ObjectNodes, the stored node is reused instead of
                    // the new one.
                    if (!Parent.ObjectNodes.ContainsKey(current.ID)) Parent.ObjectNodes.Add(current.ID, current);
                    else current = Parent.ObjectNodes[current.ID];
                    // Each level links to its base through Parent2 and is added to the base's
                    // Children, forming the chain that GetDataMember walks upward.
                    current.Parent2 = previous;
                    if (previous != null) previous.Children.Add(current);
                }
                else
                    current = Parent.ObjectNodes[current.ID];
                result.Add(current);
                previous = current;
            }
            return result.ToArray();
        }
        /// <summary>
        /// Arguments without a data contract are stored as a plain Type, and contract types as the
        /// last descriptor of their own type chain. For a generic over &lt;Bar, Foo&gt; where only
        /// Foo has a contract, index 0 holds typeof(Bar) and index 1 holds Foo's descriptor.
        /// </summary>
        private WeakValueHolder CreateTypeArgument(Type argumentType, int index)
        {
            WeakValueHolder holder = new WeakValueHolder();
            DataContractAttribute contract = SerializerBase.GetDataContract(argumentType);
            if (contract == null)
                holder.type = argumentType;
            else
            {
                CompositeNode[] hierarchy = this.GetTypeHierarchy(argumentType);
                holder.Source = hierarchy[hierarchy.Length - 1];
            }
            holder.Index = index;
            return holder;
        }
        public override void ToObject(out object obj)
        {
            // A live Value short-circuits everything below; it may have come from Inspect or from
            // an earlier call.
            if (this.Value != null)
            {
                obj = this.Value;
            }
            else
            {
                Boolean preventCaching = true;
                obj = null;
                // Another node with the same ID may already hold the object. Reusing it keeps
                // shared references on one instance, and the instance is handed to the other nodes
                // of that ID that lack one.
                List<ObjectNode> sameNodes = Parent.FindAllValueNodes(this.ID);
                obj = sameNodes.Where(d => d.Value != null).Select(d => d.Value).FirstOrDefault();
                preventCaching = obj == null;
                // With no existing instance, a new one is created, which needs a parameterless
                // constructor on the described type.
                if (preventCaching)
                    obj = System.Activator.CreateInstance(Descriptor.ObjectType);
                else
                {
                    foreach (ObjectNode node in sameNodes.Where(d => d.Value == null)) node.Value = obj;
                }
                // The ID receives the object before any members are filled.
                ID.Value = obj;
                Object o;
                ID.ToObject(out o);
                // A reused instance is returned as is, without filling its members again.
                if (!preventCaching) return;
                // A BranchOut object is read whole from its companion file. The file is located by
                // the same naming used in Inspect and checked by ResolveCompanionPath.
                if (Descriptor.ObjectType.GetInterfaces().Where(d => d == typeof(IExportOptions)).Any() && ID.ExportMode == DataExportMode.BranchOut)
                {
                    Stream input = null;
                    if (Parent.CurrentStream is GZipStream)
                    {
                        String path = Parent.StreamFileName;
                        String ext = path.Substring(path.LastIndexOf('.')).TrimEnd('z') + "cz";
                        FileStream fs = new FileStream(ResolveCompanionPath(path.Substring(0, path.LastIndexOf('\\') + 1), ID.ExportFileName + ext), FileMode.Open, FileAccess.Read);
                        input = new GZipStream(fs, CompressionMode.Decompress);
                    }
                    else if (Parent.CurrentStream is FileStream)
                    {
                        String path = (Parent.CurrentStream as FileStream).Name;
                        String ext = path.Substring(path.LastIndexOf('.'));
                        input = new FileStream(ResolveCompanionPath(path.Substring(0, path.LastIndexOf('\\') + 1), ID.ExportFileName + ext + "c"), FileMode.Open, FileAccess.Read);
                    }
                    SerializerBase loader = Parent.Clone();
                    loader.Reset();
                    obj = loader.Deserialize(input, -1);
                    // When the loader reports a different InstanceId, the Context callback of the
                    // top-most serializer decides; a false result, or no callback, yields null.
                    if (loader.InstanceId != Parent.InstanceId)
                    {
                        SerializerBase root = Parent;
                        while (root.Parent != null) root = root.Parent;
                        if (root.Context != null)
                        {
                            Boolean bl = root.Context(loader);
                            if (!bl)
                                obj = null;
                        }
                        else
                            obj = null;
                    }
                    Value = obj;
                }
                else
                {
                    if (Descriptor.ObjectType.IsEnum)
                    {
                        // The enum value parsed from the stored name replaces the instance created
                        // above.
                        obj = System.Enum.Parse(Descriptor.ObjectType, EnumName);
                    }
                    else
                    {
                        // Members whose descriptor cannot be resolved are skipped, as are
                        // read-only properties; the rest are converted and assigned.
                        foreach (ComplexValueNode member in Members)
                        {
                            MemberDescriptor entry = member.ResolveMember();
                            if (entry == null) continue;
                            if (!((entry is PropertyMemberDescriptor && (entry as PropertyMemberDescriptor).Property.CanWrite) || (entry is FieldMemberDescriptor))) continue;
                            Object memberValue = null;
                            member.ToObject(out memberValue);
                            if (entry is PropertyMemberDescriptor)
                                (entry as PropertyMemberDescriptor).Property.SetValue(obj, memberValue, null);
                            else if (entry is FieldMemberDescriptor)
                                (entry as FieldMemberDescriptor).Field.SetValue(obj, memberValue);
                        }
                        // References are bound back by MemberIndex: empty references are skipped,
                        // null ones assign null, and the rest are built through their value node's
                        // ToObject.
                        if (MemberReferences != null && MemberReferences.Length > 0)
                        {
                            Int32 count = 0;
                            foreach (NodeItem reference in MemberReferences)
                            {
                                if (reference.IsEmpty) continue;
                                ObjectNode valueNode = Parent.FindValueNode(reference);
                                DataMember dataMember = this.GetDataMember(reference);
                                if (dataMember is ObjectPropertyMember)
                                {
                                    PropertyInfo prop = (dataMember as ObjectPropertyMember).Property;
                                    if (!reference.IsNull)
                                    {
                                        valueNode.ToObject(out o);
                                        prop.SetValue(obj, o, null);
                                    }
                                    else
                                        prop.SetValue(obj, null, null);
                                    count++;
                                }
                                else if (dataMember is FieldDataMember)
                                {
                                    FieldInfo field = (dataMember as FieldDataMember).Field;
                                    if (!reference.IsNull)
                                    {
                                        valueNode.ToObject(out o);
                                        field.SetValue(obj, o);
                                    }
                                    else
                                        field.SetValue(obj, null);
                                    count++;
                                }
                            }
                        }
                    }
                    // Value is cached only after every member has been assigned.
                    Value = obj;
                }
            }
        }
        /// <summary>
        /// Resolves a companion file name against the source file's directory and rejects any name
        /// that lands elsewhere. With directory 'C:\d\' and name '..\x.xmlc', the full path
        /// 'C:\x.xmlc' does not start with 'C:\d\', so a SerializationException is thrown. An empty
        /// directory stands for the current one.
        /// </summary>
        private static String ResolveCompanionPath(String directory, String fileName)
        {
            String baseDir = Path.GetFullPath(String.IsNullOrEmpty(directory) ? "." : directory);
            // The trailing separator keeps a sibling such as 'C:\data2' from matching the prefix
            // 'C:\data'.
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString())) baseDir += Path.DirectorySeparatorChar;
            String fullPath = Path.GetFullPath(directory + fileName);
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new SerializationException("Companion file path is outside the directory of the source file.");
            return fullPath;
        }
        /// <summary>
        /// Rebuilds the flat, base-first list of data members by walking Parent2 up from the
        /// descriptor, then returns the entry at reference.MemberIndex; the order must match the
        /// one Inspect used, or the index selects the wrong member.
        /// </summary>
        public DataMember GetDataMember(NodeItem reference)
        {
            List<DataMember> allMembers = new List<DataMember>();
            CompositeNode node = Descriptor;
            Stack<CompositeNode> levels = new Stack<CompositeNode>();
            while (node != null)
            {
                levels.Push(node);
                node = node.Parent2;
            }
            while (levels.Count > 0)
            {
                node = levels.Pop();
                allMembers.AddRange(node.Members);
            }
            return allMembers[reference.MemberIndex];
        }
    }
}
