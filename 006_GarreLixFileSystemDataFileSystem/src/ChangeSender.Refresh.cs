namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// A record as the view layer's set refresh (007's API.UpdateSet) reads it when it pairs an old entry's
	/// record with a fresh one: _52993035 is the record's stale mark (RecordBase's _52993035, IsStale), by which
	/// the fresh entry takes the old one's place. Every entity is one (ChangeSender).
	/// </summary>
	public interface _1152321196
	{
		bool _52993035 { get; }
	}

	public abstract partial class ChangeSender : _1152321196
	{
		/// <summary>
		/// Whether other stands for the same row as this entity: a record of the same type with the same
		/// EntityKey, whether or not it is the same object (a refresh reads rows into new objects).
		/// </summary>
		public bool _1045495785(ChangeSender other)
		{
			if (other == null || other.GetType() != GetType()) return false;
			return ((ScriptibleEntity)this).EntityKey == ((ScriptibleEntity)other).EntityKey;
		}

		/// <summary>
		/// Only RecordBase's records carry a stale mark; the other entities are never stale.
		/// </summary>
		bool _1152321196._52993035
		{
			get
			{
				RecordBase record = this as RecordBase;
				return record != null && record._52993035;
			}
		}
	}
}
