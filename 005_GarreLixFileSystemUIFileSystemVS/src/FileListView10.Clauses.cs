/*
 * Builds query text for single columns of file entries and manages the LINQ filters applied to a
 * file entry source, inside a generic nested query base of FileListView10. BuildClause maps a
 * column node to a member path (optionally prefixed), the literal "null" or a formatted UTC
 * timestamp, recursing into the related node's source for FolderRef; ResolveItem walks Path by
 * reflection to find the entry whose values are checked. The static BuildCombinedFilter ANDs
 * filters into CombinedExpression, which all instances with the same ItemType share, and clears
 * the shared CachedFilters. ApplyFilter then merges an instance filter with that combined
 * expression and caches the expression, path and compiled predicate per filter key. CountItems
 * applies the result to Source, and the edit helpers change Source only for the source kinds they
 * test for.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System;
	using System.Reflection;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Data.Linq;
	using System.IO;
	using System.Windows;
	using System.Windows.Controls;
	using System.Globalization;
	using System.Xml.Linq;
	using System.Xml.Serialization;
	using Expression = System.Linq.Expressions.Expression;
	public partial class FileListView10: System.Windows.DependencyObject , IPagedDocument {/*inherits System.Windows.DependencyObject*/
		public abstract partial class FileQueryBase<ItemType>: FileListView10.ColumnFilter where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
			/// <summary>
			/// Returns the clause text for the column named by _using.Name, read against the entry
			/// reached through Path. bNull starts true and is set false when the result is the
			/// literal "null" or a timestamp value rather than a member path, and lastMode is false
			/// when no usable clause was produced. For FolderRef, from is incremented once per
			/// level of nesting.
			/// </summary>
			public override string BuildClause (GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode _using, bool Prefix, ref int from , ref bool pathMode, out bool bNull, out bool lastMode) {
				// Defaults: the result is a path and can be used as the last step. Cases below
				// only override these.
				bNull = true;
				lastMode = true;
				GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase o =item;
				// Without a ColumnExtension the full Path is walked, never only its last segment.
				bool bLast =_using.ColumnExtension != null ? _using.ColumnExtension.IsLast : false;
				// t is needed only by the cases that test a nullable member or format a timestamp;
				// the other cases build their path from Path alone.
				ItemType t = ResolveItem (o , bLast);
				// A null or unknown Name falls through to the end and yields an empty string with
				// lastMode false.
				if (_using.Name !=null ){
					switch (_using.Name) {
						case ("FileID"):
							pathMode = true;
							// With Prefix the path is qualified by the "_2049591891." root, so a
							// Path of "A." gives "_2049591891.A.Label" and without Prefix it gives
							// "A.Label".
							if (Prefix) {
		 						return "_2049591891." + Path + "Label";
							}
							return Path + "Label";

						case ("DirectoryID"):
							pathMode = true;
							if (Prefix) {
								return "_2049591891." + Path + "_573245726";
							}
							return Path + "_573245726";

						case ("NameOfFile"):
							pathMode = true;
							if (Prefix) {
								return "_2049591891." + Path + "__1325259344";
							}
							return Path + "__1325259344";

						case ("FileSize"):
							pathMode = true;
							if (Prefix) {
								return "_2049591891." + Path + "__446967716";
							}
							return Path + "__446967716";

						case ("FileExt"):
							pathMode = true;
							// When the entry holds no value for this column, the literal "null" is
							// emitted and bNull marks it as a value, not a member path.
							if (t.__1301504490 == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "__1301504490";
							}
							return Path + "__1301504490";

						case ("HasBackup"):
							pathMode = true;
							if (t._1216886533 == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "_1216886533";
							}
							return Path + "_1216886533";

						case ("IsUptodate"):
							pathMode = true;
							if (t.__945901087 == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "__945901087";
							}
							return Path + "__945901087";

						case ("MimeType"):
							pathMode = true;
							if (t._1826570197 == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "_1826570197";
							}
							return Path + "_1826570197";

						case ("CreateTime"):
							// Timestamp columns always produce a value (bNull false), never a
							// path, so Prefix has no effect here.
							bNull = false;
							pathMode = true;
							if (t.__1124629653 == null) {
								bNull = false;
								return "null";
							}
							// Formatted with the invariant culture as year-month-day, 24-hour time
							// with milliseconds, and a trailing " Utc" marker, so the text does
							// not depend on the user's locale.
							return t.__1124629653.Value.ToString (@"yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " Utc";

						case ("IsDirectory"):
							pathMode = true;
							if (t.__1539410377 == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "__1539410377";
							}
							return Path + "__1539410377";

						case ("FileExists"):
							pathMode = true;
							if (Prefix) {
								return "_2049591891." + Path + "_1278711427";
							}
							return Path + "_1278711427";

						case ("IsReadOnly"):
							pathMode = true;
							if (Prefix) {
								return "_2049591891." + Path + "IsReadOnly";
							}
							return Path + "IsReadOnly";

						case ("VisitPriority"):
							pathMode = true;
							if (Prefix) {
								return "_2049591891." + Path + "SortKey";
							}
							return Path + "SortKey";

						case ("IsArchive"):
							pathMode = true;
							// The attribute columns below follow the same pattern as FileExt:
							// "null" when the entry holds no value, otherwise the member path.
							if (t.ArchiveProperty == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "ArchiveProperty";
							}
							return Path + "ArchiveProperty";

						case ("IsCompressed"):
							pathMode = true;
							if (t.CompressedProperty == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "CompressedProperty";
							}
							return Path + "CompressedProperty";

						case ("IsDevice"):
							pathMode = true;
							if (t.DeviceProperty == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "DeviceProperty";
							}
							return Path + "DeviceProperty";

						case ("IsEncrypted"):
							pathMode = true;
							if (t.__1455719150 == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "__1455719150";
							}
							return Path + "__1455719150";

						case ("IsHidden"):
							pathMode = true;
							if (t._226531243 == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "_226531243";
							}
							return Path + "_226531243";

						case ("IsNormal"):
							pathMode = true;
							if (t.__1947635438 == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "__1947635438";
							}
							return Path + "__1947635438";

						case ("IsNotContentIndexed"):
							pathMode = true;
							if (t.__208263238 == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "__208263238";
							}
							return Path + "__208263238";

						case ("IsOffline"):
							pathMode = true;
							if (t._575200213 == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "_575200213";
							}
							return Path + "_575200213";

						case ("IsReparsePoint"):
							pathMode = true;
							if (t._685334087 == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "_685334087";
							}
							return Path + "_685334087";

						case ("IsSparseFile"):
							pathMode = true;
							if (t._258222084 == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "_258222084";
							}
							return Path + "_258222084";

						case ("IsSystem"):
							pathMode = true;
							if (t._1349288798 == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "_1349288798";
							}
							return Path + "_1349288798";

						case ("IsTemporary"):
							pathMode = true;
							if (t._1614066864 == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "_1614066864";
							}
							return Path + "_1614066864";

						case ("LastAccess"):
							bNull = false;
							pathMode = true;
							if (t.__2089201813 == null) {
								bNull = false;
								return "null";
							}
							return t.__2089201813.Value.ToString (@"yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " Utc";

						case ("LastStay"):
							pathMode = true;
							if (t.__1918805074 == null) {
								bNull = false;
								return "null";
							}
							if (Prefix) {
								return "_2049591891." + Path + "__1918805074";
							}
							return Path + "__1918805074";

						case ("LastVisit"):
							bNull = false;
							pathMode = true;
							if (t._380215588 == null) {
								bNull = false;
								return "null";
							}
							return t._380215588.Value.ToString (@"yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " Utc";

						case ("LastWrite"):
							bNull = false;
							pathMode = true;
							if (t._1879829469 == null) {
								bNull = false;
								return "null";
							}
							return t._1879829469.Value.ToString (@"yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " Utc";

						case ("FolderRef"):
							// A FolderRef without a related node cannot be expanded, so null is
							// returned and lastMode tells the caller not to use it.
							if (_using.RelatedNode==null) {
								lastMode = false;
								return null;
							}
							from ++;
							string f = _using.RelatedNode.TreeSource.Path;
							// The related source builds its paths from its own Path, so it is
							// temporarily set to continue this one: with Path "A." a nested FileID
							// becomes "A._232470418.Label".
							_using.RelatedNode.TreeSource.Path = Path + "_232470418.";
							string e;
							if ( FileSystemSyncView.IsInitialized) {
								if (Prefix) {
									// The double cast through object is required because ItemType
									// is only constrained to IFileEntry, not to RecordBase; it is
									// checked at run time. The nested call passes Prefix false so
									// the root prefix is added at most once, here.
									string s = _using.RelatedNode.TreeSource.BuildClause ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(object)t, _using.RelatedNode, false, ref from, ref pathMode, out bNull, out lastMode);
									// Only a path result gets the root prefix; a nested "null" or
									// timestamp value is returned as is.
									if (bNull) e = "_2049591891." + s; else
									 e = s;
								}
								else {
									e = _using.RelatedNode.TreeSource.BuildClause ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(object)t, _using.RelatedNode, false, ref from, ref pathMode, out bNull, out lastMode);
								}
							}
							else {
								if (Prefix) {
									string s = _using.RelatedNode.TreeSource.BuildClause ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(object)t, _using.RelatedNode, false, ref from , ref pathMode, out bNull, out lastMode);
									if (bNull) e = "_2049591891." + s; else
									 e = s;
								}
								else {
									e = _using.RelatedNode.TreeSource.BuildClause ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(object)t, _using.RelatedNode, false, ref from , ref pathMode, out bNull, out lastMode);
								}								
							}
							// Restores the related source's Path so later calls on that source are
							// not affected by this expansion.
							_using.RelatedNode.TreeSource.Path = f;
							// A nested result marked unusable is passed up as null rather than as
							// partial text.
							if (!lastMode) return null;
							return e;
					}
				}
				// Reached for a null Name or a name no case handles.
				lastMode = false;
				return "";
			}

