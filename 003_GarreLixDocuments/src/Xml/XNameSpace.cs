using System;
using System.Runtime.Serialization;

namespace GarreLix.Xml
{
    /// <summary>
    /// An XML namespace declared by a section or block container: prefix and namespace URI, with the
    /// location of its schema or the element and type it maps to.
    /// </summary>
    [DataContract(Name = "XNameSpace")]
    public class XNameSpace
    {
        [DataMember(Name = "Prefix")]
        public string Prefix { get; set; }

        [DataMember(Name = "NameSpaceUri")]
        public string NameSpaceUri { get; set; }

        [DataMember(Name = "Location")]
        public string Location { get; set; }

        [DataMember(Name = "URI")]
        public string URI { get; set; }

        [DataMember(Name = "ElementName")]
        public string ElementName { get; set; }

        [DataMember(Name = "TypeName")]
        public string TypeName { get; set; }

        public bool IsSameAs(XNameSpace other)
        {
            return other != null && Prefix == other.Prefix && NameSpaceUri == other.NameSpaceUri && Location == other.Location;
        }
    }
}
