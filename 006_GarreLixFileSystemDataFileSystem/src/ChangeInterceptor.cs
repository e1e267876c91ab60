/*
 * A hook that FileCustomVideoStream2 calls before loading its handlers; by default Intercept does
 * nothing and leaves the result unchanged.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Collections.Generic;

	public abstract class ChangeInterceptor
	{
		public virtual void Intercept(FileCustomVideoStream2 entity, EntitySet<FileCustomVideoHandler> handlers, List<FileCustomVideoHandler> changes, ref HandlingResult result)
		{
		}
		
		protected ChangeInterceptor()
		{
		}
	}
}
