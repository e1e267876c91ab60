/*
 * Shared vocabulary for the serializer: enums that classify values and report the result of a
 * serialize attempt, an export mode that is written under fixed contract names, and small
 * interfaces for export settings and for values that convert to and from text.
 */
using System.Runtime.Serialization;

internal class LookupTables
{
    /// <summary>
    /// Has no initializer, so it stays null until some code assigns it.
    /// </summary>
    internal static System.Collections.Generic.Dictionary<string, int> NameCodes;
}

namespace GarreLix.Serialization
{
    public enum ValueKind
    {
        Unknown,
        Scalar,
        EnumMember,
        Vector,
        VectorValue,
        SimpleDictionary,
        SimpleValueDictionary,
        CompltexDictionary,
    }

    /// <summary>
    /// The contract name and the EnumMember marks make DataContractSerializer write these values by
    /// member name rather than by number.
    /// </summary>
    [DataContract(Name = "DataExportMode")]
    public enum DataExportMode
    {
        [EnumMember()]
        None = 0,
        [EnumMember()]
        Skip = 1,
        [EnumMember()]
        BranchOut = 2,
        [EnumMember()]
        Duplicate = 3,
    }

    public interface IExportOptions
    {
        DataExportMode ExportMode { get; set; }
        System.String ExportFileName { get; set; }
    }

    public enum ValueCategory
    {
        Unknown,
        Scalar,
        Enumeration,
        Sequence,
        SequenceValue,
        Default,
        Ignored
    }

    /// <summary>
    /// Gives a yes-or-no decision for the serializer passed in.
    /// </summary>
    public delegate System.Boolean ValueFilter(SerializerBase serializer);

    public enum SerializeStatus
    {
        OK,
        /// <summary>
        /// This the object is not marked with right Serialization Tag Attribute.
        /// </summary>
        UnMarked,
        NotImplemented,
        ValueSerializerUnknown,
        Unknown,
    }

    public interface IValueCodec
    {
        /// <summary>
        /// Reports whether the text was accepted through the success flag instead of a return
        /// value.
        /// </summary>
        void Parse(System.String text, out System.Boolean success);
        System.String Serialize();
    }
}
