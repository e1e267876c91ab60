namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The UI layer's entry object, created by the view layer (007 App.UILayerReference). Its static stores are
	/// the record sets that 007's API loads (kinds 1 to 7 of __1916223759), each over its table's records and
	/// sorted by its kind's name column; __530789121 keeps their flags and __467166085 makes the sets.
	/// </summary>
	public class _1979174488
	{
		public static readonly RootSetStore<Data.FileSystemVShellDB.AccountSystem, __2063261224, _1763218623> _1511113532 = new RootSetStore<Data.FileSystemVShellDB.AccountSystem, __2063261224, _1763218623>("SystemName");
		public static readonly RootSetStore<Data.FileSystemVShellDB.ApplContext, __1988366743, _761961234> __1415833217 = new RootSetStore<Data.FileSystemVShellDB.ApplContext, __1988366743, _761961234>("ContextName");
		public static readonly RootSetStore<Data.FileSystemVShellDB.EntryCategory, __1541217268, __1205712578> _1896272572 = new RootSetStore<Data.FileSystemVShellDB.EntryCategory, __1541217268, __1205712578>("CategName");
		public static readonly RootSetStore<Data.FileSystemVShellDB.FileSystemTypeRecord, __323746136, _441868120> _608999875 = new RootSetStore<Data.FileSystemVShellDB.FileSystemTypeRecord, __323746136, _441868120>("FileSysType");
		public static readonly RootSetStore<Data.FileSystemVShellDB.FolderRoot, __360944247, __609364910> _1113136346 = new RootSetStore<Data.FileSystemVShellDB.FolderRoot, __360944247, __609364910>("RootName");
		public static readonly RootSetStore<Data.FileSystemVShellDB.RemoteSite2, _1396853760, _269346493> __621734210 = new RootSetStore<Data.FileSystemVShellDB.RemoteSite2, _1396853760, _269346493>("SiteName");
		public static readonly RootSetStore<Data.FileSystemVShellDB.SecuritySystem, _1596328890, _1812254322> _825940725 = new RootSetStore<Data.FileSystemVShellDB.SecuritySystem, _1596328890, _1812254322>("SecSysName");

		/// <summary>
		/// Which of its two record generations a filter dialog edits for each entity kind: the hub's switch.
		/// </summary>
		public static bool __1809079725
		{
			get { return FileSystemSyncView.IsInitialized; }
			set { FileSystemSyncView.IsInitialized = value; }
		}

		/// <summary>
		/// The three flags of each store (in the order of kinds 1 to 7): its source taken, its ordering and its
		/// filter built. API.ReloadSet clears a kind's three, so that its store builds them anew.
		/// </summary>
		public static class __530789121
		{
			public static bool _610322505 { get { return _1511113532.IsSourceTaken; } set { _1511113532.IsSourceTaken = value; } }
			public static bool __2032756236 { get { return _1511113532.IsOrdered; } set { _1511113532.IsOrdered = value; } }
			public static bool _1152378893 { get { return _1511113532.IsFiltered; } set { _1511113532.IsFiltered = value; } }
			public static bool __644025086 { get { return __1415833217.IsSourceTaken; } set { __1415833217.IsSourceTaken = value; } }
			public static bool __1175167912 { get { return __1415833217.IsOrdered; } set { __1415833217.IsOrdered = value; } }
			public static bool __1433974443 { get { return __1415833217.IsFiltered; } set { __1415833217.IsFiltered = value; } }
			public static bool __1435357337 { get { return _1896272572.IsSourceTaken; } set { _1896272572.IsSourceTaken = value; } }
			public static bool _1967376845 { get { return _1896272572.IsOrdered; } set { _1896272572.IsOrdered = value; } }
			public static bool __1376695479 { get { return _1896272572.IsFiltered; } set { _1896272572.IsFiltered = value; } }
			public static bool __2050858761 { get { return _608999875.IsSourceTaken; } set { _608999875.IsSourceTaken = value; } }
			public static bool _353538135 { get { return _608999875.IsOrdered; } set { _608999875.IsOrdered = value; } }
			public static bool __823072437 { get { return _608999875.IsFiltered; } set { _608999875.IsFiltered = value; } }
			public static bool _2088794010 { get { return _1113136346.IsSourceTaken; } set { _1113136346.IsSourceTaken = value; } }
			public static bool __24756113 { get { return _1113136346.IsOrdered; } set { _1113136346.IsOrdered = value; } }
			public static bool _1272435585 { get { return _1113136346.IsFiltered; } set { _1113136346.IsFiltered = value; } }
			public static bool __801847306 { get { return __621734210.IsSourceTaken; } set { __621734210.IsSourceTaken = value; } }
			public static bool _281097957 { get { return __621734210.IsOrdered; } set { __621734210.IsOrdered = value; } }
			public static bool _1408612175 { get { return __621734210.IsFiltered; } set { __621734210.IsFiltered = value; } }
			public static bool _901432229 { get { return _825940725.IsSourceTaken; } set { _825940725.IsSourceTaken = value; } }
			public static bool __559786868 { get { return _825940725.IsOrdered; } set { _825940725.IsOrdered = value; } }
			public static bool _330605297 { get { return _825940725.IsFiltered; } set { _825940725.IsFiltered = value; } }
		}

		/// <summary>
		/// Makes the grouped sets and their groups.
		/// </summary>
		public static class __467166085
		{
			/// <summary>
			/// A new set: the host's page factory makes it when the host set one (FileSystemSyncView.ViewFactory; the
			/// shell's sets are its own pages), else a plain one.
			/// </summary>
			public static _2130225802 _1730369528()
			{
				var made = PageHostFactory.Current != null ? PageHostFactory.Current._1730369528() as _2130225802 : null;
				return made ?? new _2130225802();
			}

			/// <summary>
			/// The group of set for group (one of a store's page groups): node when one is given, else a new one,
			/// with the set's kind and source, holding an entry for each of the group's items.
			/// </summary>
			public static _2130225802 __1198315509<TItem>(_2130225802 node, _2130225802 set, RootSetGroup<TItem> group) where TItem : RootSetItem
			{
				if (node == null) node = _1730369528();
				node._342056737 = set._342056737;
				node.__1583061360 = set.__1583061360;
				foreach (TItem item in group.Items)
					node._2132967262.Add(node.__877720160(null, node, item));
				return node;
			}
		}
	}
}
