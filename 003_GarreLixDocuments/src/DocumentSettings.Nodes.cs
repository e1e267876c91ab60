using System.Collections.Generic;
using System.Runtime.Serialization;
using GarreLix.Documents.Models;
using GarreLix.UIControls;

namespace GarreLix.Documents
{
    /// <summary>
    /// What the document tree reads from the settings: the properties of each node kind (the
    /// tables' by depth), the named property entries of the data sources, the document folder and
    /// the UI culture that the styles were loaded for.
    /// </summary>
    public partial class DocumentSettings
    {
        /// <summary>
        /// The folder of the open document; DocumentStore.AppDirectory keeps it here.
        /// </summary>
        internal static string _sourceLocation = null;

        /// <summary>
        /// LCID of the culture whose styles were loaded (it may be a fallback of the UI culture).
        /// </summary>
        public int UiLCID { get; set; }

        [DataMember(Name = "DataSources")]
        public Dictionary<string, SettingsEntry> DataSources
        {
            get { if (dataSources == null) dataSources = new Dictionary<string, SettingsEntry>(); return dataSources; }
            set { dataSources = value; }
        }
        private Dictionary<string, SettingsEntry> dataSources = null;

        [DataMember(Name = "Root_Configuration")]
        public SettingsBase Root_Configuration { get; set; }
        [DataMember(Name = "Document_Configuration")]
        public SettingsBase Document_Configuration { get; set; }
        [DataMember(Name = "Table_Configurations")]
        public List<TableConfiguration> Table_Configurations { get; set; }
        [DataMember(Name = "TR_Configuration")]
        public SettingsBase TR_Configuration { get; set; }
        [DataMember(Name = "Cell_Configuration")]
        public SettingsBase Cell_Configuration { get; set; }
        [DataMember(Name = "Header_Configuration")]
        public SettingsBase Header_Configuration { get; set; }
        [DataMember(Name = "Footer_Configuration")]
        public SettingsBase Footer_Configuration { get; set; }
        [DataMember(Name = "Field_Configuration")]
        public SettingsBase Field_Configuration { get; set; }
    }
}
