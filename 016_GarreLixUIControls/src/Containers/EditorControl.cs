/*
 * Edits one element of a paged list as text. Each editor points at an index in a PagedList,
 * reached through a weakly held Page, and forwards most of its flags, choices and attributes to
 * that list's host ContainerType. Text written to Value, by code or by the UI through the
 * dependency-property callback, is parsed with ResourceValueConverter into the editor's type. The
 * parsed value is stored in the list slot, inside a PropertySheetListItem of that type created on
 * first use, then copied to the host's parent and reported through the host's PropertyChanged
 * delegate. LoadFrom and SetValue(object) work the other way, reading or writing an object's
 * property through Property and showing it as text. The fields type, Set and ListIndex must be set
 * before Value is assigned.
 */
namespace GarreLix.UIControls.Containers
{
    using GarreLix.UIControls.Data;
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows;

    public class EditorControl : DependencyObject, IFieldBinding
    {
        /// <summary>
        /// These forwarding properties read host flags under other names; for example, HasChoices
        /// reports the host's SelectOnMatch. Their setters discard the value, so the answer always
        /// comes from Set.Host.
        /// </summary>
        public bool HasChoices
        {
            get { return Set.Host.SelectOnMatch; }
            set { }
        }
        public bool HasKind
        {
            get { return Set.Host.IsVisible; }
            set { }
        }
        public bool IsEnabled
        {
            get { return Set.Host.IsOptional; }
            set { }
        }
        public bool IsReadOnly
        {
            get { return Set.Host.IsReadOnly; }
            set { }
        }
        public bool IsExpandable
        {
            get { return Set.Host.NotifyChanges; }
            set { }
        }
        public bool IsVisible
        {
            get { return Set.Host.IsSecret; }
            set { }
        }
        public bool AllowsNull
        {
            get { return Set.Host.IsCompact; }
            set { }
        }
        public ObservableCollection<ListItem> Choices
        {
            get { return Set.Host.Items; }
            set { }
        }
        public bool IsFlag
        {
            get { return Set.Host.IsEnabled; }
            set { }
        }
        public bool IsLocked
        {
            // Always false, and assignments are discarded.
            get { return false; }
            set { }
        }
        public bool IsPinned
        {
            get { return Set.Host.IsNull; }
            set { }
        }

