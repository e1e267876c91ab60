namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System;
	
	public partial class FileListView9 : System.Windows.DependencyObject, IPagedDocument
	{
		
		public static readonly System.Windows.DependencyProperty CaptionProperty =
			System.Windows.DependencyProperty.Register("Caption", typeof(string), typeof(FileListView9), new System.Windows.UIPropertyMetadata(null));
		
		public static readonly System.Windows.DependencyProperty NameProperty =
			System.Windows.DependencyProperty.Register("Name", typeof(string), typeof(FileListView9), new System.Windows.UIPropertyMetadata(null));
		
		public static readonly System.Windows.DependencyProperty LocationProperty =
			System.Windows.DependencyProperty.Register("Location", typeof(string), typeof(FileListView9), new System.Windows.UIPropertyMetadata(null));
		
		public static readonly System.Windows.DependencyProperty PageCountProperty =
			System.Windows.DependencyProperty.Register("PageCount", typeof(int), typeof(FileListView9), new System.Windows.UIPropertyMetadata(default(int), delegate(System.Windows.DependencyObject o, System.Windows.DependencyPropertyChangedEventArgs e)
			{
				(o as FileListView9).PageCount = (int)e.NewValue;
			}));
		
		public static readonly System.Windows.DependencyProperty IsActiveProperty =
			System.Windows.DependencyProperty.Register("IsActive", typeof(bool), typeof(FileListView9), new System.Windows.UIPropertyMetadata(true));
		
		public static readonly System.Windows.Input.RoutedCommand PreviousPageCommand = new System.Windows.Input.RoutedCommand("PreviousPageCommand", typeof(FileListView9));

		public static readonly System.Windows.Input.RoutedCommand NextPageCommand = new System.Windows.Input.RoutedCommand("NextPageCommand", typeof(FileListView9));

		public static readonly System.Windows.Input.RoutedCommand FirstPageCommand = new System.Windows.Input.RoutedCommand("FirstPageCommand", typeof(FileListView9));

		public static readonly System.Windows.Input.RoutedCommand LastPageCommand = new System.Windows.Input.RoutedCommand("LastPageCommand", typeof(FileListView9));

		public static readonly System.Windows.Input.RoutedCommand ReloadCommand = new System.Windows.Input.RoutedCommand("ReloadCommand", typeof(FileListView9));
		
		private static FilterExpression sharedContext = null;
		
		private static global::System.Collections.Generic.Dictionary<string, TempItem> queryCache = new global::System.Collections.Generic.Dictionary<string, TempItem>();
		
		public class ChildSelector : IQueryCopy
		{
			
			public override string FilterKey
			{
				get
				{
					return "__2034749623";
				}
			}
			
			public override string FilterLabel
			{
				get
				{
					return "__2034749623";
				}
			}
			
			public override FilterExpression CreateNode()
			{
				return null;
			}
			
			private FileNode[] clauses = null;
			
			public ChildSelector(FileNode[] nodes)
			{
				this.clauses = nodes;
			}
			
			public override IQueryCopy Clone()
			{
				return new FileListView9.ChildSelector(this.clauses) {ParameterExpr=this.ParameterExpr};
			}
			
			public override string Match(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int index, ref bool isMember, out bool hasValue, out bool success)
			{
				success = true;
				hasValue = true;
				index = (index + 1);
				return "";
			}
			
			public override string Match(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int index, ref bool isMember, out bool hasValue, out bool success)
			{
				index = (index + 1);
				return node.ParentNode.DataSource.Match(item, node.ParentNode, ref index, ref isMember, out hasValue, out success);
			}
			
			public override string BuildClause(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int index, ref bool isMember, out bool hasValue, out bool success)
			{
				index = (index + 1);
				return node.ParentNode.DataSource.BuildClause(item, node.ParentNode, Prefix, ref index, ref isMember, out hasValue, out success);
			}
		}
		
		public abstract class FileQueryBase<ItemType> : FileListView10.FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			
			public override string FilterKey
			{
				get
				{
					return "__2034749623";
				}
			}
			
			public override string FilterLabel
			{
				get
				{
					return "__2034749623";
				}
			}
			
			public FileQueryBase() : 
					base()
			{
			}
			
			public override FilterExpression CreateNode()
			{
				return new MediaCriteria2();
			}
			
			public override string Match(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int index, ref bool isMember, out bool hasValue, out bool success)
			{
				hasValue = true;
				success = true;
				ItemType d = this.ResolveItem(item, false);
				switch (Name)
				{
					case "FileID":
						isMember = true;
						return ("_2049591891." + (Path + "__390303800"));
					case "MediaUri":
						isMember = true;
						return ("_2049591891." + (Path + "__1393520307"));
					case "MediaCopyright":
						isMember = true;
						if ((d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).__147452562 == null)
						{
							hasValue = false;
							return "null";
						}
						return ("_2049591891." + (Path + "__147452562"));
					case "MediaDescription":
						isMember = true;
						if ((d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)._1679200658 == null)
						{
							hasValue = false;
							return "null";
						}
						return ("_2049591891." + (Path + "_1679200658"));
					case "MediaRating":
						isMember = true;
						if ((d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).__592675569.HasValue == false)
						{
							hasValue = false;
							return "null";
						}
						return ("_2049591891." + (Path + "__592675569"));
				}
				return base.Match(item, Name, ref index, ref isMember, out hasValue, out success);
			}
			
			public override string Match(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int index, ref bool isMember, out bool hasValue, out bool success)
			{
				return this.BuildClause(item, node, true, ref index, ref isMember, out hasValue, out success);
			}
			
			public override string BuildClause(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int index, ref bool isMember, out bool hasValue, out bool success)
			{
				hasValue = true;
				success = true;
				ItemType d = this.ResolveItem(item, ((node.ReferenceNode != null) 
								&& node.ReferenceNode.IsEntityReference));
				switch (node.Name)
				{
					case "FileID":
						isMember = true;
						if (Prefix)
							return ("_2049591891." + (Path + "__390303800"));
						return (Path + "__390303800");
					case "MediaUri":
						isMember = true;
						if (Prefix)
							return ("_2049591891." + (Path + "__1393520307"));
						return (Path + "__1393520307");
					case "MediaCopyright":
						isMember = true;
						if ((d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).__147452562 == null)
						{
							hasValue = false;
							return "null";
						}
						if (Prefix)
							return ("_2049591891." + (Path + "__147452562"));
						return (Path + "__147452562");
					case "MediaDescription":
						isMember = true;
						if ((d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)._1679200658 == null)
						{
							hasValue = false;
							return "null";
						}
						if (Prefix)
							return ("_2049591891." + (Path + "_1679200658"));
						return (Path + "_1679200658");
					case "MediaRating":
						isMember = true;
						if ((d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).__592675569.HasValue == false)
						{
							hasValue = false;
							return "null";
						}
						if (Prefix)
							return ("_2049591891." + (Path + "__592675569"));
						return (Path + "__592675569");
				}
				return base.BuildClause(item, node, Prefix, ref index, ref isMember, out hasValue, out success);
			}
		}
		
		public class EmptySelector<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			
			protected string[] names = null;
			
			public EmptySelector(string[] names)
			{
				this.names = names;
			}
			
			public override IQueryCopy Clone()
			{
				return new FileListView9.EmptySelector<ItemType>(this.names) {ParameterExpr=this.ParameterExpr};
			}
			
			public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entity, out bool success)
			{
				global::System.Collections.Generic.IEnumerable<ItemType> e;
				if (QueryContext.IsAscending)
				{
					if ((Source is IQueryable<ItemType>))
					{
						IQueryable<ItemType> q = ((IQueryable<ItemType>)(Source));
						ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
						e = q.OrderBy(((Expression<Func<ItemType, string>>)(Expression.Lambda<Func<ItemType, string>>(Expression.Property(Expression.TypeAs(d, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___390303800", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new Type[0], null)), d))));
					}
					else
					{
						e = Source.OrderBy(delegate(ItemType d)
						{
							return ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).__390303800;
						});
					}
				}
				else
				{
					if ((Source is IQueryable<ItemType>))
					{
						IQueryable<ItemType> q = ((IQueryable<ItemType>)(Source));
						ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
						e = q.OrderByDescending(((Expression<Func<ItemType, string>>)(Expression.Lambda<Func<ItemType, string>>(Expression.Property(Expression.TypeAs(d, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___390303800", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new Type[0], null)), d))));
					}
					else
					{
						e = Source.OrderByDescending(delegate(ItemType d)
						{
							return ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).__390303800;
						});
					}
				}
				if (QueryContext.ParentNode != null)
				{
					QueryContext.ParentNode.Appender.AppendChain<ItemType>(ref e, out success);
					if (success == false)
					{
						return null;
					}
				}
				if (((names != null) 
							&& (names.Length > 0)))
				{
					FileNode[] childProperties3 = this.QueryContext.ChildNodes;
					global::System.Collections.Generic.IEnumerable<FileNode> stemChildProperties = childProperties3.Where(delegate(FileNode d)
					{
						return names.Contains(d.Name);
					});
					FileNode[] optimizeParentProperties = this.QueryContext.ParentNodes;
					foreach (FileNode node in stemChildProperties)
					{
						if (((node.IsEntityReference == false) 
									&& ((node.ReferenceNode == null) 
									|| (node.ReferenceNode.IsEntityReference == false))))
						{
							bool chk = false;
							foreach (FileNode p in optimizeParentProperties)
							{
								if ((p.Name == node.Name))
								{
									chk = true;
									break;
								}
							}
							if ((chk == false))
							{
								AppendResult appendResult;
								node.Appender.Append<ItemType>(ref e, new Nullable<bool>(this.QueryContext.IsAscending), out appendResult, out success);
								if (success == false)
								{
									return null;
								}
							}
						}
					}
				}
				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> filterFunc = null;
				Func<ItemType, bool> combinedFunc = null;
				ParameterExpression param;
				if ((this.FilterExpression != null))
				{
					param = this.FilterExpression.Parameters[0];
				}
				else
				{
					if ((this.parameter == null))
					{
						this.parameter = Expression.Parameter(typeof(ItemType), "d");
					}
					param = this.parameter;
				}
				this.BuildPredicate(entity, this.names, param, out filterExpr, out filterFunc, out success);
				if (success == false)
				{
					return null;
				}
				if ((this.FilterExpression != null))
				{
					if ((filterExpr != null))
					{
						BinaryExpression combinedBody = Expression.AndAlso(filterExpr.Body, this.FilterExpression.Body);
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(combinedBody, new ParameterExpression[] {
								param});
						combinedFunc = delegate(ItemType d)
						{
							return (filterFunc(d) 
										&& this.FilterPredicate(d));
						};
					}
					else
					{
						filterExpr = this.FilterExpression;
						filterFunc = this.FilterPredicate;
					}
				}
				if ((filterExpr != null))
				{
					if ((e is IQueryable<ItemType>))
					{
						e = ((IQueryable<ItemType>)(e)).Where(filterExpr);
					}
					else
					{
						e = e.Where((combinedFunc ?? filterFunc));
					}
				}
				return e;
			}
		}
		
		public class UriOrderedFilter<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			
			protected string[] names = null;
			
			public UriOrderedFilter(string[] names)
			{
				this.names = names;
			}
			
			public override IQueryCopy Clone()
			{
				return new FileListView9.UriOrderedFilter<ItemType>(this.names) {ParameterExpr=this.ParameterExpr};
			}
			
			public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entity, out bool success)
			{
				global::System.Collections.Generic.IEnumerable<ItemType> e;
				if (QueryContext.IsAscending)
				{
					if ((Source is IQueryable<ItemType>))
					{
						IQueryable<ItemType> q = ((IQueryable<ItemType>)(Source));
						ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
						e = q.OrderBy(((Expression<Func<ItemType, string>>)(Expression.Lambda<Func<ItemType, string>>(Expression.Property(Expression.TypeAs(d, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).GetMethod("get___1393520307", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new Type[0], null)), d))));
					}
					else
					{
						e = Source.OrderBy(delegate(ItemType d)
						{
							return (d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).__1393520307;
						});
					}
				}
				else
				{
					if ((Source is IQueryable<ItemType>))
					{
						IQueryable<ItemType> q = ((IQueryable<ItemType>)(Source));
						ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
						e = q.OrderByDescending(((Expression<Func<ItemType, string>>)(Expression.Lambda<Func<ItemType, string>>(Expression.Property(Expression.TypeAs(d, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).GetMethod("get___1393520307", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new Type[0], null)), d))));
					}
					else
					{
						e = Source.OrderByDescending(delegate(ItemType d)
						{
							return (d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).__1393520307;
						});
					}
				}
				if (QueryContext.ParentNode != null)
				{
					QueryContext.ParentNode.Appender.AppendChain<ItemType>(ref e, out success);
					if (success == false)
					{
						return null;
					}
				}
				if (((names != null) 
							&& (names.Length > 0)))
				{
					FileNode[] childProperties4 = this.QueryContext.ChildNodes;
					global::System.Collections.Generic.IEnumerable<FileNode> stemChildProperties = childProperties4.Where(delegate(FileNode d)
					{
						return names.Contains(d.Name);
					});
					FileNode[] optimizeParentProperties = this.QueryContext.ParentNodes;
					foreach (FileNode node in stemChildProperties)
					{
						if (((node.IsEntityReference == false) 
									&& ((node.ReferenceNode == null) 
									|| (node.ReferenceNode.IsEntityReference == false))))
						{
							bool chk = false;
							foreach (FileNode p in optimizeParentProperties)
							{
								if ((p.Name == node.Name))
								{
									chk = true;
									break;
								}
							}
							if ((chk == false))
							{
								AppendResult appendResult;
								node.Appender.Append<ItemType>(ref e, new Nullable<bool>(this.QueryContext.IsAscending), out appendResult, out success);
								if (success == false)
								{
									return null;
								}
							}
						}
					}
				}
				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> filterFunc = null;
				Func<ItemType, bool> combinedFunc = null;
				ParameterExpression param;
				if ((this.FilterExpression != null))
				{
					param = this.FilterExpression.Parameters[0];
				}
				else
				{
					if ((this.parameter == null))
					{
						this.parameter = Expression.Parameter(typeof(ItemType), "d");
					}
					param = this.parameter;
				}
				this.BuildPredicate(entity, this.names, param, out filterExpr, out filterFunc, out success);
				if (success == false)
				{
					return null;
				}
				if ((this.FilterExpression != null))
				{
					if ((filterExpr != null))
					{
						BinaryExpression combinedBody = Expression.AndAlso(filterExpr.Body, this.FilterExpression.Body);
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(combinedBody, new ParameterExpression[] {
								param});
						combinedFunc = delegate(ItemType d)
						{
							return (filterFunc(d) 
										&& this.FilterPredicate(d));
						};
					}
					else
					{
						filterExpr = this.FilterExpression;
						filterFunc = this.FilterPredicate;
					}
				}
				if ((filterExpr != null))
				{
					if ((e is IQueryable<ItemType>))
					{
						e = ((IQueryable<ItemType>)(e)).Where(filterExpr);
					}
					else
					{
						e = e.Where((combinedFunc ?? filterFunc));
					}
				}
				return e;
			}
		}
		
		public partial class ChainedFilter<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			
			protected string[] FilterNames = null;
			
			public ChainedFilter(string[] names)
			{
				this.FilterNames = names;
			}
			
			public override IQueryCopy Clone()
			{
				return new FileListView9.ChainedFilter<ItemType>(this.FilterNames) {ParameterExpr=this.ParameterExpr};
			}
		}
	}
}
#pragma warning restore 1591
