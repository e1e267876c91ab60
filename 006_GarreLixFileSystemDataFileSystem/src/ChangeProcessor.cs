/*
 * Provides an overridable hook that receives a FileLibrary, its handler set, a list for added
 * handlers and a by-ref result; the base version does nothing.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq.Expressions;

	public abstract class ChangeProcessor
	{
		
		public virtual void ProcessChanges(FileLibrary entity, EntitySet<FileLibraryHandler2> entities, List<FileLibraryHandler2> changes, ref HandlingResult result)
		{
		}
	}
}