        /// <summary>
        /// 索引を取得/設定、設定はSelectedIndexで行ったほうが速い
        /// </summary>
        private int selectedIndex = -1;
        /// <summary>
        /// The getter reads the dependency property, but the setter writes only the cached field
        /// and copies the chosen item's text into Value. For example, setting 2 makes Value equal
        /// Choices[2].Value. Setting -1 only resets the cache and leaves Value alone, and repeating
        /// the cached index does nothing.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)this.GetValue(SelectedIndexProperty); }
            set
            {
                if (value != selectedIndex)
                {
                    if (value != -1)
                        this.Value = this.Choices[value].Value;

                    selectedIndex = value;
                }
            }
        }
        /// <summary>
        /// Each change is pushed to a container's SelectedIndex. The code first checks whether d is
        /// itself a ContainerType and otherwise uses the editor's Set.Host.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register("SelectedIndex", typeof(int), typeof(EditorControl),
            new UIPropertyMetadata(-1, new PropertyChangedCallback((d, e) =>
            {
                //SelectedIndexプロパティの更新は、そのプロパティが入っているコンテナか像の取得
                ContainerType container = null;
                if (d is ContainerType)
                    container = d as ContainerType;
                else
                    container = (d as EditorControl).Set.Host;

                //インデックスの更新
                container.SelectedIndex = (int)e.NewValue;
            })));
        /// <summary>
        /// OneWayバインドプロパティが更新された時にTwoWayバインドされているプロパティを更新するかどうか
        /// をOn/Offするためのプロパティを取得/設定
        /// </summary>
        public static readonly DependencyProperty UpdatesSourceProperty = DependencyProperty.Register("UpdatesSource", typeof(bool), typeof(EditorControl),
            new UIPropertyMetadata(false));
        /// <summary>
        /// カスタム変換からの更新中はOneWayのイベントを無視するかどうか
        /// </summary>
        public static readonly DependencyProperty IsSelectableProperty = DependencyProperty.Register("IsSelectable", typeof(bool), typeof(EditorControl),
           new UIPropertyMetadata(false));
        /// <summary>
        /// OneWayバインドプロパティが更新された時にTwoWayバインドされているプロパティを更新するかどうか
        /// をOn/Offするためのプロパティを取得/設定
        /// </summary>
        public bool UpdatesSource
        {
            get { return (bool)this.GetValue(UpdatesSourceProperty); }
            set { this.SetValue(UpdatesSourceProperty, value); }
        }
        /// <summary>
        /// カスタム変換からの更新中はOneWayのイベントを無視するかどうか
        /// </summary>
        public bool IsSelectable
        {
            get { return (bool)this.GetValue(IsSelectableProperty); }
            set { this.SetValue(IsSelectableProperty, value); }
        }

        /// <summary>
        /// Unlike the read-only forwards above, this one writes through to the host's IsSelected.
        /// </summary>
        public bool IsPaged
        {
            get { return Set.Host.IsSelected; }
            set { Set.Host.IsSelected = value; }
        }

        public Dictionary<string, string> Attributes
        {
            get { return Set.Host.Attributes; }
            set { }
        }

        public FieldType FieldType
        {
            get { return Set.Host.FieldType; }
            set { }
        }

        public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register("ToolTip", typeof(string), typeof(EditorControl),
            new UIPropertyMetadata(null));
        /// <summary>
        /// A locally set tooltip wins; while the dependency property is null, the host container's
        /// tooltip is returned instead.
        /// </summary>
        public string ToolTip
        {
            get
            {
                if (GetValue(ToolTipProperty) == null)
                    return Set.Host.ToolTip;
                else
                    return (string)GetValue(ToolTipProperty);
            }
            set { SetValue(ToolTipProperty, value); }
        }

        /// <summary>
        /// プロパティのMemberを持つコンテナデータを取得/設定
        /// </summary>
        public PagedList Set
        {
            get
            {
                // Set is reached through SetHolder, so it works only while that Page is still
                // alive.
                return SetHolder.Set;
            }
            set
            {
                SetHolder.Set = value;
            }
        }

        /// <summary>
        /// 弱いポインタをもつために
        /// </summary>
        WeakReference holderReference = null;
        public Page SetHolder
        {
            // The Page is held through a WeakReference so the editor does not keep it alive. The
            // getter returns null if no holder was set or if it has been collected.
            get { return holderReference == null ? null : holderReference.Target as Page; }
            set
            {
                holderReference = new WeakReference(value);
            }
        }

        public static readonly DependencyProperty ListIndexProperty =
            DependencyProperty.Register("ListIndex", typeof(int), typeof(EditorControl), new UIPropertyMetadata(-1));
        public int ListIndex
        {
            get { return (int)this.GetValue(ListIndexProperty); }
            set { this.SetValue(ListIndexProperty, value); }
        }

        /// <summary>
        /// TypeConverter変換によって、値が代入できているかを判定する
        /// </summary>
        public static readonly DependencyProperty IsValidProperty =
             DependencyProperty.Register("IsValid", typeof(bool), typeof(EditorControl), new UIPropertyMetadata(true));
        /// <summary>
        /// TypeConverter変換によって、値が代入できているかを判定する
        /// </summary>
        public bool IsValid
        {
            get { return (bool)this.GetValue(IsValidProperty); }
            set { this.SetValue(IsValidProperty, value); }
        }

        /// <summary>
        /// The target type for parsing and serializing Value. It also selects the
        /// PropertySheetListItem&lt;&gt; instantiation in the Value setter, so it must be set
        /// before Value or LoadFrom is used.
        /// </summary>
        public Type type = null;

        /// <summary>
        /// gettingしたプロパティ
        /// </summary>
        private PropertyInfo property;
        /// <summary>
        /// The Value setter sets this to the Value property of the
        /// PropertySheetListItem&lt;type&gt; it creates. LoadFrom and SetValue(object) use it to
        /// read and write their target object.
        /// </summary>
        public PropertyInfo Property { get { return property; } set { property = value; } }

        /// <summary>
        /// The last text accepted by the Value setter, whether it parsed or not. Comparing against
        /// it stops repeated and re-entrant assignments.
        /// </summary>
        private string lastValue = null;

        /// <summary>
        /// (TwoWayで)バインドしているプロパティの値を取得/設定
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(EditorControl),
            new UIPropertyMetadata(null, new PropertyChangedCallback((d, e) =>
            {
                //UIからの更新では全部ここに来る。
                EditorControl editor = d as EditorControl;
                // Routing the new text through the Value setter lets UI edits be parsed and
                // stored. When the setter itself caused the change, lastValue already equals the
                // new text, so this call returns at once.
                editor.Value = e.NewValue as string;
            })));

        public string Value
        {
            get
            {
                return (string)GetValue(ValueProperty);
            }
            set
            {
                //前と同じだったら無視するお。

                if (value != this.lastValue)
                {
                    string previousValue = this.lastValue;
                    this.lastValue = value;
                    // lastValue is updated before SetValue so that the property-changed callback,
                    // which re-enters this setter, sees no change and returns.
                    SetValue(ValueProperty, value);

                    bool parse_success = false;
                    //Valueが更新されたため、gettingもしているプロパティも更新する。
                    object newValue = ResourceValueConverter.ParseFromString(type, value, out parse_success);
                    if (parse_success)
                    {
                        object oldObjectValue = null;


                        // With type int, for example, this builds PropertySheetListItem<int>; the
                        // slot Set.List[ListIndex] holds such a wrapper or null.
                        Type itemType = typeof(PropertySheetListItem<>).MakeGenericType(new Type[] { type });

                        //現在の値（直近にUIで代入した、代入できたか否かを問わない値）
                        object listItem = Set.List[ListIndex];

                        //容器がない場合は、作成（リストに格納している値（型がPropertySheetListItem<>)
                        if (listItem == null)
                        {
                            // On the first write to an empty slot, the code makes a wrapper and
                            // stores the parsed value in its Value property. It remembers that
                            // PropertyInfo in Property, points the wrapper's Editor at this
                            // control and places it in the list. An existing wrapper is instead
                            // updated through Property, which assumes Property already points at
                            // that wrapper's Value property.
                            listItem = Activator.CreateInstance(itemType);

                            //作成後、値を設定する（プロパティのインスタンスのフィールドと、gettingされるプロパティを初期化）
                            foreach (var itemProperty in itemType.GetProperties())
                            {
                                if (itemProperty.Name == "Value")
                                {
                                    this.Property = itemProperty;
                                    itemProperty.SetValue(listItem, newValue, null);
                                    break;
                                }
                            }

                            foreach (var itemProperty in itemType.GetProperties())
                            {
                                if (itemProperty.Name == "Editor")
                                {
                                    itemProperty.SetValue(listItem, this, null);
                                    break;
                                }
                            }

                            //リストに設定
                            Set.List[ListIndex] = listItem;
                        }
                        else
                        {
                            //保存
                            oldObjectValue = Property.GetValue(listItem, null);

                            //取得できた場合は、値を取りなおして設定
                            Property.SetValue(listItem, newValue, null);
                        }

                        // The raw text, not the parsed object, is copied to the parent container,
                        // and only while UpdatesSource is on. PropertyContainerCreator links the
                        // host's Parent from the attribute's Named value.
                        if (this.Set.Host.Parent != null && UpdatesSource)
                        {
                            this.Set.Host.Parent.Value = value;
                        }


                        //000,ここでイベントを呼び出し
                        //    ただし、gettingしたプロパティが更新された場合のみ
                        if (this.Set.Host.PropertyChanged != null)
                        {
                            // Both operands are typed object, so this compares references. For a
                            // newly created wrapper, oldObjectValue stays null, so any non-null
                            // parsed value raises the event.
                            if (newValue != oldObjectValue)
                            {
                                // The arguments carry both the text pair (previousValue to value)
                                // and the object pair. The source passed to the constructor is
                                // null, and View is this editor.
                                PropertyGridValueChangedEventArgs ev = new PropertyGridValueChangedEventArgs(null, this);

                                ev.View = this;
                                ev.NewValue = value;
                                ev.OldObjectValue = oldObjectValue;
                                ev.NewObjectValue = newValue;
                                ev.OldValue = previousValue;
                                this.Set.Host.PropertyChanged(this, ev);
                            }
                        }

                    }

                    lastValue = value;

                    {
                        // IsValid mirrors the last parse. For example, typing "abc" into an int
                        // editor leaves the text in place and sets IsValid to false.
                        this.SetValue(IsValidProperty, parse_success);
                    }

                }
            }
        }

        /// <summary>
        /// gettingのプロパティの形式でのデータを保持する
        /// </summary>
        public void SetValue(object value)
        {
            // Writes the object to Source through Property first, then shows it as text. Bool
            // values are matched against the choices ignoring case, so serialized "True" selects a
            // choice spelled "true" and stores that spelling. No match stores null, and
            // SingleOrDefault throws if several choices match. lastValue is not updated here, so
            // new text re-enters the Value setter and runs the full parse-and-store path.
            Property.SetValue(Source, value, null);

            if (Property.PropertyType != typeof(bool))
                SetValue(ValueProperty, ResourceValueConverter.Serialize(Property.PropertyType, value));
            else
            {
                var searchValue = ResourceValueConverter.Serialize(Property.PropertyType, value);
                var choice = Choices.Where(d => d.Value.ToLower() == searchValue.ToLower()).Select(d => d.Value).SingleOrDefault();

                SetValue(ValueProperty, choice);
            }
        }

        public object CurrentValue = null;
        private object source;
        public object Source { get { return source; } set { source = value; } }

        /// <summary>
        /// gettingのプロパティの形式でのデータを読み込む
        /// </summary>
        public void LoadFrom(object target)
        {
            // Remembers target as Source and caches its current property value in CurrentValue.
            // The text is shown only when the host's NotifyChanges is false. lastValue is set
            // first so that the resulting callback into the Value setter returns without parsing,
            // storing or raising PropertyChanged.
            this.Source = target;
            CurrentValue = this.Property.GetValue(target, null);

            if (!this.Set.Host.NotifyChanges)
            {
                var value = Data.ResourceValueConverter.Serialize(type, CurrentValue);
                lastValue = value;
                SetValue(ValueProperty, value);
            }
        }
    }

}
