/*
 * Builds a serializable description of a type from its data-contract attributes. Analyze takes a
 * Type and sets the contract name. It then has the context create and analyze an identity node for
 * that type. Only when that node is new or incomplete does it collect the type's declared data
 * members, split into value members and object members. Restore returns the described type and
 * restores the identity node, and FindMember maps a serialized name back to a property or field.
 * Parent is held weakly, and the ChildNodes and Children setters point each item back at this
 * descriptor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.Serialization.ValueConverters;
using System.Runtime.Serialization;
using System.Reflection;

#region IDE Disable Warnings

#pragma warning disable 1591

#endregion

namespace GarreLix.Serialization
{
    public abstract class ContractDescriptor : MemberContainer
    {
        public Type ContractType { get; set; }

        public string ContractName { get; set; }

        public ChildNode[] ChildNodes
        {
            get
            {
                return childNodes;
            }
            set
            {
                // Each assigned node gets this descriptor as its Owner; assigning null stores null
                // and touches no node.
                childNodes = value;
                if (ChildNodes != null)
                {
                    foreach (ChildNode node in ChildNodes)
                        node.Owner = this;
                }
            }
        }

        public ValueMember[] ValueMembers { get; set; }
        public SerializedMember[] ObjectMembers { get; set; }

        /// <summary>
        /// Held through a WeakReference, so a child does not keep its parent alive; reads null if
        /// never set or if the parent has been collected.
        /// </summary>
        public ContractDescriptor Parent
        {
            get
            {
                return parentRef == null ? null : parentRef.Target as ContractDescriptor;
            }
            set
            {
                // Assigning null still creates a WeakReference, whose Target is null, so the
                // getter then returns null.
                parentRef = new WeakReference(value);
            }
        }

        public override void Analyze(Object obj, out DataExportMode exportMode)
        {
            // Any input that is not a Type leaves exportMode at None and IsNew false, and nothing
            // else is changed.
            exportMode = DataExportMode.None;
            if (obj is Type)
            {
                Type t = obj as Type;
                DataContractAttribute contract = ContractResolver.GetDataContract(t);

                // For a class Product with [DataContract(Name = "Item")] the name is "Item"; with
                // no Name, or no attribute at all, it is "Product".
                if (contract != null)
                    ContractName = !string.IsNullOrEmpty(contract.Name) ? contract.Name : t.Name; else
                    ContractName = t.Name;

                // The identity node decides whether members are collected: when it is neither new
                // nor incomplete, ContractType and both member arrays keep their earlier values.
                // Its export mode is ignored.
                ObjectNode idNode = Context.CreateNode();
                DataExportMode idMode;
                idNode.Analyze(t, out idMode);

                IsNew = idNode.IsNew;
                ID = idNode;

                if (IsNew || !idNode.isComplete)
                {
                    ContractType = t;

                    List<ValueMember> valueMembers = new List<ValueMember>();
                    List<SerializedMember> objectMembers = new List<SerializedMember>();

                    // Only public instance properties declared on this type itself are considered,
                    // not inherited ones.
                    PropertyInfo[] properties = t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);

                    foreach (PropertyInfo property in properties)
                    {
                        DataMemberAttribute dataMember = ContractResolver.GetDataMember(property);
                        if (dataMember != null)
                        {
                            // A member whose own type carries a data contract becomes an object
                            // member, which is not initialized here; any other member becomes a
                            // value member and is initialized at once.
                            DataContractAttribute memberContract = ContractResolver.GetDataContract(property.PropertyType);
                            if (memberContract != null)
                            {
                                PropertyMember objectMember = new PropertyMember();
                                objectMember.Target = this;
                                objectMember.Name = !string.IsNullOrEmpty(dataMember.Name) ? dataMember.Name : property.Name;
                                objectMember.Property = property;
                                objectMembers.Add(objectMember);
                            }
                            else
                            {
                                PropertyValueMember valueMember = new PropertyValueMember();
                                valueMember.Target = this;
                                valueMember.Name = !string.IsNullOrEmpty(dataMember.Name) ? dataMember.Name : property.Name;
                                valueMember.Property = property;
                                valueMember.Initialize();
                                valueMembers.Add(valueMember);
                            }
                        }
                    }

                    // Static is included so that enum constants, which are static literal fields,
                    // are found; for other types, static fields marked as data members are
                    // collected too.
                    var fields = t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
                    foreach (FieldInfo field in fields)
                    {
                        if (!t.IsEnum)
                        {
                            DataMemberAttribute dataMember = ContractResolver.GetDataMember(field);
                            if (dataMember != null)
                            {
                                DataContractAttribute memberContract = ContractResolver.GetDataContract(field.FieldType);
                                if (memberContract != null)
                                {
                                    FieldMember objectMember = new FieldMember();
                                    objectMember.Target = this;
                                    objectMember.Name = !string.IsNullOrEmpty(dataMember.Name) ? dataMember.Name : field.Name;
                                    objectMember.Field = field;
                                    objectMembers.Add(objectMember);
                                }
                                else
                                {
                                    FieldValueMember valueMember = new FieldValueMember();
                                    valueMember.Target = this;
                                    valueMember.Name = !string.IsNullOrEmpty(dataMember.Name) ? dataMember.Name : field.Name;
                                    valueMember.Field = field;
                                    valueMember.Initialize();
                                    valueMembers.Add(valueMember);
                                }
                            }
                        }
                        else
                        {
                            // IsLiteral keeps only the enum constants and skips the instance field
                            // that holds an enum's underlying value.
                            if (field.IsLiteral)
                            {
                                EnumMemberAttribute enumMember = ContractResolver.GetAttribute<EnumMemberAttribute>(field);
                                if (enumMember != null)
                                {
                                    FieldValueMember enumValue = new FieldValueMember();
                                    enumValue.Target = this;
                                    // An enum member is always named after its field. The
                                    // attribute's Value replaces the member's Value only when it
                                    // is non-empty, and Initialize is not called here.
                                    enumValue.Name = field.Name;
                                    if (!string.IsNullOrEmpty(enumMember.Value))
                                        enumValue.Value = enumMember.Value;
                                    enumValue.Field = field;
                                    enumValue.Kind = SerializationKind.EnumMember;
                                    valueMembers.Add(enumValue);
                                }
                            }
                        }
                    }

                    // Both arrays are sorted by serialized name, so their order does not depend on
                    // the order in which reflection returns members.
                    ValueMembers = (from member in valueMembers
                                 orderby member.Name
                                 select member).ToArray();
                    ObjectMembers = (from member in objectMembers
                                   orderby member.Name
                                   select member).ToArray();
                }
            }
            else
                IsNew = false;
        }
        /// <summary>
        /// ID must already be set by Analyze. Its Target is pointed at this descriptor before it
        /// restores, and whatever it restores is discarded.
        /// </summary>
        public override void Restore(out Object obj)
        {
            obj = ContractType;
            ID.Target = this;
            Object restored;
            ID.Restore(out restored);
        }

        /// <summary>
        /// A member matches on its DataMember Name when one is set, otherwise on its CLR name. So
        /// [DataMember(Name = "qty")] on Count matches "qty" but not "Count". Properties are
        /// searched before fields, and the first match wins.
        /// </summary>
        protected MemberInfo FindMember(string name, Type t, ref bool isMapped)
        {
            PropertyInfo[] properties = t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            foreach (PropertyInfo property in properties)
            {
                DataMemberAttribute dataMember = ContractResolver.GetDataMember(property);
                if (dataMember != null)
                {
                    if (string.IsNullOrEmpty(dataMember.Name) && name == property.Name)
                        return property;
                    if (!string.IsNullOrEmpty(dataMember.Name) && name == dataMember.Name)
                        return property;
                }
            }

            // Unlike Analyze, this search leaves out static fields.
            FieldInfo[] fields = t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            foreach (FieldInfo field in fields)
            {
                DataMemberAttribute dataMember = ContractResolver.GetDataMember(field);
                if (dataMember != null)
                {
                    if (string.IsNullOrEmpty(dataMember.Name) && name == field.Name)
                        return field;
                    if (!string.IsNullOrEmpty(dataMember.Name) && name == dataMember.Name)
                        return field;
                }
            }

            // When nothing matches directly, the context's name mapping for this name is looked up
            // and searched again. isMapped is set to true even if that second search returns null.
            if(Context.NameMappings!=null && Context.NameMappings.ContainsKey(name))
            {
                isMapped = true;
                return FindMember(Context.NameMappings[name], t, ref isMapped);
            }
            return null;
        }

        private ChildNode[] childNodes = null;

        public ValueMember[] MemberCache = null;

        private WeakReference parentRef = null;

        private List<ContractDescriptor> children = null;
        public List<ContractDescriptor> Children
        {
            // While unset, each read returns a new empty list that is not stored, so items added
            // to it are lost; assign a list through the setter to keep it.
            get { return children ?? new List<ContractDescriptor>(); }
            set
            {
                children = value;
                if (value != null)
                {
                    // Each child gets a weak Parent link back to this descriptor.
                    foreach (ContractDescriptor child in value)
                        child.Parent = this;
                }
            }
        }
    }
}
