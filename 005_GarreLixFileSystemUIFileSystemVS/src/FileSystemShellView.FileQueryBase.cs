/*
 * Turns a record type's fields into filter text and LINQ predicates, then uses those predicates to
 * count, find and edit records in a data source. The field-name and FileNode overloads of
 * BuildFilterString map each name to "_2049591891." plus the provider's Path plus a member name.
 * When the resolved record's value is unset they return "null" and clear hasValue, and for
 * reference nodes they recurse into the child node's provider with an extended Path.
 * BuildCriteriaCache sets a static shared filter, and ApplyCriteria combines it with per-call
 * criteria and caches the expression, text and compiled predicate by criteria. Because these
 * static fields live in a generic class, each closed ItemType has its own shared filter and
 * caches. CountItems and FindRecord run the resulting filters against Source, using expression
 * trees for IQueryable sources and compiled delegates otherwise.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Data.Linq;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    /// <summary>
    /// class providing non-generic aggregated object
    /// operations to the UI form objects.
    /// </summary>
    public partial class FileSystemShellView : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// abstract class providing generic aggregated object
        /// operations to the UI from objects.
        /// </summary>
        public abstract partial class FileQueryBase<ItemType> :
           FileSystemShellView.DataProvider
           where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord
        {
            /// <summary>
            /// the key used in place of a missing filter expression.
            /// </summary>
            private static FilterExpression DefaultCriteriaKey = new VShellDbRootFilter();
            /// <summary>
            /// the dictionary holding the previously constructed
            /// object query expressions.
            /// </summary>
            protected static Dictionary<FilterExpression, System.Collections.ArrayList> CriteriaCache = new Dictionary<FilterExpression, System.Collections.ArrayList>();
            /// <summary>
            /// the dictionary holding the previously constructed
            /// object query SQL code strings, keyed on the member instance names.
            /// </summary>
            protected static Dictionary<string, System.Collections.ArrayList> NamedCriteriaCache = new Dictionary<string, System.Collections.ArrayList>();
            /// <summary>
            /// the object query expression as constructed by
            /// <code>BuildCriteriaCache</code>.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> SharedFilterExpression = null;
            /// <summary>
            /// the compiled object query predicate as constructed by
            /// <code>BuildCriteriaCache</code>.
            /// </summary>
            protected static Func<ItemType, bool> SharedFilterPredicate = null;

            /// <summary>
            /// Maps a field name straight to member text, walking the whole Path to find the record
            /// whose nullable values decide between a member path and "null". For example, with
            /// Path "__1933373991." and Name "FileID" the result is
            /// "_2049591891.__1933373991.Label".
            /// </summary>
            public override string BuildFilterString(RecordBase item, string Name, ref int depth, ref bool isMember, out bool hasValue, out bool isValid)
            {
                // Both outputs start true; only the unknown-name branch and the unset-value
                // branches clear one of them.
                hasValue = true;
                isValid = true;
                string result;
                // Passing false walks every segment of Path from item, so record is the object the
                // emitted path points at.
                ItemType record = ResolveItem(item, false);
                switch (Name)
                {
                    // An unknown name returns an empty string with isValid false, and leaves
                    // isMember as the caller set it.
                    default:
                        string empty;
                        empty = "";
                        isValid = false;
                        return empty;
                    // The public names differ from the member names: ApplicationID emits Name2,
                    // FileID emits Label, AssocWeight emits Size, CmdLineParameters emits Path2
                    // and RunAsAdmin emits IsSelected.
                    case "ApplicationID":
                        isMember = true;
                        result = @"_2049591891." + this.Path + @"Name2";
                        break;
                    case "FileID":
                        isMember = true;
                        result = @"_2049591891." + this.Path + @"Label";
                        break;
                    case "AssocWeight":
                        isMember = true;
                        // If Size has no value, the bare literal "null" is returned and hasValue
                        // is false, so callers can tell a missing value from a member path.
                        if (!record.Size.HasValue)
                        {
                            hasValue = false;
                            result = @"null";
                        }
                        else
                        {
                            result = @"_2049591891." + this.Path + @"Size";
                        }
                        break;
                    case "CmdLineParameters":
                        isMember = true;
                        // Path2 is tested against null rather than HasValue because it is a
                        // reference, not a nullable value.
                        if (null == record.Path2)
                        {
                            hasValue = false;
                            result = @"null";
                        }
                        else
                        {
                            result = @"_2049591891." + this.Path + @"Path2";
                        }
                        break;
                    case "RunAsAdmin":
                        isMember = true;
                        // IsSelected is nullable like Size and follows the same "null" rule.
                        if (!record.IsSelected.HasValue)
                        {
                            hasValue = false;
                            result = @"null";
                        }
                        else
                        {
                            result = @"_2049591891." + this.Path + @"IsSelected";
                        }
                        break;
                }
                return (result);
            }

            /// <summary>
            /// builds the filter string for the given node, with the prefix.
            /// </summary>
            public override string BuildFilterString(RecordBase item, FileNode node, ref int depth, ref bool isMember, out bool hasValue, out bool isValid)
            {
                // Always asks for the "_2049591891." prefix; the unprefixed form is used only by
                // the recursion for reference nodes below.
                return BuildFilterString(item, node, true, ref depth, ref isMember, out hasValue, out isValid);
            }

            /// <summary>
            /// builds the filter string for the given node.
            /// </summary>
            public override string BuildFilterString(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isMember, out bool hasValue, out bool isValid)
            {
                hasValue = true;
                isValid = true;
                string result;
                // A root node (no parent) walks the full Path. Under a reference parent, only the
                // last Path segment is read from item, which is the record passed down by the
                // enclosing call.
                ItemType record = ResolveItem(item, null != node.Parent ? node.Parent.IsReference : false);
                // Leaf names map exactly as in the name overload; the two reference names recurse
                // into node.ChildNode.
                switch (node.Name)
                {
                    default:
                        result = "";
                        isValid = false;
                        break;
                    case "ApplicationID":
                        isMember = true;
                        // Without the prefix only Path plus the member name is emitted, so a
                        // caller that adds "_2049591891." itself does not get it twice.
                        if (!Prefix)
                        {
                            result = this.Path + @"Name2";
                        }
                        else
                        {
                            result = @"_2049591891." + this.Path + @"Name2";
                        }
                        break;
                    case "FileID":
                        isMember = true;
                        if (!Prefix)
                        {
                            result = this.Path + @"Label";
                        }
                        else
                        {
                            result = @"_2049591891." + this.Path + @"Label";
                        }
                        break;
                    case "AssocWeight":
                        isMember = true;
                        if (!record.Size.HasValue)
                        {
                            hasValue = false;
                            result = @"null";
                        }
                        else
                        {
                            if (!Prefix)
                            {
                                result = this.Path + @"Size";
                            }
                            else
                            {
                                result = @"_2049591891." + this.Path + @"Size";
                            }
                        }
                        break;
                    case "CmdLineParameters":
                        isMember = true;
                        if (null == record.Path2)
                        {
                            hasValue = false;
                            result = @"null";
                        }
                        else
                        {
                            if (!Prefix)
                            {
                                result = this.Path + @"Path2";
                            }
                            else
                            {
                                result = @"_2049591891." + this.Path + @"Path2";
                            }
                        }
                        break;
                    case "RunAsAdmin":
                        isMember = true;
                        if (!record.IsSelected.HasValue)
                        {
                            hasValue = false;
                            result = @"null";
                        }
                        else
                        {
                            if (!Prefix)
                            {
                                result = this.Path + @"IsSelected";
                            }
                            else
                            {
                                result = @"_2049591891." + this.Path + @"IsSelected";
                            }
                        }
                        break;
                    case "DataProcApplicationRef":
                        // A reference node without a child is invalid and yields null, not the
                        // empty string of the default branch.
                        if (null == node.ChildNode)
                        {
                            isValid = false;
                            result = null;
                        }
                        else
                        {
                            string translated, subResult;
                            // depth is passed by ref, so each reference level adds one and any
                            // levels the child adds also build up in the caller's counter.
                            depth += 1;
                            // This rewrites the child provider's Path before the recursive call.
                            // For example, with Path "" the child's Path becomes "__1933373991.",
                            // and a child FileID leaf then yields "__1933373991.Label" unprefixed.
                            node.ChildNode.ArchiveProvider.Path = Path + @"__1933373991" + @".";
                            if (FileSystemSyncView.IsInitialized == false)
                            {
                                if (Prefix)
                                {
                                    // The child is always called with Prefix false, and its
                                    // hasValue, isValid and isMember outputs overwrite this call's
                                    // outputs.
                                    subResult = node.ChildNode.ArchiveProvider.BuildFilterString(record, node.ChildNode, false, ref depth, ref isMember, out hasValue, out isValid);
                                    // The prefix is added only to a member path; when the child
                                    // returned "null", it stays bare rather than becoming
                                    // "_2049591891.null".
                                    if (hasValue)
                                    {
                                        translated = @"_2049591891." + subResult;
                                    }
                                    else
                                    {
                                        translated = subResult;
                                    }
                                }
                                else
                                {
                                    translated = node.ChildNode.ArchiveProvider.BuildFilterString(record, node.ChildNode, false, ref depth, ref isMember, out hasValue, out isValid);
                                }
                            }
                            else
                            {
                                if (Prefix)
                                {
                                    subResult = node.ChildNode.ArchiveProvider.BuildFilterString(record, node.ChildNode, false, ref depth, ref isMember, out hasValue, out isValid);
                                    if (hasValue)
                                    {
                                        translated = @"_2049591891." + subResult;
                                    }
                                    else
                                    {
                                        translated = subResult;
                                    }
                                }
                                else
                                {
                                    translated = node.ChildNode.ArchiveProvider.BuildFilterString(record, node.ChildNode, false, ref depth, ref isMember, out hasValue, out isValid);
                                }
                            }
                            // A child that reports isValid false turns the whole result into null,
                            // whatever text it returned.
                            if (!isValid)
                            {
                                translated = null;
                            }
                            result = translated;
                        }
                        break;
                    case "FileCustomAudioStreamRef":
                        if (null == node.ChildNode)
                        {
                            isValid = false;
                            result = null;
                        }
                        else
                        {
                            string translated, subResult;
                            depth += 1;
                            // Same recursion as the reference case above, with "__1485211145."
                            // appended to Path for the child provider.
                            node.ChildNode.ArchiveProvider.Path = Path + @"__1485211145" + @".";
                            if (FileSystemSyncView.IsInitialized == false)
                            {
                                if (Prefix)
                                {
                                    subResult = node.ChildNode.ArchiveProvider.BuildFilterString(record, node.ChildNode, false, ref depth, ref isMember, out hasValue, out isValid);
                                    // The prefix goes only on a member path; a "null" from the
                                    // child passes through unchanged.
                                    if (hasValue)
                                    {
                                        translated = @"_2049591891." + subResult;
                                    }
                                    else
                                    {
                                        translated = subResult;
                                    }
                                }
                                else
                                {
                                    translated = node.ChildNode.ArchiveProvider.BuildFilterString(record, node.ChildNode, false, ref depth, ref isMember, out hasValue, out isValid);
                                }
                            }
                            else
                            {
                                if (Prefix)
                                {
                                    subResult = node.ChildNode.ArchiveProvider.BuildFilterString(record, node.ChildNode, false, ref depth, ref isMember, out hasValue, out isValid);
                                    if (hasValue)
                                    {
                                        translated = @"_2049591891." + subResult;
                                    }
                                    else
                                    {
                                        translated = subResult;
                                    }
                                }
                                else
                                {
                                    translated = node.ChildNode.ArchiveProvider.BuildFilterString(record, node.ChildNode, false, ref depth, ref isMember, out hasValue, out isValid);
                                }
                            }
                            // As above, an invalid child makes this reference resolve to null.
                            if (!isValid)
                            {
                                translated = null;
                            }
                            result = translated;
                        }
                        break;
                }
                return (result);
            }

            /// <summary>
            /// returns the object at the path held in <code>Path</code>, resolved
            /// by reflection from the given item. If the given flag is true, only
            /// the last path term is resolved.
            /// </summary>
            /// <param name="item"> the root object</param>
            /// <param name="last"> true to resolve only the last path term</param>
            /// <returns>
            /// the queried path target object, or <code>null</code> when it is not of the item type.
            /// </returns>
            protected ItemType ResolveItem(RecordBase item, bool last)
            {
                // An empty or all-whitespace Path means the item itself is the target; the cast
                // yields null if it is not an ItemType.
                if (Path.Trim() == "")
                {
                    return item as ItemType;
                }
                // Trailing dots are trimmed before splitting, so "A.B." gives the segments A and
                // B, and no empty last segment is created.
                string[] segments = Path.TrimEnd(new char[]{'.'}).Split(new char[]{'.'});
                object current = item;
                // With last true, only the final segment is read from item; for "A.B." that is
                // item.B and never item.A.B.
                if (last)
                {
                    PropertyInfo property = current.GetType().GetProperty(segments[segments.Length - 1]);
                    current = property.GetValue(current, null);
                }
                else
                {
                    // Each segment must name a public property of the current object; GetProperty
                    // is looked up on the runtime type of every intermediate value.
                    for (int i = 0; i < segments.Length; i++)
                    {
                        PropertyInfo property = current.GetType().GetProperty(segments[i]);
                        current = property.GetValue(current, null);
                    }
                }
                // The 'as' cast returns null instead of throwing when the target is not an
                // ItemType.
                return current as ItemType;
            }

            /// <summary>
            /// sets the additional object query where clause
            /// from a member object reference expression tree in
            /// the list of object filters uniquely referenced.
            /// </summary>
            public void ApplyCriteria(FilterExpression criteria)
            {
                // Uses a cached entry for this criteria when one exists.
                ApplyCriteria(criteria, false);
            }

            /// <summary>
            /// sets the additional object query where clause
            /// from a member object reference expression tree inthe list of object filters uniquely referenced.
            /// </summary>
            /// <param name="criteria">the reference expression tree</param>
            /// <param name="renew">
            /// <code>true</code> to renew the query expression
            /// </param>
            public void ApplyCriteria(FilterExpression criteria, bool renew)
            {
                // CurrentCriteria is updated even when the result comes from the cache.
                CurrentCriteria = criteria;
                // A null criteria is cached under the fixed DefaultCriteriaKey, because Dictionary
                // does not accept null keys; this lets the unfiltered case be cached too.
                FilterExpression key = criteria != null ? criteria : DefaultCriteriaKey;
                System.Collections.ArrayList entry;
                // A hit restores the three values in the order they are added below: expression at
                // 0, text at 1, predicate at 2.
                if (!renew && CriteriaCache.TryGetValue(key, out entry))
                {
                    FilterExpression = entry[0] as Expression<Func<ItemType, bool>>;
                    FilterText = entry[1] as string;
                    FilterPredicate = entry[2] as Func<ItemType, bool>;
                }
                else
                {
                    entry = new System.Collections.ArrayList();
                    Expression<Func<ItemType, bool>> lambda = null;
                    if (null != criteria)
                    {
                        // Reusing the shared filter's ParameterExpression lets both bodies refer
                        // to the same parameter object when they are combined into one lambda; a
                        // second parameter with the same name would not bind.
                        ParameterExpression parameter = (SharedFilterExpression == null) ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SharedFilterExpression.Parameters[0];
                        // ToExpression writes FilterText through its out parameter. When criteria
                        // is null, FilterText keeps whatever value it already had, and that value
                        // is cached.
                        lambda = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(criteria.ToExpression(parameter, out FilterText), new ParameterExpression[]{parameter});
                    }
                    // Without a shared filter, the instance filter is just the criteria lambda, or
                    // null for no criteria, in which case FilterPredicate is null as well.
                    if (null == SharedFilterExpression)
                    {
                        FilterExpression = lambda;
                        FilterPredicate = (null == FilterExpression ? null : FilterExpression.Compile());
                    }
                    else if (null != lambda)
                    {
                        // Builds (!d.IsHidden || shared) && criteria, so the shared filter only
                        // restricts hidden records. For example, a hidden record that fails the
                        // shared filter is excluded, while a visible one only has to pass
                        // criteria.
                        FilterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(System.Linq.Expressions.Expression.OrElse(System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.PropertyOrField(SharedFilterExpression.Parameters[0], "IsHidden")), SharedFilterExpression.Body), lambda.Body), new ParameterExpression[]{SharedFilterExpression.Parameters[0]});
                        FilterPredicate = FilterExpression.Compile();
                    }
                    else
                    {
                        // With no per-call criteria, only the hidden-record rule (!d.IsHidden ||
                        // shared) applies.
                        FilterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.OrElse(System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.PropertyOrField(SharedFilterExpression.Parameters[0], "IsHidden")), SharedFilterExpression.Body), new ParameterExpression[]{SharedFilterExpression.Parameters[0]});
                        FilterPredicate = FilterExpression.Compile();
                    }
                    entry.Add(FilterExpression);
                    entry.Add(FilterText);
                    entry.Add(FilterPredicate);
                    // Without renew this point is reached only on a cache miss, so Add cannot hit
                    // a duplicate key; with renew, an existing entry is replaced.
                    if (!renew || !CriteriaCache.ContainsKey(key))
                    {
                        CriteriaCache.Add(key, entry);
                    }
                    else
                    {
                        CriteriaCache[key] = entry;
                    }
                }
                // PreviousCriteria is recorded only after FilterExpression, FilterText and
                // FilterPredicate are all set.
                PreviousCriteria = criteria;
            }

            /// <summary>
            /// sets the static object query context filter predicate.
            /// </summary>
            public static string BuildCriteriaCache(FilterExpression criteria)
            {
                // A null criteria clears the shared filter and the criteria cache built on it.
                if (null == criteria)
                {
                    CriteriaCache.Clear();
                    SharedFilterExpression = null;
                    SharedFilterPredicate = null;
                    return "";
                }
                // Cached instance filters embed the old shared filter, so every entry is dropped
                // and the next ApplyCriteria call for each key rebuilds it.
                if (CriteriaCache != null)
                {
                    CriteriaCache.Clear();
                }
                string text;
                // The first call creates the parameter and filter. Later calls AND new criteria
                // onto the existing body, so calling with A and then B filters on A && B; only a
                // null call resets it.
                if (null == SharedFilterExpression)
                {
                    ParameterExpression parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    // This uses the ToExpression overload with a true flag, unlike the per-call
                    // criteria in ApplyCriteria.
                    SharedFilterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(criteria.ToExpression(parameter, true, out text), new ParameterExpression[]{parameter});
                    SharedFilterPredicate = SharedFilterExpression.Compile();
                }
                else
                {
                    // The existing parameter is kept so the old body and the new criteria refer to
                    // the same parameter.
                    ParameterExpression parameter = SharedFilterExpression.Parameters[0];
                    SharedFilterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(SharedFilterExpression.Body, criteria.ToExpression(parameter, true, out text)), new ParameterExpression[]{parameter});
                    SharedFilterPredicate = SharedFilterExpression.Compile();
                }
                // Returns only the text of the criteria just added, not of the whole combined
                // filter.
                return text;
            }

            /// <summary>
            /// The member object query that removes the object query object
            /// referenced by the respective key from the cached query expressions.
            /// </summary>
            public void RemoveCriteria(FilterExpression key)
            {
                // Removing a key makes the next ApplyCriteria call for it rebuild the entry
                // against the current shared filter; an absent key is ignored.
                CriteriaCache.Remove(key);
            }

            /// <summary>
            /// counts the items of the source that satisfy the current filter.
            /// </summary>
            public int CountItems()
            {
                int count;
                try
                {
                    // With no filter every item is counted; Select(d => d) is an identity
                    // projection.
                    if (FilterExpression == null)
                    {
                        count = (Source is IQueryable<ItemType>) ? ((IQueryable<ItemType>) (Source)).Select<ItemType, ItemType>(d => d).Count<ItemType>() : Enumerable.Select<ItemType, ItemType>(Source, d => d).Count<ItemType>();
                    }
                    else
                    {
                        // An IQueryable source gets the expression tree, so its provider can
                        // translate it; any other source is filtered in memory with the compiled
                        // predicate.
                        count = (Source is IQueryable<ItemType>) ? ((IQueryable<ItemType>) (Source)).Select<ItemType, ItemType>(d => d).Where<ItemType>(FilterExpression).Count<ItemType>() : Enumerable.Select<ItemType, ItemType>(Source, d => d).Where<ItemType>(FilterPredicate).Count<ItemType>();
                    }
                }
                catch (Exception se)
                {
                    // Any failure is shown in a message box and reported as 0, so a 0 result can
                    // mean an error as well as no matches.
                    MessageBox.Show(se.Message);
                    count = 0;
                }
                return (count);
            }

            #region implement "sub"-type entity set CRUD access
            /// <summary>
            /// A function to add this object to its base object's entity set,
            /// if the set is available.
            /// The base object's corresponding function table is not updated.
            /// </summary>
            public void InsertOnSubmit(ItemType entity)
            {
                // When CanModify is false the call does nothing and reports nothing.
                if (CanModify)
                {
                    // A LINQ to SQL Table only queues the insert until its DataContext submits
                    // changes; a List is changed at once. Any other source type is left unchanged.
                    if (Source is System.Data.Linq.Table<ItemType>)
                    {
                        (Source as System.Data.Linq.Table<ItemType>).InsertOnSubmit(entity);
                    }

                    if (Source is System.Collections.Generic.List<ItemType>)
                    {
                        (Source as System.Collections.Generic.List<ItemType>).Add(entity);
                    }
                }
            }

            /// <summary>
            /// A function to delete this object from its base object's entity set,
            /// if the set is available.
            /// The base object's corresponding function table is not updated.
            /// </summary>
            public void DeleteOnSubmit20(ItemType entity)
            {
                // Same gating as InsertOnSubmit. On a List, Remove takes out the first equal
                // element and does nothing if none matches.
                if (CanModify)
                {
                    if (Source is System.Data.Linq.Table<ItemType>)
                    {
                        (Source as System.Data.Linq.Table<ItemType>).DeleteOnSubmit(entity);
                    }

                    if (Source is System.Collections.Generic.List<ItemType>)
                    {
                        (Source as System.Collections.Generic.List<ItemType>).Remove(entity);
                    }
                }
            }

            /// <summary>
            /// A function to add this object to its base object's entity set,
            /// if the set is available.
            /// The base object's corresponding function table is not updated.
            /// This function prototype accomodates <code>Type</code>
            /// parameter based invocation when updating strong-typed objects.
            /// </summary>
            public void AddToEntitySet(ItemType entity)
            {
                // The entity is added only when the EntitySet has already loaded or been assigned
                // values; otherwise the call does nothing.
                if (Source is System.Data.Linq.EntitySet<ItemType>)
                {
                    EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                    if (set.HasLoadedOrAssignedValues)
                    {
                        set.Add(entity);
                    }
                }
            }

            /// <summary>
            /// A function to delete this object from its base object's entity set,
            /// if the set is available.
            /// The base object's corresponding function table is not updated.
            /// This function prototype accomodates <code>Type</code>
            /// parameter based invocation when updating strong-typed objects.
            /// </summary>
            public void RemoveFromEntitySet(ItemType entity)
            {
                // Mirrors AddToEntitySet: an EntitySet with no loaded or assigned values is left
                // unchanged.
                if (Source is System.Data.Linq.EntitySet<ItemType>)
                {
                    EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                    if (set.HasLoadedOrAssignedValues)
                    {
                        set.Remove(entity);
                    }
                }
            }
            #endregion
            /// <summary>
            /// finds the record with the given application and file keys that is not deleted.
            /// </summary>
            public override DataRecord FindRecord(string applicationId, string fileId)
            {
                // Stays null (the default for a reference type) when no record matches.
                ItemType record = default(ItemType);
                // Without a shared filter, the source goes through Enumerable, so even an
                // IQueryable source is enumerated and filtered in memory.
                if (null == SharedFilterExpression)
                    record = Enumerable.Where<ItemType>(Source, d => d.Name2 == applicationId && d.Label == fileId && !d.IsDeleted).SingleOrDefault<ItemType>();
                else
                    record = (Source is IQueryable<ItemType>) ? ((IQueryable<ItemType>) (Source)).Where<ItemType>(d => d.Name2 == applicationId && d.Label == fileId && !d.IsDeleted).Where<ItemType>(SharedFilterExpression).SingleOrDefault<ItemType>() : Enumerable.Where<ItemType>(Source, d => d.Name2 == applicationId && d.Label == fileId && !d.IsDeleted).Where<ItemType>(SharedFilterPredicate).SingleOrDefault<ItemType>();
                // SingleOrDefault throws if more than one undeleted record has the same Name2 and
                // Label, and gives null when none does.
                return record;
            }
        }

        public partial class NameSortedQuery<ItemType> : FileSystemShellView.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord
        {

            /// <summary>
            /// Column names given at construction; Clone passes the same array reference on to the
            /// copy.
            /// </summary>
            protected string[] ColumnNames = null;
            public NameSortedQuery(string[] columnNames)
            {
                ColumnNames = columnNames;
            }

            public override IQueryCopy Clone()
            {
                // Only ColumnNames and ParameterExpr are passed into the new query here; the array
                // is shared by reference, not copied.
                return (new NameSortedQuery<ItemType>(ColumnNames)
                    {ParameterExpr = ParameterExpr});
            }
        }
    }
}
