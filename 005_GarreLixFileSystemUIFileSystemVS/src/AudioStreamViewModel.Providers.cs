/*
 * Part of a WPF view model that registers its dependency properties and routed commands, moves
 * record-change notifications onto the UI thread, and nests the query providers that filter file
 * records. Provider<ItemType> turns FilterExpression objects into LINQ expressions and compiled
 * delegates, and caches them in static dictionaries that every provider of the same closed
 * ItemType shares. CombinePredicate folds filters into the static SharedWhere, which SetKey then
 * merges with each provider's own filter and FindById applies to queryable sources. Counting,
 * lookup, insert and delete then run against Source. Source may be a LINQ to SQL Table, another
 * IQueryable, a List or an EntitySet, and each of these takes a different branch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Data.Linq.SqlClient;
using System.Data.Linq;
using System.Reflection;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class AudioStreamViewModel : DependencyObject, IPagedDocument
	{
		public static readonly DependencyProperty CaptionProperty =
			DependencyProperty.Register("Caption", typeof(string), typeof(AudioStreamViewModel), new UIPropertyMetadata(null));

		public static readonly DependencyProperty NameProperty =
			DependencyProperty.Register("Name", typeof(string), typeof(AudioStreamViewModel), new UIPropertyMetadata(null));

		public static readonly DependencyProperty CategoryProperty =
			DependencyProperty.Register("Category", typeof(string), typeof(AudioStreamViewModel), new UIPropertyMetadata(null));

		/// <summary>
		/// The change callback copies each new value onto the instance's PageCount member, so code
		/// reading that member sees what was bound or set through the property system.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty =
			DependencyProperty.Register("PageCount", typeof(int), typeof(AudioStreamViewModel), new UIPropertyMetadata(0,
			(o, e) => { (o as AudioStreamViewModel).PageCount = (int)e.NewValue; }));

		/// <summary>
		/// The default of true means the model reports busy until something clears the flag.
		/// </summary>
		public static readonly DependencyProperty IsBusyProperty =
			DependencyProperty.Register("IsBusy", typeof(bool), typeof(AudioStreamViewModel), new UIPropertyMetadata(true));

		/// <summary>
		/// 0.0 Commands
		/// </summary>

		public static readonly RoutedCommand FirstCommand =
			new RoutedCommand("FirstCommand", typeof(AudioStreamViewModel));
		
		public static readonly RoutedCommand SecondCommand =
			new RoutedCommand("SecondCommand", typeof(AudioStreamViewModel));

		public static readonly RoutedCommand ThirdCommand =
			new RoutedCommand("ThirdCommand", typeof(AudioStreamViewModel));

		public static readonly RoutedCommand FourthCommand =
			new RoutedCommand("FourthCommand", typeof(AudioStreamViewModel));

		public static readonly RoutedCommand FifthCommand =
			new RoutedCommand("FifthCommand", typeof(AudioStreamViewModel));

		/// <summary>
		/// Static, so one value is shared by every AudioStreamViewModel instance.
		/// </summary>
		private static FilterExpression activeSourceValue = null;

		private static Dictionary<string, FileItemDto> entriesByName = new Dictionary<string, FileItemDto>();

		/// <summary>
		/// Notifications for any other property name are ignored. Records that are not pinned
		/// become new child change items, which are appended with AddItems. Pinned records are
		/// wrapped as pinned items and passed to UpdateItems.
		/// </summary>
		private void OnFilesChanged(RecordBase sender, List<DataRecord3> records, string propertyName)
		{
			if (propertyName != "__1106786302")
				return;

			if (!Dispatcher.CheckAccess())
			{
				// Invoke blocks this thread until the dispatcher has rerun the handler, so both
				// list updates always happen on the UI thread.
				Dispatcher.Invoke(new ListLoadedHandler<DataRecord3>(OnFilesChanged), new object[] { sender, records, propertyName });
			}
			else
			{
				List<ChangeItem2> changes = new List<ChangeItem2>();
				foreach (DataRecord3 record in records.Where(d => !d.IsPinned))
				{
					ChangeItem2 change = ChangeItem2.CreateChild(true);
					change.Record = record;
					changes.Add(change);
				}
				if (changes.Count > 0)
				{
					FileSystemSyncView.FileEntryChanges.AddItems(changes.ToArray());
					// Clearing lets the same list collect the pinned batch, so already-added items
					// are not sent a second time.
					changes.Clear();
				}
				foreach (DataRecord3 record in records.Where(d => d.IsPinned))
				{
					ChangeItem2 change = new ChangeItem2((DataRecord)record);
					change.IsPinned = true;
					// This static flag is only set here, never reset, and it is set as soon as one
					// pinned record is seen.
					ChangeItem2.HasPinnedItems = true;
					changes.Add(change);
				}
				if (changes.Count > 0)
					FileSystemSyncView.FileEntryChanges.UpdateItems(changes.ToArray());
			}
		}

		/// <summary>
		/// 1.2.1 DataList
		/// </summary>
		public abstract class EntryProvider : IQueryCopy
		{
			/// <summary>
			/// Lets callers look up a single record by its label without knowing the provider's
			/// item type.
			/// </summary>
			public override string Key { get { return "__720656464"; } }
			public override string Tag { get { return "__720656464"; } }

			public abstract FileRecord12 FindById(string id);
		}

		/// <summary>
		/// 1.2.1.1 DataList Select All
		/// </summary>
		public class NoOpFilter : IQueryCopy
		{
			public override string Key { get { return "__720656464"; } }
			public override string Tag { get { return "__720656464"; } }

			/// <summary>
			/// Returning null means this query contributes no filter key of its own.
			/// </summary>
			public override FilterExpression CreateKey() { return null; }

			private FileNode[] nodes = null;

			public NoOpFilter(FileNode[] values)
			{
				nodes = values;
			}

			public override IQueryCopy Clone()
			{
				// The clone shares the same nodes array reference and copies ParameterExpr.
				return new NoOpFilter(nodes) { ParameterExpr = ParameterExpr };
			}

			/// <summary>
			/// A bare name always resolves: it is reported as found and valid, with an empty string
			/// as the value.
			/// </summary>
			public override string Evaluate(RecordBase item, string Name, ref int count,
				ref bool isKey, out bool isValid, out bool found)
			{
				found = true;
				isValid = true;
				count++;
				return "";
			}

			/// <summary>
			/// Node lookups are passed up to the parent node's query, and count is incremented at
			/// each level. A chain of these filters therefore climbs until some ancestor query
			/// resolves the node, and node.Parent must not be null.
			/// </summary>
			public override string Evaluate(RecordBase item, FileNode node, ref int count,
				ref bool isKey, out bool isValid, out bool found)
			{
				count++;
				return node.Parent.Query.Evaluate(item, node.Parent, ref count,
					ref isKey, out isValid, out found);
			}

			public override string Evaluate(RecordBase item, FileNode node, bool Prefix, ref int count,
				ref bool isKey, out bool isValid, out bool found)
			{
				count++;
				return node.Parent.Query.Evaluate(item, node.Parent, Prefix, ref count,
					ref isKey, out isValid, out found);
			}
		}

		/// <summary>
		/// 1.2.1.2 DataList by Query 
		/// </summary>
		public abstract class Provider<ItemType> : EntryProvider where ItemType : FileRecord12
		{
			/// <summary>
			/// The runtime type of Source decides which branch CountItems, FindById and the
			/// insert/delete helpers take.
			/// </summary>
			public IEnumerable<ItemType> Source = null;

			protected ParameterExpression parameter = null;

			protected FilterExpression currentKey = null;
			protected FilterExpression lastKey = null;

			/// <summary>
			/// whereExpression is handed to IQueryable sources so their query provider can
			/// translate it, while whereFunc runs in memory against other enumerables.
			/// </summary>
			protected Expression<Func<ItemType, bool>> whereExpression = null;
			protected Func<ItemType, bool> whereFunc = null;

			/// <summary>
			/// Set as an out value of filter.ToExpression in SetKey and stored in the predicate
			/// cache, so a cache hit restores it too.
			/// </summary>
			public string pathPrefix = "";

			/// <summary>
			/// Stands in as the dictionary key when SetKey receives a null filter, because
			/// Dictionary rejects null keys.
			/// </summary>
			private static FilterExpression defaultFilter = new VShellDbFileFilter();

			/// <summary>
			/// Static in a generic class, so each closed ItemType gets its own cache. Entries hold
			/// [0] expression, [1] pathPrefix and [2] compiled delegate.
			/// </summary>
			protected static Dictionary<FilterExpression, System.Collections.ArrayList> PredicateCache =
				new Dictionary<FilterExpression, System.Collections.ArrayList>();

			/// <summary>
			/// Entries hold [0] expression, [1] compiled delegate and [2] the ParameterExpression
			/// the expression was built on.
			/// </summary>
			protected static Dictionary<string, System.Collections.ArrayList> ExpressionCache =
				new Dictionary<string, System.Collections.ArrayList>();


			/// <summary>
			/// The AND of every filter passed to CombinePredicate since the last reset with null.
			/// </summary>
			protected static Expression<Func<ItemType, bool>> SharedWhere = null;
			protected static Func<ItemType, bool> SharedWhereFunc = null;


			public Provider() { }

			/// <summary>
			/// A Table counts because it implements IQueryable. An EntitySet is neither IQueryable
			/// nor List, so it is excluded here and handled by AddToEntitySet instead.
			/// </summary>
			public bool IsWritableSource { get { return Source is IQueryable<ItemType> || Source is List<ItemType>; } }

			public override FilterExpression CreateKey() { return new VShellDbFileIdRoot(); }

			public abstract IEnumerable<ItemType> LoadSource(FileRecord12 record, out bool found);

			/// <summary>
			/// If GetKeyText reports not found, the method returns early with null outputs. The
			/// outputs also stay null, with found true, when parsing fails to return the root.
			/// </summary>
			protected virtual void BuildPredicate(FileRecord12 record, string[] Keys, ParameterExpression d,
				out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate,
				out bool found)
			{
				found = true;
				expression = null;
				predicate = null;

				if (record != null)
				{
					string keyText = GetKeyText(record, Keys, out found);
					if (!found) return;

					// For example, label "A" with key text "k" gives the cache key "A_(k)".
					string cacheKey = record.Label + "_(" + keyText + ")";

					System.Collections.ArrayList cached = null;

					// A cached entry is reused only if it was built on this same parameter
					// instance, because an expression bound to one ParameterExpression cannot be
					// combined with bodies using another.
					if (!ExpressionCache.TryGetValue(cacheKey, out cached) ||
						(cached[2] as ParameterExpression) != d)
					{
						FilterExpression root = CreateKey();

						FilterExpression parsed = ParseFilter(root, keyText);
						// The expression is built only when parsing returns the root object
						// itself.
						if (parsed != null && root == parsed)
						{
							// The record is embedded as a constant, so the compiled predicate is
							// tied to this record object.
							ConstantExpression recordConstant = Expression.Constant(record);

							string text;

							expression = Expression.Lambda<Func<ItemType, bool>>(parsed.ToExpression(d, recordConstant, false, out text), d);
							predicate = expression.Compile();

							if (cached == null)
							{
								cached = new System.Collections.ArrayList();
								cached.Add(expression);
								cached.Add(predicate);
								cached.Add(d);

								ExpressionCache.Add(cacheKey, cached);
							}
							else
							{
								cached[0] = expression;
								cached[1] = predicate;
								cached[2] = d;
							}
						}
					}
					else
					{
						expression = (cached[0] as Expression<Func<ItemType, bool>>);
						predicate = cached[1] as Func<ItemType, bool>;
					}
				}
			}


			public override string Evaluate(RecordBase item, string Name, ref int count,
				ref bool isKey, out bool isValid, out bool found)
			{
				isValid = true;
				found = true;
				// Only the name "FileID" is recognised; it marks the value as a key. Any other
				// name sets found to false and returns an empty string.
				ItemType resolved = ResolveItem(item, false);
				switch (Name)
				{
					case "FileID":
						isKey = true;
						return "_2049591891." + Path + "__390303800";

					default:
						found = false;
						return "";
				}
			}

			public override string Evaluate(RecordBase item, FileNode node, ref int count,
				ref bool isKey, out bool isValid, out bool found)
			{
				// Node evaluation without an explicit flag always uses the prefixed form.
				return Evaluate(item, node, true, ref count, ref isKey, out isValid, out found);
			}

			public override string Evaluate(RecordBase item, FileNode node, bool Prefix, ref int count,
				ref bool isKey, out bool isValid, out bool found)
			{
				isValid = true;
				found = true;
				ItemType resolved = ResolveItem(item, node.Relation != null && node.Relation.IsLast);
				switch (node.Name)
				{
					case "FileID":
						isKey = true;
						// With Prefix false, the leading literal segment is dropped and only Path
						// plus the suffix is returned.
						if (Prefix)
							return "_2049591891." + Path + "__390303800";
						else
							return Path + "__390303800";

					default:
						found = false;
						return "";
				}
			}

			protected ItemType ResolveItem(RecordBase item, bool last)
			{
				// An empty or whitespace Path means the record itself is the item.
				if (Path.Trim() == "") return item as ItemType;

				// For example, Path "Owner.File." becomes the segments Owner and File. With last
				// false the walk reads item.Owner.File; with last true it reads only item.File. A
				// missing property or a null value along the way throws, and the final cast yields
				// null if the type does not match.
				string[] segments = Path.TrimEnd('.').Split('.');

				object current = item;
				if (last)
				{
					PropertyInfo property = current.GetType().GetProperty(segments[segments.Length - 1]);
					current = property.GetValue(current, null);
				}
				else
				{
					for (int i = 0; i < segments.Length; i++)
					{
						PropertyInfo property = current.GetType().GetProperty(segments[i]);
						current = property.GetValue(current, null);
					}
				}

				return current as ItemType;
			}

			public void SetKey(FilterExpression filter)
			{
				SetKey(filter, false);
			}

			/// <summary>
			/// currentKey is set first and lastKey last, so lastKey matches currentKey only once
			/// the predicate has been resolved.
			/// </summary>
			public void SetKey(FilterExpression filter, bool forceRebuild)
			{
				currentKey = filter;

				System.Collections.ArrayList entry;

				FilterExpression key = filter != null ? filter : defaultFilter;

				if (forceRebuild || !PredicateCache.TryGetValue(key, out entry))
				{
					entry = new System.Collections.ArrayList();

					// The shared parameter is reused so the filter body and the SharedWhere body
					// can live in one lambda.
					ParameterExpression pr = SharedWhere == null ? Expression.Parameter(typeof(ItemType), "d") : SharedWhere.Parameters[0];
					Expression<Func<ItemType, bool>> filterLambda =
						filter != null ? Expression.Lambda<Func<ItemType, bool>>(filter.ToExpression(pr, out pathPrefix), pr) : null;
					if (SharedWhere == null)
					{
						// When neither SharedWhere nor a filter exists, both outputs are null and
						// pathPrefix keeps and caches its previous value.
						whereExpression = filterLambda;
						whereFunc = (whereExpression == null) ? null : whereExpression.Compile();
					}
					else
					{
						// The combined test is (not IsHidden OR SharedWhere) AND filter. A visible
						// item passes the shared part outright, while a hidden item must satisfy
						// SharedWhere.
						if (filterLambda != null)
						{
							ParameterExpression sharedParameter = SharedWhere.Parameters[0];
							UnaryExpression notHidden = Expression.Not(Expression.PropertyOrField(sharedParameter, "IsHidden"));
							whereExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(
								Expression.OrElse(notHidden, SharedWhere.Body), filterLambda.Body), sharedParameter);
							whereFunc = whereExpression.Compile();
						}
						else
						{
							ParameterExpression sharedParameter = SharedWhere.Parameters[0];
							UnaryExpression notHidden = Expression.Not(Expression.PropertyOrField(sharedParameter, "IsHidden"));
							whereExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.OrElse(notHidden, SharedWhere.Body), sharedParameter);
							whereFunc = whereExpression.Compile();
						}
					}

					entry.Add(whereExpression);
					entry.Add(pathPrefix);
					entry.Add(whereFunc);

					// Without forceRebuild the key is known to be absent, so Add is used. With
					// forceRebuild an existing entry is overwritten.
					if (!forceRebuild || !PredicateCache.ContainsKey(key))
						PredicateCache.Add(key, entry);
					else
						PredicateCache[key] = entry;
				}
				else
				{
					whereExpression = entry[0] as Expression<Func<ItemType, bool>>;
					pathPrefix = entry[1] as string;
					whereFunc = entry[2] as Func<ItemType, bool>;
				}

				lastKey = filter;
			}


			public static string CombinePredicate(FilterExpression filter)
			{
				// A null filter resets the shared predicate and returns an empty string.
				if (filter == null)
				{
					SharedWhere = null;
					SharedWhereFunc = null;
					if (PredicateCache != null) PredicateCache.Clear();

					return "";
				}

				// Cached predicates embed the old SharedWhere, so they are dropped and every
				// provider of this ItemType rebuilds on its next SetKey.
				if (PredicateCache != null) PredicateCache.Clear();

				string text;

				Expression<Func<ItemType, bool>> combined;

				if (SharedWhere == null)
				{
					ParameterExpression pr = Expression.Parameter(typeof(ItemType), "d");
					Expression body = filter.ToExpression(pr, true, out text);
					combined = Expression.Lambda<Func<ItemType, bool>>(body, pr);
					SharedWhere = combined;
					SharedWhereFunc = SharedWhere.Compile();
				}
				else
				{
					ParameterExpression pr = SharedWhere.Parameters[0];
					Expression body = filter.ToExpression(pr, true, out text);
					// Each non-null call narrows the shared filter further; for example, filters A
					// and then B give A AND B.
					BinaryExpression both = Expression.AndAlso(SharedWhere.Body, body);
					combined = Expression.Lambda<Func<ItemType, bool>>(both, pr);
					SharedWhere = combined;
					SharedWhereFunc = SharedWhere.Compile();
				}

				return text;
			}

			/// <summary>
			/// SetKey stores a null filter under defaultFilter, so passing null here does not
			/// remove that entry and throws instead.
			/// </summary>
			public void RemoveKey(FilterExpression key)
			{
				PredicateCache.Remove(key);
			}

			/// <summary>
			/// 1.2.1.2.1 helper funcs
			/// </summary>

			public int CountItems()
			{
				// Any failure, including a null Source, is shown in a message box and yields 0, so
				// a result of 0 can mean either an empty set or an error.
				try
				{
					if (whereExpression == null)
					{
						if (Source is IQueryable<ItemType>)
						{
							IQueryable<ItemType> query = Source.AsQueryable();

							return query.Select(d => d).Count();
						}
						else
							return Source.Select(d => d).Count();
					}

					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> query = Source.AsQueryable();

						return query.Select(d => d).Where(whereExpression).Count();
					}
					else
						return Source.Select(d => d).Where(whereFunc).Count();
				}
				catch (Exception exc)
				{
					MessageBox.Show(exc.Message);
				}

				return 0;
			}

			public void InsertOnSubmit(ItemType entity)
			{
				if (IsWritableSource)
				{
					// A Table only queues the insert until SubmitChanges runs on its DataContext,
					// while a List changes immediately. Other IQueryable sources pass the writable
					// check but are left unchanged.
					if (Source is Table<ItemType>)
						((Table<ItemType>)Source).InsertOnSubmit(entity);
					else if (Source is List<ItemType>)
						((List<ItemType>)Source).Add(entity);
				}
			}


			public void DeleteOnSubmit18(ItemType entity)
			{
				if (IsWritableSource)
				{
					if (Source is Table<ItemType>)
						((Table<ItemType>)Source).DeleteOnSubmit(entity);
					else if (Source is List<ItemType>)
						((List<ItemType>)Source).Remove(entity);
				}
			}

			public void AddToEntitySet(ItemType entity)
			{
				if (Source is EntitySet<ItemType>)
				{
					EntitySet<ItemType> d = Source as EntitySet<ItemType>;
					// Sets whose contents have not been loaded or assigned are left untouched.
					if (d.HasLoadedOrAssignedValues)
						d.Add(entity);
				}
			}

			public void RemoveFromEntitySet(ItemType entity)
			{
				if (Source is EntitySet<ItemType>)
				{
					EntitySet<ItemType> d = Source as EntitySet<ItemType>;
					if (d.HasLoadedOrAssignedValues)
						d.Remove(entity);
				}
			}

			public override FileRecord12 FindById(string id)
			{
				ItemType result = default(ItemType);

				// Non-queryable sources return null once FileSystemSyncView reports it is
				// initialized. SingleOrDefault returns null when there is no match and throws when
				// more than one undeleted record shares the label.
				if (SharedWhere == null)
				{
					if (FileSystemSyncView.IsInitialized && !(Source is IQueryable<ItemType>))
						return null;

					result = Source.Where(d => d.Label == id && !d.IsDeleted).SingleOrDefault();
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> query = Source.AsQueryable();

						// Queryable sources also apply SharedWhere here, without the IsHidden
						// relaxation that SetKey adds. The in-memory branch below does not apply
						// SharedWhere.
						result = query.Where(d => d.Label == id && !d.IsDeleted).Where(SharedWhere).SingleOrDefault();
					}
					else
					{
						if (FileSystemSyncView.IsInitialized)
							return null;

						result = Source.Where(d => d.Label == id && !d.IsDeleted).SingleOrDefault();
					}
				}

				return result;
			}
		}

		/// <summary>
		/// 1.2.1.3 DataList Join 
		/// </summary>
		public partial class ColumnQuery<ItemType> : Provider<ItemType> where ItemType : FileRecord12
		{
			protected string[] Columns = null;

			public ColumnQuery(string[] values)
			{
				Columns = values;
			}

			public override IQueryCopy Clone()
			{
				// The clone shares the same Columns array reference and copies ParameterExpr.
				return new ColumnQuery<ItemType>(Columns) { ParameterExpr = ParameterExpr };
			}
		}

	}
}
