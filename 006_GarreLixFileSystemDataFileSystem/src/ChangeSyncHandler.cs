/*
 * Hook that a CategoryEntry consults while its child sets load or receive their first assignment.
 * Every method is an empty virtual, so a subclass overrides only the cases it needs. An override
 * adds items to changes to have them reported, may set result and, in the Changing cases, may
 * replace entries by ref.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq.Expressions;

    #region CachedObjects
    #region Delegates
	    public abstract class ChangeSyncHandler 
	    {
		    #region CachedObjectPlaceHolders

		        public virtual void OnCategoryEntriesAdding(CategoryEntry entity, EntitySet<CategoryEntry> entries, List<CategoryEntry> changes, ref HandlingResult result)
		        {}

		        public virtual void OnCategoryEntriesChanging(CategoryEntry entity, ref EntitySet<CategoryEntry> entries, List<CategoryEntry> changes, ref HandlingResult result)
		        {}

		        public virtual void OnFolderEntriesAdding(CategoryEntry entity, EntitySet<FolderEntry> entries, List<FolderEntry> changes, ref HandlingResult result)
		        {}

		        public virtual void OnFolderEntriesChanging(CategoryEntry entity, ref EntitySet<FolderEntry> entries, List<FolderEntry> changes, ref HandlingResult result)
		        {}
		    #endregion
 	} 
    #endregion
    #endregion

}
