#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    
    
    public partial class FileListView6 : System.Windows.DependencyObject, GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument {
        
        public partial class NullableFlagFileFilter<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: the root's IsArchive (__834638788).
            protected override string[] SortFields { get { return new[] { "IsArchive" }; } }

            public override System.Collections.Generic.IEnumerable<ItemType> ExecuteQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok) {
                System.Collections.Generic.IEnumerable<ItemType> result;
                PrimaryFilterScope scope = new PrimaryFilterScope();
                scope.Owner = this;
                ok = true;
                {
                    if ((this.QueryContext.SortAscending != false)) {
                        if ((Source as System.Linq.IQueryable<ItemType>) != null) {
                            result = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).ArchiveProperty);
                        }
                        else {
                            result = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(Source, new System.Func<ItemType, System.Nullable<bool>>(SelectPrimaryKey));
                        }
                    }
                    else {
                        if ((Source as System.Linq.IQueryable<ItemType>) != null) {
                            result = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).ArchiveProperty);
                        }
                        else {
                            result = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(Source, new System.Func<ItemType, System.Nullable<bool>>(SelectPrimaryKeyAlt));
                        }
                    }
                    if ((this.QueryContext.ParentOrderField != null)) {
                        this.QueryContext.ParentOrderField.SortAction.Apply<ItemType>(ref result, out ok);
                        if ((ok == false)) {
                            return null;
                        }
                    }
                    if (((FileNames != null) 
                                && (FileNames.Length > 0))) {
                        System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> matchingFields = System.Linq.Enumerable.Where<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode>(this.QueryContext.Fields, new System.Func<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode, bool>(this.ContainsFileName));
                        GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] selectedOrderFields = this.QueryContext.SelectedOrderFields;
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode field in matchingFields) {
                            if ((field.IsExcluded != false)) {
                                continue;
                            }
                            if (((field.ReferencedField != null) 
                                        && (field.ReferencedField.IsExcluded != false))) {
                                continue;
                            }
                            bool skip;
                            skip = false;
                            foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode selOrderFld in selectedOrderFields) {
                                if ((selOrderFld.Name == field.Name)) {
                                    skip = true;
                                    break;
                                }
                            }
                            if ((skip == false)) {
                                GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
                                field.SortAction.Append<ItemType>(ref result, ((bool?)(this.QueryContext.SortAscending)), out appendResult, out ok);
                                if ((ok == false)) {
                                    return null;
                                }
                            }
                        }
                    }
                    System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr = null;
                    scope.Predicate = null;
                    System.Func<ItemType, bool> combinedPredicate = null;
                    System.Linq.Expressions.ParameterExpression filterParam;
                    if ((this.FilterExpression != null)) {
                        filterParam = this.FilterExpression.Parameters[0];
                    }
                    else {
                        if ((this.FilterParameter == null)) {
                            this.FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        }
                        filterParam = this.FilterParameter;
                    }
                    this.BuildFilter(entry, FileNames, filterParam, out filterExpr, out scope.Predicate, out ok);
                    if ((ok == false)) {
                        return null;
                    }
                    if ((this.FilterExpression != null)) {
                        if ((filterExpr != null)) {
                            System.Linq.Expressions.Expression<System.Func<ItemType, bool>> combinedExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, this.FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] {
                                        filterParam});
                            combinedPredicate = new System.Func<ItemType, bool>(scope.Matches);
                            filterExpr = combinedExpr;
                        }
                        else {
                            filterExpr = this.FilterExpression;
                            scope.Predicate = this.FilterPredicate;
                        }
                    }
                    if ((filterExpr != null)) {
                        if ((result as System.Linq.IQueryable<ItemType>) != null) {
                            result = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(result), filterExpr);
                        }
                        else {
                            result = System.Linq.Enumerable.Where<ItemType>(result, (combinedPredicate ?? scope.Predicate));
                        }
                    }
                }
                return result;
            }

            private static System.Nullable<bool> SelectPrimaryKey(ItemType d) {
                return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).ArchiveProperty;
            }

            private static System.Nullable<bool> SelectPrimaryKeyAlt(ItemType d) {
                return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).ArchiveProperty;
            }

            private bool ContainsFileName(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode d) {
                return System.Linq.Enumerable.Contains<string>(FileNames, d.Name);
            }

            [System.Diagnostics.DebuggerNonUserCode()]
            private class PrimaryFilterScope {
                
                public System.Func<ItemType, bool> Predicate;
                
                public NullableFlagFileFilter<ItemType> Owner;
                
                public PrimaryFilterScope() {
                }
                
                public bool Matches(ItemType d) {
                    return (this.Predicate(d) && this.Owner.FilterPredicate(d));
                }
            }
        }
        
        public class SecondaryQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: the root's IsCompressed (__1149270320).
            protected override string[] SortFields { get { return new[] { "IsCompressed" }; } }
            
            protected string[] FileNames;
            
            public SecondaryQuery(string[] fileNames) {
                this.FileNames = fileNames;
            }
            
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.SecondaryQuery<ItemType>(this.FileNames) {
                        ParameterExpr = this.ParameterExpr};
            }

            public override System.Collections.Generic.IEnumerable<ItemType> ExecuteQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok) {
                System.Collections.Generic.IEnumerable<ItemType> result;
                SecondaryFilterScope scope = new SecondaryFilterScope();
                scope.Owner = this;
                ok = true;
                {
                    if ((this.QueryContext.SortAscending != false)) {
                        if ((Source as System.Linq.IQueryable<ItemType>) != null) {
                            result = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).CompressedProperty);
                        }
                        else {
                            result = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(Source, new System.Func<ItemType, System.Nullable<bool>>(SelectSecondaryKey));
                        }
                    }
                    else {
                        if ((Source as System.Linq.IQueryable<ItemType>) != null) {
                            result = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).CompressedProperty);
                        }
                        else {
                            result = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(Source, new System.Func<ItemType, System.Nullable<bool>>(SelectSecondaryKeyAlt));
                        }
                    }
                    if ((this.QueryContext.ParentOrderField != null)) {
                        this.QueryContext.ParentOrderField.SortAction.Apply<ItemType>(ref result, out ok);
                        if ((ok == false)) {
                            return null;
                        }
                    }
                    if (((FileNames != null) 
                                && (FileNames.Length > 0))) {
                        System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> matchingFields = System.Linq.Enumerable.Where<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode>(this.QueryContext.Fields, new System.Func<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode, bool>(this.ContainsSecondaryFileName));
                        GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] selectedOrderFields = this.QueryContext.SelectedOrderFields;
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode field in matchingFields) {
                            if ((field.IsExcluded != false)) {
                                continue;
                            }
                            if (((field.ReferencedField != null) 
                                        && (field.ReferencedField.IsExcluded != false))) {
                                continue;
                            }
                            bool skip;
                            skip = false;
                            foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode selOrderFld in selectedOrderFields) {
                                if ((selOrderFld.Name == field.Name)) {
                                    skip = true;
                                    break;
                                }
                            }
                            if ((skip == false)) {
                                GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
                                field.SortAction.Append<ItemType>(ref result, ((bool?)(this.QueryContext.SortAscending)), out appendResult, out ok);
                                if ((ok == false)) {
                                    return null;
                                }
                            }
                        }
                    }
                    System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr = null;
                    scope.Predicate = null;
                    System.Func<ItemType, bool> combinedPredicate = null;
                    System.Linq.Expressions.ParameterExpression filterParam;
                    if ((this.FilterExpression != null)) {
                        filterParam = this.FilterExpression.Parameters[0];
                    }
                    else {
                        if ((this.FilterParameter == null)) {
                            this.FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        }
                        filterParam = this.FilterParameter;
                    }
                    this.BuildFilter(entry, FileNames, filterParam, out filterExpr, out scope.Predicate, out ok);
                    if ((ok == false)) {
                        return null;
                    }
                    if ((this.FilterExpression != null)) {
                        if ((filterExpr != null)) {
                            System.Linq.Expressions.Expression<System.Func<ItemType, bool>> combinedExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, this.FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] {
                                        filterParam});
                            combinedPredicate = new System.Func<ItemType, bool>(scope.Matches);
                            filterExpr = combinedExpr;
                        }
                        else {
                            filterExpr = this.FilterExpression;
                            scope.Predicate = this.FilterPredicate;
                        }
                    }
                    if ((filterExpr != null)) {
                        if ((result as System.Linq.IQueryable<ItemType>) != null) {
                            result = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(result), filterExpr);
                        }
                        else {
                            result = System.Linq.Enumerable.Where<ItemType>(result, (combinedPredicate ?? scope.Predicate));
                        }
                    }
                }
                return result;
            }

            private static System.Nullable<bool> SelectSecondaryKey(ItemType d) {
                return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).CompressedProperty;
            }

            private static System.Nullable<bool> SelectSecondaryKeyAlt(ItemType d) {
                return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).CompressedProperty;
            }

            private bool ContainsSecondaryFileName(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode d) {
                return System.Linq.Enumerable.Contains<string>(FileNames, d.Name);
            }

            [System.Diagnostics.DebuggerNonUserCode()]
            private class SecondaryFilterScope {
                
                public System.Func<ItemType, bool> Predicate;
                
                public SecondaryQuery<ItemType> Owner;
                
                public SecondaryFilterScope() {
                }
                
                public bool Matches(ItemType d) {
                    return (this.Predicate(d) && this.Owner.FilterPredicate(d));
                }
            }
        }
        
        public class TertiaryQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: the root's IsDevice (_1906627346).
            protected override string[] SortFields { get { return new[] { "IsDevice" }; } }
            
            protected string[] FileNames;

            public TertiaryQuery(string[] fileNames) {
                this.FileNames = fileNames;
            }

            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.TertiaryQuery<ItemType>(this.FileNames) {
                        ParameterExpr = this.ParameterExpr};
            }

            public override System.Collections.Generic.IEnumerable<ItemType> ExecuteQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok) {
                System.Collections.Generic.IEnumerable<ItemType> result;
                TertiaryFilterScope scope = new TertiaryFilterScope();
                scope.Owner = this;
                ok = true;
                {
                    if ((this.QueryContext.SortAscending != false)) {
                        if ((Source as System.Linq.IQueryable<ItemType>) != null) {
                            result = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).DeviceProperty);
                        }
                        else {
                            result = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(Source, new System.Func<ItemType, System.Nullable<bool>>(SelectTertiaryKey));
                        }
                    }
                    else {
                        if ((Source as System.Linq.IQueryable<ItemType>) != null) {
                            result = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).DeviceProperty);
                        }
                        else {
                            result = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(Source, new System.Func<ItemType, System.Nullable<bool>>(SelectTertiaryKeyAlt));
                        }
                    }
                    if ((this.QueryContext.ParentOrderField != null)) {
                        this.QueryContext.ParentOrderField.SortAction.Apply<ItemType>(ref result, out ok);
                        if ((ok == false)) {
                            return null;
                        }
                    }
                    if (((FileNames != null) 
                                && (FileNames.Length > 0))) {
                        System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> matchingFields = System.Linq.Enumerable.Where<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode>(this.QueryContext.Fields, new System.Func<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode, bool>(this.ContainsTertiaryFileName));
                        GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] selectedOrderFields = this.QueryContext.SelectedOrderFields;
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode field in matchingFields) {
                            if ((field.IsExcluded != false)) {
                                continue;
                            }
                            if (((field.ReferencedField != null) 
                                        && (field.ReferencedField.IsExcluded != false))) {
                                continue;
                            }
                            bool skip;
                            skip = false;
                            foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode selOrderFld in selectedOrderFields) {
                                if ((selOrderFld.Name == field.Name)) {
                                    skip = true;
                                    break;
                                }
                            }
                            if ((skip == false)) {
                                GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
                                field.SortAction.Append<ItemType>(ref result, ((bool?)(this.QueryContext.SortAscending)), out appendResult, out ok);
                                if ((ok == false)) {
                                    return null;
                                }
                            }
                        }
                    }
                    System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr = null;
                    scope.Predicate = null;
                    System.Func<ItemType, bool> combinedPredicate = null;
                    System.Linq.Expressions.ParameterExpression filterParam;
                    if ((this.FilterExpression != null)) {
                        filterParam = this.FilterExpression.Parameters[0];
                    }
                    else {
                        if ((this.FilterParameter == null)) {
                            this.FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        }
                        filterParam = this.FilterParameter;
                    }
                    this.BuildFilter(entry, FileNames, filterParam, out filterExpr, out scope.Predicate, out ok);
                    if ((ok == false)) {
                        return null;
                    }
                    if ((this.FilterExpression != null)) {
                        if ((filterExpr != null)) {
                            System.Linq.Expressions.Expression<System.Func<ItemType, bool>> combinedExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, this.FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] {
                                        filterParam});
                            combinedPredicate = new System.Func<ItemType, bool>(scope.Matches);
                            filterExpr = combinedExpr;
                        }
                        else {
                            filterExpr = this.FilterExpression;
                            scope.Predicate = this.FilterPredicate;
                        }
                    }
                    if ((filterExpr != null)) {
                        if ((result as System.Linq.IQueryable<ItemType>) != null) {
                            result = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(result), filterExpr);
                        }
                        else {
                            result = System.Linq.Enumerable.Where<ItemType>(result, (combinedPredicate ?? scope.Predicate));
                        }
                    }
                }
                return result;
            }

            private static System.Nullable<bool> SelectTertiaryKey(ItemType d) {
                return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).DeviceProperty;
            }

            private static System.Nullable<bool> SelectTertiaryKeyAlt(ItemType d) {
                return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).DeviceProperty;
            }

            private bool ContainsTertiaryFileName(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode d) {
                return System.Linq.Enumerable.Contains<string>(FileNames, d.Name);
            }

            [System.Diagnostics.DebuggerNonUserCode()]
            private class TertiaryFilterScope {
                
                public System.Func<ItemType, bool> Predicate;
                
                public TertiaryQuery<ItemType> Owner;
                
                public TertiaryFilterScope() {
                }
                
                public bool Matches(ItemType d) {
                    return (this.Predicate(d) && this.Owner.FilterPredicate(d));
                }
            }
        }
        
        public partial class NameListQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            
            protected string[] FileNames;

            public NameListQuery(string[] fileNames) {
                this.FileNames = fileNames;
            }

            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.NameListQuery<ItemType>(this.FileNames) {
                        ParameterExpr = this.ParameterExpr};
            }
        }
    }
}
#pragma warning restore 1591
