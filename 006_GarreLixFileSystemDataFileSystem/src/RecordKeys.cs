namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// How the views compare two records' keys (RecordBase.Key): 005's FileLibraryViewModel queues an entry only
	/// when no queued entry's key matches its own. Two keys match when they are equal and not null.
	/// </summary>
	public static class RecordKeys
	{
		public static bool Matches(this string key, string other)
		{
			return key != null && string.Equals(key, other);
		}
	}
}
