/*
 * Represents one node of a document's tree for data contract serialization: its identifier, parent
 * identifier, order, virtual flag and a NodeData payload. Export format and branch-out name can be
 * set on the node itself. The Effective properties prefer that node-level value and otherwise fall
 * back to the payload's Details, then to a default or null. Assigning Data points the payload's
 * Wrap back at this node, so the payload can reach its host.
 */
using System;
using System.Windows;
using System.Xml.XPath;
using GarreLix.Serialization;
using GarreLix.UIControls;
using System.Runtime.Serialization;

namespace GarreLix.Documents.Models
{
    using Resources = Properties.Resources;

    #region SchemaDataHost

    /// <summary>
    /// The DocumentNode.
    /// </summary>
    [DataContract(Name = "DocSchemaDataHost")]
    public class DocumentNode : SerializableBase
    {
         /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        [DataMember(Name = "ID")]
        public String ID
        {
            get
            {
                return iD;
            }
            set
            {
                this.iD = value;
            }
        }
        string iD;

        /// <summary>
        /// Gets or sets the ParentID.
        /// </summary>
        [DataMember(Name = "ParentID")]
        public string ParentId
        {
            get
            {
                return parentID;
            }
            set
            {
                parentID = value;
            }
        }
        string parentID;

        /// <summary>
        /// Gets or sets the effective export format.
        /// </summary>
        public GarreLix.Serialization.DataExportMode EffectiveExportFormat
        {
            get
            {
                // A node-level ExportKind wins, then Details.ExportFormat, then the default value.
                // Example: with ExportKind null and Details.ExportFormat set, that format is
                // returned; if Data, Details or ExportFormat is null, the default is returned.
                if (ExportKind.HasValue)
                    return ExportKind.Value;
                else if (Data != null && Data.Details != null)
                    return (Data.Details.ExportFormat.HasValue) ? Data.Details.ExportFormat.Value : default(ExportFormat);
                else
                    return default(ExportFormat);
            }
            set
            {
                // Setting the effective value always stores a node-level override, even one equal
                // to the inherited value, so later changes to Details stop showing through. Only
                // ExportKind is a DataMember.
                ExportKind = value;
            }
        }

        /// <summary>
        /// Gets or sets the ExportKind.
        /// </summary>
        [DataMember(Name = "_ExportKind")]
        public GarreLix.Serialization.DataExportMode? ExportKind
        {
            get
            {
                return _ExportKindN;
            }
            set
            {
                _ExportKindN = value;
            }
        }
        GarreLix.Serialization.DataExportMode? _ExportKindN;

        /// <summary>
        /// Gets or sets the effective branchout name.
        /// </summary>
        public string EffectiveBranchoutName
        {
            get
            {
                // A non-null BranchoutName wins even when it is empty, but the Details name is
                // used only when it is non-empty. So an empty override yields "" while an empty
                // Details name yields null.
                if (BranchoutName != null)
                    return BranchoutName;
                else if (Data != null && Data.Details != null)
                    return (!String.IsNullOrEmpty(Data.Details.BranchoutName)) ? Data.Details.BranchoutName : null;
                else
                    return null;
            }
            set
            {
                BranchoutName = value;
            }
        }

         /// <summary>
        /// Gets or sets the BranchoutName.
        /// </summary>
        [DataMember(Name = "_BranchoutName")]
        public String BranchoutName
        {
            get
            {
                return _FileNameF;
            }
            set
            {
                this._FileNameF = value;
            }
        }
        string _FileNameF;

        /// <summary>
        /// Gets or sets the IsVirtual.
        /// </summary>
        [DataMember(Name = "IsVirtual")]
        public bool IsVirtual
        {
            get
            {
                return isVirtual;
            }
            set
            {
                isVirtual = value;
            }
        }
        bool isVirtual;

        /// <summary>
        /// The Order.
        /// </summary>
        [DataMember(Name = "Order")]
        public int Order
        {
            get
            {
                return order;
            }
            set
            {
                order = value;
            }
        }
        int order;

        /// <summary>
        /// Gets or sets the Data.
        /// </summary>
        [DataMember(Name = "Data")]
        public NodeData Data
        {
            get
            {
                return this.data;
            }
            set
            {
                data = value;
                // Gives the payload a reference back to its host node. The DataMember is on the
                // property, so the data contract serializer runs this setter on load as well, and
                // deserialized payloads get linked too.
                if (data != null)
                    data.Wrap = this;
            }
        } NodeData data = null;
    }

    #endregion //SchemaDataHost
}
