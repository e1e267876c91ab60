/*
 * Turns a root object (a single data-contract object, an array, a generic collection or a generic
 * dictionary) into a sectioned stream and rebuilds it again. The concrete format is left to
 * subclasses through the abstract Read* and Write* hooks and node factories. Serialize sorts the
 * root into a Container kind and inspects each element into nodes, then writes header, items,
 * object nodes, value nodes and footer in that order; Deserialize reads the same sections in the
 * same order and rebuilds the root by reflection. Serializers can form a tree through Parent and
 * Children, and node lookups by id search that whole tree from its root. Both entry points switch
 * the thread culture for the call and restore it afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using GarreLix.Serialization.Exceptions;
using GarreLix.Serialization;
using GarreLix.Serialization.ValueConverters;

namespace GarreLix.Serialization
{
    public abstract class SerializerBase
    {
        /// <summary>
        /// Null means "decide per call": Serialize and Deserialize set it to true for any stream
        /// that is not a MemoryStream, and a value set beforehand is kept as is.
        /// </summary>
        public bool? UsesFileStream;
        /// <summary>
        /// Hold the thread's culture and UI culture saved by EnterDefaultCulture, so RestoreCulture
        /// can put them back in the finally block of each entry point.
        /// </summary>
        internal CultureInfo CurrentCulture;
        internal CultureInfo CurrentUICulture;
        /// <summary>
        /// Static, so one value is shared by every serializer instance; null makes
        /// EnterDefaultCulture fall back to the "en" culture.
        /// </summary>
        private static CultureInfo defaultCulture = null;

        public abstract void ReadHeader(Stream stream);
        public abstract void ReadFooter(Stream stream);
        public abstract void ReadItemsBegin(Stream stream);
        public abstract void ReadItemsEnd(Stream stream);
        /// <summary>
        /// Deserialize calls this in a loop and stops at the first null id, so an implementation
        /// must hand back null after the last item id.
        /// </summary>
        public abstract void ReadScalarId(Stream stream, out NodeItem id);
        /// <summary>
        /// Called in a loop for SimpleDictionary roots; a null entry ends the items section, and a
        /// null Item2 means the value was skipped and is added as null.
        /// </summary>
        public abstract void ReadSimpleEntry(Stream stream, out Tuple<ValueNode, NodeItem> entry);
        /// <summary>
        /// Called in a loop for CompltexDictionary roots until it yields null; Item1 is the key
        /// node's id and Item2 the value node's id or null.
        /// </summary>
        public abstract void ReadComplexEntry(Stream stream, out Tuple<NodeItem, NodeItem> entry);
        public abstract void ReadObjectNodesBegin(Stream stream);
        /// <summary>
        /// Deserialize calls this until the node comes back null and does not keep the node itself,
        /// so any registration has to happen inside the implementation.
        /// </summary>
        public abstract void ReadObjectNode(Stream stream, out CompositeNode node);
        public abstract void ReadObjectNodesEnd(Stream stream);
        public abstract void ReadValueNodesBegin(Stream stream);
        /// <summary>
        /// Same looping contract as ReadObjectNode: a null node ends the value-node section.
        /// </summary>
        public abstract void ReadValueNode(Stream stream, out ObjectNode node);
        public abstract void ReadValueNodesEnd(Stream stream);
        public abstract void WriteHeader(Stream stream);
        public abstract void WriteFooter(Stream stream);
        public abstract void WriteItemsBegin(Stream stream);
        public abstract void WriteItemsEnd(Stream stream);
        /// <summary>
        /// isLast is true only for the last non-null slot in Items, not for the last array index.
        /// </summary>
        public abstract void WriteItem(Stream stream, NodeItem id, bool isLast);
        /// <summary>
        /// isLast is true for the last index of KeyValueItems; the entry's value id is null when
        /// that value was skipped.
        /// </summary>
        public abstract void WriteSimpleEntry(Stream stream, KeyValuePair<ValueNode, NodeItem> entry, bool isLast);
        public abstract void WriteComplexEntry(Stream stream, KeyValuePair<NodeItem, NodeItem> entry, bool isLast);
        public abstract void WriteObjectNodesBegin(Stream stream);
        public abstract void WriteObjectNodesEnd(Stream stream);
        public abstract void WriteValueNodesBegin(Stream stream);
        public abstract void WriteValueNodesEnd(Stream stream);

        abstract public SerializerBase Clone(); // Create new serialization provider
        abstract public NodeItem ReadObjectId(); // Create new NodeItem
        abstract public NodeItem CreateObjectId(); // Create new NodeItem
        abstract public CompositeNode CreateObjectNode(); // Create new CompositeNode
        abstract public ObjectNode CreateValueNode(); // Create new ObjectNode
        abstract public ComplexValueNode CreateMemberNode(); // Create new ComplexValueNode
        abstract public ValueNode CreateKeyNode(); // Create new ValueNode 
        abstract public void Reset();

        /// <summary>
        /// Each Attach* method points the node's Parent at this serializer; subclasses may override
        /// to do more.
        /// </summary>
        public virtual void AttachId(NodeItem item)
        {
            item.Parent = this;
        }

        public virtual void AttachObjectNode(CompositeNode node)
        {
            node.Parent = this;
        }

        public virtual void AttachValueNode(ObjectNode node)
        {
            node.Parent = this;
        }

        public virtual void AttachMemberNode(ComplexValueNode node)
        {
            node.Parent = this;
        }

        public virtual void AttachKeyNode(ValueNode node)
        {
            node.Parent = this;
        }

        /// <summary>
        /// Looks only at the type itself (inherit is false), so a DataContract on a base class does
        /// not mark a derived type; with several matches the first is returned.
        /// </summary>
        public static DataContractAttribute GetDataContract(Type t)
        {
            var attributes = t.GetCustomAttributes(typeof(DataContractAttribute), false);
            if (attributes != null && attributes.Length > 0)
                return attributes[0] as DataContractAttribute;
            else
                return null;
        }

        /// <summary>
        /// Same lookup as for types, on a property without inherited attributes; null when the
        /// member is not marked.
        /// </summary>
        public static DataMemberAttribute GetDataMember(PropertyInfo property)
        {
            var attributes = property.GetCustomAttributes(typeof(DataMemberAttribute), false);
            if (attributes != null && attributes.Length > 0)
                return attributes[0] as DataMemberAttribute;
            else
                return null;
        }

        public static DataMemberAttribute GetDataMember(FieldInfo field)
        {
            var attributes = field.GetCustomAttributes(typeof(DataMemberAttribute), false);
            if (attributes != null && attributes.Length > 0)
                return attributes[0] as DataMemberAttribute;
            else
                return null;
        }

        /// <summary>
        /// Unlike the DataContract/DataMember helpers this passes inherit as true, so attributes
        /// declared on inherited members are found too.
        /// </summary>
        public static TAttribute GetAttribute<TAttribute>(MemberInfo member)
            where TAttribute : Attribute
        {
            var attributes = member.GetCustomAttributes(typeof(TAttribute), true);
            if (attributes != null && attributes.Length > 0)
                return attributes[0] as TAttribute;
            else
                return null;
        }

        /// <summary>
        /// True when the type implements IValueCodec; an interface appears once in GetInterfaces,
        /// so SingleOrDefault finds at most one match.
        /// </summary>
        public static bool HasValueSerializer(Type type)
        {
            Type tres = type.GetInterfaces().Where(d => d == typeof(IValueCodec)).SingleOrDefault();
            return tres != null;
        }


        /// <summary>
        /// Returns obj cast to IValueCodec only when the given type declares that interface,
        /// otherwise null, even if obj itself implements it.
        /// </summary>
        public static IValueCodec AsValueSerializer(Type type, object obj)
        {
            Type tres = type.GetInterfaces().Where(d => d == typeof(IValueCodec)).SingleOrDefault();
            if (tres == null)
                return null;
            else
                return obj as IValueCodec;
        }

        public static CultureInfo DefaultCulture
        {
            get { return defaultCulture; }
            set { defaultCulture = value; }
        }

        /// <summary>
        /// Shape of the root: Scalar, Vector, SimpleDictionary or CompltexDictionary. It picks
        /// which items array Serialize fills and which read loop Deserialize runs; ResetState puts
        /// it back to Unknown.
        /// </summary>
        public ValueKind Container = ValueKind.Unknown;

        public ValueFilter Context = null;

        /// <summary>
        /// A new random Guid for each instance, made when the instance is constructed.
        /// </summary>
        public Guid InstanceId = Guid.NewGuid();

        /// <summary>
        /// Maps a type name that no data-contract type matches to another name, which ResolveType
        /// then resolves in turn; aliases can chain.
        /// </summary>
        public Dictionary<string, string> TypeAliases = null;

        public bool PreserveReferences = true;


        internal Stream CurrentStream = null;
        /// <summary>
        /// Copied from the forceTypeInfo argument of Serialize on each call.
        /// </summary>
        internal bool ForceTypeInfo = false;
        /// <summary>
        /// Set only when the stream is a GZipStream over a FileStream, to that file's name;
        /// otherwise it keeps its earlier value.
        /// </summary>
        internal string StreamFileName = null;

        public String FormatVersion = "1.0";

        // FWD
        public Assembly DefaultAssembly = null;

        // BWD
        private WeakReference parentRef = null;

        public SerializerBase Parent
        {
            get
            {
                if (parentRef == null)
                    return null;
                else
                    return parentRef.Target as SerializerBase;
            }
            // Setting a parent also adds this instance to the parent's Children, creating that
            // list if needed; the Contains check stops duplicates when the same parent is set
            // twice.
            set
            {
                if (value == null)
                    parentRef = null;
                else
                {
                    parentRef = new WeakReference(value);
                    if (value.Children == null)
                        value.Children = new System.Collections.Generic.List<SerializerBase>();

                    if (!value.Children.Contains(this))
                        value.Children.Add(this);
                }
            }
        }

        // FWD
        public List<SerializerBase> Children { get; set; }

        /// <summary>
        /// The NodeItem-keyed dictionaries built in ResetState use this comparer, so id lookups go
        /// through it rather than through NodeItem's default equality.
        /// </summary>
        protected KeyComparer<NodeItem> idComparer = new KeyComparer<NodeItem>();

        /// <summary>
        /// Registries of nodes for the current call, keyed by id; Serialize writes every entry of
        /// both at the end, and FindValueNode searches ValueNodes across the serializer tree.
        /// </summary>
        internal Dictionary<NodeItem, CompositeNode> ObjectNodes { get; set; }
        internal Dictionary<NodeItem, ObjectNode> ValueNodes { get; set; }

        /// <summary>
        /// Called at the start of both Serialize and Deserialize, so no root type, key type,
        /// container kind or node from an earlier call leaks into the next one.
        /// </summary>
        public virtual void ResetState()
        {
            RootType = null;
            ValueType = null;
            KeyType2 = null;
            Container = ValueKind.Unknown;

            ObjectNodes = new Dictionary<NodeItem, CompositeNode>(idComparer);
            ValueNodes = new Dictionary<NodeItem, ObjectNode>(idComparer);
        }

        /// <summary>
        /// Checks this instance's own ValueNodes first, then climbs Parent to the root and searches
        /// the whole tree depth first, the root before its children in list order; null when no
        /// serializer has the id.
        /// </summary>
        public ObjectNode FindValueNode(NodeItem id)
        {
            ObjectNode tres;
            if (ValueNodes.TryGetValue(id, out tres))
                return tres;
            SerializerBase root = this;
            while (root.Parent != null)
                root = root.Parent;
            return root.FindValueNodeInTree(id);
        }

        /// <summary>
        /// Depth-first search that returns the first match, so if two serializers hold the same id,
        /// the one reached first wins.
        /// </summary>
        private ObjectNode FindValueNodeInTree(NodeItem id)
        {
            ObjectNode tres;
            if (ValueNodes.TryGetValue(id, out tres))
                return tres;
            if (Children != null)
            {
                foreach (var p in Children)
                {
                    tres = p.FindValueNodeInTree(id);
                    if (tres != null)
                        return tres;
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike FindValueNode this always starts at the root and gathers matches from the whole
        /// tree; an empty list means no match.
        /// </summary>
        public List<ObjectNode> FindAllValueNodes(NodeItem id)
        {
            SerializerBase root = this;
            while (root.Parent != null)
                root = root.Parent;
            var results = new List<ObjectNode>();
            root.CollectValueNodes(id, results);
            return results;
        }

        /// <summary>
        /// A match in a serializer stops the descent into that serializer's children. For example,
        /// if the root and one of its children both hold the id, only the root's node is collected.
        /// </summary>
        private void CollectValueNodes(NodeItem id, List<ObjectNode> results)
        {
            ObjectNode tres;
            if (ValueNodes.TryGetValue(id, out tres))
                results.Add(tres);
            else
            {
                if (Children != null)
                {
                    foreach (var p in Children)
                        p.CollectValueNodes(id, results);
                }
            }
        }

        /// <summary>
        /// Only one of these three is filled per Serialize call: Items for Scalar and Vector,
        /// KeyValueItems for SimpleDictionary, ComplexKeyValueItems for CompltexDictionary. After
        /// Deserialize only Items is refilled.
        /// </summary>
        protected ObjectNode[] Items { get; set; }
        protected KeyValuePair<ValueNode, ObjectNode>[] KeyValueItems { get; set; }
        protected KeyValuePair<ObjectNode, ObjectNode>[] ComplexKeyValueItems { get; set; }

        /// <summary>
        /// Key type of a dictionary root, taken from its first generic argument; stays null for the
        /// other container kinds.
        /// </summary>
        public Type KeyType2 { get; set; }
        public string KeyName { get; set; }

        /// <summary>
        /// Element type for arrays and collections, value type for dictionaries, or the root's own
        /// type for a scalar.
        /// </summary>
        public Type ValueType { get; set; }
        public string ValueName { get; set; }

        /// <summary>
        /// The root's own type for arrays, collections and dictionaries; Serialize leaves it null
        /// for a scalar root, and Deserialize then returns the first item itself.
        /// </summary>
        public Type RootType { get; set; }

        /// <summary>
        /// Maps a contract name or CLR type name to the types seen under it, so repeat lookups skip
        /// the assembly scan; it belongs to this instance and ResetState does not clear it.
        /// </summary>
        private Dictionary<string, List<Type>> typeCache = new Dictionary<string, List<Type>>();

        /// <summary>
        /// Resolves a name to a single data-contract type. A cache hit with several types throws
        /// AmbiguousTypeException; on a miss it searches DefaultAssembly alone or every loaded
        /// assembly, tries TypeAliases only when nothing matched, and sets aliasUsed when an alias
        /// was followed.
        /// </summary>
        internal Type ResolveType(string typeName, ref bool aliasUsed)
        {
            Type tres;
            List<Type> candidates;
            if (!typeCache.TryGetValue(typeName, out candidates))
            {
                candidates = new List<Type>();
                // With a DefaultAssembly the result of that one assembly is returned directly,
                // including its own alias fallback, and other assemblies are not searched.
                if (DefaultAssembly != null)
                    return ResolveTypeInAssembly(typeName, DefaultAssembly, true, ref aliasUsed);
                else
                {
                    var assemblies = System.AppDomain.CurrentDomain.GetAssemblies();
                    foreach (var assembly in assemblies)
                    {
                        // Each assembly resolves to at most one type (or throws), so candidates
                        // holds one entry per assembly that matched.
                        tres = ResolveTypeInAssembly(typeName, assembly, false, ref aliasUsed);
                        if (tres != null)
                            candidates.Add(tres);
                    }

                    // The alias is tried only when no assembly matched; the alias target goes
                    // through ResolveType again, so it may itself be an alias.
                    if (candidates.Count == 0 && TypeAliases != null && TypeAliases.ContainsKey(typeName))
                    {
                        aliasUsed = true;
                        return ResolveType(TypeAliases[typeName], ref aliasUsed);
                    }

                    // Throws when two assemblies each matched the name. For example, a contract
                    // named "Order" found in two assemblies yields an exception that lists both
                    // full names, one per line.
                    return SelectSingleType(typeName, candidates);
                }
            }
            else
            {
                // The exception text lists each candidate's FullName followed by CRLF.
                if (candidates.Count > 1)
                {
                    string message = "";
                    foreach (var x in candidates)
                        message += x.FullName + "\r\n";

                    throw new AmbiguousTypeException(message);
                }

                // Cached lists are only ever created with at least one type, so index 0 exists
                // here.
                return candidates[0];
            }
        }

        /// <summary>
        /// Only types carrying DataContract are considered. A type matches when its non-empty
        /// contract name or its CLR simple name equals typeName (&amp;&amp; binds tighter than ||);
        /// every other marked type is cached under its contract name, or its type name if the
        /// contract has none, so later lookups can hit the cache.
        /// </summary>
        private Type ResolveTypeInAssembly(string typeName, Assembly assembly, bool useAliases, ref bool aliasUsed)
        {
            var candidates = new List<Type>();
            Type[] types;

            types = assembly.GetTypes();
            foreach (var candidateType in types)
            {
                var contract = GetDataContract(candidateType);
                if (contract != null)
                {
                    if (!string.IsNullOrEmpty(contract.Name) && contract.Name == typeName || candidateType.Name == typeName)
                        candidates.Add(candidateType);
					else
                    {
                        var contractName = !string.IsNullOrEmpty(contract.Name) ? contract.Name : candidateType.Name;
                        List<Type> cached;
                        if (!typeCache.TryGetValue(contractName, out cached))
                        {
                            cached = new List<Type>();
                            cached.Add(candidateType);
                            typeCache.Add(contractName, cached);
                        }
                        else
                        {
                            if (!cached.Contains(candidateType))
                                cached.Add(candidateType);
                        }
                    }
                }
            }

            // Only the DefaultAssembly path passes true here; the all-assemblies path applies
            // aliases itself after combining results from every assembly.
            if (useAliases)
            {
                if (candidates.Count == 0 && TypeAliases != null && TypeAliases.ContainsKey(typeName))
                {
                    aliasUsed = true;
                    return ResolveType(TypeAliases[typeName], ref aliasUsed);
                }
            }

            return SelectSingleType(typeName, candidates);
        }

        /// <summary>
        /// Zero candidates gives null, more than one throws AmbiguousTypeException, and exactly one
        /// is cached under typeName and returned.
        /// </summary>
        private Type SelectSingleType(string typeName, List<Type> candidates)
        {
            Type tres;
            if (candidates.Count == 0)
                return null;
            else
            {
                if (candidates.Count > 1)
                {
                    string message = "";
                    foreach (var x in candidates)
                        message += x.FullName + "\r\n";

                    throw new AmbiguousTypeException(message);
                }
                else
                {
                    List<Type> cached;
                    if (!typeCache.TryGetValue(typeName, out cached))
                        typeCache.Add(typeName, candidates);
                    else if (!cached.Contains(candidates[0]))
                        cached.Add(candidates[0]);
                    tres = candidates[0];
                    return tres;
                }
            }

        }

        /// <summary>
        /// Saves the thread's cultures, then applies DefaultCulture, or "en" when none is set, so
        /// numbers and dates are written and parsed the same way whatever the caller's culture.
        /// </summary>
        private void EnterDefaultCulture()
        {
            CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            if (DefaultCulture != null)
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = DefaultCulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = DefaultCulture;
            }
            else
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en");
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
            }
        }

        private void RestoreCulture()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = CurrentUICulture;
        }

        /// <summary>
        /// Returns a status rather than throwing for unmarked or unsupported roots; those early
        /// returns happen before any byte is written, and the finally block still restores the
        /// culture.
        /// </summary>
        public SerializeStatus Serialize(Stream stream, object obj, bool forceTypeInfo = false)
        {
            EnterDefaultCulture();

            try
            {
                CurrentStream = stream;

                // Captured before the assignment below, so a GZipStream over a MemoryStream first
                // sets true here and is then switched to false, while a value set by the caller is
                // never changed.
                bool usesFileStreamWasNull = (!UsesFileStream.HasValue);
                if (usesFileStreamWasNull)
                    UsesFileStream = !(stream is MemoryStream);

                ForceTypeInfo = forceTypeInfo;
                if (stream is GZipStream)
                {
                    if ((stream as GZipStream).BaseStream is FileStream)
                        StreamFileName = (((stream as GZipStream).BaseStream as FileStream).Name);
                    else if (usesFileStreamWasNull && ((stream as GZipStream).BaseStream is MemoryStream))
                        UsesFileStream = false;
                }

                // Must run before inspection: it creates the ObjectNodes and ValueNodes
                // dictionaries that FindValueNode searches.
                ResetState();

                Type type = obj.GetType();

                DataContractAttribute contract = null;

                // Array root: the element type must carry DataContract or the call returns
                // UnMarked. ValueName is the contract name, or the element type's Name when the
                // contract has none.
                if (type.IsArray)
                {
                    RootType = type;
                    ValueType = type.GetElementType();
                    contract = GetDataContract(ValueType);
                    if (contract == null)
                        return SerializeStatus.UnMarked;

                    ValueName = string.IsNullOrEmpty(contract.Name) ? ValueType.Name : contract.Name;
                    // Elements are read through the reflected GetEnumerator and copied into a list
                    // first, so Items can be sized to the exact count.
                    var getEnumerator = type.GetMethod("GetEnumerator");
                    var e = getEnumerator.Invoke(obj, null) as IEnumerator;

                    var elements = new List<object>();
                    while (e.MoveNext())
                        elements.Add(e.Current);
                    Items = new ObjectNode[elements.Count];

                    for (int i = 0; i < elements.Count; i++)
                    {
                        var valueNode = CreateValueNode();
                        valueNode.Inspect(elements[i], out DataExportMode exportMode);
                        // Skip and BranchOut leave a null slot, which is then not written. A node
                        // that reports itself not serializable is replaced by the node already
                        // stored under its id anywhere in the serializer tree.
                        if (exportMode != DataExportMode.Skip && exportMode != DataExportMode.BranchOut)
                        {
                            if (valueNode.IsSerializable)
                                Items[i] = valueNode;
                            else
                                Items[i] = FindValueNode(valueNode.ID);
                        }
                        else
                            Items[i] = null;
                    }

                    Container = ValueKind.Vector;
                }
                else if (type.IsGenericType)
                {
                    var interfaces = type.GetInterfaces();
                    bool isDictionary = false;
                    bool isCollection = false;
                    bool isEnumerable = false;

                    // The first branch is an empty statement, so non-generic interfaces are passed
                    // over; for generic ones only the definitions IEnumerable<>, ICollection<> and
                    // IDictionary<,> set flags.
                    foreach (var iface in interfaces)
                    {
                        if (!iface.IsGenericType);
                        else if (iface.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                            isEnumerable = true;
                        else if (iface.GetGenericTypeDefinition() == typeof(ICollection<>))
                            isCollection = true;
                        else if (iface.GetGenericTypeDefinition() == typeof(IDictionary<,>))
                            isDictionary = true;
                    }

                    if (isEnumerable)
                    {
                        // Dictionary is tested before collection because a generic dictionary also
                        // implements ICollection of its KeyValuePair, so both flags are set for
                        // it.
                        if (isDictionary)
                        {
                            RootType = type;
                            KeyType2 = type.GetGenericArguments()[0];
                            ValueType = type.GetGenericArguments()[1];

                            // The value type must carry DataContract. The key type decides the
                            // kind: a marked key makes a CompltexDictionary, and an unmarked key
                            // makes a SimpleDictionary.
                            contract = GetDataContract(ValueType);
                            if (contract == null)
                                return SerializeStatus.UnMarked;

                            ValueName = string.IsNullOrEmpty(contract.Name) ? ValueType.Name : contract.Name;

                            contract = GetDataContract(KeyType2);
                            bool keyHasContract = contract != null;
                            if (contract == null)
                            {
                                // No DataContract decoration. Check for simple types
                                if (!HasValueSerializer(KeyType2))
                                {
                                    // An unmarked key that is not an IValueCodec is probed with a
                                    // null value; if TypeStringConverter clears isKnownType, the
                                    // call returns ValueSerializerUnknown.
                                    bool isKnownType = true;
                                    TypeStringConverter.Serialize(KeyType2, null, ref isKnownType, true);
                                    if (!isKnownType)
                                        return SerializeStatus.ValueSerializerUnknown;
                                }
                            }
                            else
                                KeyName =
                                    string.IsNullOrEmpty(contract.Name) ? KeyType2.Name : contract.Name;

                            var getEnumerator = type.GetMethod("GetEnumerator");
                            var e = getEnumerator.Invoke(obj, null) as IEnumerator;

                            var elements = new List<object>();
                            while (e.MoveNext())
                                elements.Add(e.Current);

                            if (!keyHasContract)
                            {
                                KeyValueItems =
                                    new KeyValuePair<ValueNode, ObjectNode>[elements.Count];
                                for (int i = 0; i < elements.Count; i++)
                                {
                                    // Key and Value are read by reflection from each enumerated
                                    // KeyValuePair, since the element type is only known at run
                                    // time.
                                    var x = elements[i].GetType().GetProperty("Key");
                                    var y = elements[i].GetType().GetProperty("Value");

                                    // Simple keys become key nodes typed with KeyType2, which are
                                    // written inline with their entry; keyMode is not checked, so
                                    // every key is kept even when its value is skipped.
                                    var keyNode = CreateKeyNode();
                                    keyNode.type = KeyType2;
                                    keyNode.Inspect(x.GetValue(elements[i], null), out DataExportMode keyMode);

                                    var valueNode = CreateValueNode();
                                    valueNode.Inspect(y.GetValue(elements[i], null), out DataExportMode valueMode);
                                    // A skipped value keeps its key and stores null as the value,
                                    // which Deserialize later adds back as a null value.
                                    if (valueMode != DataExportMode.Skip && valueMode != DataExportMode.BranchOut)
                                    {
                                        if (!valueNode.IsSerializable)
                                            valueNode = FindValueNode(valueNode.ID);
                                        KeyValueItems[i] =
                                            new KeyValuePair
                                                <ValueNode, ObjectNode>(keyNode, valueNode);
                                    }
                                    else
                                        KeyValueItems[i] =
                                            new KeyValuePair
                                                <ValueNode, ObjectNode>(keyNode, null);
                                }

                                Container = ValueKind.SimpleDictionary;
                            }
                            else
                            {
                                ComplexKeyValueItems =
                                    new KeyValuePair<ObjectNode, ObjectNode>[elements.Count];
                                for (int i = 0; i < elements.Count; i++)
                                {
                                    var x = elements[i].GetType().GetProperty("Key");
                                    var y = elements[i].GetType().GetProperty("Value");

                                    // Complex keys become full value nodes referenced by id; the
                                    // key's export mode is ignored, and a key that is not
                                    // serializable is swapped for the node stored under its id.
                                    var keyValueNode = CreateValueNode();
                                    keyValueNode.Inspect(x.GetValue(elements[i], null),
                                        out DataExportMode keyMode);

                                    if (!keyValueNode.IsSerializable)
                                        keyValueNode = FindValueNode(keyValueNode.ID);

                                    var valueNode = CreateValueNode();
                                    valueNode.Inspect(y.GetValue(elements[i], null),
                                        out DataExportMode valueMode);
                                    if (valueMode != DataExportMode.Skip && valueMode != DataExportMode.BranchOut)
                                    {
                                        if (!valueNode.IsSerializable)
                                            valueNode = FindValueNode(valueNode.ID);
                                        ComplexKeyValueItems[i] =
                                            new KeyValuePair<ObjectNode, ObjectNode>(keyValueNode,
                                                valueNode);
                                    }
                                    else
                                        ComplexKeyValueItems[i] =
                                            new KeyValuePair<ObjectNode, ObjectNode>(keyValueNode,
                                                null);
                                }

                                Container = ValueKind.CompltexDictionary;
                            }
                        }
                        else if (isCollection)
                        {
                            // A generic ICollection that is not a dictionary is handled exactly
                            // like an array and produces a Vector.
                            RootType = type;
                            ValueType = type.GetGenericArguments()[0];

                            contract = GetDataContract(ValueType);
                            if (contract == null)
                                return SerializeStatus.UnMarked;
                            ValueName = string.IsNullOrEmpty(contract.Name) ? ValueType.Name : contract.Name;

                            var getEnumerator = type.GetMethod("GetEnumerator");
                            var e = getEnumerator.Invoke(obj, null) as IEnumerator;

                            var elements = new List<object>();
                            while (e.MoveNext())
                                elements.Add(e.Current);
                            Items = new ObjectNode[elements.Count];

                            for (int i = 0; i < elements.Count; i++)
                            {
                                var valueNode = CreateValueNode();
                                valueNode.Inspect(elements[i], out DataExportMode exportMode);
                                if (exportMode != DataExportMode.Skip && exportMode != DataExportMode.BranchOut)
                                {
                                    if (valueNode.IsSerializable)
                                        Items[i] = valueNode;
                                    else
                                        Items[i] = FindValueNode(valueNode.ID);
                                }
                                else
                                    Items[i] = null;
                            }

                            Container = ValueKind.Vector;
                        }
                        else
                            return SerializeStatus.NotImplemented;
                    }
                    else
                        return SerializeStatus.NotImplemented;
                }
                else
                {
                    // Any other root, including a non-generic collection, is treated as one
                    // data-contract object.
                    ValueType = type;

                    contract = GetDataContract(ValueType);
                    if (contract == null)
                        return SerializeStatus.UnMarked;

                    ValueName = string.IsNullOrEmpty(contract.Name) ? ValueType.Name : contract.Name;

                    var valueNode = CreateValueNode();
                    valueNode.Inspect(obj, out DataExportMode exportMode);
                    // Unlike the array path, the lookup by id happens before the export mode is
                    // checked; a skipped root still gets a one-slot Items array holding null, so
                    // no id is written.
                    if (!valueNode.IsSerializable)
                        valueNode = FindValueNode(valueNode.ID);

                    if (exportMode != DataExportMode.Skip && exportMode != DataExportMode.BranchOut)
                        Items = new[] {valueNode};
                    else
                        Items = new ObjectNode[1];
                    Container = ValueKind.Scalar;
                }

                // Sections are written in a fixed order (header, items, object nodes, value nodes,
                // footer), and Deserialize reads them back in that same order.
                WriteHeader(stream);

                WriteItemsBegin(stream);
                if (Container == ValueKind.Scalar || Container == ValueKind.Vector)
                {
                    // isLast marks the last non-null slot, since WriteItem writes the ids only then.
                    // A null element has no id and is written as the null id, which reads back as
                    // null.
                    for (int i = 0; i < Items.Length; i++)
                        if (Items[i] != null)
                            WriteItem(stream, Items[i].ID ?? CreateObjectId(), i == Array.FindLastIndex(Items, d => d != null));
                }
                else if (Container == ValueKind.SimpleDictionary)
                {
                    // Every key is written, including those whose value was skipped; the value id
                    // is null for those.
                    for (int i = 0; i < KeyValueItems.Length; i++)
                    {
                        var t = new KeyValuePair<ValueNode, NodeItem>(KeyValueItems[i].Key,
                            KeyValueItems[i].Value == null ? null : KeyValueItems[i].Value.ID);
                        WriteSimpleEntry(stream, t, i == KeyValueItems.Length - 1);
                    }
                }
                else if (Container == ValueKind.CompltexDictionary)
                {
                    for (int i = 0; i < ComplexKeyValueItems.Length; i++)
                    {
                        // The key is referenced only by its id; the key node itself is written
                        // among the value nodes below.
                        var t = new KeyValuePair<NodeItem, NodeItem>(ComplexKeyValueItems[i].Key.ID,
                            ComplexKeyValueItems[i].Value == null ? null : ComplexKeyValueItems[i].Value.ID);
                        WriteComplexEntry(stream, t, i == ComplexKeyValueItems.Length - 1);
                    }
                }

                WriteItemsEnd(stream);

                WriteObjectNodesBegin(stream);
                // Every registered node is written through its own WriteTo, in dictionary
                // enumeration order.
                foreach (var t in ObjectNodes)
                    t.Value.WriteTo(stream);
                WriteObjectNodesEnd(stream);

                WriteValueNodesBegin(stream);

                foreach (var t in ValueNodes)
                    t.Value.WriteTo(stream);
                WriteValueNodesEnd(stream);

                WriteFooter(stream);

                return SerializeStatus.OK;
            }
            finally
            {
                RestoreCulture();
            }
        }

        /// <summary>
        /// Rebuilds the root from the stream. position, when it is not -1, seeks to an absolute
        /// offset first, but only on seekable streams; the thread culture is switched exactly as in
        /// Serialize.
        /// </summary>
        public object Deserialize(Stream stream, long position = -1)
        {
            EnterDefaultCulture();

            try
            {
                CurrentStream = stream;
                bool usesFileStreamWasNull = (!UsesFileStream.HasValue);
                if (usesFileStreamWasNull)
                    UsesFileStream = !(stream is MemoryStream);

                if (stream.CanSeek && position > -1)
                {
                    if (stream.Position != position)
                        stream.Seek(position, SeekOrigin.Begin);
                }

                if (stream is GZipStream)
                {
                    if ((stream as GZipStream).BaseStream is FileStream)
                        StreamFileName = (((stream as GZipStream).BaseStream as FileStream).Name);
                    else if (usesFileStreamWasNull && ((stream as GZipStream).BaseStream is MemoryStream))
                        UsesFileStream = false;
                }

                // ResetState sets Container back to Unknown, so ReadHeader or ReadItemsBegin has
                // to set it; otherwise the item loop below throws UnknownContainerException.
                ResetState();

                ReadHeader(stream);

                ReadItemsBegin(stream);

                var ids = new List<NodeItem>();
                List<Tuple<ValueNode, NodeItem>> simplePairs = null;
                List<Tuple<NodeItem, NodeItem>> complexPairs = null;

                // Each section is read until its reader returns null, so the number of items read
                // depends only on what the subclass reports.
                if (Container == ValueKind.Scalar || Container == ValueKind.Vector)
                {
                    NodeItem id;
                    do
                    {
                        ReadScalarId(stream, out id);
                        if (id != null)
                            ids.Add(id);
                    } while (id != null);
                }
                else if (Container == ValueKind.SimpleDictionary)
                {
                    simplePairs = new List<Tuple<ValueNode, NodeItem>>();
                    Tuple<ValueNode, NodeItem> simplePair;

                    do
                    {
                        ReadSimpleEntry(stream, out simplePair);
                        if (simplePair != null)
                            simplePairs.Add(simplePair);
                    } while (simplePair != null);
                }
                else if (Container == ValueKind.CompltexDictionary)
                {
                    complexPairs = new List<Tuple<NodeItem, NodeItem>>();
                    Tuple<NodeItem, NodeItem> tmp_pair;

                    do
                    {
                        ReadComplexEntry(stream, out tmp_pair);
                        if (tmp_pair != null)
                            complexPairs.Add(tmp_pair);
                    } while (tmp_pair != null);
                }
                else
                    throw new UnknownContainerException();

                ReadItemsEnd(stream);

                // Object nodes and value nodes are read in the same order Serialize wrote them,
                // and must be fully read before ids are resolved below.
                ObjectNodes = new Dictionary<NodeItem, CompositeNode>(0);

                ReadObjectNodesBegin(stream);
                CompositeNode compositeNode;
                do
                {
                    ReadObjectNode(stream, out compositeNode);
                } while (compositeNode != null);

                ReadObjectNodesEnd(stream);

                ReadValueNodesBegin(stream);

                ObjectNode objectNode;
                do
                {
                    ReadValueNode(stream, out objectNode);
                } while (objectNode != null);

                ReadValueNodesEnd(stream);

                ReadFooter(stream);

                // Ids are turned back into nodes only after every node section has been read, and
                // the search covers the whole serializer tree.
                Items = new ObjectNode[ids.Count];
                for (int i = 0; i < ids.Count; i++)
                    Items[i] = FindValueNode(ids[i]);

                object tres;

                // With no RootType an empty stream gives null and otherwise only the first item is
                // returned, which matches a scalar root.
                if (RootType == null && ids.Count == 0)
                    tres = null;
                else if (RootType == null && ids.Count > 0)
                    Items[0].ToObject(out tres);
                else
                {
                    var values = new object[ids.Count];
                    for (int i = 0; i < ids.Count; i++)
                        if (!ids[i].IsEqualTo(CreateObjectId())) Items[i].ToObject(out values[i]);

                    // Arrays are rebuilt with ValueType as element type and one slot per id read.
                    // For example, three ids give a three-element array with the values in stream
                    // order.
                    if (RootType.IsArray || RootType == typeof(Array))
                    {
                        var array = Array.CreateInstance(ValueType, values.Length);
                        for (int i = 0; i < values.Length; i++)
                            array.SetValue(values[i], i);
                        tres = array;
                    }
                    else if (RootType.IsGenericType)
                    {
                        var interfaces = RootType.GetInterfaces();
                        bool isDictionary = false;
                        bool isCollection = false;
                        bool isEnumerable = false;

                        // Same interface test as in Serialize, so the root is sorted into the same
                        // kind it was written as.
                        foreach (var iface in interfaces)
                        {
                            if (!iface.IsGenericType);
                            else if (iface.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                                isEnumerable = true;
                            else if (iface.GetGenericTypeDefinition() == typeof(ICollection<>))
                                isCollection = true;
                            else if (iface.GetGenericTypeDefinition() == typeof(IDictionary<,>))
                                isDictionary = true;
                        }

                        System.Reflection.MethodInfo addMethod;

                        if (isEnumerable)
                        {
                            if (isDictionary)
                            {
                                // The dictionary is created with its parameterless constructor and
                                // filled through its Add(key, value) overload found by reflection.
                                addMethod = RootType.GetMethod("Add",
                                    new[] {KeyType2, ValueType});
                                tres = Activator.CreateInstance(RootType);
                                if (Container == ValueKind.SimpleDictionary)
                                {
                                    foreach (var p in simplePairs)
                                    {
                                        var pair = p;

                                        object tresx = null;
                                        if (pair.Item2 != null)
                                        {
                                            var valueNode = FindValueNode(pair.Item2);
                                            valueNode.ToObject(out tresx);
                                        }

                                        // Simple keys come straight from the key node's value; a
                                        // null value id adds null for that key.
                                        addMethod.Invoke(tres, new[] {pair.Item1.value, tresx});
                                    }
                                }
                                else if (Container == ValueKind.CompltexDictionary)
                                {
                                    foreach (var p in complexPairs)
                                    {
                                        var pair = p;

                                        // Complex keys are separate nodes and must be found by id
                                        // and converted before Add is called.
                                        var keyNode = FindValueNode(pair.Item1);
                                        keyNode.ToObject(out object key);

                                        object tresx = null;
                                        if (pair.Item2 != null)
                                        {
                                            var valueNode = FindValueNode(pair.Item2);
                                            valueNode.ToObject(out tresx);
                                        }

                                        addMethod.Invoke(tres, new[] {key, tresx});
                                    }
                                }
                                else
                                    throw new NotImplementedException();
                            }
                            else if (isCollection)
                            {
                                // Collection
                                addMethod = RootType.GetMethod("Add",
                                    new[] {ValueType});
                                // The collection needs a parameterless constructor and an Add
                                // taking ValueType; values are added in stream order, including
                                // null slots.
                                tres = Activator.CreateInstance(RootType);

                                for (int i = 0; i < values.Length; i++)
                                    addMethod.Invoke(tres, new[] {values[i]});
                            }
                            else
                                throw new NotImplementedException();
                        }
                        else
                            throw new NotImplementedException();
                    }
                    else
                        throw new NotImplementedException();
                }

                return tres;
            }
            finally
            {
                RestoreCulture();
            }
        }
    }
}
