namespace GarreLix.UIControls
{
    using System;

    /// <summary>
    /// Attibute that is used with the <see cref="PropertyGridListBox"/> editor control.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = false)]
    public sealed class PropertyGridListAttribute : Attribute
    {
        /// <summary>
        /// The number of elements in each page of the datapager control.
        /// </summary>
        private int pageSize;

        /// <summary>
        /// The page index.
        /// </summary>
        private int pageIndex = -1;

        /// <summary>
        /// Indicates whether paging is allowed or not.
        /// </summary>
        private bool allowPaging = true;

        /// <summary>
        /// Indicates whether the total shows or not.
        /// </summary>
        private bool showTotal = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyGridListAttribute"/> class.
        /// </summary>
        public PropertyGridListAttribute()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the number of elements in each page of the datapager control.
        /// </summary>
        public int PageSize { get => pageSize; set => pageSize = value; }

        /// <summary>
        /// Gets or sets the page index.
        /// </summary>
        public int PageIndex { get => pageIndex; set => pageIndex = value; }

        /// <summary>
        /// Gets or sets a value indicating whether paging is allowed or not.
        /// </summary>
        public bool AllowPaging { get => allowPaging; set => allowPaging = value; }

        /// <summary>
        /// Gets or sets a value indicating whether the total shows or not.
        /// </summary>
        public bool ShowTotal { get => showTotal; set => showTotal = value; }

        /// <summary>
        /// Gets or sets a value indicating whether elements may be added.
        /// </summary>
        public bool CanAdd { get; set; } = true;
    }
}