#region LinqPath
			/// <summary>
			/// Finds the entry whose values BuildClause inspects by following the dot-separated
			/// property names in Path from item. With last true only the final property name is
			/// read, directly off item.
			/// </summary>
			protected ItemType ResolveItem(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, bool last) {
				// A blank Path means item is itself the entry; if it is not an ItemType, default
				// is returned.
				if (Path.Trim() == "") return item is ItemType entry ? entry : default(ItemType);
				// A trailing dot is dropped first, so "Folder.Parent." splits into "Folder" and
				// "Parent" with no empty segment.
				string[] StrArray =Path.TrimEnd('.').Split('.');
				object o =item;
				// A missing property name or a null value along the way throws
				// NullReferenceException from GetProperty's null result or from GetType.
				if (last) {
					PropertyInfo i = o.GetType().GetProperty(StrArray[StrArray.Length-1]);
					o = i.GetValue(o,null);
				}
				else {
					for (int i=0;i < StrArray.Length;i++) {
						PropertyInfo p =o.GetType().GetProperty(StrArray[i]);
						o =p.GetValue(o,null);
					}
				}
				// Any object that is not an ItemType, including null, gives default(ItemType).
				return o is ItemType found ? found : default(ItemType);				
			}
#endregion

			public void ApplyFilter(FilterExpression filter) {
				ApplyFilter(filter,false);
			}
			/// <summary>
			/// Sets FilterExpression, FilterPath and FilterPredicate for filter, building them or
			/// reusing a cached set; forceAttach rebuilds and replaces any cached entry.
			/// </summary>
			public void ApplyFilter(FilterExpression filter, bool forceAttach) {
				CurrentKey =filter;
				ArrayList cached;
				// A null filter is cached under defaultKey, since a dictionary key cannot be null.
				FilterExpression currentTableAttach =filter != null ? filter : defaultKey ;
				if (forceAttach || !CachedFilters.TryGetValue(currentTableAttach,out cached)) {
					cached = new ArrayList();
					Expression<Func<ItemType, bool>> eTTemp;
					if (filter != null) {
						// Reuses CombinedExpression's parameter so both bodies can be joined in
						// one lambda; bodies built on different parameter objects could not be
						// compiled together.
						ParameterExpression q =  CombinedExpression == null ? Expression.Parameter (typeof (ItemType), "d") : CombinedExpression.Parameters[0];
						Expression eT =filter.ToExpression (q , out FilterPath);
						Expression <Func <ItemType, Boolean>> eTTemp1 =Expression.Lambda<Func <ItemType, Boolean>>
							 (eT, new ParameterExpression[]{q});
						eTTemp =eTTemp1;
					}
					else eTTemp =null;	
							// Three outcomes: only the instance filter, combined OR not-hidden AND
							// the instance filter, or combined OR not-hidden alone.
							if (CombinedExpression ==null) {
								FilterExpression =eTTemp;
								FilterPredicate =FilterExpression == null ? null : FilterExpression.Compile () ;
							}
							else if (eTTemp   != null) {
								ParameterExpression q =  CombinedExpression.Parameters[0];
								// Entries whose IsHidden is false pass the combined part
								// regardless, giving (!d.IsHidden || combined) && filter.
								Expression eT =Expression.Not( Expression.PropertyOrField (q,"IsHidden"));
								BinaryExpression eT1 =Expression.OrElse( (eT),CombinedExpression.Body);
						FileQueryBase<ItemType> o = this;
						BinaryExpression  eT2=Expression.AndAlso( (eT1 ), eTTemp.Body);
						ParameterExpression[] d= new ParameterExpression[]{q};
								o.FilterExpression =Expression.Lambda<Func <ItemType, Boolean>> ((eT2), d) ;
								
								FilterPredicate =FilterExpression.Compile () ;
							}
							else {
								ParameterExpression q =  CombinedExpression.Parameters[0];
								// No instance filter, so only the (!d.IsHidden || combined) part
								// is applied.
								Expression eT =Expression.Not( Expression.PropertyOrField (q,"IsHidden"));
								BinaryExpression eT1 =Expression.OrElse( (eT),CombinedExpression.Body);
						FileQueryBase<ItemType> ef = this;
						BinaryExpression  eTReal= eT1;
								ef.FilterExpression =Expression.Lambda<Func <ItemType, Boolean>> ((eTReal), new ParameterExpression[]{q}) ;
								FilterPredicate =FilterExpression.Compile () ;
							}	
					// Stored in this fixed order; the cache-hit branch reads items 0, 1 and 2 back
					// in the same order.
					cached.Add(FilterExpression);
					cached.Add(FilterPath);
					cached.Add(FilterPredicate);
					// Add is only reached when the key is absent (not forced, or forced with no
					// entry); a forced rebuild of an existing key overwrites it.
					if (!forceAttach || !CachedFilters.ContainsKey(currentTableAttach)) CachedFilters.Add(currentTableAttach,cached);
					else CachedFilters[currentTableAttach] = cached;
				}
				else {
					FilterExpression =cached[0] as Expression<Func <ItemType, Boolean>>;
					FilterPath =cached[1] as string;
					FilterPredicate =cached[2] as Func <ItemType, Boolean>;
				}		
						// Recorded after the filter is in effect, whether it was rebuilt or taken
						// from the cache.
						LastKey = filter;
			}
			/// <summary>
			/// Adds filter to the combined expression shared by every instance with this ItemType
			/// and returns the path text that ToExpression reports; a null filter resets the
			/// combined state and returns "".
			/// </summary>
			public static string BuildCombinedFilter (FilterExpression filter) {
				if (filter == null) {
					// Cached instance filters embed the old combined body, so every change here
					// must drop them.
					if (CachedFilters != null) CachedFilters.Clear();
					CombinedExpression = null;
					CombinedPredicate =null;
					return "";
				}
				if (CachedFilters != null) CachedFilters.Clear();
				string temp;
				// The first filter starts a new lambda on parameter "d"; later ones are ANDed onto
				// the existing body with its own parameter.
				if (CombinedExpression ==null) {
					ParameterExpression q =  Expression.Parameter (typeof (ItemType), "d");
					Expression eT =filter.ToExpression (q , true, out temp);
					 Expression <Func <ItemType, Boolean>> xa =
						 Expression.Lambda<Func <ItemType, Boolean>>
						 (eT, new ParameterExpression[]{q});
						CombinedExpression =xa;
					CombinedPredicate =CombinedExpression.Compile () ;
				}
				else {
					ParameterExpression q =  CombinedExpression.Parameters[0];
					Expression eT =filter.ToExpression (q , true, out temp);
					BinaryExpression xa =Expression.AndAlso(CombinedExpression.Body ,eT); 
					Expression <Func <ItemType, Boolean>> xb =
						 Expression.Lambda<Func <ItemType, Boolean>>
						 (xa, new ParameterExpression[]{q});
					CombinedExpression =xb;
					CombinedPredicate =CombinedExpression.Compile () ;
				}
				// Only the path from the most recently added filter is returned.
				return temp;
			}
			/// <summary>
			/// Removes only the cached set for key; the current FilterExpression and
			/// FilterPredicate remain in use.
			/// </summary>
			public void RemoveFilter (FilterExpression key) { 
				CachedFilters.Remove(key);
			}
			/// <summary>
			/// Counts the entries of Source that pass the current filter, or all of them when none
			/// is set.
			/// </summary>
			public int CountItems () {
				try {
					if (FilterExpression == null) {
						return Source is IQueryable<ItemType> ? 
										(from  d in Source.AsQueryable ()
											select d).Count ()
										:
										(from  d in Source
											select d).Count () ;
					}
					// An IQueryable source gets the expression tree so its provider can translate
					// it; any other sequence is filtered in memory with the compiled predicate.
					return Source is IQueryable<ItemType> ? 
										(from  d in Source.AsQueryable ()
											select d).Where (FilterExpression).Count ()
										:
										(from  d in Source
											select d).Where (FilterPredicate).Count () ;
				}
				catch (Exception exp) { 
					// Any failure, such as a provider unable to translate the filter, is shown to
					// the user and reported as a count of 0.
					MessageBox.Show (exp.Message);
					return 0;
				}
			}
				/// <summary>
				/// Does nothing unless IsEditable is set; only a LINQ to SQL table or a
				/// List&lt;ItemType&gt; source is changed, other sources are left alone.
				/// </summary>
				public void InsertOnSubmit (ItemType entity) {
					if (IsEditable) {
						// On a LINQ to SQL table the insert stays pending until the owning
						// DataContext submits its changes.
						if (Source is ITable) (Source as ITable).InsertOnSubmit(entity);
						else
						 if (Source is List<ItemType>) (Source as List<ItemType>).Add(entity);
					}
				}
				/// <summary>
				/// Same rules as InsertOnSubmit: a table delete is pending until submitted, while a
				/// list entry is removed at once.
				/// </summary>
				public void DeleteOnSubmit3 (ItemType entity) {
					if (IsEditable) {
						if (Source is ITable) (Source as ITable).DeleteOnSubmit(entity);
						else
						 if (Source is List<ItemType>) (Source as List<ItemType>).Remove(entity);
					}
				}
				/// <summary>
				/// Changes Source as an IList only when IsLoadedEntitySet reports it as a loaded
				/// entity set; otherwise the call has no effect.
				/// </summary>
				public void AddIfLoaded (ItemType entity) {
					if (IsLoadedEntitySet(Source)) ((IList)Source).Add (entity);
				}
				public void RemoveIfLoaded (ItemType entity) {
					if (IsLoadedEntitySet(Source)) ((IList)Source).Remove(entity);
				}
		}
	}
}
