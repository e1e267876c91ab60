/*
 * Reads and writes one type description in the serializer's XML: a "t" element with an id, the
 * type name in "n", an optional base-type index in "b", generic arguments under "ps", and
 * pipe-separated member names under "vs" and "os". ReadFrom resolves the type, closing generic
 * definitions with their arguments. It then turns each member name into a descriptor and registers
 * the node in Parent.ObjectNodes under its id. Nodes referenced through "b" or a parameter "t"
 * index must be registered before this one is read, because both are looked up there. The
 * XmlReader or XmlWriter is fetched per stream from XmlDataSerializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Reflection;

namespace GarreLix.Serialization.Xml
{
    public class XmlTypeNode : CompositeNode
    {
        /// <summary>
        /// Backs ID; because the setter uses "as", assigning any other NodeItem kind leaves this
        /// null.
        /// </summary>
        XmlObjectReference reference = null;
        public override NodeItem ID
        {
            get
            {
                return reference;
            }
            set
            {
                reference = value as XmlObjectReference;
            }
        }
        /// <summary>
        /// Returns false when the reader has no further "t" element to consume, and true once the
        /// node is built and registered.
        /// </summary>
        public override bool ReadFrom(System.IO.Stream data)
        {
            XmlReader reader = XmlDataSerializer.Readers[data];
            if (reader.IsEmptyElement) return false;
            // An "ets" wrapper means descend to its first "t". If the reader sits on closing tags,
            // they are consumed, and a following element other than "t" ends the list. Otherwise
            // the reader skips ahead to the next sibling "t".
            if (reader.Name == "ets") reader.ReadToDescendant("t");
            else if (reader.NodeType == XmlNodeType.EndElement)
            {
                while (reader.NodeType == XmlNodeType.EndElement) reader.ReadEndElement();
                if (reader.Name != "t") return false;
            }
            else if (!reader.ReadToNextSibling("t"))
            {
                return false;
            }

            // The parent creates an empty id, which then fills itself from the current element's
            // attributes.
            ID = Parent.ReadObjectId();

            ID.ReadFrom(data);

            reader.MoveToAttribute("n");
            Name = reader.Value;

            // "b" holds the index of an already-read base type. A fresh id carrying that index is
            // the lookup key, and this node is added to the base's Children.
            if (reader.MoveToAttribute("b"))
            {
                NodeItem baseId = Parent.ReadObjectId();
                (baseId as XmlObjectReference).Index = uint.Parse(reader.Value);
                Parent2 = Parent.ObjectNodes[baseId];

                Parent2.Children.Add(this);
            }

            bool init = false;
            Type resolved = Parent.ResolveType(Name, ref init);

            // A generic definition is closed with arguments read from the "p" children of "ps". A
            // "tn" attribute is looked up by full name, and a "t" attribute names an earlier type
            // node by index. For example, p tn="System.Int32" followed by p t="3" yields Int32
            // plus node 3's ObjectType. The arguments must appear in the definition's parameter
            // order.
            if(!resolved.IsGenericTypeDefinition)
            {
                ObjectType = resolved;
                reader.MoveToElement();
                reader.ReadToDescendant("vs");
            }
            else
            {
                reader.MoveToElement();
                reader.ReadToDescendant("ps");
                reader.ReadToDescendant("p");
                List<Type> paramTypes = new List<Type>();
                do
                {
                    for (int i = 0; i < reader.AttributeCount; i++)
                    {
                        reader.MoveToAttribute(i);
                        if (reader.Name == "tn") paramTypes.Add(FindParamType(reader.Value));
                        else if (reader.Name == "t")
                        {
                            XmlObjectReference paramId = Parent.ReadObjectId() as XmlObjectReference;
                            paramId.Index = uint.Parse(reader.Value);
                            paramTypes.Add(Parent.ObjectNodes[paramId].ObjectType);
                        }
                    }
                }
                while(reader.ReadToNextSibling("p"));

                ObjectType = resolved.MakeGenericType(paramTypes.ToArray());
                while (reader.NodeType == XmlNodeType.EndElement) reader.ReadEndElement();
            }

            string vs = reader.ReadString();
            
            string[] ss = vs.Split('|');

            List<MemberDescriptor> tempVm = new List<MemberDescriptor>();

            foreach (string s in ss)
            {
                // Empty or whitespace pieces are skipped, so an empty "vs" text yields no entries.
                if (s.Trim() == "") continue;
                bool ignored = false;
                // A name matching a property or field gets the matching descriptor, and ignored
                // marks it Ignored. A name matching neither becomes a plain descriptor with
                // Sequence status.
                MemberInfo member = FindMember(s, ObjectType, ref ignored);
                if (member is PropertyInfo)
                {
                    PropertyMemberDescriptor rec = new PropertyMemberDescriptor();
                    rec.Name = s;
                    rec.Property = member as PropertyInfo;
                    if (ignored) rec.Status = ValueCategory.Ignored;
                    else rec.Status = ValueCategory.Default;
                    rec.Owner = this;
                    rec.Initialize();
                    tempVm.Add(rec);
                }
                else if (member is FieldInfo)
                {
                    FieldMemberDescriptor field = new FieldMemberDescriptor();
                    field.Name = s;
                    field.Field = member as FieldInfo;
                    if (ignored) field.Status = ValueCategory.Ignored;
                    else field.Status = ValueCategory.Default;
                    field.Owner = this;
                    field.Initialize();
                    tempVm.Add(field);
                }
                else
                {
                    MemberDescriptor v = new MemberDescriptor();
                    v.Name = s;
                    v.Status = ValueCategory.Sequence;
                    v.Owner = this;
                    tempVm.Add(v);
                }
            }

            // Sorting by name makes Entries independent of the order in the XML; WriteTo then
            // writes them back in this sorted order.
            Entries = tempVm.OrderBy(d => d.Name).ToArray();

            reader.ReadEndElement();

            List<DataMember> dataMembers = new List<DataMember>();

            // "os" is optional: it is read only if "t" is not already closing, matching WriteTo,
            // which omits it when Members is empty.
            if (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("os");
                string ends = reader.ReadString();
                string[] ends2 = ends.Split('|');
                if (!reader.IsEmptyElement)
                {

                    foreach (string s in ends2)
                    {
                        if (s.Trim() == "") continue;
                        bool ignored = false;
                        // The same name-to-member mapping as for "vs", building data members
                        // instead; unlike the entries above, these are not initialized here.
                        MemberInfo member = FindMember(s, ObjectType, ref ignored);
                        if (member is PropertyInfo)
                        {
                            ObjectPropertyMember rec = new ObjectPropertyMember();
                            rec.Name = s;
                            rec.Property = member as PropertyInfo;
                            if (ignored) rec.Status = ValueCategory.Ignored;
                            else rec.Status = ValueCategory.Default;
                            rec.Owner = this;
                            dataMembers.Add(rec);
                        }
                        else if (member is FieldInfo)
                        {
                            FieldDataMember field = new FieldDataMember();
                            field.Name = s;
                            field.Field = member as FieldInfo;
                            if (ignored) field.Status = ValueCategory.Ignored;
                            else field.Status = ValueCategory.Default;
                            field.Owner = this;
                            dataMembers.Add(field);
                        }
                        else
                        {
                            DataMember v = new DataMember();
                            v.Name = s;
                            v.Status = ValueCategory.Sequence;
                            v.Owner = this;
                            dataMembers.Add(v);
                        }

                    }
                }
            }
            Members = dataMembers.OrderBy(d => d.Name).ToArray();


            // Registering by ID lets later type nodes find this one through their "b" or parameter
            // "t" indexes.
            Parent.ObjectNodes.Add(ID, this);

            return true;
        }
        /// <summary>
        /// Tries Type.GetType first, then asks each loaded assembly by full name, returning null
        /// when none knows the type. A null argument makes MakeGenericType throw.
        /// </summary>
        internal static Type FindParamType(string name)
        {
            Type t = Type.GetType(name);
            if (t != null) return t;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = asm.GetType(name);
                if (t != null) return t;
            }
            return null;
        }
        public override void WriteTo(System.IO.Stream data)
        {
            XmlWriter writer = XmlDataSerializer.Writers[data];

            writer.WriteStartElement("t");

            // The id writes its attributes onto the open "t" element, so this must come before any
            // child element starts.
            ID.WriteTo(data);

            writer.WriteAttributeString("n", Name);
            // The base id's string form is what ReadFrom parses back as a uint index.
            if (Parent2 != null) writer.WriteAttributeString("b", Parent2.ID.ToString());
            if (Annotations != null)
            {
                writer.WriteStartElement("ps");
                // Each annotation with a runtime type is written by FullName under "tn"; otherwise
                // its source node's id goes under "t", the two forms ReadFrom accepts.
                foreach (WeakValueHolder pfix in Annotations)
                {
                    writer.WriteStartElement("p");
                    if(pfix.type != null) writer.WriteAttributeString("tn", pfix.type.FullName);
                    else writer.WriteAttributeString("t", pfix.Source.ID.ToString());
                    
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteStartElement("vs");
            string valstr = "";
            // Joins entry names with '|' and no trailing separator; for example, A, B and C become
            // "A|B|C", which ReadFrom splits back apart.
            for (int i = 0; i < Entries.Length; i++)
            {
                MemberDescriptor val = Entries[i];
                valstr += val.Name;
                if (i < Entries.Length - 1) valstr += "|";
            }
            writer.WriteString(valstr);
            writer.WriteEndElement();

            // Omitting "os" when there are no members leaves "t" closing right after "vs", which
            // is what ReadFrom checks for.
            if (Members.Length > 0)
            {
                writer.WriteStartElement("os");
                valstr = "";
                for (int i = 0; i < Members.Length; i++)
                {
                    DataMember val = Members[i];
                    valstr += val.Name;
                    if (i < Members.Length - 1) valstr += "|";
                }
                if (valstr != "") writer.WriteString(valstr);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }
    }
}
