using System.Collections.Generic;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// Root of every entity (ScriptibleEntity, and so FileEntity and RecordBase): what the DataContext's
	/// Raise/Merge/Flush code reads on any sender. The entities queue themselves in ScriptibleEntity.AllEntities,
	/// which is this PendingStatements list, when a setter builds an update script, and a sender's Statement is
	/// its SQLScript; FileSystemVShellDataContext.FlushPendingStatements sends them in one command and then
	/// clears both. IsEntityChanged and _324679695 are the flags that the merges and list raises clear.
	/// </summary>
	public abstract partial class ChangeSender
	{
		public static List<ChangeSender> PendingStatements = new List<ChangeSender>();

		public string Statement
		{
			get { return ((ScriptibleEntity)this).SQLScript; }
			set { ((ScriptibleEntity)this).SQLScript = value; }
		}

		public bool IsEntityChanged { get; set; }

		public bool _324679695 { get; set; }

		/// <summary>
		/// FileEntity's and RecordBase's walks recurse through these; both reset the visit state.
		/// </summary>
		public virtual void Invalidate() { ((ScriptibleEntity)this).ResetVisited(); }

		public virtual void ClearChangeFlags() { ((ScriptibleEntity)this).ResetVisited(); }
	}
}
