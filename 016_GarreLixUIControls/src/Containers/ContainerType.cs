/*
 * Represents one editable field of a property grid as a WPF dependency object, bound by reflection
 * to a property (Property) on a PropertySheet object (Target). A string Value is parsed into the
 * property's type and written to the target, IsValueValid records whether the parse worked, and
 * SelectOnMatch can sync SelectedIndex with the Items list. Value changes loop through the
 * ValueProperty change callback, and the lastValue and isUpdating fields stop that loop from
 * running again. Content, Source and Value report changes through the PropertyChanged delegate
 * field. PropertyValidator builds a tree of named groups from slash-separated paths, creating
 * missing nodes along the way.
 */
using System.Linq;

namespace GarreLix.UIControls.Containers
{
    /// <summary>
    /// Target and Property must both be set before Value is assigned or SetValue, SerializeValue,
    /// TrySetValue or TryAssignChanged is called, because each of them dereferences Property and
    /// reads or writes it on Target.
    /// </summary>
    public class ContainerType : System.Windows.DependencyObject, IFieldBinding
    {
        /// <summary>
        /// Held through a WeakReference so this field does not keep its group alive; the getter
        /// returns null if the group was never set or has been collected.
        /// </summary>
        public PropertyGridGroup OwningLeaf
        {
            get
            {
                return owningLeafRef == null ? null : owningLeafRef.Target as PropertyGridGroup;
            }
            set
            {
                owningLeafRef = new System.WeakReference(value);
            }
        }
        /// <summary>
        /// Also weakly held, so a child does not keep its parent alive; reading it after the parent
        /// is collected gives null.
        /// </summary>
        public ContainerType Parent
        {
            get
            {
                return parentRef == null ? null : parentRef.Target as ContainerType;
            }
            set
            {
                parentRef = new System.WeakReference(value);
            }
        }
        public string Name
        {
            get
            {
                return (string) GetValue(NameProperty);
            }
            set
            {
                SetValue(NameProperty, value);
            }
        }
        public bool SelectOnMatch
        {
            get
            {
                return (bool) GetValue(SelectOnMatchProperty);
            }
            set
            {
                SetValue(SelectOnMatchProperty, value);
            }
        }
        public bool IsEditable
        {
            get
            {
                return (bool) GetValue(IsEditableProperty);
            }
            set
            {
                SetValue(IsEditableProperty, value);
            }
        }
        private string caption;
        public string Caption
        {
            get => caption;
            set => caption = value;
        }
        public bool IsVisible
        {
            get
            {
                return (bool) GetValue(IsVisibleProperty);
            }
            set
            {
                SetValue(IsVisibleProperty, value);
            }
        }
        public bool IsArray
        {
            get
            {
                return (bool) GetValue(IsArrayProperty);
            }
            set
            {
                SetValue(IsArrayProperty, value);
            }
        }
        public bool NotifyChanges
        {
            get
            {
                return (bool) GetValue(NotifyChangesProperty);
            }
            set
            {
                SetValue(NotifyChangesProperty, value);
            }
        }
        public bool IsEnabled
        {
            get
            {
                return (bool) GetValue(IsEnabledProperty);
            }
            set
            {
                SetValue(IsEnabledProperty, value);
            }
        }
        public bool IsExpanded
        {
            get
            {
                return (bool) GetValue(IsExpandedProperty);
            }
            set
            {
                SetValue(IsExpandedProperty, value);
            }
        }
        public bool IsOptional
        {
            get
            {
                return (bool) GetValue(IsOptionalProperty);
            }
            set
            {
                SetValue(IsOptionalProperty, value);
            }
        }
        public bool IsReadOnly
        {
            get
            {
                return (bool) GetValue(IsReadOnlyProperty);
            }
            set
            {
                SetValue(IsReadOnlyProperty, value);
            }
        }
        public bool IsSecret
        {
            get
            {
                return (bool) GetValue(IsSecretProperty);
            }
            set
            {
                SetValue(IsSecretProperty, value);
            }
        }
        public bool IsCompact
        {
            get
            {
                return (bool) GetValue(IsCompactProperty);
            }
            set
            {
                SetValue(IsCompactProperty, value);
            }
        }
        public bool IsValueValid
        {
            get
            {
                return (bool) GetValue(IsValueValidProperty);
            }
            set
            {
                SetValue(IsValueValidProperty, value);
            }
        }
        private int columns;
        public int Columns
        {
            get => columns;
            set => columns = value;
        }
        private int rows;
        public int Rows
        {
            get => rows;
            set => rows = value;
        }
        public bool IsSelected
        {
            get
            {
                return (bool) GetValue(IsSelectedProperty);
            }
            set
            {
                SetValue(IsSelectedProperty, value);
            }
        }
        private bool isModified;
        public bool IsModified
        {
            get => isModified;
            set => isModified = value;
        }
        /// <summary>
        /// The getter reports the dependency property, while the setter does the parsing and the
        /// write-back to the target object.
        /// </summary>
        public string Value
        {
            get
            {
                return (string) GetValue(ValueProperty);
            }
            set
            {
                // TrySetValue and TryAssignChanged set isUpdating while they work, and any Value
                // assignment during that window is dropped.
                if (isUpdating)
                    return;
                // The lastValue check also ends the re-entry loop: SetValue(ValueProperty) below
                // runs the property's change callback, which assigns Value again with the same
                // string and so returns here with no effect.
                if (value != lastValue)
                {
                    // Keeps the old string so the change event can report OldValue after lastValue
                    // has been overwritten.
                    string previousValue = lastValue;
                    lastValue = value;
                    SetValue(ValueProperty, value);
                    {
                        bool Success;
                        object oldContent = content;
                        // The string is converted into the reflected property's type, and Success
                        // says whether the conversion worked.
                        object newContent = GarreLix.UIControls.Data.ResourceValueConverter.ParseFromString(Property.PropertyType, value, out Success);
                        if (Success)
                        {
                            // The first item whose Value equals the new string wins. For example,
                            // with items "Red" and "Green", assigning "Green" sets
                            // SelectedIndexProperty to 1. With no match, the index is left as it
                            // was.
                            if (SelectOnMatch && items != null)
                            {
                                for (int i = 0; i < items.Count; i++)
                                {
                                    if (items[i].Value == value)
                                    {
                                        SetValue(SelectedIndexProperty, i);
                                        break;
                                    }
                                }
                            }
                            // Content is replaced only on a successful parse, so a bad string
                            // leaves content and the target property at their previous values.
                            content = newContent;
                            if (Property.CanWrite)
                            {
                                Property.SetValue(Target, content, null);
                                // The event fires only while NotificationsEnabled is false and a
                                // handler is attached. The content check compares object
                                // references.
                                if (!NotificationsEnabled && PropertyChanged != null && oldContent != newContent)
                                {
                                    PropertyGridValueChangedEventArgs e = new PropertyGridValueChangedEventArgs(null, this);
                                    e.Item = this;
                                    e.NewValue = value;
                                    e.NewObjectValue = newContent;
                                    e.OldValue = previousValue;
                                    e.OldObjectValue = oldContent;
                                    PropertyChanged(this, e);
                                }
                            }
                        }
                        lastValue = value;
                        // On a failed parse, ValueProperty still holds the rejected string and
                        // only IsValueValid drops to false.
                        SetValue(IsValueValidProperty, Success);
                    }
                }
            }
        }
        /// <summary>
        /// Source changes are detected against lastSource, not the current source field, and
        /// lastSource is updated after the event so OldObjectValue carries the previous list.
        /// </summary>
        public PagedList Source
        {
            get
            {
                return source;
            }
            set
            {
                if (value != lastSource)
                {
                    source = value;
                    if (!NotificationsEnabled && PropertyChanged != null)
                    {
                        PropertyGridValueChangedEventArgs e = new PropertyGridValueChangedEventArgs(null, this);
                        e.Item = this;
                        e.NewValue = null;
                        e.NewObjectValue = value;
                        e.OldValue = null;
                        e.OldObjectValue = lastSource;
                        PropertyChanged(this, e);
                    }
                    lastSource = value;
                }
            }
        }
        /// <summary>
        /// Created empty on first read, so the getter never returns null unless null was assigned
        /// through the setter.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ListItem> Items
        {
            get
            {
                if (items == null)
                    items = new System.Collections.ObjectModel.ObservableCollection<ListItem>();
                return items;
            }
            set
            {
                items = value;
            }
        }
        /// <summary>
        /// The getter reads SelectedIndexProperty, which this setter does not write directly. The
        /// dependency property changes when the Value setter finds a matching item under
        /// SelectOnMatch, or through its own change callback.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return (int) GetValue(SelectedIndexProperty);
            }
            set
            {
                // Compared against the private selectedIndex field, which starts at -1.
                if (value != selectedIndex)
                {
                    // -1 means no selection and leaves Value unchanged. Any other index copies
                    // that item's string into Value, which parses it and writes it to the target.
                    if (value != -1)
                        Value = items[value].Value;
                    // Stored only after Value has run, so a callback that arrives during that
                    // assignment still sees the old index and repeats the Value assignment, which
                    // the lastValue check then ignores.
                    selectedIndex = value;
                }
            }
        }
        /// <summary>
        /// Starts as an empty dictionary, so Attributes is non-null unless the setter replaces it.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> metadata = new System.Collections.Generic.Dictionary<string, string>();
        public System.Collections.Generic.Dictionary<string, string> Attributes
        {
            get
            {
                return metadata;
            }
            set
            {
                metadata = value;
            }
        }
        /// <summary>
        /// Backed by the dependency property registered under the name Kind, so the wrapper name
        /// and the registered name differ.
        /// </summary>
        public FieldType FieldType
        {
            get
            {
                return (FieldType) GetValue(KindProperty);
            }
            set
            {
                SetValue(KindProperty, value);
            }
        }
        public string ToolTip
        {
            get
            {
                return (string) GetValue(ToolTipProperty);
            }
            set
            {
                SetValue(ToolTipProperty, value);
            }
        }
        /// <summary>
        /// Content holds the parsed object form of the value, which the Value setter updates
        /// directly on a successful parse.
        /// </summary>
        public object Content
        {
            get
            {
                return content;
            }
            set
            {
                // Without NotifyChanges the value is stored silently and lastContent is left
                // untouched.
                if (NotifyChanges)
                {
                    // Reference comparison, so a different boxed instance of an equal value still
                    // counts as a change.
                    if (value != content)
                    {
                        content = value;
                        if (!NotificationsEnabled && PropertyChanged != null)
                        {
                            PropertyGridValueChangedEventArgs e = new PropertyGridValueChangedEventArgs(null, this);
                            e.Item = this;
                            e.NewValue = null;
                            e.NewObjectValue = value;
                            e.OldValue = null;
                            e.OldObjectValue = lastContent;
                            PropertyChanged(this, e);
                        }
                        lastContent = value;
                    }
                }
                else
                    content = value;
            }
        }
        /// <summary>
        /// Derived from content alone; assignments to IsNull are ignored.
        /// </summary>
        public bool IsNull
        {
            get
            {
                return content == null;
            }
            set
            {
            }
        }
        private PropertySheet target;
        public PropertySheet Target
        {
            get => target;
            set => target = value;
        }
        private System.Reflection.PropertyInfo property;
        public System.Reflection.PropertyInfo Property
        {
            get => property;
            set => property = value;
        }
        /// <summary>
        /// Writes an object straight to the target property, then puts its serialized form into
        /// ValueProperty.
        /// </summary>
        public void SetValue(object value)
        {
            Property.SetValue(Target, value, null);
            if (Property.PropertyType != typeof(bool))
            {
                // Setting ValueProperty runs its change callback, which assigns Value. Unless the
                // string equals lastValue, the string is parsed and written to the target a second
                // time.
                SetValue(ValueProperty, GarreLix.UIControls.Data.ResourceValueConverter.Serialize(Property.PropertyType, value));
            }
            else
            {
                string serializedValue = GarreLix.UIControls.Data.ResourceValueConverter.Serialize(Property.PropertyType, value);
                // For bool properties the displayed value must be one of the Items strings. The
                // match is case-insensitive, so "True" selects an item "true". No match gives
                // null, and SingleOrDefault throws if more than one item matches.
                string v = Items.Where(d => d.Value.ToLower() == serializedValue.ToLower()).Select(d => d.Value).SingleOrDefault();
                SetValue(ValueProperty, v);
            }
        }
        /// <summary>
        /// For non-bool properties the result is serialized from the target's current property
        /// value rather than from the argument.
        /// </summary>
        public string SerializeValue(object value)
        {
            if (Property.PropertyType != typeof(bool))
            {
                return GarreLix.UIControls.Data.ResourceValueConverter.Serialize(Property.PropertyType, Property.GetValue(Target, null));
            }
            else
            {
                // For bool properties the argument is serialized and mapped to the matching Items
                // string, in the same way SetValue does it.
                string serializedValue = GarreLix.UIControls.Data.ResourceValueConverter.Serialize(Property.PropertyType, value);
                return Items.Where(d => d.Value.ToLower() == serializedValue.ToLower()).Select(d => d.Value).SingleOrDefault();
            }
        }
        /// <summary>
        /// Writes the parsed object even when Success is false, as long as the converter returned a
        /// non-null object. The return value is only the parse result.
        /// </summary>
        public bool TrySetValue(string value)
        {
            // Blocks the Value setter for the duration.
            isUpdating = true;
            bool Success;
            object ObjectValue = GarreLix.UIControls.Data.ResourceValueConverter.ParseFromString(Property.PropertyType, value, out Success);
            if (ObjectValue != null)
                Property.SetValue(Target, ObjectValue, null);
            isUpdating = false;
            return Success;
        }
        /// <summary>
        /// Writes the parsed value only when the target property still holds its unset state, and
        /// returns true only if that write happened. A failed parse returns false without touching
        /// the target.
        /// </summary>
        public bool TryAssignChanged(string value)
        {
            isUpdating = true;
            bool Success;
            object ObjectValue = GarreLix.UIControls.Data.ResourceValueConverter.ParseFromString(Property.PropertyType, value, out Success);
            if (Success)
            {
                // From here on, Success means that a write happened, not that the parse worked.
                Success = false;
                object obj_value = Property.GetValue(Target, null);
                if (ObjectValue != null)
                {
                    // For reference types, unset means null. An existing non-null value is never
                    // overwritten.
                    if (Property.PropertyType.IsClass)
                    {
                        if (obj_value == null)
                        {
                            Property.SetValue(Target, ObjectValue, null);
                            Success = true;
                        }
                    }
                    else
                    {
                        // A default instance of the value type, used below as the unset value to
                        // compare against.
                        object t1 = System.Activator.CreateInstance(Property.PropertyType);
                        // A System.Drawing.Color counts as unset only when IsEmpty is true.
                        if (Property.PropertyType == typeof(System.Drawing.Color))
                        {
                            if (((System.Drawing.Color) obj_value).IsEmpty)
                            {
                                Property.SetValue(Target, ObjectValue, null);
                                Success = true;
                            }
                        }
                        else if (Property.PropertyType == typeof(System.Windows.Media.Color))
                        {
                            // A WPF Color is unset when all four channels equal the default Color,
                            // which is transparent black with every channel at 0.
                            System.Windows.Media.Color t1_c = (System.Windows.Media.Color) obj_value;
                            System.Windows.Media.Color t2_c = (System.Windows.Media.Color) t1;
                            if (t1_c.A == t2_c.A && t1_c.B == t2_c.B && t1_c.G == t2_c.G && t1_c.R == t2_c.R)
                            {
                                Property.SetValue(Target, ObjectValue, null);
                                Success = true;
                            }
                        }
                        else if (Property.PropertyType.IsGenericType && Property.PropertyType.GetGenericTypeDefinition() == typeof(System.Nullable<>))
                        {
                            // A Nullable target is filled only when the current value has no value
                            // and the parsed one does.
                            bool HasValue = false;
                            foreach (System.Reflection.PropertyInfo pi in Property.PropertyType.GetProperties())
                            {
                                if (pi.Name == "HasValue")
                                {
                                    HasValue = (obj_value == null || ! (bool) pi.GetValue(obj_value, null)) && (bool) pi.GetValue(ObjectValue, null);
                                    break;
                                }
                            }
                            if (HasValue)
                            {
                                foreach (System.Reflection.PropertyInfo pi in Property.PropertyType.GetProperties())
                                {
                                    if (pi.Name == "_494304603")
                                    {
                                        Property.SetValue(Target, pi.GetValue(ObjectValue, null), null);
                                        Success = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Other value types are compared by their string form with the
                            // default. For example, for an int property currently 0, "0" equals
                            // "0" and the write goes ahead; if it is currently 5, "0" differs from
                            // "5" and nothing is written.
                            if (t1.ToString() == obj_value.ToString())
                            {
                                Property.SetValue(Target, ObjectValue, null);
                                Success = true;
                            }
                        }
                    }
                }
                isUpdating = false;
                return Success;
            }
            // Parse failure path; isUpdating must be cleared on every return.
            isUpdating = false;
            return false;
        }
        /// <summary>
        /// Public delegate field that the Value, Source and Content setters invoke with a
        /// PropertyGridValueChangedEventArgs.
        /// </summary>
        public BindingResolvedHandler PropertyChanged = null;
        private System.WeakReference owningLeafRef = null;
        private System.WeakReference parentRef = null;
        /// <summary>
        /// Last string that the Value setter accepted. It is compared before any work, so repeating
        /// the same string is a no-op.
        /// </summary>
        private string lastValue = null;
        private bool isUpdating = false;
        /// <summary>
        /// Defaults to true, and every change event in this class is raised only when it is false.
        /// </summary>
        public bool NotificationsEnabled = true;
        private PagedList source = null;
        private PagedList lastSource = null;
        private System.Collections.ObjectModel.ObservableCollection<ListItem> items = null;
        private int selectedIndex = -1;
        private object content = null;
        private object lastContent = null;
        public ContainerType()
        {
        }
        /// <summary>
        /// Routed commands owned by ContainerType. This class attaches no handlers, so command
        /// bindings have to come from the UI that hosts it.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand MoveUpCommand = new System.Windows.Input.RoutedCommand("MoveUpCommand", typeof(ContainerType));
        public static readonly System.Windows.Input.RoutedCommand MoveDownCommand = new System.Windows.Input.RoutedCommand("MoveDownCommand", typeof(ContainerType));
        public static readonly System.Windows.Input.RoutedCommand ClearSelectionCommand = new System.Windows.Input.RoutedCommand("ClearSelectionCommand", typeof(ContainerType));
        public static readonly System.Windows.Input.RoutedCommand SelectAllCommand = new System.Windows.Input.RoutedCommand("SelectAllCommand", typeof(ContainerType));
        public static readonly System.Windows.Input.RoutedCommand CopyValueCommand = new System.Windows.Input.RoutedCommand("CopyValueCommand", typeof(ContainerType));
        public static readonly System.Windows.Input.RoutedCommand PasteValueCommand = new System.Windows.Input.RoutedCommand("PasteValueCommand", typeof(ContainerType));
        public static readonly System.Windows.Input.RoutedCommand ResetValueCommand = new System.Windows.Input.RoutedCommand("ResetValueCommand", typeof(ContainerType));
        public static readonly System.Windows.Input.RoutedCommand ApplyCommand = new System.Windows.Input.RoutedCommand("ApplyCommand", typeof(ContainerType));
        public static readonly System.Windows.Input.RoutedCommand CancelCommand = new System.Windows.Input.RoutedCommand("CancelCommand", typeof(ContainerType));
        public static readonly System.Windows.Input.RoutedCommand RefreshCommand = new System.Windows.Input.RoutedCommand("RefreshCommand", typeof(ContainerType));
        public static readonly System.Windows.Input.RoutedCommand RemoveCommand = new System.Windows.Input.RoutedCommand("RemoveCommand", typeof(ContainerType));
        public static readonly System.Windows.Input.RoutedCommand SaveCommand = new System.Windows.Input.RoutedCommand("SaveCommand", typeof(ContainerType));
        /// <summary>
        /// Registered defaults: strings start empty, IsEnabled and IsValueValid start true, the
        /// other flags start false.
        /// </summary>
        public static readonly System.Windows.DependencyProperty NameProperty = System.Windows.DependencyProperty.Register("Name", typeof(string), typeof(ContainerType), new System.Windows.UIPropertyMetadata(""));
        public static readonly System.Windows.DependencyProperty SelectOnMatchProperty = System.Windows.DependencyProperty.Register("SelectOnMatch", typeof(bool), typeof(ContainerType), new System.Windows.UIPropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty IsEditableProperty = System.Windows.DependencyProperty.Register("IsEditable", typeof(bool), typeof(ContainerType), new System.Windows.UIPropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty IsVisibleProperty = System.Windows.DependencyProperty.Register("IsVisible", typeof(bool), typeof(ContainerType), new System.Windows.UIPropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty IsArrayProperty = System.Windows.DependencyProperty.Register("IsArray", typeof(bool), typeof(ContainerType), new System.Windows.UIPropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty NotifyChangesProperty = System.Windows.DependencyProperty.Register("NotifyChanges", typeof(bool), typeof(ContainerType), new System.Windows.UIPropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty IsEnabledProperty = System.Windows.DependencyProperty.Register("IsEnabled", typeof(bool), typeof(ContainerType), new System.Windows.UIPropertyMetadata(true));
        public static readonly System.Windows.DependencyProperty IsExpandedProperty = System.Windows.DependencyProperty.Register("IsExpanded", typeof(bool), typeof(ContainerType), new System.Windows.UIPropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty IsOptionalProperty = System.Windows.DependencyProperty.Register("IsOptional", typeof(bool), typeof(ContainerType), new System.Windows.UIPropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty IsReadOnlyProperty = System.Windows.DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(ContainerType), new System.Windows.UIPropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty IsSecretProperty = System.Windows.DependencyProperty.Register("IsSecret", typeof(bool), typeof(ContainerType), new System.Windows.UIPropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty IsCompactProperty = System.Windows.DependencyProperty.Register("IsCompact", typeof(bool), typeof(ContainerType), new System.Windows.UIPropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty IsValueValidProperty = System.Windows.DependencyProperty.Register("IsValueValid", typeof(bool), typeof(ContainerType), new System.Windows.UIPropertyMetadata(true));
        public static readonly System.Windows.DependencyProperty IsSelectedProperty = System.Windows.DependencyProperty.Register("IsSelected", typeof(bool), typeof(ContainerType), new System.Windows.UIPropertyMetadata(false));
        /// <summary>
        /// The change callback forwards each new ValueProperty value into the Value setter. Changes
        /// made by bindings therefore get parsed and written to the target, while changes made by
        /// the setter itself are stopped by lastValue.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ValueProperty = System.Windows.DependencyProperty.Register("Value", typeof(string), typeof(ContainerType), new System.Windows.UIPropertyMetadata(null, (d, e) =>
        {
            ContainerType o = d as ContainerType;
            o.Value = e.NewValue as string;
        }));
        /// <summary>
        /// Defaults to -1, no selection. Changes are forwarded into the SelectedIndex setter, which
        /// copies the item's string into Value.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SelectedIndexProperty = System.Windows.DependencyProperty.Register("SelectedIndex", typeof(int), typeof(ContainerType), new System.Windows.UIPropertyMetadata(-1, (d, e) =>
        {
            ContainerType o = d as ContainerType;
            o.SelectedIndex = (int) e.NewValue;
        }));
        public static readonly System.Windows.DependencyProperty KindProperty = System.Windows.DependencyProperty.Register("Kind", typeof(FieldType), typeof(ContainerType), new System.Windows.UIPropertyMetadata(FieldType.Unknown));
        public static readonly System.Windows.DependencyProperty ToolTipProperty = System.Windows.DependencyProperty.Register("ToolTip", typeof(string), typeof(ContainerType), new System.Windows.UIPropertyMetadata(""));
    }
    /// <summary>
    /// Node of a named group tree built from slash-separated paths. Each node has weakly held
    /// parent links and a list of PropertyGridGroup leaves.
    /// </summary>
    public class PropertyValidator : System.Windows.DependencyObject
    {
        public string Name
        {
            get
            {
                return (string) GetValue(NameProperty);
            }
            set
            {
                SetValue(NameProperty, value);
            }
        }
        public PropertyValidator Parent
        {
            get
            {
                return parentRef == null ? null : parentRef.Target as PropertyValidator;
            }
            set
            {
                parentRef = new System.WeakReference(value);
            }
        }
        private System.WeakReference parentRef = null;
        private System.Collections.ObjectModel.ObservableCollection<PropertyValidator> children = null;
        /// <summary>
        /// Assigning a collection sets Parent on the children already in it. Items added later must
        /// have their Parent set by the caller, as Parse does.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<PropertyValidator> Children
        {
            get
            {
                return children;
            }
            set
            {
                children = value;
                if (value != null)
                {
                    foreach (PropertyValidator pgg in value)
                        pgg.Parent = this;
                }
            }
        }
        /// <summary>
        /// Created empty on first read.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<PropertyGridGroup> leaves = null;
        public System.Collections.ObjectModel.ObservableCollection<PropertyGridGroup> Leaves
        {
            get
            {
                if (leaves == null)
                    leaves = new System.Collections.ObjectModel.ObservableCollection<PropertyGridGroup>();
                return leaves;
            }
            set
            {
                leaves = value;
            }
        }
        public PropertyValidator()
        {
        }
        public static readonly System.Windows.DependencyProperty NameProperty = System.Windows.DependencyProperty.Register("Name", typeof(string), typeof(PropertyValidator), new System.Windows.UIPropertyMetadata(""));
        /// <summary>
        /// Returns the node for the last segment of the path, creating any missing nodes under
        /// groups. For example, "A/B/C" returns C, found or created under A and then B.
        /// </summary>
        public static PropertyValidator Parse(string path, System.Collections.ObjectModel.ObservableCollection<PropertyValidator> groups)
        {
            PropertyValidator pg = Parse(path, null, groups);
            if (pg.Leaves == null)
                pg.Leaves = new System.Collections.ObjectModel.ObservableCollection<PropertyGridGroup>();
            return pg;
        }
        private static PropertyValidator Parse(string path, PropertyValidator parent, System.Collections.ObjectModel.ObservableCollection<PropertyValidator> groups)
        {
            int n;
            string pgg_name;
            // Leading and trailing slashes are stripped on every call. A doubled slash such as
            // "A//B" therefore resolves to A, then B.
            path = path.Trim('/');
            n = path.IndexOf('/');
            if (n != -1)
                pgg_name = path.Substring(0, n);
            else
                pgg_name = path;
            // Sibling names must be unique, since SingleOrDefault throws when two nodes at the
            // same level share a name.
            PropertyValidator pgg = groups.Where(d => d.Name == pgg_name).SingleOrDefault();
            if (pgg == null)
            {
                pgg = new PropertyValidator();
                pgg.Name = pgg_name;
                // New nodes get their parent set here because adding to a Children collection does
                // not set it.
                pgg.Parent = parent;
                groups.Add(pgg);
            }
            if (n != -1)
            {
                path = path.Substring(n + 1);
                // Children is created only when a deeper segment needs it, so leaf nodes keep a
                // null Children.
                if (pgg.Children == null)
                    pgg.Children = new System.Collections.ObjectModel.ObservableCollection<PropertyValidator>();
                return Parse(path, pgg, pgg.Children);
            }
            else
                return pgg;
        }
    }
}
