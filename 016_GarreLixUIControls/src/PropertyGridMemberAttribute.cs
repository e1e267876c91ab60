namespace GarreLix.UIControls
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Marks a property of a <see cref="PropertySheet"/> as an entry of the property grid;
    /// <see cref="PropertyGrid.PropertyContainerCreator"/> reads it. The settings classes set
    /// further named values that the grid keeps as they are given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class PropertyGridMemberAttribute : Attribute
    {
        private bool isEnabled = true;

        /// <summary>
        /// Category path; "A/B" places the entry in category B under A.
        /// </summary>
        public string Category { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public bool IsEnabled { get => isEnabled; set => isEnabled = value; }
        public bool IsExpanded { get; set; }
        public bool IsOptional { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsSecret { get; set; }
        public bool IsEditable { get; set; }
        public bool IsCompact { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// When set, the entry offers the choices in Values.
        /// </summary>
        public string ChoiceSource { get; set; }
        /// <summary>
        /// Choices, each "value|tooltip" or a plain value.
        /// </summary>
        public string[] Values { get; set; }
        /// <summary>
        /// Unknown until given or found by <see cref="Check"/>.
        /// </summary>
        public FieldType Kind { get; set; }
        public Dictionary<string, string> Metadata { get; set; }
        /// <summary>
        /// Text assigned to the property while it still holds its unset value.
        /// </summary>
        public string DefaultValue { get; set; }
        /// <summary>
        /// Name of the property whose entry becomes this entry's Parent.
        /// </summary>
        public string Named { get; set; }

        public bool AllowNull { get; set; }
        public bool Expandable { get; set; }
        public bool IsExpandable { get; set; }
        public bool Creatable { get; set; }
        public bool ShowChildren { get; set; }
        public bool IsNullable { get; set; }
        public bool ExpandByDefault { get; set; }
        public bool DisplayNameExpandable { get; set; }
        public bool ExpandMember { get; set; }
        public bool ShowExpandableButton { get; set; }
        public bool ExpandableIsExpanded { get; set; }
        public bool ChildrenExpandable { get; set; }
        public bool ShowExpander { get; set; }
        public bool UpdateIntercepter { get; set; }
        public bool TypeConverterStandardValues { get; set; }
        public bool AllowAdd { get; set; }
        public bool AllowEdit { get; set; }
        public bool AllowRemove { get; set; }
        public bool IsReference { get; set; }
        public bool IsList { get; set; }
        public bool HideCategoryToSelectedObject { get; set; }
        public bool TextEditable { get; set; }
        public bool ReadOnly { get; set; }
        public bool Displayable { get; set; }
        public bool IsEnumerable { get; set; }
        public bool NonlocalizedEditable { get; set; }
        public bool ShowDropDown { get; set; }
        public bool IsPointsCollection { get; set; }
        public bool IsLookup { get; set; }
        public bool _1678851412 { get; set; }
        public bool _1460910993 { get; set; }
        public bool _1333487300 { get; set; }
        public bool __2079295512 { get; set; }
        public bool _678532433 { get; set; }

        public string SelectionList { get; set; }
        public string Enumerates { get; set; }
        public string EnumValues { get; set; }
        public string AvailableValues { get; set; }
        public string PossibleValues { get; set; }
        public string ValueOptions { get; set; }
        public string DropDownItemsSource { get; set; }
        public string Choices { get; set; }
        public string PropertyEditorEditableAttribute { get; set; }
        public string ValueList { get; set; }
        public string Type { get; set; }
        public string FormatterType { get; set; }
        public string Hint { get; set; }
        public string ReferenceSource { get; set; }
        public string SelectedItemProperty { get; set; }
        public string ValueConvertor { get; set; }
        public string DependsOn { get; set; }
        public string LookupSource { get; set; }
        public string _394807251 { get; set; }
        public string _271131129 { get; set; }
        public string __146531987 { get; set; }

        public PropertyEditorKind EditorKind { get; set; }
        public PropertyEditorKind EditorType { get; set; }
        public PropertyEditorKind TypeConverterType { get; set; }
        public PropertyEditorKind __2115672374 { get; set; }
        public PickerMode PickerMode { get; set; }
        public PickerMode ValueType { get; set; }
        public PickerMode EditorMode { get; set; }
        public PickerMode _1992394535 { get; set; }
        /// <summary>
        /// A list of values or a <see cref="PropertyEditorKind"/>.
        /// </summary>
        public object Editor { get; set; }

        /// <summary>
        /// Finds Kind from the property's type when it was not given: the System type of the same
        /// name, an enumeration, a nullable, a byte array, or else Object.
        /// </summary>
        public void Check(System.Type type)
        {
            if (Kind != FieldType.Unknown) return;
            FieldType kind;
            if (type.IsEnum) Kind = FieldType.Enumeration;
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>)) Kind = FieldType.Nullable;
            else if (type == typeof(byte[])) Kind = FieldType.ByteArray;
            else if (type.Namespace == "System" && Enum.TryParse(type.Name, out kind)) Kind = kind;
            else Kind = FieldType.Object;
        }
    }

    public enum PropertyEditorKind
    {
        None = 0,
        Color,
        ColorPicker,
        ColorEditor,
        ColorConverter,
        Font,
        FilePath,
        AssemblySelector,
        __1553983573
    }

    public enum PickerMode
    {
        None = 0,
        Color
    }
}
