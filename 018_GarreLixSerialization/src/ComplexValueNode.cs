/*
 * Turns one member's value (a scalar, a list or array, or a dictionary) into data held on nodes,
 * and builds the value again from that data. Inspect keeps a weak reference to the object and
 * resolves the member descriptor through ResolveMember. Then, depending on Kind, it copies plain
 * items and pairs or inspects each element into a new value node from Parent and records that
 * node's ID. ToObject walks the stored arrays back, finds child nodes by ID, converts them
 * recursively, and fills a new array or calls Add by reflection. ToObject reads Kind through
 * MemberRef but does not resolve it, so Inspect or ResolveMember must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Reflection;

namespace GarreLix.Serialization
{
    /// <summary>
    /// Derived nodes supply Parent, IsNull, value and the node lookup; this class only chooses how
    /// the member's data is split up and put back together.
    /// </summary>
    public abstract class ComplexValueNode : ValueNode
    {
        /// <summary>
        /// Held weakly, so TargetNode returns null once the target node has been collected and
        /// nothing else holds it.
        /// </summary>
        private WeakReference targetNodeReference = null;
        public ObjectNode TargetNode
        {
            get
            {
                return targetNodeReference == null ? null : targetNodeReference.Target as ObjectNode;
            }
            set
            {
                // Assigning null still allocates a WeakReference, whose Target is null, so the
                // getter then returns null as well.
                targetNodeReference = new WeakReference(value);
            }
        }
        /// <summary>
        /// Filled by ResolveMember; every descriptor-based property below throws
        /// NullReferenceException until it has been set and while its target is still alive.
        /// </summary>
        private WeakReference memberReference = null;
        public MemberDescriptor MemberRef
        {
            get
            {
                return memberReference == null ? null : memberReference.Target as MemberDescriptor;
            }
            set
            {
                memberReference = new WeakReference(value);
            }
        }
        /// <summary>
        /// The setter discards assignments, so the type always comes from the resolved member; for
        /// arrays it is also the element type passed to Array.CreateInstance.
        /// </summary>
        public override Type type
        {
            get
            {
                return MemberRef.ValueType;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// The concrete or interface type of the collection itself; it is used to find
        /// GetEnumerator and Add and to create the instance.
        /// </summary>
        public Type MemberType
        {
            get
            {
                return MemberRef.ContainerType;
            }
        }
        public Type ElementType
        {
            get
            {
                return MemberRef.KeyType;
            }

        }
        /// <summary>
        /// Selects which of the five storage arrays below Inspect fills and ToObject reads.
        /// </summary>
        public ValueKind Kind
        {
            get
            {
                return MemberRef.Kind;
            }
        }
        
        /// <summary>
        /// Position in the flattened entry list built by ResolveMember; left at -1, the index
        /// lookup there throws.
        /// </summary>
        public int memberIndex = -1;
        
        /// <summary>
        /// Weak cache of the live object, shared by Inspect and ToObject so that rebuilding returns
        /// the same instance while it is still reachable.
        /// </summary>
        WeakReference cachedValueReference = null;
        public object CachedValue
        {
            get
            {
                return cachedValueReference == null ? null : cachedValueReference.Target;
            }
            set
            {
                cachedValueReference = new WeakReference(value);
            }
        }
        /// <summary>
        /// Raw elements for VectorValue, kept as is, with no child nodes.
        /// </summary>
        public object[] valueItems = null;

        /// <summary>
        /// Child node IDs for Vector, in enumeration order; skipped elements are left out, so the
        /// length can be smaller than the source count.
        /// </summary>
        public NodeItem[] vectorIds = null;

        /// <summary>
        /// Raw key/value pairs for SimpleValueDictionary.
        /// </summary>
        public KeyValuePair<object, object>[] valuePairs = null;

        /// <summary>
        /// Raw keys paired with the value's node ID for SimpleDictionary; a null ID marks a value
        /// that was skipped.
        /// </summary>
        public KeyValuePair<object, NodeItem>[] dictionaryEntries = null;

        /// <summary>
        /// Key node ID and value node ID for CompltexDictionary; the value ID is null when the
        /// value was skipped or branched out.
        /// </summary>
        public KeyValuePair<NodeItem, NodeItem>[] complexEntries = null;
        /// <summary>
        /// Always reports DataExportMode.None for this node itself; element modes only decide which
        /// entries are kept.
        /// </summary>
        public override void Inspect(object obj, out DataExportMode mode)
        {
            mode = DataExportMode.None;
            CachedValue = obj;
            // Resolving here, before the switch, is what makes Kind and MemberType usable below.
            EnsureMember();
            IsNull = obj == null;
            if (obj == null) return;
            DataExportMode itemMode;
            switch(Kind)
            {

                case ValueKind.Scalar:
                    value = obj;
                    break;
                case ValueKind.VectorValue:
                    
                    // GetEnumerator is looked up on the declared member type by name and invoked
                    // by reflection, so the runtime object must be an instance of that type.
                    IEnumerator enumerator = MemberType.GetMethod("GetEnumerator").Invoke(obj, null) as IEnumerator;
                    List<object> items = new List<object>();
                    while (enumerator.MoveNext()) items.Add(enumerator.Current);
                    valueItems = items.ToArray();
                    break;
                
                case ValueKind.Vector:
                    enumerator = MemberType.GetMethod("GetEnumerator").Invoke(obj, null) as IEnumerator;
                    
                    List<NodeItem> ids = new List<NodeItem>();
                    while (enumerator.MoveNext())
                    {
                        // Each element gets a fresh value node from Parent and is inspected
                        // recursively.
                        ObjectNode node = Parent.CreateValueNode();
                        
                        node.Inspect(enumerator.Current, out itemMode);
                        // A skipped element is dropped entirely, with no placeholder kept.
                        if (itemMode == DataExportMode.Skip) continue;
                        // A node that is not serializable is replaced by the node Parent finds
                        // under the same ID, so the recorded ID points at that node.
                        if (!node.IsSerializable) node = Parent.FindValueNode(node.ID);
                        ids.Add(node.ID);
                    }
                    vectorIds = ids.ToArray();
                    break;
                case ValueKind.SimpleValueDictionary:
                    // Key and Value are read by reflection from each entry's runtime type, so
                    // entries such as KeyValuePair<K,V> work without the generic arguments being
                    // known.
                    enumerator = (obj as IEnumerable).GetEnumerator();
                    List<KeyValuePair<object, object>> pairs = new List<KeyValuePair<object, object>>();
                    while (enumerator.MoveNext())
                    {
                        object key = enumerator.Current.GetType().GetProperty("Key").GetValue(enumerator.Current, null);
                        object item = enumerator.Current.GetType().GetProperty("Value").GetValue(enumerator.Current, null);

                        KeyValuePair<object, object> pair = new KeyValuePair<object, object>(key, item);
                        pairs.Add(pair);
                    }
                    valuePairs = pairs.ToArray();
                    break;
                case ValueKind.SimpleDictionary:
                    enumerator = (obj as IEnumerable).GetEnumerator();
                    List<KeyValuePair<object, NodeItem>> entries = new List<KeyValuePair<object, NodeItem>>();
                    while (enumerator.MoveNext())
                    {
                        PropertyInfo keyProperty = enumerator.Current.GetType().GetProperty("Key");
                        object key = keyProperty.GetValue(enumerator.Current, null);
                        object item = enumerator.Current.GetType().GetProperty("Value").GetValue(enumerator.Current, null);

                        // Only the value gets a node; the key is kept as a raw object.
                        ObjectNode node = Parent.CreateValueNode();
                        node.Inspect(item, out itemMode);
                        if (!node.IsSerializable) node = Parent.FindValueNode(node.ID);

                        KeyValuePair<object, NodeItem> pair;
                        // Unlike Vector, a skipped value keeps its key with a null ID, so the key
                        // comes back later with a null value.
                        if (itemMode != DataExportMode.Skip) pair = new KeyValuePair<object, NodeItem>(key, node.ID);
                        else pair = new KeyValuePair<object, NodeItem>(key, null);

                        entries.Add(pair);
                    }
                    dictionaryEntries = entries.ToArray();
                    break;
                case ValueKind.CompltexDictionary:
                    enumerator = (obj as IEnumerable).GetEnumerator();
                    List<KeyValuePair<NodeItem, NodeItem>> complex = new List<KeyValuePair<NodeItem, NodeItem>>();
                    while (enumerator.MoveNext())
                    {
                        object key = enumerator.Current.GetType().GetProperty("Key").GetValue(enumerator.Current, null);
                        object item = enumerator.Current.GetType().GetProperty("Value").GetValue(enumerator.Current, null);
                        // Both key and value are inspected into nodes before the skip check, so a
                        // skipped key still creates nodes in Parent.
                        ObjectNode keyNode = Parent.CreateValueNode();

                        DataExportMode keyMode;
                        keyNode.Inspect(key, out keyMode);
                        if (!keyNode.IsSerializable) keyNode = Parent.FindValueNode(keyNode.ID);

                        ObjectNode node = Parent.CreateValueNode();

                        node.Inspect(item, out itemMode);
                        // Only the key's mode drops the entry; the value's Skip or BranchOut only
                        // nulls the value ID below.
                        if (keyMode == DataExportMode.Skip) continue;

                        if (!node.IsSerializable) node = Parent.FindValueNode(node.ID);

                        KeyValuePair<NodeItem, NodeItem> pair;
                        if (itemMode != DataExportMode.Skip && itemMode != DataExportMode.BranchOut) pair = new KeyValuePair<NodeItem, NodeItem>(keyNode.ID,
                            node.ID);
                        else pair = new KeyValuePair<NodeItem, NodeItem>(keyNode.ID,
                            null);

                        complex.Add(pair);
                    }
                    complexEntries = complex.ToArray();
                    break;
            }
        }
        /// <summary>
        /// The rebuild runs only when the weak cache is empty; the object it builds is cached again
        /// at the end.
        /// </summary>
        public override void ToObject(out object obj)
        {
            // A live cached object is returned as is, even if the stored arrays have changed
            // since.
            if (CachedValue != null)
            {
                obj = CachedValue;
                return;
            }
            // When the storage array for Kind is null, or Kind has no case here, the result stays
            // null.
            obj = null;
            switch (Kind)
            {

                case ValueKind.Scalar:
                    obj = value;
                    break;
                case ValueKind.EnumMember:
                    // Parses the name held on the target node into a value of the member type;
                    // Inspect never fills anything for this kind.
                    obj = Enum.Parse(type, TargetNode.EnumName);
                    break;
                case ValueKind.VectorValue:
                    if (valueItems != null)
                    {
                        if (MemberType.IsArray)
                        {
                            // Example: with type int and three items, this creates an int[3] and
                            // copies them in by index.
                            Array arraycreato = Array.CreateInstance(type, valueItems.Length);
                            for (int i = 0; i < valueItems.Length; i++)
                            {
                                arraycreato.SetValue(valueItems[i], i);
                            }
                            obj = arraycreato;
                            break;
                        }
                        // Non-array collections need a public parameterless constructor and a
                        // public method named Add that takes one argument.
                        obj = Activator.CreateInstance(MemberType);
                        MethodInfo adder = MemberType.GetMethod("Add");
                        foreach (object cont in valueItems)
                        {
                            adder.Invoke(obj, new object[] { cont });
                        }
                    }
                    break;
                case ValueKind.Vector:
                    if (vectorIds != null)
                    {
                        if (MemberType.IsArray)
                        {
                            // Each non-null ID is looked up and converted recursively, so nested
                            // collections are rebuilt depth-first.
                            Array arraycreato = Array.CreateInstance(type, vectorIds.Length);
                            for (int i = 0; i < vectorIds.Length; i++)
                            {
                                // A null id stands for a null entry.
                                object item = null;
                                if (vectorIds[i] != null)
                                {
                                    ObjectNode node_go = Parent.FindValueNode(vectorIds[i]);
                                    node_go.ToObject(out item);
                                }
                                arraycreato.SetValue(item, i);
                            }

                            obj = arraycreato;
                            break;
                        }

                        obj = Activator.CreateInstance(MemberType);
                        MethodInfo adder = MemberType.GetMethod("Add");
                        foreach (NodeItem vert in vectorIds)
                        {
                            object item = null;
                            if (vert != null)
                            {
                                ObjectNode no = Parent.FindValueNode(vert);
                                no.ToObject(out item);
                            }

                            adder.Invoke(obj, new object[] { item });
                        }
                    }
                    break;
                case ValueKind.SimpleValueDictionary:
                    if (valuePairs != null)
                    {
                        // An interface member type such as IDictionary<K,V> cannot be created, so
                        // a Dictionary<,> with the same generic arguments is used instead.
                        obj = Activator.CreateInstance(MemberType.IsInterface ? typeof(Dictionary<,>).MakeGenericType(MemberType.GetGenericArguments()) : MemberType);
                        // Add is looked up on MemberType, which may be the interface, and invoked
                        // on the concrete instance created above.
                        MethodInfo adder = MemberType.GetMethod("Add");
                        foreach (KeyValuePair<object, object> pair in valuePairs)
                        {
                            adder.Invoke(obj, new object[] { pair.Key, pair.Value });
                        }
                    }
                    break;
                case ValueKind.SimpleDictionary:
                    if (dictionaryEntries != null)
                    {
                        obj = Activator.CreateInstance(MemberType.IsInterface ? typeof(Dictionary<,>).MakeGenericType(MemberType.GetGenericArguments()) : MemberType);
                        MethodInfo adder = MemberType.GetMethod("Add");
                        foreach (KeyValuePair<object, NodeItem> pair in dictionaryEntries)
                        {
                            object item = null;
                            if (pair.Value != null)
                            {
                                ObjectNode no = Parent.FindValueNode(pair.Value);
                                no.ToObject(out item);
                            }

                            adder.Invoke(obj, new object[] { pair.Key, item });
                        }
                    }
                    break;
                case ValueKind.CompltexDictionary:
                    if (complexEntries != null)
                    {
                        obj = Activator.CreateInstance(MemberType.IsInterface ? typeof(Dictionary<,>).MakeGenericType(MemberType.GetGenericArguments()) : MemberType);
                        MethodInfo adder = MemberType.GetMethod("Add");
                        foreach (KeyValuePair<NodeItem, NodeItem> pair in complexEntries)
                        {
                            // Keys here are always node IDs and are rebuilt through their own
                            // nodes before use; a key lookup that fails throws here.
                            ObjectNode keyNode = Parent.FindValueNode(pair.Key);
                            object key;
                            keyNode.ToObject(out key);
                            object item = null;
                            if (pair.Value != null)
                            {
                                ObjectNode no = Parent.FindValueNode(pair.Value);
                                no.ToObject(out item);
                            }

                            adder.Invoke(obj, new object[] { key, item });
                        }
                    }
                    break;
            }
            // Also caches a null result, which the weak getter cannot tell apart from having no
            // cache.
            CachedValue = obj;
        }
        /// <summary>
        /// Builds the descriptor's EntryList once, with base-most entries first, then picks the
        /// entry at memberIndex and stores it weakly in MemberRef.
        /// </summary>
        public MemberDescriptor ResolveMember()
        {
            CompositeNode d = TargetNode.Descriptor;
            if (d.EntryList == null)
            {
                List<MemberDescriptor> parents = new List<MemberDescriptor>();
                Stack<CompositeNode> chain = new Stack<CompositeNode>();
                // Pushing from the most derived descriptor up through Parent2 and then popping
                // puts the root's entries first.
                for (; d != null; d = d.Parent2)
                {
                    chain.Push(d);
                }
                while(chain.Count > 0)
                {
                    d = chain.Pop();
                    // Example: root entries [a, b] and derived entries [c] give EntryList [a, b,
                    // c], so memberIndex 2 selects c.
                    parents.AddRange(d.Entries);
                }
                // After the last pop, d is again the starting descriptor, so the list is cached on
                // it and later calls skip the rebuild.
                d.EntryList = parents.ToArray();
            }
            MemberDescriptor ord = d.EntryList[memberIndex];
            MemberRef = ord;
            return ord;
        }
        /// <summary>
        /// Re-resolves on every call; each call after the first reuses the cached EntryList and
        /// refreshes MemberRef.
        /// </summary>
        protected void EnsureMember()
        {
            ResolveMember();
        }
    }
}
