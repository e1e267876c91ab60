/*
 * Declares the shared vocabulary of a serialization layer: a predicate delegate over a
 * ContractResolver, enums for serialization results, export modes, export states and value kinds,
 * and interfaces for export options and text round-tripping. DataExportMode is the only type here
 * that carries data-contract attributes.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

using System.Windows;
using System.Net.Mail;

namespace GarreLix.Serialization
{
    #region Serialization

    /// <summary>
    /// The predicate receives only the resolver, so any decision has to come from it.
    /// </summary>
    public delegate bool ItemFilter(ContractResolver resolver);

    public enum SerializeResult
    {
        OK,
        UnMarked,
        NotImplemented,
        ValueSerializerUnknown,
        Unknown,
    }

    /// <summary>
    /// Setting Name fixes the data-contract name, so renaming the enum type leaves serialized data
    /// readable.
    /// </summary>
    [DataContract(Name = "DataExportMode")]
    public enum DataExportMode 
    { 
        [EnumMember]
        None, 
        [EnumMember]
        Skip, 
        [EnumMember]
        BranchOut, 
        [EnumMember]
        Duplicate 
    }

    public enum ExportState
    {
        Unknown,
        Pending,
        Running,
        Completed,
        Failed,
    }

    public enum SerializationKind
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

    public interface IExportOptions
    {
        DataExportMode Mode { get; set; }
        string Name { get; set; }
    }

    public interface ITextSerializer
    {
        /// <summary>
        /// Outcome comes back through success; Serialize takes no argument, so both methods act on
        /// the implementer's own state.
        /// </summary>
        void Parse(string text, out bool success);
        string Serialize();
    }
    #endregion Serialization
}
