/*
 * Builds the property-grid model for a PropertySheet by reflection. CreateCategories walks the
 * sheet's public properties and turns each one marked with PropertyGridMemberAttribute into a
 * ContainerType, filled from the attribute, the property's type and its current value. Each
 * container is filed under a category. List properties get a PagedList from CreateListData, and
 * PropertySheet-typed properties are added to the sheet's Children. After the loop, the categories
 * are stored in sheet.Rules, and containers carrying a Named value are linked to a parent found by
 * FindContainerByName.
 */
namespace GarreLix.UIControls.PropertyGrid
{
    using GarreLix.UIControls.Containers;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;

    public static class PropertyContainerCreator
    {
        /// <summary>
        /// Create PropertyGridになdata from specefied object.
        /// </summary>
        public static ObservableCollection<PropertyValidator> CreateCategories(PropertySheet sheet)
        {
            var Categories = new ObservableCollection<PropertyValidator>();

            sheet.Rules = new List<PropertyValidator>();

            //取得できた各プロパティに対して、DependencyPropertyを風に登録する
            var properties = sheet.GetType().GetProperties();

            // Collects containers whose attribute sets Named, keyed by that value. Links are
            // resolved only after every property has a container, so the target may be declared
            // after the property that refers to it. Two properties with the same Named value make
            // Add throw ArgumentException.
            var namedContainers = new Dictionary<string, ContainerType>();

            // Properties without the attribute are skipped, and each PropertyGridMemberAttribute
            // instance returned for a property produces its own container.
            foreach (PropertyInfo property in properties)
            {
                //PropertyGridMemberAttributeが貼られているプロパティを、タブに対応した
                //Containerに追加する

                var attributes = property.GetCustomAttributes(false);

                foreach (var attribute in attributes)
                {
                    if (attribute is PropertyGridMemberAttribute)
                    {

                        PropertyGridMemberAttribute member = attribute as PropertyGridMemberAttribute;

                        member.Check(property.PropertyType);

                        PropertyValidator category;
                        //所属するカテゴリを見つける
                        if (!string.IsNullOrEmpty(member.Category))
                            category = PropertyValidator.Parse(member.Category, Categories);
                        else
                            category = PropertyValidator.Parse(Properties.Resources.DefaultCategory, Categories);

                        //Containerを作り、設定を入れる
                        ContainerType container = new ContainerType();

                        container.NotificationsEnabled = true;

                        container.Target = sheet;
                        container.Property = property;

                        // Every container of a category goes into the category's first group,
                        // which is created only when the category has none.
                        if (category.Leaves.Count == 0)
                            category.Leaves.Add(new PropertyGridGroup());

                        category.Leaves[0].AddItem(container);

                        // The shown name is the attribute's DisplayName, or else the property
                        // name. Either may be a resource reference, which is replaced by the
                        // loaded string; the tooltip below is resolved the same way.
                        container.Name = !string.IsNullOrEmpty(member.DisplayName) ? member.DisplayName : property.Name;
                        if (Data.ResourceValueConverter.IsResourceReference(container.Name))
                            container.Name = Data.ResourceValueConverter.LoadResourceString(container.Name);

                        container.IsEnabled = member.IsEnabled;
                        container.IsExpanded = member.IsExpanded;
                        container.IsOptional = member.IsOptional;
                        container.IsReadOnly = member.IsReadOnly;
                        container.IsSecret = member.IsSecret;

                        container.ToolTip = member.Description;
                        if (Data.ResourceValueConverter.IsResourceReference(container.ToolTip))
                            container.ToolTip = Data.ResourceValueConverter.LoadResourceString(container.ToolTip);


                        // A choice list is used whenever ChoiceSource is set, and IsVisible is
                        // true for any Kind other than FieldType.Unknown.
                        container.SelectOnMatch = member.ChoiceSource != null;
                        container.IsVisible = (member.Kind != FieldType.Unknown);
                        container.FieldType = member.Kind;

                        if (container.SelectOnMatch)
                        {

                            container.IsEditable = member.IsEditable;
                            if (container.IsEditable)
                            {
                                container.Caption = member.Caption;
                            }

                            for (int i = 0; i < member.Values.Length; i++)
                            {
                                var item = new ListItem();

                                // Each entry is split at its first '|'. "Red | Warm colour" gives
                                // Value "Red" and ToolTip "Warm colour", and "a|b|c" gives "a" and
                                // "b|c". An entry without '|' is used untrimmed with a null
                                // tooltip. Every part is offered to resource resolution.
                                int separator = member.Values[i].IndexOf('|');
                                if (separator == -1)
                                {
                                    item.Value = member.Values[i];
                                    string resolved = item.Value;
                                    if (Data.ResourceValueConverter.TryResolveResourceReference(ref resolved))
                                        item.Value = resolved;
                                    item.ToolTip = null;
                                }
                                else
                                {
                                    item.Value = member.Values[i].Substring(0, separator).Trim();

                                    string resolved = item.Value;
                                    if (Data.ResourceValueConverter.TryResolveResourceReference(ref resolved))
                                        item.Value = resolved;

                                    item.ToolTip = member.Values[i].Substring(separator + 1).Trim();

                                    resolved = item.ToolTip;
                                    if (Data.ResourceValueConverter.TryResolveResourceReference(ref resolved))
                                        item.ToolTip = resolved;
                                }

                                container.Items.Add(item);

                            }


                            // Nullable bool and nullable enum properties such as bool? are always
                            // compact; other types take IsCompact from the attribute.
                            if (PropertyContainerCreator.IsNullableBoolOrEnum(property.PropertyType))
                                container.IsCompact = true;
                            else
                                container.IsCompact = member.IsCompact;
                        }

                        if (member.Metadata != null)
                            container.Attributes = member.Metadata;

                        if (!string.IsNullOrEmpty(member.DefaultValue))
                        {
                            // The default text is applied only when TryAssignChanged accepts it; a
                            // null or empty DefaultValue skips this step.
                            if (container.TryAssignChanged(member.DefaultValue))
                                container.SetValue(ContainerType.ValueProperty, member.DefaultValue);
                        }

                        // Content is the property's value as read from the sheet at this point.
                        container.Content = property.GetValue(sheet, null);

                        // Only non-primitive types are checked. NotifyChanges becomes true exactly
                        // when the property's type itself carries PropertyGridExpandAttribute.
                        if (!property.PropertyType.IsPrimitive)
                        {
                            var typeAttributes = property.PropertyType.GetCustomAttributes(false);

                            if (typeAttributes != null)
                            {
                                bool expandable = false;
                                foreach (var obj in typeAttributes)
                                {
                                    if (obj is PropertyGridExpandAttribute)
                                    {
                                        expandable = true;
                                        break;
                                    }
                                }

                                container.NotifyChanges = expandable;
                            }

                            // Non-expandable types implementing IList<T> for some T are treated as
                            // lists. A PropertyGridListAttribute on the property, if present,
                            // supplies the paging settings. An int[] is marked IsArray, for
                            // example, but CreateListData gives it no PagedList because the array
                            // type has no generic arguments, so it is also left out of the Named
                            // registration.
                            if (!container.NotifyChanges)
                            {
                                foreach (Type interfaceType in property.PropertyType.GetInterfaces())
                                {
                                    if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(IList<>))
                                    {
                                        container.IsArray = true;

                                        foreach (var propertyAttribute in property.GetCustomAttributes(false))
                                        {
                                            if (propertyAttribute is PropertyGridListAttribute)
                                            {
                                                var listAttribute = propertyAttribute as PropertyGridListAttribute;
                                                container.Columns = listAttribute.PageSize;
                                                container.Rows = listAttribute.PageIndex;
                                                container.IsModified = listAttribute.AllowPaging;
                                                container.IsSelected = listAttribute.ShowTotal;
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                }

                                if (container.IsArray)
                                {
                                    PropertyContainerCreator.CreateListData(container);
                                }
                            }
                        }

                        //プロパティに、[PropertyGridMember(Named="")]で名前付けされている場合、解析後に、キーと、コンテナを登録する。
                        if (!string.IsNullOrEmpty(member.Named) && (!container.IsArray || container.Source != null))
                            namedContainers.Add(member.Named, container);

                        //↑のプロパティはデータとして持っているので、実際の値が登録できる
                        //初期化。↑のプロパティにバインド
                        if (!container.NotifyChanges && !container.IsArray)
                            container.SetValue(ContainerType.ValueProperty, container.SerializeValue(container.Content));


                        else if (property.PropertyType.IsSubclassOf(typeof(PropertySheet)))
                        {
                            // Reached only for expandable or list containers whose type derives
                            // from PropertySheet. When the attribute gave no DisplayName, the
                            // child's own DisplayName property supplies the name. The container is
                            // added to sheet.Children with its child sheet even when Content is
                            // null.
                            if (container.Content != null)
                            {
                                if (string.IsNullOrEmpty(member.DisplayName))
                                {
                                    var prop = container.Content.GetType().GetProperty("DisplayName");
                                    container.Name = prop.GetValue(container.Content, null) as String;
                                }
                            }
                            sheet.Children.Add(container, container.Content as PropertySheet);
                        }

                        // The flag was switched on before any settings were copied and is switched
                        // off once this property's setup is complete.
                        container.NotificationsEnabled = false;
                    }
                }
            }

            //今までに作ってきた、カテゴリ、コンテナのデータをクラスに入れておく
            sheet.Rules = new List<PropertyValidator>();

            // The categories collected during the loop replace sheet.Rules, in the order of
            // Categories.
            foreach (var category in Categories)
                sheet.Rules.Add(category);

            if (namedContainers.Count > 0)
            {
                foreach (var d in namedContainers)
                {
                    // The Named value is looked up as a property name. A container with
                    // Named="Size" gets the container of the property called Size as its Parent,
                    // and EditorControl later copies its text there when UpdatesSource is on. An
                    // unknown name leaves Parent unchanged.
                    var container = PropertyContainerCreator.FindContainerByName(d.Key, Categories);
                    if (container != null) d.Value.Parent = container;
                }
            }


            return Categories;
        }

        /// <summary>
        /// nullableのboolか、nullableのenumかを判定する。
        /// </summary>
        private static bool IsNullableBoolOrEnum(Type type)
        {
            // For example, bool? and a nullable enum give true, while bool, int? and a plain enum
            // give false.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                var underlyingType = type.GetGenericArguments()[0];
                return underlyingType.IsEnum || underlyingType == typeof(bool);
            }
            return false;
        }

        /// <summary>
        /// Name 属性からプロパティのContainerType を取得
        /// </summary>
        public static ContainerType FindContainerByName(string name, ObservableCollection<PropertyValidator> Categories)
        {
            // Searches depth first, checking each category's own groups before its Children and
            // returning the first hit. The name is compared with the reflected property name, not
            // the display name. SingleOrDefault throws if one group holds two containers for that
            // name.
            ContainerType found = null;

            foreach (var category in Categories)
            {
                if (category.Leaves != null)
                {
                    foreach (var group in category.Leaves)
                    {
                        var prop = group.Properties.Where(d => d.Property.Name == name);
                        found = prop.SingleOrDefault();

                        if (found != null)
                            return found;

                    }
                }

                if (category.Children != null && category.Children.Count > 0)
                {
                    found = PropertyContainerCreator.FindContainerByName(name, category.Children);
                    if (found != null)
                        return found;
                }
            }

            return null;
        }

        /// <summary>
        /// コンテナがポイントしているプロパティがList<PropertySheetListItem<>>の場合、設定するためのデータを生成する。
        /// </summary>
        private static void CreateListData(ContainerType container)
        {
            //このプロパティは、一つのジェネリック型をもち、且つPropertySheetListItem<>に対する型をもたなくてはならない。
            if (container.Property.PropertyType.GetGenericArguments().Length != 1) return;
            // The list element type must be a constructed PropertySheetListItem<T> or derive from
            // one (ItemWrapper<T>, DecorationItem<T>). Any other list type gets no paged data.
            var elementType = container.Property.PropertyType.GetGenericArguments()[0];
            // List<PropertySheetListItem<int>> passes, with element type
            // PropertySheetListItem<int> and item type int. List<int> stops here because int is
            // not generic.
            if (!elementType.IsGenericType || !typeof(PropertySheetListItem<>).MakeGenericType(elementType.GetGenericArguments()[0]).IsAssignableFrom(elementType)) return;

            FieldInfo pagedListField = null;

            // The list type may expose a public field with this fixed name that holds its
            // PagedList; when the field is found and already filled, that PagedList is reused.
            foreach (var field in container.Property.PropertyType.GetFields())
            {
                if (field.Name == "_260626838")
                {
                    pagedListField = field;
                    break;
                }
            }


            // A new PagedList is built when there is no list object, no such field, or the field
            // is still empty.
            if (container.Content == null || pagedListField == null || pagedListField.GetValue(container.Content) == null)
            {
                var pagedList = new PagedList();

                pagedList.Host = container;

                pagedList.ItemType = container.Property.PropertyType.GetGenericArguments()[0].GetGenericArguments()[0];


                // Compact mode is switched on for choice lists whose items are nullable bool or
                // enum, unless it is already on.
                if (!container.IsCompact && container.SelectOnMatch)
                {
                    if (PropertyContainerCreator.IsNullableBoolOrEnum(pagedList.ItemType))
                        container.IsCompact = true;
                }


                // For class item types, NotifyChanges is overwritten with whether the item type
                // carries PropertyGridExpandAttribute. Because CreateCategories calls this only
                // while NotifyChanges is false, the step can only turn it on there.
                if (!pagedList.ItemType.IsPrimitive && pagedList.ItemType.IsClass)
                {
                    var itemAttributes = pagedList.ItemType.GetCustomAttributes(false);

                    if (itemAttributes != null)
                    {

                        bool expandable = false;
                        foreach (var obj in itemAttributes)
                        {
                            if (obj is PropertyGridExpandAttribute)
                            {
                                expandable = true;
                                break;
                            }
                        }

                        container.NotifyChanges = expandable;
                    }


                }

                // Source is assigned before RebuildPages runs. List is the property's current
                // value cast to IList, which is null when Content is null.
                container.Source = pagedList;

                pagedList.List = (System.Collections.IList)container.Content;


                pagedList.RebuildPages();


                // Storing the PagedList in the list object lets a later call for the same list
                // take the reuse branch below.
                if (pagedListField != null && container.Content != null)
                    pagedListField.SetValue(container.Content, pagedList);


            }
            else
            {
                // Reuse keeps the existing pages and moves the PagedList's Host to this new
                // container.
                container.Source = pagedListField.GetValue(container.Content) as PagedList;
                container.Source.Host = container;
            }
        }
    }

}
