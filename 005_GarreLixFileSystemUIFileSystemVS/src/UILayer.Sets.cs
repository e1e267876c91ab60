// The entity kind stands under two names: the view layer's API (007) names it __259562463, this part's
// files RecordKind; it is one enum, __259562463.
global using RecordKind = GarreLix.FileSystem.UI.FileSystemVShellDB.__259562463;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The kinds of record set that 007's API.LoadSet/UpdateSet/ReloadSet build, 1 to 7, each on its store of
	/// _1979174488 (_1511113532, __1415833217, _1896272572, _608999875, _1113136346, __621734210, _825940725) over
	/// the entity kinds 7, 8, 11, 41, 53, 56 and 60 (accountsystem, applcontext, entrycategory, filesystype,
	/// folderroot, remotesite, securitysystem). The callers give the values by number.
	/// </summary>
	public enum __1916223759
	{
	}

	/// <summary>
	/// A grouped record set (API.LoadSet), and each of its groups: a page whose source (__1583061360) is the store
	/// it was read from, with its groups (_693026815) and its entries (_2132967262; a set's entries are its
	/// groups' entries joined in page order). _1979174488.__467166085 makes them.
	/// </summary>
	public class _2130225802 : PageHost
	{
		/// <summary>
		/// The store the set reads its records from (PageHost's __1583061360 takes a paged document, which a
		/// store is not).
		/// </summary>
		public new object __1583061360;

		public List<_2130225802> _693026815 = new List<_2130225802>();
		public List<__874940474> _2132967262 = new List<__874940474>();

		/// <summary>
		/// The entry of this set for source (one of its store's items) under parent: entry when one is given,
		/// else a new one.
		/// </summary>
		public __874940474 __877720160(__874940474 entry, _2130225802 parent, object source)
		{
			if (entry == null) entry = new __874940474();
			entry.__1583061360 = source;
			entry.Parent = parent;
			return entry;
		}

		/// <summary>
		/// An entry whose record did not come back in a refresh leaves the page.
		/// </summary>
		public virtual void __977341206(__874940474 entry)
		{
			RemoveItem(entry);
		}

		/// <summary>
		/// An entry for a record that a refresh found new comes onto the page.
		/// </summary>
		public virtual void _251033870(__874940474 entry)
		{
			AddItem(entry);
		}
	}

	/// <summary>
	/// An entry of a grouped set: the store's item it shows (__1583061360) and the group it is in.
	/// </summary>
	public class __874940474
	{
		public object __1583061360;
		public _2130225802 Parent;

		/// <summary>
		/// Hands this entry's item and group to target, the entry that stood for the same record before a
		/// refresh, so that target, which others may hold, shows the fresh record in its new place.
		/// </summary>
		public void __902726745(__874940474 target)
		{
			target.__1583061360 = __1583061360;
			target.Parent = Parent;
		}
	}
}
