/*
 * Turns sort fields of file entries into expression strings while counting sort criteria and
 * reporting flags to the caller. ChainedQueryAdapter adds one to the shared criteria counter and
 * then hands resolution to the data source of the field's SortField, so each adapter in a chain
 * adds one count. FileQueryBase handles "FileID" and "IsXmlBased" itself. For these it builds a
 * column string from Path and marks that a database request is needed; any other name goes to the
 * base class. Within these overrides both out flags start as true, and only an "IsXmlBased" entry
 * with no value clears the concatenation flag and yields the text "null".
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.Animation;
    using System.Linq.Expressions;
    using System.IO;
    using System.Windows.Threading;
    using GarreLix.FileSystem.Data;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    public partial class FileListView13 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class ChainedQueryAdapter : IQueryCopy
        {
            /// <summary>
            /// The counter goes up before delegating, so a count of 2 on entry is 3 when the data
            /// source sees it. The data source may then add more. Every other ref and out value
            /// passes straight through.
            /// </summary>
            public override string Resolve(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode __sortField, ref Int32 ____totalSortCriteriaCount, ref Boolean _dbRequestRequired, out Boolean _concatenationViableAfterSorting, out Boolean _unappendableSortPropertyXExpExactType)
            { ____totalSortCriteriaCount++; return __sortField.SortField.DataSource.Resolve(item, __sortField.SortField, ref ____totalSortCriteriaCount, ref _dbRequestRequired, out _concatenationViableAfterSorting, out _unappendableSortPropertyXExpExactType); }
            /// <summary>
            /// Same as the overload above, except that it routes to ResolveWithPrefix and forwards
            /// Prefix, so the caller decides whether the data source returns the qualified form.
            /// </summary>
            public override string Resolve(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode __sortField, bool Prefix, ref Int32 ____totalSortCriteriaCount, ref Boolean _dbRequestRequired, out Boolean _concatenationViableAfterSorting, out Boolean _unappendableSortPropertyXExpExactType)
            { ____totalSortCriteriaCount++; return __sortField.SortField.DataSource.ResolveWithPrefix(item, __sortField.SortField, Prefix, ref ____totalSortCriteriaCount, ref _dbRequestRequired, out _concatenationViableAfterSorting, out _unappendableSortPropertyXExpExactType); }
        }

        /// <summary>
        /// TableName and Key return the same literal. CreateItemCollection builds the criteria
        /// object for this query family.
        /// </summary>
        public abstract class FileQueryBase<ItemType> : FileColumns.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {

				public override string TableName { get { return "__1255615041"; } }
				public override string Key { get { return "__1255615041"; } }

				public FileQueryBase() { }

				/// <summary>
				/// Each call returns a new ExtendedFileCriteria instance, typed as
				/// FilterExpression.
				/// </summary>
				public override FilterExpression CreateItemCollection() { return new ExtendedFileCriteria(); }

					public override string ResolveField(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref Int32 ____totalSortCriteriaCount, ref Boolean _dbRequestRequired, out Boolean _concatenationViableAfterSorting, out Boolean _unappendableSortPropertyXExpExactType)
					{
						// Both flags are set before the switch so that every return path has them
						// assigned, including the early "null" return.
						_concatenationViableAfterSorting = true;
						_unappendableSortPropertyXExpExactType = true;
						ItemType d = CastItem(item, false);
						switch(Name)
						{
							// With a Path of "x", this returns "_2049591891.x__390303800".
							// Whatever Path holds goes between the fixed prefix and the column
							// suffix.
							case "FileID": _dbRequestRequired = true; return "_2049591891." + Path + "__390303800";
							// When the FileEntry4 value has no value, the caller gets the literal
							// text "null" and the concatenation flag is cleared. Otherwise the
							// qualified column string is returned.
							case "IsXmlBased": _dbRequestRequired = true; if(!((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4).__528715903.HasValue) { _concatenationViableAfterSorting=false; return "null"; } 
							return "_2049591891." + Path + "__528715903";
						} 
						// Names not matched above fall through to the base resolver with the same
						// ref and out arguments.
						return base.ResolveField(item, Name, ref ____totalSortCriteriaCount, ref _dbRequestRequired, out _concatenationViableAfterSorting, out _unappendableSortPropertyXExpExactType);
					}
					
					/// <summary>
					/// Always asks for the prefixed form by passing true.
					/// </summary>
					public override string Resolve(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode __sortField, ref Int32 ____totalSortCriteriaCount, ref Boolean _dbRequestRequired, out Boolean _concatenationViableAfterSorting, out Boolean _unappendableSortPropertyXExpExactType)
					{ return ResolveWithPrefix(item, __sortField, true, ref ____totalSortCriteriaCount, ref _dbRequestRequired, out _concatenationViableAfterSorting, out _unappendableSortPropertyXExpExactType); }
					public override string ResolveWithPrefix(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode __sortField, bool Prefix, ref Int32 ____totalSortCriteriaCount, ref Boolean _dbRequestRequired, out Boolean _concatenationViableAfterSorting, out Boolean _unappendableSortPropertyXExpExactType)
					{
						_concatenationViableAfterSorting = true;
						_unappendableSortPropertyXExpExactType = true;
						// The second argument to CastItem is true only when the sort field has a
						// parent marked GeneratedDistinctly. ResolveField always passes false.
						ItemType d = CastItem(item, __sortField.ParentField != null && __sortField.ParentField.GeneratedDistinctly);
						switch(__sortField.Name)
						{
							case "FileID": _dbRequestRequired = true; 
							// If Prefix is true, the result is "_2049591891." + Path + suffix. If
							// it is false, the result is Path + suffix with no leading qualifier.
							if(Prefix) return "_2049591891." + Path + "__390303800"; 	return Path + "__390303800";
							// The empty-value check runs before Prefix is looked at, so both forms
							// yield "null" for an entry without a value.
							case "IsXmlBased": _dbRequestRequired = true; if(!((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4).__528715903.HasValue) { _concatenationViableAfterSorting=false; return "null"; } 
							if(Prefix) return "_2049591891." + Path + "__528715903"; 	return Path + "__528715903";
						} 
						// Any sort field name not handled here is passed to the base
						// implementation with the same Prefix.
						return base.ResolveWithPrefix(item, __sortField, Prefix, ref ____totalSortCriteriaCount, ref _dbRequestRequired, out _concatenationViableAfterSorting, out _unappendableSortPropertyXExpExactType);
					}
        }
    }
}
