using System.Collections.Generic;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// Root of every entity (ScriptibleEntity, and so FileEntity and RecordBase): what the DataContext's
	/// Raise/Merge/Flush code reads on any sender. IsEntityChanged and _324679695 are the flags that the
	/// merges and list raises clear. Setting a Statement queues the sender in PendingStatements, which
	/// FileSystemVShellDataContext.FlushPendingStatements sends in one command and then clears.
	/// </summary>
	public abstract class ChangeSender
	{
		public static List<ChangeSender> PendingStatements = new List<ChangeSender>();

		private string statement;

		public string Statement
		{
			get { return statement; }
			set
			{
				statement = value;
				if (value != null && !PendingStatements.Contains(this))
					PendingStatements.Add(this);
			}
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
