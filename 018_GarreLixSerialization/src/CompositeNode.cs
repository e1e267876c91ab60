/*
 * Builds a reflection-based description of a type for serialization. Inspect takes a Type, names
 * it from its data contract, gets an id node from the owning serializer, and when that id allows
 * it sorts the type's data-member properties and fields into two groups. Members whose own type
 * has a data contract go to Members, and all others go to Entries, with enum types contributing
 * literal fields that carry EnumMember. ToObject hands the node back through its ID, and
 * FindMember maps a serialized name back to a property or field, following the serializer's alias
 * table. Links to the parent node and to annotations are held as weak references, so the node does
 * not keep them alive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GarreLix.Serialization
{
    public abstract class CompositeNode : SerializedNode
    {
        public Type ObjectType { get; set; }

        public String Name { get; set; }

        /// <summary>
        /// The setter points each holder's WeakValue back at this node; a null array is stored
        /// as-is without any loop.
        /// </summary>
        public WeakValueHolder[] Annotations
        { 
            get { return annotations; }
            set
            {
                annotations = value;
                if (value != null)
                {
                    foreach (var entry in value)
                        entry.WeakValue = this;
                }
            }
        }

        public MemberDescriptor[] Entries { get; set; }

        public DataMember[] Members { get; set; }

        /// <summary>
        /// Held through a WeakReference, so this returns null when never set, when the target was
        /// collected, or when it is not a CompositeNode.
        /// </summary>
        public CompositeNode Parent2
        {
            get { return parentNodeReference == null ? null : parentNodeReference.Target as CompositeNode;}
            set { parentNodeReference = new WeakReference(value); }
        }

        /// <summary>
        /// The setter makes this node the Parent2 of each child in the list; when no list is
        /// stored, the getter returns an empty list.
        /// </summary>
        public List<CompositeNode> Children { get { return children ?? new List<CompositeNode>(); } set { children = value; if (value != null) { foreach (var entry in value) entry.Parent2 = this; } } }

        /// <summary>
        /// The mode is always reported as None; any value that is not a Type only clears
        /// IsSerializable.
        /// </summary>
        public override void Inspect(object value, out DataExportMode mode)
        {
            mode = DataExportMode.None;

            if (value is Type)
            {
                var t = value as Type;
                var contract = SerializerBase.GetDataContract(t);

                // For example, a contract named "Point" gives "Point", while a contract with an
                // empty name, or no contract at all, falls back to t.Name.
                if (contract != null) Name = !String.IsNullOrEmpty(contract.Name) ? (contract.Name) : t.Name;
                else Name = t.Name;

                // Parent must be set before Inspect runs; the id's serializability becomes this
                // node's.
                var id = Parent.ReadObjectId();
                DataExportMode idMode;
                id.Inspect(t, out idMode);
                IsSerializable = id.IsSerializable;
                ID = id;

                // Reflection runs only for serializable or unregistered ids; otherwise ObjectType,
                // Entries and Members keep their earlier values.
                if (IsSerializable || !id.IsRegistered)
                {
                    ObjectType = t;
                    var entries = new List<MemberDescriptor>();
                    var members = new List<DataMember>();

                    // serializable properties
                    System.Reflection.PropertyInfo[] properties;
                    // DeclaredOnly leaves out inherited properties, so each level of a class
                    // hierarchy describes only its own members.
                    properties = t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                    foreach (var property in properties)
                    {
                        // mark all serializables
                        var dataMember = SerializerBase.GetDataMember(property);
                        if ((dataMember != null))
                        {
                            // is serializable - determine if our type or a regular type
                            var memberContract = SerializerBase.GetDataContract(property.PropertyType);
                            // A property whose type has its own data contract is kept as a nested
                            // object member; all others become value entries that are initialized
                            // at once.
                            if (memberContract != null)
                            {
                                // complexo type
                                var member = new ObjectPropertyMember();
                                member.Owner = this;
                                member.Name = !String.IsNullOrEmpty(dataMember.Name) ? (dataMember.Name) : property.Name;
                                member.Property = property;
                                members.Add(member);
                            }
                            else
                            {
                                // simple type
                                var member = new PropertyMemberDescriptor();
                                member.Owner = this;
                                member.Name = !String.IsNullOrEmpty(dataMember.Name) ? (dataMember.Name) : property.Name;
                                member.Property = property;
                                member.Initialize();
                                entries.Add(member);
                            }
                        }
                    }

                    // Static is included so that enum literals, which are static fields, are
                    // found; for a non-enum type, static fields that carry a data member are
                    // included as well.
                    var fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Static);
                    foreach (var field in fields)
                    {
                        if (!t.IsEnum)
                        {
                            // mark all serializables
                            var dataMember = SerializerBase.GetDataMember(field);
                            if ((dataMember != null))
                            {
                                // is serializable - determine if our type or a regular type
                                var memberContract = SerializerBase.GetDataContract(field.FieldType);
                                if (memberContract != null)
                                {
                                    // complexo type
                                    var member = new FieldDataMember();
                                    member.Owner = this;
                                    member.Name = !String.IsNullOrEmpty(dataMember.Name) ? (dataMember.Name) : field.Name;
                                    member.Field = field;
                                    members.Add(member);
                                }
                                else
                                {
                                    // simple type
                                    var member = new FieldMemberDescriptor();
                                    member.Owner = this;
                                    member.Name = !String.IsNullOrEmpty(dataMember.Name) ? (dataMember.Name) : field.Name;
                                    member.Field = field;
                                    member.Initialize();
                                    entries.Add(member);
                                }
                            }
                        }
                        else
                        {
                            // this is an enum type
                            if (field.IsLiteral)
                            {
                                // defined as an enum value. check if it is representet as an "EnumMember" attribute
                                var enumMember = SerializerBase.GetAttribute<EnumMemberAttribute>(field);
                                if (enumMember != null)
                                {
                                    // yup - it's a serializable.
                                    var entry = new FieldMemberDescriptor();
                                    entry.Owner = this;
                                    entry.Name = field.Name;
                                    if (!String.IsNullOrEmpty(enumMember.Value)) entry.Value = enumMember.Value;
                                    entry.Field = field;
                                    entry.Kind = ValueKind.EnumMember;
                                    entries.Add(entry);
                                }
                            }
                        }
                    }

                    // Sorting by serialized name gives a fixed order that does not depend on the
                    // order in which reflection returns members.
                    Entries = entries.OrderBy(d => d.Name).ToArray();
                    Members = members.OrderBy(d => d.Name).ToArray();
                }
            }
            else IsSerializable = false;
        }

        /// <summary>
        /// Returns the described Type; the node is first set as its ID's value, and the object that
        /// ID.ToObject produces is thrown away.
        /// </summary>
        public override void ToObject(out object value)
        {
            value = ObjectType;
            ID.Value = this;
            object obj;
            ID.ToObject(out obj);
        }

        /// <summary>
        /// Properties are searched before fields, and each matches on its explicit data-member name
        /// when it has one, else on its own name. A member declared as DataMember(Name = "Y") is
        /// therefore found only by "Y". If nothing matches and the serializer maps the name as an
        /// alias, aliased is set and the search repeats under the mapped name; for example, the
        /// alias table {"old": "new"} turns a miss on "old" into a lookup of "new".
        /// </summary>
        protected MemberInfo FindMember(string name, Type t, ref bool aliased)
        {
            System.Reflection.PropertyInfo[] properties;
            properties = t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            foreach (var property in properties)
            {
                var dataMember = SerializerBase.GetDataMember(property);
                if (dataMember != null)
                {
                    if (String.IsNullOrEmpty(dataMember.Name) && name == property.Name)
                        return property;
                    if (!String.IsNullOrEmpty(dataMember.Name) && name == dataMember.Name)
                        return property;
                }
            }
            var fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            foreach (var field in fields)
            {
                var dataMember = SerializerBase.GetDataMember(field);
                if (dataMember != null)
                {
                    if (String.IsNullOrEmpty(dataMember.Name) && name == field.Name)
                        return field;
                    if (!String.IsNullOrEmpty(dataMember.Name) && name == dataMember.Name)
                        return field;
                }
            }

            if (Parent.TypeAliases != null && Parent.TypeAliases.ContainsKey(name))
            {
                aliased = true;
                return FindMember(Parent.TypeAliases[name], t, ref aliased);
            }
            else return null;
        }

        private WeakValueHolder[] annotations = null;
        public MemberDescriptor[] EntryList = null;
        private WeakReference parentNodeReference = null;
        private List<CompositeNode> children = null;
    }
}
