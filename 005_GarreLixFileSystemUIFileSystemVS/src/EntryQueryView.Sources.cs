using System;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class EntryQueryView
	{
		/// <summary>
		/// Non-generic base of the view's entry sources (CachedEntitySource&lt;ItemType&gt;), through which a
		/// view model that holds a source finds its record again by key, as the other views' source bases do.
		/// </summary>
		public abstract class SourceBase : IQueryCopy
		{
			public abstract GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource FindByKey(string key);

			protected SourceBase() { }
		}
	}
}
