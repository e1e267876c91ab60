using System;
using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The tag of a security store node (kind SecurityStore): the data providers' security store (Source, the
	/// DataItem read from its store_ref) as the security storage the shell casts a store node's item to
	/// (SecurityStorage: the shell finds its security items under the enabled primary store). A copy of the
	/// store's id, name, enabled flag (IsStoreActive, read as IsEnabled; the providers decide it, DataContext.ReadRoot)
	/// and default flag (IsDefaultStore, read as IsPrimary), made when the store's set is read (our choice: a storage,
	/// not a NodeTag, as the cast is to the storage's class).
	/// </summary>
	public class SecurityStoreTag : SecurityStorage, INodeItem
	{
		readonly List<WeakReference> _views = new List<WeakReference>();

		public SecurityStoreTag(DataItem store)
		{
			Source = store;
			StoreId = store.StoreId;
			StoreName = store.Name;
			IsStoreActive = store.IsEnabled == true;
			IsDefaultStore = store.IsDefault;
		}

		public object Source { get; private set; }

		public List<WeakReference> Views { get { return _views; } }
	}
}
