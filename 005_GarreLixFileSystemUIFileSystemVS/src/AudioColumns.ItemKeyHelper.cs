/*
 * Defines a WPF dependency object for paged audio listings: it exposes title, paging and busy
 * properties, five routed paging commands, and nested helpers that turn filter terms into LINQ
 * predicates over audio records. ItemKeyHelper keeps the flow: CombinePredicate folds terms into a
 * shared base filter, ApplyTerm combines that base with one term and caches the result per term,
 * and CountItems runs the result against Source. Queryable sources get the expression tree and
 * other sequences get the compiled delegate. The Evaluate overloads map a column name to a
 * member-path string, or "null" when the record has no value for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region Class to Dependency Property Conversion Class

    public partial class AudioColumns : DependencyObject, GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument
    {
        #region Dependency properties declarations

        /// <summary>
        /// Title, Name and Caption are plain string properties with a null default and no change
        /// callback.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title2", typeof(string), typeof(AudioColumns), new UIPropertyMetadata(null));

        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(AudioColumns), new UIPropertyMetadata(null));

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(AudioColumns), new UIPropertyMetadata(null));

        /// <summary>
        /// The change callback copies each new value into the PageCount CLR member, so code reading
        /// that member sees what a binding or SetValue stored. The default is 0.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(AudioColumns), new UIPropertyMetadata(0, (o, e) => { (o as AudioColumns).PageCount = (int)e.NewValue; }));

        /// <summary>
        /// Defaults to true, so an instance reports busy until something sets the value to false.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(AudioColumns), new UIPropertyMetadata(true));

        #endregion

        #region Dependency commands

        /// <summary>
        /// Routed commands owned by AudioColumns. Each one does nothing until a CommandBinding
        /// somewhere on the element route handles it.
        /// </summary>
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(AudioColumns));
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(AudioColumns));
        public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(AudioColumns));
        public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(AudioColumns));
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(AudioColumns));

        #endregion

        /// <summary>
        /// Static, so every AudioColumns instance sees the same value. It starts as null.
        /// </summary>
        private static GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression activeFolder = null;
        /// <summary>
        /// Static map from string key to ListItem, shared by all instances for the life of the
        /// process.
        /// </summary>
        private static Dictionary<string, GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem> itemsByKey = new Dictionary<string, GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem>();

        #region TreeBind Base Class

        /// <summary>
        /// Base for helpers that resolve a record from a label. Key and Label both return one fixed
        /// constant, so any two instances report equal identifiers.
        /// </summary>
        public abstract class FilterBase : IQueryCopy
        {
            /// <summary>
            /// Derived classes decide how a label maps to a FileRecord22.
            /// </summary>
            public abstract GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 ResolveItem(string label);

            public override string Key
            {
                get { return "__105561478"; }
            }

            public override string Label
            {
                get { return "__105561478"; }
            }
        }

        #endregion

        #region TreeBind NBT Class

        /// <summary>
        /// Filter that holds a set of FileNode objects. It builds no expression of its own and
        /// passes node evaluation on to each node's target query.
        /// </summary>
        public class NodeFilter : IQueryCopy
        {
            public override string Key
            {
                get { return "__105561478"; }
            }

            public override string Label
            {
                get { return "__105561478"; }
            }

            /// <summary>
            /// Returns null, so callers that ask this filter for a root term get none.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CreateRootTerm()
            {
                return null;
            }


            /// <summary>
            /// Set only by the constructor. Clone passes the same array reference on, so a copy
            /// shares it with its source.
            /// </summary>
            private GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] items = null;

            public NodeFilter(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] nodes)
            {
                items = nodes;
            }


            /// <summary>
            /// Builds a new NodeFilter over the same node array and carries ParameterExpr across,
            /// so the copy evaluates against the same lambda parameter.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.AudioColumns.NodeFilter(items) { ParameterExpr = ParameterExpr };
            }

            #region Path Converters

            /// <summary>
            /// Resolves no name: it reports success with a value, returns an empty path and counts
            /// one more level in depth.
            /// </summary>
            public override string Evaluate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int depth, ref bool matched, out bool hasValue, out bool succeeded)
            {
                succeeded = true;
                hasValue = true;
                depth++;
                return "";
            }

            /// <summary>
            /// Counts this level, then hands evaluation to the query of node.Target. Depth
            /// therefore grows by one for each NodeFilter hop before the target answers.
            /// </summary>
            public override string Evaluate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node, ref int depth, ref bool matched, out bool hasValue, out bool succeeded)
            {
                depth++;
                return node.Target.Query.Evaluate(item, node.Target, ref depth, ref matched, out hasValue, out succeeded);
            }

            /// <summary>
            /// Same hand-off as the overload above, but it passes Prefix through so the target
            /// decides whether the path gets its leading qualifier.
            /// </summary>
            public override string Evaluate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node, bool Prefix, ref int depth, ref bool matched, out bool hasValue, out bool succeeded)
            {
                depth++;
                return node.Target.Query.Evaluate(item, node.Target, Prefix, ref depth, ref matched, out hasValue, out succeeded);
            }

            #endregion

        }

        #endregion

        #region TreeBind Table Class

        public abstract partial class ItemKeyHelper<ItemType> : AudioColumns.FilterBase where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22
        {
            /// <summary>
            /// Implementations yield the items tied to a record and report through succeeded
            /// whether they could.
            /// </summary>
            public abstract IEnumerable<ItemType> EnumerateItems(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 record, out bool succeeded);

            /// <summary>
            /// The sequence that counting, inserting and removing act on. Its runtime type picks
            /// the code path, such as IQueryable, List or EntitySet.
            /// </summary>
            public IEnumerable<ItemType> Source = null;

            /// <summary>
            /// Lambda parameter slot for derived classes. The methods here take their parameter
            /// from CachedExpression or create one instead.
            /// </summary>
            protected System.Linq.Expressions.ParameterExpression parameter = null;
            /// <summary>
            /// activeTerm holds the term most recently passed to ApplyTerm. previousTerm is set to
            /// the same term at the end of that call.
            /// </summary>
            protected GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression activeTerm = null;
            protected GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression previousTerm = null;
            /// <summary>
            /// predicateExpression and predicate are kept as a pair: the expression tree for
            /// IQueryable sources and its compiled delegate for in-memory ones. Both are null when
            /// ApplyTerm got a null term and no base filter exists.
            /// </summary>
            protected System.Linq.Expressions.Expression<Func<ItemType, bool>> predicateExpression = null;
            protected Func<ItemType, bool> predicate = null;
            /// <summary>
            /// Key text that term.ToExpression reports for the active term. It is cached together
            /// with the predicate.
            /// </summary>
            public string predicateKey = "";

            /// <summary>
            /// True only for IQueryable or List sources, which are the two kinds InsertOnSubmit and
            /// RemoveOnSubmit can change. An array or a lazy enumerable gives false.
            /// </summary>
            public bool HasBackingSource
            {
                get { return Source is IQueryable<ItemType> || Source is List<ItemType>; }
            }

            #region Build Key

            /// <summary>
            /// Builds or fetches a predicate that compares items with a given record over the
            /// chosen key columns. A null record leaves both outputs null with succeeded true. When
            /// the term that FindTerm returns is not the root, the outputs also stay null while
            /// succeeded keeps its true value.
            /// </summary>
            protected virtual void BuildPredicate(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 record, string[] Keys, ParameterExpression d, out System.Linq.Expressions.Expression<Func<ItemType, bool>> lambda, out Func<ItemType, bool> compiled, out bool succeeded)
            {
                succeeded = true;
                lambda = null;
                compiled = null;

                if (record != null)
                {
                    var keyString = BuildKeyString(record, Keys, out succeeded);

                    // BuildKeyString failed, so both outputs stay null and the caller sees
                    // succeeded false.
                    if (!succeeded) return;

                    // The cache key joins the record label and the key list. For example, label
                    // "Song" with key string "A,B" gives "Song_(A,B)".
                    var Key = record.Label + "_(" + keyString + ")";

                    ArrayList cached = null;

                    // A cached entry counts only if it was built with this same
                    // ParameterExpression instance, compared by reference. A lambda tied to
                    // another parameter could not be merged with expressions built on d, so a
                    // mismatch forces a rebuild.
                    if (!NameCache.TryGetValue(Key, out cached) || (cached[2] as System.Linq.Expressions.ParameterExpression) != d)
                    {
                        var root = CreateRootTerm();
                        var bind = FindTerm(root, keyString);
                        // A predicate is built only when the lookup lands on the fresh root term
                        // itself.
                        if (bind != null && root == bind)
                        {
                            // The record goes into the tree as a constant, so the compiled
                            // delegate compares each item against this one record instance.
                            var constant = System.Linq.Expressions.Expression.Constant(record);

                            string Path;
                            var Predicate = bind.ToExpression(d, constant, false, out Path);

                            // The lambda is compiled here, once for each cache miss, and not again
                            // when the entry is reused.
                            lambda = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(Predicate, d);
                            compiled = lambda.Compile();

                            if (cached == null)
                            {
                                cached = new ArrayList();

                                cached.Add(lambda);
                                cached.Add(compiled);
                                cached.Add(d);

                                NameCache.Add(Key, cached);
                            }
                            else
                            {
                                // An entry built for another parameter is overwritten in place, so
                                // the key keeps one entry for the latest parameter.
                                cached[0] = lambda;
                                cached[1] = compiled;
                                cached[2] = d;
                            }
                        }
                    }
                    else
                    {
                        // Cache hit: both outputs come from the stored slots, and succeeded keeps
                        // the value BuildKeyString set.
                        lambda = cached[0] as System.Linq.Expressions.Expression<Func<ItemType, bool>>;
                        compiled = cached[1] as Func<ItemType, bool>;
                    }
                }
            }

            #endregion

            #region Path Converters

            /// <summary>
            /// Maps a column name to a path string rooted at this helper's Path. For example, with
            /// Path "Album." and name "AudioAlbum" it returns "_2049591891.Album.AudioAlbum". Known
            /// names set matched to true, and unknown names leave matched unchanged.
            /// </summary>
            public override string Evaluate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int depth, ref bool matched, out bool hasValue, out bool succeeded)
            {
                hasValue = true;
                succeeded = true;

                // Always walks the full Path. The node overload can read only the last segment
                // instead.
                var d = ResolveItemByPath(item, false);

                string expression;

                switch (Name)
                {
                    // The FileID column maps to the Label member and is the only case that does
                    // not read d.
                    case "FileID":
                        {
                            matched = true;
                            expression = "_2049591891." + this.Path + "Label";
                        }
                        break;
                    case "AudioTitle":
                        {
                            matched = true;
                            // A null member gives the literal "null" with hasValue false, so the
                            // caller can tell a missing value apart from a member path.
                            if (d.AudioTitle == null)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else
                                expression = "_2049591891." + this.Path + "AudioTitle";
                        }
                        break;
                    case "AudioAlbum":
                        {
                            matched = true;
                            if (d.AudioAlbum == null)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else
                                expression = "_2049591891." + this.Path + "AudioAlbum";
                        }
                        break;
                    case "AudioGenre":
                        {
                            matched = true;
                            if (d.AudioGenre == null)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else
                                expression = "_2049591891." + this.Path + "AudioGenre";
                        }
                        break;
                    case "AudioAuthor":
                        {
                            matched = true;
                            if (d.AudioAuthor == null)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else
                                expression = "_2049591891." + this.Path + "AudioAuthor";
                        }
                        break;
                    case "AudioLength":
                        {
                            matched = true;
                            // Value-type members are nullable here, so "no value" is tested with
                            // HasValue and not with a null comparison.
                            if (d.AudioLength.HasValue == false)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else
                                expression = "_2049591891." + this.Path + "AudioLength";
                        }
                        break;
                    // The case label is matched exactly as written, while the path it builds
                    // points at the AudioTrackNumber member.
                    case "AduioTrackNumber":
                        {
                            matched = true;
                            if (d.AudioTrackNumber.HasValue == false)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else
                                expression = "_2049591891." + this.Path + "AudioTrackNumber";
                        }
                        break;
                    case "AudioAlbumAuthor":
                        {
                            matched = true;
                            if (d.AudioAlbumAuthor == null)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else
                                expression = "_2049591891." + this.Path + "AudioAlbumAuthor";
                        }
                        break;
                    case "AudioBitRate":
                        {
                            matched = true;
                            if (d.AudioBitRate.HasValue == false)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else
                                expression = "_2049591891." + this.Path + "AudioBitRate";
                        }
                        break;
                    case "AudioPicture":
                        {
                            matched = true;
                            if (d.AudioPicture == null)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else
                                expression = "_2049591891." + this.Path + "AudioPicture";
                        }
                        break;
                    case "AudioYear":
                        {
                            matched = true;
                            if (d.AudioYear == null)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else
                                expression = "_2049591891." + this.Path + "AudioYear";
                        }
                        break;
                    // An unrecognised name sets succeeded to false and returns an empty string.
                    // The caller has to check the flag.
                    default:
                        {
                            succeeded = false;
                            expression = "";
                        }
                        break;
                }

                var e = expression;
                return e;
            }

            /// <summary>
            /// Same as the Prefix overload with Prefix true, so paths always carry the leading
            /// qualifier.
            /// </summary>
            public override string Evaluate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node, ref int depth, ref bool matched, out bool hasValue, out bool succeeded)
            {
                return Evaluate(item, node, true, ref depth, ref matched, out hasValue, out succeeded);
            }

            /// <summary>
            /// Follows the dot-separated Path from item by reflection and returns the value cast to
            /// ItemType, or null when the value is not an ItemType. Each segment must be a public
            /// property, and each value along the way must be non-null, or the next GetProperty or
            /// GetValue step throws.
            /// </summary>
            protected ItemType ResolveItemByPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, bool last)
            {
                // An empty or blank Path means the item itself is the target.
                if (Path.Trim() == "") return item as ItemType;

                // Path is stored with a trailing dot. For example, "Track.Album." becomes
                // ["Track", "Album"].
                string[] PropNames = Path.TrimEnd('.').Split('.');

                object parent = item;

                // With last set, only the final segment is read, and it is read directly on item.
                // For "Track.Album." that is item.Album, not item.Track.Album.
                if (last)
                {
                    var property = parent.GetType().GetProperty(PropNames[PropNames.Length - 1]);
                    parent = property.GetValue(parent, null);
                }
                else
                {
                    // Without last, each segment is read from the result of the one before, so
                    // "Track.Album." gives item.Track.Album.
                    for (int i = 0; i < PropNames.Length; i++)
                    {
                        var property = parent.GetType().GetProperty(PropNames[i]);
                        parent = property.GetValue(parent, null);
                    }
                }

                return parent as ItemType;
            }

            /// <summary>
            /// Node-based form of the name mapping. The node's Descriptor decides how Path is
            /// resolved, and Prefix decides whether paths start with the "_2049591891." qualifier
            /// or begin directly with Path.
            /// </summary>
            public override string Evaluate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node, bool Prefix, ref int depth, ref bool matched, out bool hasValue, out bool succeeded)
            {
                hasValue = true;
                succeeded = true;

                // A node without a Descriptor falls back to the full-path walk.
                var d = ResolveItemByPath(item, node.Descriptor != null ? node.Descriptor.ResolveLast : false);

                string expression;

                switch (node.Name)
                {
                    case "FileID":
                        {
                            matched = true;
                            // With Prefix false, the same Path gives "Album.Label" in place of
                            // "_2049591891.Album.Label".
                            if (Prefix)
                                expression = "_2049591891." + this.Path + "Label";
                            else
                                expression = this.Path + "Label";
                        }
                        break;
                    case "AudioTitle":
                        {
                            matched = true;
                            if (d.AudioTitle == null)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else if (Prefix)
                                expression = "_2049591891." + this.Path + "AudioTitle";
                            else
                                expression = this.Path + "AudioTitle";
                        }
                        break;
                    case "AudioAlbum":
                        {
                            matched = true;
                            if (d.AudioAlbum == null)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else if (Prefix)
                                expression = "_2049591891." + this.Path + "AudioAlbum";
                            else
                                expression = this.Path + "AudioAlbum";
                        }
                        break;
                    case "AudioGenre":
                        {
                            matched = true;
                            if (d.AudioGenre == null)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else if (Prefix)
                                expression = "_2049591891." + this.Path + "AudioGenre";
                            else
                                expression = this.Path + "AudioGenre";
                        }
                        break;
                    case "AudioAuthor":
                        {
                            matched = true;
                            if (d.AudioAuthor == null)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else if (Prefix)
                                expression = "_2049591891." + this.Path + "AudioAuthor";
                            else
                                expression = this.Path + "AudioAuthor";
                        }
                        break;
                    case "AudioLength":
                        {
                            matched = true;
                            if (d.AudioLength.HasValue == false)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else if (Prefix)
                                expression = "_2049591891." + this.Path + "AudioLength";
                            else
                                expression = this.Path + "AudioLength";
                        }
                        break;
                    case "AduioTrackNumber":
                        {
                            matched = true;
                            if (d.AudioTrackNumber.HasValue == false)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else if (Prefix)
                                expression = "_2049591891." + this.Path + "AudioTrackNumber";
                            else
                                expression = this.Path + "AudioTrackNumber";
                        }
                        break;
                    case "AudioAlbumAuthor":
                        {
                            matched = true;
                            if (d.AudioAlbumAuthor == null)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else if (Prefix)
                                expression = "_2049591891." + this.Path + "AudioAlbumAuthor";
                            else
                                expression = this.Path + "AudioAlbumAuthor";
                        }
                        break;
                    case "AudioBitRate":
                        {
                            matched = true;
                            if (d.AudioBitRate.HasValue == false)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else if (Prefix)
                                expression = "_2049591891." + this.Path + "AudioBitRate";
                            else
                                expression = this.Path + "AudioBitRate";
                        }
                        break;
                    case "AudioPicture":
                        {
                            matched = true;
                            if (d.AudioPicture == null)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else if (Prefix)
                                expression = "_2049591891." + this.Path + "AudioPicture";
                            else
                                expression = this.Path + "AudioPicture";
                        }
                        break;
                    case "AudioYear":
                        {
                            matched = true;
                            if (d.AudioYear == null)
                            {
                                hasValue = false;
                                expression = "null";
                            }
                            else if (Prefix)
                                expression = "_2049591891." + this.Path + "AudioYear";
                            else
                                expression = this.Path + "AudioYear";
                        }
                        break;
                    // As in the name overload, unknown node names report failure through succeeded
                    // and return an empty string.
                    default:
                        {
                            succeeded = false;
                            expression = "";
                        }
                        break;
                }

                var e = expression;
                return e;
            }

            #endregion

            /// <summary>
            /// Each call returns a new AudioFilter, so BuildPredicate searches a fresh term tree
            /// every time.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CreateRootTerm()
            {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.AudioFilter();
            }

            /// <summary>
            /// Applies a term using cached results where an entry exists.
            /// </summary>
            public void ApplyTerm(GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression term)
            {
                ApplyTerm(term, false);
            }

            /// <summary>
            /// Makes term the active filter and sets predicateExpression, predicateKey and
            /// predicate for it. The result is read from SortCache unless rebuild is true or no
            /// entry exists yet. A built result is the base filter combined with the term, then
            /// cached under that term.
            /// </summary>
            public void ApplyTerm(GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression term, bool rebuild)
            {
                activeTerm = term;

                ArrayList cached;

                // A null term is cached under defaultRootTerm, so "no term" still maps to a
                // non-null key.
                var cacheKey = term != null ? term : defaultRootTerm;

                if (rebuild || !SortCache.TryGetValue(cacheKey, out cached))
                {
                    cached = new ArrayList();

                    System.Linq.Expressions.Expression<Func<ItemType, bool>> termLambda;
                    if (term != null)
                    {
                        // The term must share the base filter's parameter: bodies combined from
                        // two different ParameterExpression instances would leave one unbound and
                        // fail to compile.
                        var d = CachedExpression == null ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : CachedExpression.Parameters[0];
                        // ToExpression also reports the term's key text into predicateKey. A null
                        // term leaves predicateKey as it was, and that older value is then cached.
                        var body = term.ToExpression(d, out predicateKey);

                        termLambda = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                           body, d);
                    }
                    else
                        termLambda = null;
                    // With no base filter, the term lambda alone is the predicate. A null term
                    // gives a null predicate, and CountItems then counts everything.
                    if (CachedExpression == null)
                    {
                        predicateExpression = termLambda;
                        predicate = predicateExpression == null ? null : predicateExpression.Compile();
                    }
                    else
                        if (termLambda != null)
                    {
                        // The combined predicate is (!d.IsHidden || base) && term. A visible item
                        // only has to pass the term, while a hidden item must pass both. For
                        // example, a hidden item that fails the base filter is dropped even if the
                        // term matches.
                        var d = CachedExpression.Parameters[0];
                        var p = System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.PropertyOrField(d, "IsHidden"));
                        var Body = System.Linq.Expressions.Expression.OrElse(p, CachedExpression.Body);
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(Body, termLambda.Body), d);

                        predicate = predicateExpression.Compile();
                    }
                    else
                    {
                        // No term: only the visibility rule remains, so visible items pass and
                        // hidden ones must pass the base filter.
                        var d = CachedExpression.Parameters[0];
                        var p = System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.PropertyOrField(d, "IsHidden"));
                        var Body = System.Linq.Expressions.Expression.OrElse(p, CachedExpression.Body);
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(Body, d);

                        predicate = predicateExpression.Compile();
                    }
                    // Slot layout: 0 is the expression, 1 the key, 2 the compiled delegate. The
                    // cache-hit branch below reads them in the same order.
                    cached.Add(predicateExpression);
                    cached.Add(predicateKey);
                    cached.Add(predicate);

                    // Add is used for new keys, and indexing replaces an existing entry, so a
                    // forced rebuild overwrites an entry without Add throwing on a duplicate key.
                    if (!rebuild || !SortCache.ContainsKey(cacheKey))
                        SortCache.Add(cacheKey, cached);
                    else
                        SortCache[cacheKey] = cached;
                }
                else
                {
                    // Cache hit: all three values come back without compiling again.
                    predicateExpression = cached[0] as System.Linq.Expressions.Expression<Func<ItemType, bool>>;
                    predicateKey = cached[1] as string;
                    predicate = cached[2] as Func<ItemType, bool>;
                }

                // Written only after the predicate is in place, so previousTerm and activeTerm
                // agree once the call returns.
                previousTerm = term;
            }

            /// <summary>
            /// Static, so it changes the base filter that every helper sharing SortCache and
            /// CachedExpression reads. A null term resets the base filter and returns "". Any other
            /// term is ANDed onto it and its key text is returned. For example, calls with A and
            /// then B leave A(d) &amp;&amp; B(d).
            /// </summary>
            public static string CombinePredicate(GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression term)
            {
                if (term == null)
                {
                    if (SortCache != null) SortCache.Clear();
                    CachedExpression = null;
                    CachedPredicate = null;
                    return "";
                }
                else
                {
                    // Every cached per-term predicate has the old base filter built into it, so
                    // the whole cache is dropped and ApplyTerm rebuilds on its next call.
                    if (SortCache != null) SortCache.Clear();

                    string key;
                    if (CachedExpression == null)
                    {
                        // First term: a new parameter named "d" is made, and later terms and
                        // ApplyTerm reuse it through Parameters[0].
                        var d = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        var Predicate = term.ToExpression(d, true, out key);
                        CachedExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                            Predicate, d);
                        CachedPredicate = CachedExpression.Compile();
                    }
                    else
                    {
                        // Later terms are built on the existing parameter so that the combined
                        // body has one parameter bound.
                        var d = CachedExpression.Parameters[0];
                        var Predicate = term.ToExpression(d, true, out key);
                        var p = System.Linq.Expressions.Expression.AndAlso(CachedExpression.Body, Predicate);
                        CachedExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                            p, d);
                        CachedPredicate = CachedExpression.Compile();
                    }

                    return key;
                }
            }

            /// <summary>
            /// Drops one term's cached predicate, so the next ApplyTerm for that term builds it
            /// again.
            /// </summary>
            public void RemoveCachedTerm(GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression key)
            {
                SortCache.Remove(key);
            }

            /// <summary>
            /// Counts the items of Source that pass the active predicate, or all items when there
            /// is none. On any exception it shows the message in a message box and returns 0.
            /// </summary>
            public int CountItems()
            {
                try
                {
                    // An IQueryable source gets the expression tree so that a query provider can
                    // translate it. Other sequences are filtered in memory with the compiled
                    // delegate.
                    return predicateExpression == null ?
                        Source is IQueryable<ItemType> ? (Source as IQueryable<ItemType>).AsQueryable().Select(d => d).Count() : Source.Select(d => d).Count() :
                        Source is IQueryable<ItemType> ? (Source as IQueryable<ItemType>).AsQueryable().Select(d => d).Where(predicateExpression).Count() : Source.Select(d => d).Where(predicate).Count();
                }
                catch (Exception e)
                {
                    // A null Source also ends up here, because Select on a null sequence throws.
                    System.Windows.MessageBox.Show(e.Message);
                    return 0;
                }
            }

            /// <summary>
            /// Queues the entity for insertion in a LINQ to SQL Table, or appends it to a List. Any
            /// other queryable source passes HasBackingSource but is left unchanged.
            /// </summary>
            public void InsertOnSubmit(ItemType entity)
            {
                if (HasBackingSource)
                {
                    if (Source is System.Data.Linq.Table<ItemType>)
                        (Source as System.Data.Linq.Table<ItemType>).InsertOnSubmit(entity);
                    else
                        if (Source is List<ItemType>)
                        (Source as List<ItemType>).Add(entity);
                }
            }

            /// <summary>
            /// Mirror of InsertOnSubmit: DeleteOnSubmit for a Table and Remove for a List. Remove
            /// drops the first equal element and does nothing when the list has none.
            /// </summary>
            public void RemoveOnSubmit(ItemType entity)
            {
                if (HasBackingSource)
                {
                    if (Source is System.Data.Linq.Table<ItemType>)
                        (Source as System.Data.Linq.Table<ItemType>).DeleteOnSubmit(entity);
                    else if (Source is List<ItemType>)
                        (Source as List<ItemType>).Remove(entity);
                }
            }

            /// <summary>
            /// Applies only when Source is an EntitySet. The add happens only when the set has
            /// loaded or assigned values, so an unloaded set is left unchanged.
            /// </summary>
            public void AddToEntitySet(ItemType entity)
            {
                if (Source is System.Data.Linq.EntitySet<ItemType>)
                {
                    var set = Source as System.Data.Linq.EntitySet<ItemType>;
                    if (set.HasLoadedOrAssignedValues)
                        set.Add(entity);
                }
            }

            /// <summary>
            /// Same conditions as AddToEntitySet, but the entity is removed from the set.
            /// </summary>
            public void RemoveFromEntitySet(ItemType entity)
            {
                if (Source is System.Data.Linq.EntitySet<ItemType>)
                {
                    var set = Source as System.Data.Linq.EntitySet<ItemType>;
                    if (set.HasLoadedOrAssignedValues)
                        set.Remove(entity);
                }
            }
        }

        #endregion
    }

    #endregion
}
