/*
 * Holds one piece of document content for data-contract serialization: an identifier, a containing
 * identifier, a virtual flag, an ordering number and a payload, each exposed as a plain get/set
 * property over a private field.
 */
namespace GarreLix.Documents.Models {
    using System.Windows;

    using System.Runtime.Serialization;

/// <summary>
/// The explicit contract name keeps the serialized type name fixed even if the class is renamed.
/// </summary>
[DataContract(Name = "DocContentDataHost")]
public class DocContentDataHost
{
    private string id;
    private string containerId;
    private bool isVirtual;
    private int order;
    private ContentPayload data;

    /// <summary>
    /// The DataMember names are the serialized keys, so renaming a property leaves the stored
    /// format unchanged.
    /// </summary>
    [DataMember(Name = "ID")]
    public string ID { get { return id; } set { id = value; } }

    [DataMember(Name = "ContainerID")]
    public string ContainerID { get { return containerId; } set { containerId = value; } }

    [DataMember(Name = "IsVirtual")]
    public bool IsVirtual { get { return isVirtual; } set { isVirtual = value; } }

    [DataMember(Name = "Order")]
    public int Order { get { return order; } set { order = value; } }

    /// <summary>
    /// The host serializes only if ContentPayload can be serialized as well.
    /// </summary>
    [DataMember(Name = "Data")]
    public ContentPayload Data { get { return data; } set { data = value; } }

}
}
