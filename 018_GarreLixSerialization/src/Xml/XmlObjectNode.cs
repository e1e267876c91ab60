/*
 * Stores an ObjectNode as an XML 'e' element, using the reader or writer that XmlDataSerializer
 * keeps for each stream. The element's attributes carry the ID and the descriptor ID in 't', then
 * one of three forms: 'c' and 'f' for a branched-out export, 'v' for an enum name, or 'n' listing
 * null member positions separated by pipes. Member elements follow, then an optional 'o' element
 * listing reference indexes. ReadFrom mirrors WriteTo, registers each node in Parent.ValueNodes,
 * and resolves 't' against descriptors already in Parent.ObjectNodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;

namespace GarreLix.Serialization.Xml
{
    public class XmlObjectNode : ObjectNode
    {
        XmlObjectReference id = null;
        /// <summary>
        /// The setter stores null for any NodeItem that is not an XmlObjectReference.
        /// </summary>
        public override NodeItem ID
        {
            get { return id; }
            set { id = value as XmlObjectReference; }
        }

        public XmlObjectNode() { }

        public override bool ReadFrom(Stream stream)
        {
            XmlReader reader = XmlDataSerializer.Readers[stream];
            // Inside an 'es' start element, the reader enters the first 'e' child; an 'es' end
            // element is consumed and returns false, ending the list. Anywhere else, the reader
            // moves to the next 'e' sibling.
            if (reader.Name == "es")
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (!reader.ReadToDescendant("e")) return false;
                }
                else
                {
                    reader.ReadEndElement();
                    return false;
                }
            }
            else
            {
                if (!reader.ReadToNextSibling("e")) return false;
            }
            ID = Parent.ReadObjectId();
            ID.ReadFrom(stream);
            reader.MoveToAttribute("t");

            // 't' holds the descriptor's index, which is looked up in ObjectNodes.
            NodeItem typeId = Parent.ReadObjectId();
            (typeId as XmlObjectReference).Index = UInt32.Parse(reader.Value);
            Descriptor = Parent.ObjectNodes[typeId];
            // For IExportOptions types, a 'c' attribute means the content sits in a companion
            // file, so only the mode and file name are read; without 'c', the element is read like
            // any other.
            Boolean isDeduplicated = Descriptor.ObjectType.GetInterfaces().Where(d => d == typeof(IExportOptions)).Any();
            ElementName = Descriptor.Name;
            if (isDeduplicated)
            {
                if (reader.MoveToAttribute("c"))
                {
                    ID.ExportMode = (DataExportMode)Enum.Parse(typeof(DataExportMode), reader.Value);
                    reader.MoveToAttribute("f");
                    ID.ExportFileName = reader.Value;
                }
                else
                    isDeduplicated = false;
            }
            if (isDeduplicated)
                reader.MoveToElement();
            else if (Descriptor.ObjectType.IsEnum)
            {
                reader.MoveToAttribute("v");
                EnumName = reader.Value;
                reader.MoveToElement();
            }
            else
            {
                // 'n' lists null member positions, so '1|4' gives [1, 4].
                if (reader.MoveToAttribute("n"))
                {
                    String[] parts = reader.Value.Split('|');
                    List<Int32> ind = new List<int>();
                    foreach (String indstr in parts) ind.Add(Int32.Parse(indstr));
                    NullMemberIndexes = ind.ToArray();
                }

                reader.MoveToElement();

                List<ComplexValueNode> members = new List<ComplexValueNode>();
                Int32 index = 0;
                // An empty element has no member children: with null members the loop has to
                // stop at the last null index rather than on a failed read, and without any it
                // reads nothing.
                Boolean isEmpty = reader.IsEmptyElement;
                while (NullMemberIndexes != null || !isEmpty)
                {
                    ComplexValueNode member = Parent.CreateMemberNode();
                    member.TargetNode = this;
                    member.memberIndex = index;
                    // Null positions read nothing from the stream but still resolve their member,
                    // so each slot exists.
                    if (NullMemberIndexes == null || !NullMemberIndexes.Contains(index))
                    {
                        // A failed read ends the member list.
                        if (!member.ReadFrom(stream)) break;
                    }
                    else
                    {
                        member.ResolveMember();
                    }
                    members.Add(member);
                    if (isEmpty && index == NullMemberIndexes[NullMemberIndexes.Length - 1]) break;
                    index++;
                }
                Members = members.ToArray();
                // Any remaining content is the 'o' element. Its text is split on '|', and an empty
                // piece leaves the reference without an index, so '5||9' yields three references
                // with the middle one unset, each given a MemberIndex by position.
                if (reader.NodeType != XmlNodeType.EndElement && !reader.IsEmptyElement)
                {
                    String s = reader.ReadString();
                    if (!String.IsNullOrEmpty(s.Trim()))
                    {
                        index = 0;
                        String[] indices = s.Split('|');
                        List<NodeItem> exps = new List<NodeItem>();
                        foreach (String indstr in indices)
                        {
                            XmlObjectReference dummyStr = Parent.ReadObjectId() as XmlObjectReference;
                            if (indstr.Trim() != "") dummyStr.Index = UInt32.Parse(indstr);
                            dummyStr.MemberIndex = index;
                            exps.Add(dummyStr);
                            index++;
                        }
                        MemberReferences = exps.ToArray();
                    }
                    reader.ReadEndElement();
                }
                else if (reader.IsEmptyElement && !isEmpty && reader.Name == "o")
                    reader.Read();
            }
            Parent.ValueNodes.Add(ID, this);
            return true;
        }
        public override void WriteTo(Stream stream)
        {
            XmlWriter writer = XmlDataSerializer.Writers[stream];
            writer.WriteStartElement("e");

            ID.WriteTo(stream);
            writer.WriteAttributeString("t", this.Descriptor.ID.ToString());
            // Options come from the live Value; if that was collected, options is null and the
            // BranchOut form is not written.
            IExportOptions options = (Value != null) ? Value.GetType().GetInterfaces().Where(d => d == typeof(IExportOptions)).Select(d => Value as IExportOptions).SingleOrDefault() : null;
            // BranchOut writes only the mode and the file name and then closes the element, which
            // is the form ReadFrom expects.
            if (ID.ExportMode == DataExportMode.BranchOut && options != null)
            {
                writer.WriteAttributeString("c", options.ExportMode.ToString());
                writer.WriteAttributeString("f", options.ExportFileName);
                writer.WriteEndElement();
            }
            else if (this.Descriptor.ObjectType.IsEnum)
            {
                writer.WriteAttributeString("v", this.EnumName);
                writer.WriteEndElement();
            }
            else
            {
                // Members that are null at positions 1 and 4 produce n='1|4' and set
                // NullMemberIndexes; only non-null members are written as child elements.
                String s = "";
                Int32 index = 0;
                List<Int32> ind = new List<int>();
                foreach (ComplexValueNode member in Members)
                {
                    if (member.IsNull)
                    {
                        s += index + "|";
                        ind.Add(index);
                    }
                    index++;
                }
                if (ind.Count > 0)
                {
                    writer.WriteAttributeString("n", s.TrimEnd('|'));
                    NullMemberIndexes = ind.ToArray();
                }

                foreach (ComplexValueNode member in Members)
                {
                    if (!member.IsNull)
                        member.WriteTo(stream);
                }
                // MemberReferences must be set here. A null reference leaves an empty slot, so [5,
                // null, 9] becomes '5||9'; when the text is empty, as with a single null
                // reference, an empty 'o' element is written.
                if (MemberReferences.Length > 0)
                {
                    writer.WriteStartElement("o");
                    String con = "";
                    for (index = 0; index < MemberReferences.Length; index++)
                    {
                        if (!MemberReferences[index].IsNull)
                            con += (MemberReferences[index] as XmlObjectReference).Index;
                        if (index < MemberReferences.Length - 1) con += "|";
                    }
                    if (con != "") writer.WriteString(con);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
    }
}
