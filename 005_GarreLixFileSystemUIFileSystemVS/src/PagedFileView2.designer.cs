namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Linq;
	using System.Linq.Expressions;
	using System;

	public partial class PagedFileView2 : System.Windows.DependencyObject, IPagedDocument
	{
		public abstract partial class QueryTable<ItemType> : RecordLocator where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2
		{
			private static FilterExpression defaultFilter = new FilterParserState();
			protected static Dictionary<FilterExpression, System.Collections.ArrayList> filterCache = new Dictionary<FilterExpression, System.Collections.ArrayList>();
			protected static Dictionary<string, System.Collections.ArrayList> CompiledFilters = new Dictionary<string, System.Collections.ArrayList>(); 
			protected static System.Linq.Expressions.Expression<Func<ItemType, bool>> combinedExpression = null;
			protected static Func<ItemType, bool> combinedCompiled = null;

			public override string BuildPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int depth, ref bool usesMember, out bool hasValue, out bool matched)
			{
				hasValue = true;
				matched = true;
				ItemType d = ResolveEntity(item, false);
				switch (Name)
				{
					case "ApplicationID":
						usesMember = true;
						return "_2049591891." + Path + "Name2";
					case "FileID":
						usesMember = true;
						return "_2049591891." + Path + "Label";
					case "AssocWeight":
						usesMember = true;
						if (!d.Size.HasValue)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "Size";
					case "CmdLineParameters":
						usesMember = true;
						if (d.Path2 == null)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "Path2";
					case "RunAsAdmin":
						usesMember = true;
						if (!d.IsSelected.HasValue)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "IsSelected";
					default:
						matched = false;
						return "";
				}
			}
			public override string BuildPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int depth, ref bool usesMember, out bool hasValue, out bool matched)
			{
				return BuildPath(item, node, true, ref depth, ref usesMember, out hasValue, out matched);
			}
			public override string BuildPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool usesMember, out bool hasValue, out bool matched)
			{
				hasValue = true;
				matched = true;
				GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase by = item;
				ItemType d = ResolveEntity(by, node.Options != null ? node.Options.LastOnly : false);
				string Exp, Temp;

				if (CodeTables.CodeTable87 == null)
				{
					Dictionary<string, int> table = new Dictionary<string, int>(7);
					table.Add("ApplicationID", 0);
					table.Add("FileID", 1);
					table.Add("AssocWeight", 2);
					table.Add("CmdLineParameters", 3);
					table.Add("RunAsAdmin", 4);
					table.Add("DataProcApplicationRef", 5);
					table.Add("FileImageRef", 6);
					CodeTables.CodeTable87 = table;
				}
				int index;
				if (node.Name != null && CodeTables.CodeTable87.TryGetValue(node.Name, out index))
				{
					switch (index)
					{
						default: break;
						case 0:
							usesMember = true;
							if (Prefix)
								return "_2049591891." + Path + "Name2";
							else return Path + "Name2";
						case 1:
							usesMember = true;
							if (Prefix)
								return "_2049591891." + Path + "Label";
							else return Path + "Label";
						case 2:
							usesMember = true;
							if (!d.Size.HasValue)
							{
								hasValue = false;
								return "null";
							}
							if (Prefix)
								return "_2049591891." + Path + "Size";
							else return Path + "Size";
						case 3:
							usesMember = true;
							if (d.Path2 == null)
							{
								hasValue = false;
								return "null";
							}
							if (Prefix)
								return "_2049591891." + Path + "Path2";
							else return Path + "Path2";
						case 4:
							usesMember = true;
							if (!d.IsSelected.HasValue)
							{
								hasValue = false;
								return "null";
							}
							if (Prefix)
								return "_2049591891." + Path + "IsSelected";
							else return Path + "IsSelected";
						case 5:
							if (node.ChildNode == null)
							{
								matched = false;
								return null;
							}
							depth++;
							node.ChildNode.FileRecords.Path = Path + "__1933373991.";
							if (FileSystemSyncView.IsInitialized)
							{
								if (Prefix)
								{
									Exp = node.ChildNode.FileRecords.BuildPath(d, node.ChildNode, false, ref depth, ref usesMember, out hasValue, out matched);
									if (hasValue)
										Temp = "_2049591891." + Exp;
									else Temp = Exp;
								}
								else Temp = node.ChildNode.FileRecords.BuildPath(d, node.ChildNode, false, ref depth, ref usesMember, out hasValue, out matched);
							}
							else
							{
								if (Prefix)
								{
									Exp = node.ChildNode.FileRecords.BuildPath(d, node.ChildNode, false, ref depth, ref usesMember, out hasValue, out matched);
									if (hasValue)
										Temp = "_2049591891." + Exp;
									else Temp = Exp;
								}
								else Temp = node.ChildNode.FileRecords.BuildPath(d, node.ChildNode, false, ref depth, ref usesMember, out hasValue, out matched);
							}
							if (!matched)
							{
								return null;
							}
							return Temp;
						case 6:
							if (node.ChildNode == null)
							{
								matched = false;
								return null;
							}
							depth++;
							node.ChildNode.FileRecords.Path = Path + "_1611905441.";
							if (FileSystemSyncView.IsInitialized)
							{
								if (Prefix)
								{
									Exp = node.ChildNode.FileRecords.BuildPath(d, node.ChildNode, false, ref depth, ref usesMember, out hasValue, out matched);
									if (hasValue)
										Temp = "_2049591891." + Exp;
									else Temp = Exp;
								}
								else Temp = node.ChildNode.FileRecords.BuildPath(d, node.ChildNode, false, ref depth, ref usesMember, out hasValue, out matched);
							}
							else
							{
								if (Prefix)
								{
									Exp = node.ChildNode.FileRecords.BuildPath(d, node.ChildNode, false, ref depth, ref usesMember, out hasValue, out matched);
									if (hasValue)
										Temp = "_2049591891." + Exp;
									else Temp = Exp;
								}
								else Temp = node.ChildNode.FileRecords.BuildPath(d, node.ChildNode, false, ref depth, ref usesMember, out hasValue, out matched);
							}
							if (!matched)
							{
								return null;
							}
							return Temp;
					}
				}

				matched = false;
				return "";
			}

			protected ItemType ResolveEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, bool last)
			{
				if (Path.Trim() == "") return item as ItemType;
				string[] segments = Path.TrimEnd('.').Split('.');
				object Temp = item;
				if (last)
				{
					PropertyInfo d = Temp.GetType().GetProperty(segments[segments.Length - 1]);
					Temp = d.GetValue(Temp, null);
				}
				else
				{
					for (int i = 0; i < segments.Length; i++)
					{
						PropertyInfo d = Temp.GetType().GetProperty(segments[i]);
						Temp = d.GetValue(Temp, null);
					}
				}
				return Temp as ItemType;
			}

			public void SetFilter(FilterExpression filter) { SetFilter(filter, false); }
			public void SetFilter(FilterExpression filter, bool Override)
			{
				BaseFilter = filter;
				System.Collections.ArrayList entry;
				FilterExpression key = (filter == null) ? defaultFilter : filter;
				if (Override || (!filterCache.TryGetValue(key, out entry)))
				{
					entry = new System.Collections.ArrayList();
					System.Linq.Expressions.Expression<Func<ItemType, bool>> lambda;
					if (filter != null)
					{
						System.Linq.Expressions.ParameterExpression parameter = (combinedExpression == null) ? Expression.Parameter(typeof(ItemType), "d") : combinedExpression.Parameters[0];
						var body = filter.ToExpression(parameter, out SourceKey);
						lambda = Expression.Lambda<Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] { parameter });
					}
					else lambda = null;

					if(combinedExpression==null) {
						PredicateExpression = lambda;
						Predicate = (PredicateExpression == null) ? null : PredicateExpression.Compile();
					}
					else if (lambda != null)
					{
						System.Linq.Expressions.ParameterExpression parameter = combinedExpression.Parameters[0];
						var notHidden = System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.PropertyOrField(parameter, "IsHidden"));
						var visibleOrMatch = System.Linq.Expressions.Expression.OrElse(notHidden, combinedExpression.Body);
						PredicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(visibleOrMatch, lambda.Body), new System.Linq.Expressions.ParameterExpression[] { parameter });
						Predicate = PredicateExpression.Compile();
					}
					else
					{
						System.Linq.Expressions.ParameterExpression parameter = combinedExpression.Parameters[0];
						var notHidden = System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.PropertyOrField(parameter, "IsHidden"));
						var visibleOrMatch = System.Linq.Expressions.Expression.OrElse(notHidden, combinedExpression.Body);
						PredicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(visibleOrMatch, new System.Linq.Expressions.ParameterExpression[] { parameter });
						Predicate = PredicateExpression.Compile();
					}
					entry.Add(PredicateExpression);
					entry.Add(SourceKey);
					entry.Add(Predicate);
					if (!Override|| !filterCache.ContainsKey(key))
						filterCache.Add(key, entry);
					else filterCache[key] = entry;
				}
				else
				{
					PredicateExpression = entry[0] as System.Linq.Expressions.Expression<Func<ItemType, bool>>;
					SourceKey = entry[1] as string;
					Predicate = entry[2] as Func<ItemType, bool>;
				}
				ExtraFilter = filter;
			}

			public static string AppendFilter(FilterExpression filter)
			{
				if (filter == null)
				{
					if (filterCache != null) filterCache.Clear();
					combinedExpression = null;
					combinedCompiled = null;

					return "";
				}

				if (filterCache != null) filterCache.Clear();
				string description;

				if (combinedExpression == null)
				{
					System.Linq.Expressions.ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
					var body = filter.ToExpression(parameter, true, out description);
					combinedExpression = Expression.Lambda<Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] { parameter });
					combinedCompiled = combinedExpression.Compile();
				}
				else
				{
					System.Linq.Expressions.ParameterExpression parameter = combinedExpression.Parameters[0];
					var body = filter.ToExpression(parameter, true, out description);
					var combined = System.Linq.Expressions.Expression.AndAlso(combinedExpression.Body, body);
					combinedExpression = Expression.Lambda<Func<ItemType, bool>>(combined, new System.Linq.Expressions.ParameterExpression[] { parameter });
					combinedCompiled = combinedExpression.Compile();
				}

				return description;
			}

			public void RemoveFilter(FilterExpression key)
			{
				filterCache.Remove(key);
			}

			public int CountMatches()
			{
				try
				{
					if (PredicateExpression == null) return ((Source as System.Linq.IQueryable<ItemType>) != null) ? ((Source as System.Linq.IQueryable<ItemType>).AsQueryable().Select(d => d)).Count() : ((IEnumerable<ItemType>)Source).Select(d => d).Count();
					return ((Source as System.Linq.IQueryable<ItemType>) != null) ? (((Source as System.Linq.IQueryable<ItemType>).AsQueryable().Select(d => d)).Where(PredicateExpression)).Count() : (((IEnumerable<ItemType>)Source).Select(d => d).Where(Predicate)).Count();
				}
				catch (Exception ex)
				{
					// Show exception
					System.Windows.MessageBox.Show(ex.Message);
					return 0;
				}
			}

			public void InsertOnSubmit(ItemType item)
			{
				if (IsQueryable == true)
				{
					if ((Source as System.Data.Linq.Table<ItemType>) != null) (Source as System.Data.Linq.Table<ItemType>).InsertOnSubmit(item);
					else if ((Source as List<ItemType>) != null) (Source as List<ItemType>).Add(item);
				}
			}

			public void DeleteOnSubmit14(ItemType item)
			{
				if (IsQueryable == true)
				{
					if ((Source as System.Data.Linq.Table<ItemType>) != null) (Source as System.Data.Linq.Table<ItemType>).DeleteOnSubmit(item);
					else if ((Source as List<ItemType>) != null) (Source as List<ItemType>).Remove(item);
				}
			}

			public void AddIfLoaded(ItemType item)
			{
				if ((Source as System.Data.Linq.EntitySet<ItemType>) != null)
				{
					System.Data.Linq.EntitySet<ItemType> set = Source as System.Data.Linq.EntitySet<ItemType>;
					if (set.HasLoadedOrAssignedValues) set.Add(item);
				}
			}

			public void RemoveIfLoaded(ItemType item)
			{
				if ((Source as System.Data.Linq.EntitySet<ItemType>) != null)
				{
					System.Data.Linq.EntitySet<ItemType> d = Source as System.Data.Linq.EntitySet<ItemType>;
					if (d.HasLoadedOrAssignedValues) d.Remove(item);
				}
			}
			public override GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2 FindRecord(string name, string label)
			{
				ItemType d;
				if (combinedExpression == null)
					d = Source.Where(x => x.Name2 == name && x.Label == label && !x.IsDeleted).SingleOrDefault();
				else if ((Source as System.Linq.IQueryable<ItemType>) != null)
					d = (Source as System.Linq.IQueryable<ItemType>).AsQueryable().Where(x => x.Name2 == name && x.Label == label && !x.IsDeleted).Where(combinedExpression).SingleOrDefault();
				else
					d = Source.Where(x => x.Name2 == name && x.Label == label && !x.IsDeleted).Where(combinedCompiled).SingleOrDefault();
				return d;
			}

		}

		public partial class FileIdSource<ItemType> : QueryTable<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2
		{
			private static Func<ItemType, string> IdSelector;
			private static Func<ItemType, string> TextSelector;
			protected string[] SelectedNames = null;
			public FileIdSource(string[] names)
			{
				SelectedNames = names;
			}

			public override IQueryCopy Clone()
			{
				return new FileIdSource<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
