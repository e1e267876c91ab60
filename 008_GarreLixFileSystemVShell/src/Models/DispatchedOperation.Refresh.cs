using System.Linq;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using ScriptibleEntity = GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity;

namespace GarreLix.FileSystem.VShell.Models
{
	public partial class DispatchedOperation
	{
		/// <summary>
		/// A record that a refresh of the set (007's API.UpdateSet, e.g. VirtualShellManager.LoadVirtualFolders)
		/// no longer finds: the node that stands for it leaves the set (the nodes of the records it keeps stay,
		/// so that the shell's categories keep their nodes).
		/// </summary>
		public override void __977341206(__874940474 entry)
		{
			base.__977341206(entry);
			foreach (TreeNodeBase node in Items.Where(d => StandsFor(d, entry.__1583061360, true)).ToArray())
				Drop(node);
		}

		/// <summary>
		/// Reads a set that its Loader fills again in place, as API.UpdateSet refreshes a root set (e.g. a category's
		/// items, VirtualShellManager.RefreshCategories): the node of a record no longer given leaves the set, a new
		/// record gets a node on the set's last page, the others keep theirs. A set not read (or emptied by a Reset)
		/// is read. Our choice: in place rather than a Reload, which would drop the nodes the shell's stores hold.
		/// </summary>
		public void Update()
		{
			if (Loader == null || !IsPopulated)
			{
				Populate(null);
				return;
			}
			var records = (Loader(this) ?? Enumerable.Empty<object>()).ToList();
			foreach (TreeNodeBase node in Items.Where(d => d.Item != null && !records.Any(r => StandsFor(d, r))).ToArray())
				Drop(node);
			foreach (object record in records.Where(r => !Items.Any(d => StandsFor(d, r))).ToArray())
				AddNode(LastPage(), record);
		}

		/// <summary>
		/// The record a source of the set stands for: an entry of a store's page stands for its record.
		/// </summary>
		private static object RecordOf(object source)
		{
			RootSetItem entry = source as RootSetItem;
			return entry != null && entry._960416491 != null ? entry._960416491 : source;
		}

		/// <summary>
		/// Whether node stands for the record of source (RecordOf): by being it, or, for a record API.UpdateSet drops
		/// (byKey), an entity of its key (ChangeSender._1045495785, as UpdateSet pairs a fresh record with an old one and
		/// may keep the fresh one without telling the set). A reload (Update) pairs by the record itself, so that a
		/// fresh record gets its own node and a record without a key is no error.
		/// </summary>
		private static bool StandsFor(TreeNodeBase node, object source, bool byKey = false)
		{
			object record = RecordOf(source), own = node.Item == null ? null : node.Item.Source;
			if (own == null) return false;
			if (ReferenceEquals(own, record) || Equals(own, record)) return true;
			ScriptibleEntity entity = own as ScriptibleEntity;
			return byKey && entity != null && record is ScriptibleEntity && entity._1045495785((ScriptibleEntity)record);
		}

		/// <summary>
		/// The set's last page, where a new record's node goes (our choice: the pages before keep their nodes);
		/// a set without pages gets its first.
		/// </summary>
		private FolderEntry LastPage()
		{
			return _entries.Count > 0 ? _entries[_entries.Count - 1] : AddEntry(null);
		}

		private void Drop(TreeNodeBase node)
		{
			RemoveNode(Items, node);
			foreach (FolderEntry page in _entries)
				RemoveNode(page.Items, node);
			node.Dispose();
		}

		/// <summary>
		/// Takes node out of nodes by reference, as a dependency object is compared (Mono's WindowsBase has no Equals for it).
		/// </summary>
		private static void RemoveNode(System.Collections.ObjectModel.Collection<TreeNodeBase> nodes, TreeNodeBase node)
		{
			for (int i = nodes.Count - 1; i >= 0; i--)
				if (ReferenceEquals(nodes[i], node)) nodes.RemoveAt(i);
		}

		/// <summary>
		/// A record that a refresh of the set found new gets its node, on the set's last page, when the set has
		/// been read (a set not read yet reads it with the others).
		/// </summary>
		public override void _251033870(__874940474 entry)
		{
			base._251033870(entry);
			if (IsPopulated)
				AddNode(LastPage(), entry.__1583061360);
		}
	}
}
