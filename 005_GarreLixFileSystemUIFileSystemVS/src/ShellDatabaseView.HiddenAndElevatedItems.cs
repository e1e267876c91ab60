/*
 * Nested sort rules for ShellDatabaseView, each of which orders a sequence of items by one member
 * picked out by a name string. Every rule builds a key-selector lambda at run time. It then
 * extends the sequence with OrderBy or ThenBy, using the expression tree for IQueryable sources
 * and a compiled delegate for in-memory ones, so applying several rules in turn gives a multi-key
 * sort. SortContext carries the lambda parameter and member source that one rule's call leaves for
 * the next. Each rule's BuildRules fills Items with the list of other rules it offers, and some
 * groups are added only when FileSystemSyncView.IsInitialized is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB 
{
    public partial class ShellDatabaseView : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class BaseColumnSet<ItemType> : FileListView16.MessageUriSorter<ItemType>
        {
            /// <summary>
            /// Parameterless form; CreateNew uses it, so an instance made there keeps whatever
            /// defaults the base constructor sets.
            /// </summary>
            public BaseColumnSet()
                : base()
            {
            }
            /// <summary>
            /// Passes the three flags to the base constructor unchanged and in the same order; no
            /// flag is stored in this class.
            /// </summary>
            public BaseColumnSet(bool isFileAttribute,
                                 bool isSet,
                                 bool isNegated)
                : base(isFileAttribute,
                     isSet,
                     isNegated)
            {
            }
            /// <summary>
            /// Four-flag form; isRequired sits third, between isSet and isNegated, as in the base
            /// constructor call.
            /// </summary>
            public BaseColumnSet(bool isFileAttribute,
                                 bool isSet,
                                 bool isRequired,
                                 bool isNegated)
                : base(isFileAttribute,
                     isSet,
                     isRequired,
                     isNegated)
            {
            }
            /// <summary>
            /// Returns a new default-constructed instance rather than a copy, so flags given to
            /// this instance's constructor do not carry over to the result.
            /// </summary>
            public override SortRule CreateNew()
            {
                return new ShellDatabaseView.BaseColumnSet<ItemType>();
            }
        }

        public partial class HiddenItem<ItemType> : SortRule
        {
            /// <summary>
            /// Adds this rule's key to the sort in Enum and replaces Enum with the extended
            /// sequence; it reports success unconditionally and hands itself back as nextRule.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, Nullable<bool> ascending, out SortRule nextRule, out bool succeeded)
            {
                succeeded = true;
                nextRule = this;
                // A null ascending means "use the rule's own DefaultAscending"; only an explicit
                // true or false overrides it.
                bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Reuses the parameter left in SortContext by an earlier parameterised Append, so
                // chained rules share one lambda parameter; a fresh one of type ItemType is made
                // only when none is cached.
                System.Linq.Expressions.ParameterExpression p = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                // When no member source is cached, the member is read straight off the parameter,
                // giving a lambda such as d => d.member.
                System.Linq.Expressions.Expression source = SortContext.CachedMemberSource ?? p;
                // The untyped Lambda call produces Func<ParamType, MemberType>, so the cast yields
                // a usable expression only when the parameter type is TElement and the member is a
                // string; otherwise e is null. The branches then pick the operator: a queryable
                // whose Expression already has type IOrderedQueryable (the result of an earlier
                // OrderBy call) gets ThenBy, and other queryables get OrderBy with the expression
                // tree so the provider can translate it. An IOrderedEnumerable gets ThenBy, and
                // any other sequence gets OrderBy with the compiled delegate. On a List, the first
                // rule takes the last branch and the second rule hits the ThenBy branch.
                System.Linq.Expressions.Expression<Func<TElement, System.String>> e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "_1198777124"), p) as Expression<Func<TElement, System.String>>; Func<TElement, System.String> o = e.Compile(); if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) { if (d) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e); } else if (Enum is IQueryable<TElement>) { if (d) Enum = (Enum as IQueryable<TElement>).OrderBy(e); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(e); } else if (Enum is IOrderedEnumerable<TElement>) { if (d) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(o); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(o); } else { if (d) Enum = Enum.OrderBy(o); else Enum = Enum.OrderByDescending(o); };
            }
            /// <summary>
            /// Same sort step as the overload above, but the caller supplies the lambda parameter
            /// and the expression the member is read from, which lets the key be a member of a
            /// nested object rather than of the item itself.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, Nullable<bool> ascending, out SortRule nextRule, out bool succeeded)
            {
                succeeded = true;
                nextRule = this;
                bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Stores the caller's parameter in SortContext.CachedParameter so later
                // parameterless Append calls build lambdas over the same parameter.
                // CachedMemberSource is not set here, and memberSource is used directly. The
                // operator choice follows the same four cases as the overload above.
                SortContext.CachedParameter = parameter; System.Linq.Expressions.Expression<Func<TElement, System.String>> e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_1198777124"), parameter) as Expression<Func<TElement, System.String>>; Func<TElement, System.String> f = e.Compile(); if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) { if (d) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e); } else if (Enum is IQueryable<TElement>) { if (d) Enum = (Enum as IQueryable<TElement>).OrderBy(e); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(e); } else if (Enum is IOrderedEnumerable<TElement>) { if (d) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(f); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(f); } else { if (d) Enum = Enum.OrderBy(f); else Enum = Enum.OrderByDescending(f); };
            }

            /// <summary>
            /// Builds the list of sort rules this view offers in place of this one. The four base
            /// rules come first, then the groups added under FileSystemSyncView.IsInitialized, in
            /// declaration order, which is the order shown to the user.
            /// </summary>
            protected override void BuildRules()
            {
                List<SortRule> rules;
                SortRule rule;
                // These four rules always head the list; this class's own rule does not appear in
                // it, and the ActiveFieldRule and ElevatedItem lists below likewise leave out
                // their own class.
                rules = new List<SortRule> 
                {new ShellDatabaseView.BasicItem<ItemType>(false, false, false, false),
                 new ShellDatabaseView.MsgToSort<ItemType>(true, false, false, true),
                 new ShellDatabaseView.ActiveFieldRule<ItemType>(true, false, false, false),
                 new ShellDatabaseView.ElevatedItem<ItemType>(true, true, false, false)};
                // With IsInitialized true, the three blocks add 8, 15 and 1 rules, so the list
                // grows from 4 to 28 before any SortEndRule is appended.
                if (FileSystemSyncView.IsInitialized)
                {
                    List<SortRule> target = rules;
                    SortRule[] additions = new SortRule[] {
                        new ShellDatabaseView.ExtendedColumnSet<ItemType>(true, false, false, true),
                        new ShellDatabaseView.CompactColumnSet<ItemType>(true, false, false, true),
                        new ShellDatabaseView.ArchiveColumnSet<ItemType>(true, false, false, true),
                        new ShellDatabaseView.HelpMenuItem<ItemType>(true, true, false, true),
                        new ShellDatabaseView.ArchivedItem<ItemType>(true, false, false, false),
                        new ShellDatabaseView.AboutMenuItem<ItemType>(true, false, false, false),
                        new ShellDatabaseView.FullItemSet<ItemType>(true, false, false, false),
                        new ShellDatabaseView.ReducedItemSet<ItemType>(true, false, false, false)};
                    target.AddRange(additions);
                }
                // Checks the same flag again, so this group is present exactly when the previous
                // one is, and it always follows it.
                if (FileSystemSyncView.IsInitialized)
                {
                    List<SortRule> target = rules;
                    SortRule[] additions = new SortRule[] {
                        new ShellDatabaseView.ProfileItemSet<ItemType>(false, false, false, true),
                        new ShellDatabaseView.ArchiveItemSet<ItemType>(false, false, false, true),
                        new ShellDatabaseView.RestoreMenuItem<ItemType>(true, false, false, true),
                        new ShellDatabaseView.ReportMenuItem<ItemType>(true, true, true, false),
                        new ShellDatabaseView.FolderTreeView<ItemType>(true, false, false, false),
                        new ShellDatabaseView.EncryptedItem<ItemType>(true, true, false, true),
                        new ShellDatabaseView.ImportMenuItem<ItemType>(false, false, true, false),
                        new ShellDatabaseView.ExplorerLayout<ItemType>(false, false, true, false),
                        new ShellDatabaseView.LockMenuItem<ItemType>(false, false, false, false),
                        new ShellDatabaseView.RemoteItem<ItemType>(true, true, true, false),
                        new ShellDatabaseView.ExtendedLayout<ItemType>(true, true, true, false),
                        new ShellDatabaseView.ReportColumnSet<ItemType>(true, true, false, false),
                        new ShellDatabaseView.AuditColumnSet<ItemType>(true, true, false, false),
                        new ShellDatabaseView.CommentMenuItem<ItemType>(true, true, false, false),
                        new ShellDatabaseView.HistoryMenuItem<ItemType>(true, true, false, true)};
                    target.AddRange(additions);
                }
                // A single rule, built with the three-flag constructor form, goes last among the
                // flag-gated groups.
                if (FileSystemSyncView.IsInitialized)
                {
                    List<SortRule> target = rules;
                    SortRule[] additions = new SortRule[] {
                        new ShellDatabaseView.DebugMenuItem<ItemType>(false, false, false)};
                    target.AddRange(additions);
                }
                // Both the flag reset and the SortEndRule lookup run only while this rule's
                // DisableDefaultSort is false; when it is true, the list keeps each rule's own
                // setting and gets no end rule.
                if (!DisableDefaultSort)
                {
                    foreach (var item in rules)
                    {
                        // Clears the flag on every collected rule so each of them can take part in
                        // default sorting.
                        rule = item; rule.DisableDefaultSort = false;
                    }
                    // With no ColumnSource, the list ends without an end rule.
                    if(ColumnSource!=null)
                    {
                        foreach (var item in ColumnSource.Columns)
                        {
                            rule = item;
                            // Only the first SortEndRule found among the columns is appended, and
                            // it goes after all the other rules; the break stops further matches
                            // from being added.
                            if (rule is SortEndRule)
                            {
                                rules.Add(rule);
                                break;
                            }
                        }
                    }
                }
                // Items receives a fresh array, so later changes to the local list would not reach
                // it.
                Items = rules.ToArray();
                return;
            }

        }

        /// <summary>
        /// Sort rule that orders items by a string member. Its BuildRules offers every other rule
        /// of the set except itself.
        /// </summary>
        public class ActiveFieldRule<ItemType> : SortRule
        {
            /// <summary>
            /// Leaves all flags at their defaults; Clone relies on this form.
            /// </summary>
            public ActiveFieldRule()
            {
            }
            /// <summary>
            /// Three-flag form; IsRequired keeps its default.
            /// </summary>
            public ActiveFieldRule(bool isFileAttribute,
                                   bool isSet,
                                   bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            /// <summary>
            /// Four-flag form, with the same argument order as the other rule classes here.
            /// </summary>
            public ActiveFieldRule(bool isFileAttribute,
                                   bool isSet,
                                   bool isRequired,
                                   bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            /// <summary>
            /// Returns a new default instance; the flags set on this one are not copied into it.
            /// </summary>
            public override SortRule Clone()
            {
                return new ActiveFieldRule<ItemType>();
            }
            /// <summary>
            /// Fixed name for this rule; it does not take part in choosing the member that is
            /// sorted.
            /// </summary>
            public override string Name
            {
                get { return "MsgBcc"; }
            }
            /// <summary>
            /// Reports the member name, but Append uses its own literal, so both strings must be
            /// changed together for the reported and the sorted member to stay the same.
            /// </summary>
            public override string Property
            {
                get { return "_1593787413"; }
            }
            /// <summary>
            /// Always reads as null and ignores assignment; ApplyTo continues through Successor
            /// instead.
            /// </summary>
            public override SortRule Next
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }
            /// <summary>
            /// Applies this rule in its default direction and then, only if that step succeeded,
            /// lets the Successor apply itself. Each rule in a chain therefore adds one more ThenBy
            /// key, stopping at the first rule with no Successor or at the first failure.
            /// </summary>
            public override void ApplyTo<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded)
            {
                SortRule nextRule;
                Append(ref Enum, out nextRule, out succeeded);
                // nextRule is always this rule, so the check reads this rule's own Successor.
                if ((nextRule.Successor != null) && succeeded)
                    nextRule.Successor.ApplyTo(ref Enum, out succeeded);
            }
            /// <summary>
            /// Passes a null direction on, so the sort runs in the DefaultAscending order.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out SortRule nextRule, out bool succeeded)
            {
                Append(ref Enum, default(Nullable<bool>), out nextRule, out succeeded);
            }
            /// <summary>
            /// Sorts by the member named in the literal below, with the same operator choice as
            /// HiddenItem: an already-ordered queryable gets ThenBy, another queryable gets OrderBy
            /// over the expression tree, an ordered enumerable gets ThenBy, and anything else gets
            /// OrderBy over the compiled delegate.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, Nullable<bool> ascending, out SortRule nextRule, out bool succeeded)
            {
                succeeded = true;
                nextRule = this;
                bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
                System.Linq.Expressions.ParameterExpression p = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                System.Linq.Expressions.Expression source = SortContext.CachedMemberSource ?? p;
                // The cast to Func<TElement, string> succeeds only when the cached or new
                // parameter has type TElement and the member is a string; otherwise e is null.
                System.Linq.Expressions.Expression<Func<TElement, System.String>> e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "_1593787413"), p) as Expression<Func<TElement, System.String>>; Func<TElement, System.String> o = e.Compile(); if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) { if (d) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e); } else if (Enum is IQueryable<TElement>) { if (d) Enum = (Enum as IQueryable<TElement>).OrderBy(e); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(e); } else if (Enum is IOrderedEnumerable<TElement>) { if (d) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(o); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(o); } else { if (d) Enum = Enum.OrderBy(o); else Enum = Enum.OrderByDescending(o); };
            }
            /// <summary>
            /// Parameterised form: the caller decides which parameter the lambda takes and which
            /// expression holds the member.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, Nullable<bool> ascending, out SortRule nextRule, out bool succeeded)
            {
                succeeded = true;
                nextRule = this;
                bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Caches the caller's parameter in SortContext for later calls; memberSource goes
                // straight into the member access and is not cached.
                SortContext.CachedParameter = parameter; System.Linq.Expressions.Expression<Func<TElement, System.String>> e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_1593787413"), parameter) as Expression<Func<TElement, System.String>>; Func<TElement, System.String> f = e.Compile(); if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) { if (d) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e); } else if (Enum is IQueryable<TElement>) { if (d) Enum = (Enum as IQueryable<TElement>).OrderBy(e); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(e); } else if (Enum is IOrderedEnumerable<TElement>) { if (d) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(f); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(f); } else { if (d) Enum = Enum.OrderBy(f); else Enum = Enum.OrderByDescending(f); };
            }
            /// <summary>
            /// Builds the same rule list as HiddenItem and ElevatedItem, except that HiddenItem
            /// takes third place here and this class is left out.
            /// </summary>
            protected override void BuildRules()
            {
                List<SortRule> rules;
                SortRule rule;
                // The list starts with four rules; the fourth, ElevatedItem, is the only one other
                // than HiddenItem that is built with isSet true.
                rules = new List<SortRule> 
                {new ShellDatabaseView.BasicItem<ItemType>(false, false, false, false),
                 new ShellDatabaseView.MsgToSort<ItemType>(true, false, false, true),
                 new ShellDatabaseView.HiddenItem<ItemType>(true, false, false, false),
                 new ShellDatabaseView.ElevatedItem<ItemType>(true, true, false, false)};
                if (FileSystemSyncView.IsInitialized)
                {
                    List<SortRule> target = rules;
                    SortRule[] additions = new SortRule[] {
                        new ShellDatabaseView.ExtendedColumnSet<ItemType>(true, false, false, true),
                        new ShellDatabaseView.CompactColumnSet<ItemType>(true, false, false, true),
                        new ShellDatabaseView.ArchiveColumnSet<ItemType>(true, false, false, true),
                        new ShellDatabaseView.HelpMenuItem<ItemType>(true, true, false, true),
                        new ShellDatabaseView.ArchivedItem<ItemType>(true, false, false, false),
                        new ShellDatabaseView.AboutMenuItem<ItemType>(true, false, false, false),
                        new ShellDatabaseView.FullItemSet<ItemType>(true, false, false, false),
                        new ShellDatabaseView.ReducedItemSet<ItemType>(true, false, false, false)};
                    target.AddRange(additions);
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    List<SortRule> target = rules;
                    SortRule[] additions = new SortRule[] {
                        new ShellDatabaseView.ProfileItemSet<ItemType>(false, false, false, true),
                        new ShellDatabaseView.ArchiveItemSet<ItemType>(false, false, false, true),
                        new ShellDatabaseView.RestoreMenuItem<ItemType>(true, false, false, true),
                        new ShellDatabaseView.ReportMenuItem<ItemType>(true, true, true, false),
                        new ShellDatabaseView.FolderTreeView<ItemType>(true, false, false, false),
                        new ShellDatabaseView.EncryptedItem<ItemType>(true, true, false, true),
                        new ShellDatabaseView.ImportMenuItem<ItemType>(false, false, true, false),
                        new ShellDatabaseView.ExplorerLayout<ItemType>(false, false, true, false),
                        new ShellDatabaseView.LockMenuItem<ItemType>(false, false, false, false),
                        new ShellDatabaseView.RemoteItem<ItemType>(true, true, true, false),
                        new ShellDatabaseView.ExtendedLayout<ItemType>(true, true, true, false),
                        new ShellDatabaseView.ReportColumnSet<ItemType>(true, true, false, false),
                        new ShellDatabaseView.AuditColumnSet<ItemType>(true, true, false, false),
                        new ShellDatabaseView.CommentMenuItem<ItemType>(true, true, false, false),
                        new ShellDatabaseView.HistoryMenuItem<ItemType>(true, true, false, true)};
                    target.AddRange(additions);
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    List<SortRule> target = rules;
                    SortRule[] additions = new SortRule[] {
                        new ShellDatabaseView.DebugMenuItem<ItemType>(false, false, false)};
                    target.AddRange(additions);
                }
                // DisableDefaultSort here is this rule's own flag, read before the collected rules
                // are changed.
                if (!DisableDefaultSort)
                {
                    foreach (var item in rules)
                    {
                        rule = item; rule.DisableDefaultSort = false;
                    }
                    if(ColumnSource!=null)
                    {
                        foreach (var item in ColumnSource.Columns)
                        {
                            rule = item;
                            if (rule is SortEndRule)
                            {
                                rules.Add(rule);
                                break;
                            }
                        }
                    }
                }
                // With IsInitialized true and a SortEndRule in ColumnSource, Items ends up holding
                // 29 rules; with neither, it holds 4.
                Items = rules.ToArray();
                return;
            }
        }

        /// <summary>
        /// Sort rule keyed on a nullable int member. Comparer&lt;int?&gt;.Default ranks null below
        /// every value, so in ascending order the values 3, null, 1 come out as null, 1, 3;
        /// descending gives 3, 1, null.
        /// </summary>
        public class ElevatedItem<ItemType> : SortRule
        {
            public ElevatedItem()
            {
            }
            public ElevatedItem(bool isFileAttribute,
                                bool isSet,
                                bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public ElevatedItem(bool isFileAttribute,
                                bool isSet,
                                bool isRequired,
                                bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            /// <summary>
            /// Gives back a new default ElevatedItem; constructor flags are not copied.
            /// </summary>
            public override SortRule Clone()
            {
                return new ElevatedItem<ItemType>();
            }
            public override string Name
            {
                get { return "MsgPriority"; }
            }
            public override string Property
            {
                // Member name reported for this rule; Append repeats the same literal, and the two
                // must stay in step.
                get { return "__1340673056"; }
            }
            /// <summary>
            /// Null on read, and assignments are dropped; chaining goes through Successor in
            /// ApplyTo.
            /// </summary>
            public override SortRule Next
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }
            /// <summary>
            /// Sorts by this rule in its default direction, then hands the result to this rule's
            /// Successor, but only when the first step succeeded.
            /// </summary>
            public override void ApplyTo<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded)
            {
                SortRule nextRule;
                Append(ref Enum, out nextRule, out succeeded);
                if ((nextRule.Successor != null) && succeeded)
                    nextRule.Successor.ApplyTo(ref Enum, out succeeded);
            }
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out SortRule nextRule, out bool succeeded)
            {
                Append(ref Enum, default(Nullable<bool>), out nextRule, out succeeded);
            }
            /// <summary>
            /// The key type here is int? rather than string, so the cast below expects
            /// Func&lt;TElement, int?&gt;.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, Nullable<bool> ascending, out SortRule nextRule, out bool succeeded)
            {
                succeeded = true;
                nextRule = this;
                bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
                System.Linq.Expressions.ParameterExpression p = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                System.Linq.Expressions.Expression source = SortContext.CachedMemberSource ?? p;
                // The cast yields a non-null expression only when the parameter type is TElement
                // and the member is of type int?. The branch order is the same as in the string
                // rules, so a second rule applied after this one adds a ThenBy key rather than
                // starting a new OrderBy.
                System.Linq.Expressions.Expression<Func<TElement, System.Nullable<System.Int32>>> e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "__1340673056"), p) as Expression<Func<TElement, System.Nullable<System.Int32>>>; Func<TElement, System.Nullable<System.Int32>> o = e.Compile(); if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) { if (d) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e); } else if (Enum is IQueryable<TElement>) { if (d) Enum = (Enum as IQueryable<TElement>).OrderBy(e); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(e); } else if (Enum is IOrderedEnumerable<TElement>) { if (d) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(o); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(o); } else { if (d) Enum = Enum.OrderBy(o); else Enum = Enum.OrderByDescending(o); };
            }
            /// <summary>
            /// Caller-supplied parameter and member source, as in the other rules' overloads; the
            /// key is still the int? member.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, Nullable<bool> ascending, out SortRule nextRule, out bool succeeded)
            {
                succeeded = true;
                nextRule = this;
                bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Caches the parameter only; each branch receives the expression tree for
                // queryables and the compiled delegate for in-memory sequences.
                SortContext.CachedParameter = parameter; System.Linq.Expressions.Expression<Func<TElement, System.Nullable<System.Int32>>> e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1340673056"), parameter) as Expression<Func<TElement, System.Nullable<System.Int32>>>; Func<TElement, System.Nullable<System.Int32>> f = e.Compile(); if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) { if (d) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e); } else if (Enum is IQueryable<TElement>) { if (d) Enum = (Enum as IQueryable<TElement>).OrderBy(e); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(e); } else if (Enum is IOrderedEnumerable<TElement>) { if (d) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(f); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(f); } else { if (d) Enum = Enum.OrderBy(f); else Enum = Enum.OrderByDescending(f); };
            }
            /// <summary>
            /// Offers the same list of rules as the other two classes, but with ElevatedItem left
            /// out and ActiveFieldRule placed fourth.
            /// </summary>
            protected override void BuildRules()
            {
                List<SortRule> rules;
                SortRule rule;
                // Both HiddenItem and ActiveFieldRule appear here with the flags (true, false,
                // false, false), the same as they have in each other's lists.
                rules = new List<SortRule> 
                {new ShellDatabaseView.BasicItem<ItemType>(false, false, false, false),
                 new ShellDatabaseView.MsgToSort<ItemType>(true, false, false, true),
                 new ShellDatabaseView.HiddenItem<ItemType>(true, false, false, false),
                 new ShellDatabaseView.ActiveFieldRule<ItemType>(true, false, false, false)};
                if (FileSystemSyncView.IsInitialized)
                {
                    List<SortRule> target = rules;
                    SortRule[] additions = new SortRule[] {
                        new ShellDatabaseView.ExtendedColumnSet<ItemType>(true, false, false, true),
                        new ShellDatabaseView.CompactColumnSet<ItemType>(true, false, false, true),
                        new ShellDatabaseView.ArchiveColumnSet<ItemType>(true, false, false, true),
                        new ShellDatabaseView.HelpMenuItem<ItemType>(true, true, false, true),
                        new ShellDatabaseView.ArchivedItem<ItemType>(true, false, false, false),
                        new ShellDatabaseView.AboutMenuItem<ItemType>(true, false, false, false),
                        new ShellDatabaseView.FullItemSet<ItemType>(true, false, false, false),
                        new ShellDatabaseView.ReducedItemSet<ItemType>(true, false, false, false)};
                    target.AddRange(additions);
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    List<SortRule> target = rules;
                    SortRule[] additions = new SortRule[] {
                        new ShellDatabaseView.ProfileItemSet<ItemType>(false, false, false, true),
                        new ShellDatabaseView.ArchiveItemSet<ItemType>(false, false, false, true),
                        new ShellDatabaseView.RestoreMenuItem<ItemType>(true, false, false, true),
                        new ShellDatabaseView.ReportMenuItem<ItemType>(true, true, true, false),
                        new ShellDatabaseView.FolderTreeView<ItemType>(true, false, false, false),
                        new ShellDatabaseView.EncryptedItem<ItemType>(true, true, false, true),
                        new ShellDatabaseView.ImportMenuItem<ItemType>(false, false, true, false),
                        new ShellDatabaseView.ExplorerLayout<ItemType>(false, false, true, false),
                        new ShellDatabaseView.LockMenuItem<ItemType>(false, false, false, false),
                        new ShellDatabaseView.RemoteItem<ItemType>(true, true, true, false),
                        new ShellDatabaseView.ExtendedLayout<ItemType>(true, true, true, false),
                        new ShellDatabaseView.ReportColumnSet<ItemType>(true, true, false, false),
                        new ShellDatabaseView.AuditColumnSet<ItemType>(true, true, false, false),
                        new ShellDatabaseView.CommentMenuItem<ItemType>(true, true, false, false),
                        new ShellDatabaseView.HistoryMenuItem<ItemType>(true, true, false, true)};
                    target.AddRange(additions);
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    List<SortRule> target = rules;
                    SortRule[] additions = new SortRule[] {
                        new ShellDatabaseView.DebugMenuItem<ItemType>(false, false, false)};
                    target.AddRange(additions);
                }
                // When this rule's DisableDefaultSort is false, each collected rule has the flag
                // cleared, and the first SortEndRule in ColumnSource, if there is one, is appended
                // last.
                if (!DisableDefaultSort)
                {
                    foreach (var item in rules)
                    {
                        rule = item; rule.DisableDefaultSort = false;
                    }
                    if(ColumnSource!=null)
                    {
                        foreach (var item in ColumnSource.Columns)
                        {
                            rule = item;
                            if (rule is SortEndRule)
                            {
                                rules.Add(rule);
                                break;
                            }
                        }
                    }
                }
                // The array is rebuilt on every call, so Items always reflects the current value
                // of IsInitialized and the current ColumnSource.
                Items = rules.ToArray();
                return;
            }
        }
    }
}
