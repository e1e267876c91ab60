/*
 * Declares handler signatures for binding events, each pairing a sender with a property-grid or
 * list-item event args type, and the contract a bound field exposes: its FieldType, reflected
 * property, string attributes and value.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Reflection;

namespace GarreLix.UIControls.Containers
{
    public delegate void BindingChangedHandler(object sender, PropertyGridRequestEventArgs e);
    public delegate void BindingCheckHandler(object sender, ListItemEventArgs e);
    public delegate void BindingAppliedHandler(object sender, PropertyGridNameEventArgs e);
    public delegate void BindingResolvedHandler(object sender, PropertyGridValueChangedEventArgs e);

    public interface IFieldBinding
    {
        FieldType FieldType { get; set; }
        PropertyInfo Property { get; set; }
        Dictionary<string, string> Attributes { get; set; }
        string Value { get; set; }

        /// <summary>
        /// Takes an untyped object, whereas the Value property is typed as a string.
        /// </summary>
        void SetValue(object value);
    }
}
