using System;

namespace GarreLix.Resources.Shared
{
    #region Named Item
    
    /// <summary>
    /// The named item
    /// </summary>
    [Serializable]
    public class NamedItem
    {
        /// <summary>
        /// The name of the item
        /// </summary>
        public string Name
        {
            set
            {
                name = value;
            }
            get
            {
                return name;
            }
        }
        /// <summary>
        /// Starts empty rather than null, so Name can be read and compared before it is first
        /// assigned.
        /// </summary>
        private string name = "";
        
        /// <summary>
        /// The identifier of the item
        /// </summary>
        public ValueType ID
        {
            set
            {
                id = value;
            }
            get
            {
                return id;
            }
        }
        /// <summary>
        /// Starts as ValueType.Unknown, so an item whose identifier was never assigned can be told
        /// apart from one that was.
        /// </summary>
        private ValueType id = ValueType.Unknown;
    }
    
    #endregion
}
