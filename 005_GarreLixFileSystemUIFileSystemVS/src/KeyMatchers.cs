using System;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The matchers these views hand to Where when they add items: each holds the item being added
	// and tells whether another item has the same key, the key the view's item cache uses for it.

	public partial class AppInfoGrid
	{
		internal sealed class FirstKeyFilter
		{
			public FileChangeRecord Key;
			public bool IsSameKey(FileChangeRecord d) { return Equals(d.Label, Key.Label); }
		}

		internal sealed class PendingAddContext
		{
			public FileChangeRecord Key;
			public bool IsSameKeyAlt(FileChangeRecord d) { return Equals(d.Label, Key.Label); }
		}
	}

	public partial class AudioColumns
	{
		internal sealed class ItemTargetMatcherA
		{
			public ListItem Target;
			public bool MatchesTarget(ListItem d) { return Equals(d.Label, Target.Label); }
		}

		internal sealed class ItemTargetMatcherB
		{
			public ListItem Target;
			public bool MatchesTarget(ListItem d) { return Equals(d.Label, Target.Label); }
		}
	}

	public partial class CustomImageHandler
	{
		/// <summary>Items are keyed "Name2:Label" (application and file).</summary>
		internal sealed class FirstKeyMatchContext
		{
			public FileItem6 Target;
			public bool Matches(FileItem6 d) { return Equals(d.Name2, Target.Name2) && Equals(d.Label, Target.Label); }
		}

		internal sealed class GroupMatcher
		{
			public FileItem6 Target;
			public bool Matches(FileItem6 d) { return Equals(d.Name2, Target.Name2) && Equals(d.Label, Target.Label); }
		}
	}

	public partial class FileSearchQueries
	{
		/// <summary>Items are keyed "ApplicationId:FileId".</summary>
		internal sealed class KeyMatchClosureA
		{
			public FileItem2 Item;
			public bool Matches(FileItem2 d) { return Equals(d.ApplicationId, Item.ApplicationId) && Equals(d.FileId, Item.FileId); }
		}

		internal sealed class KeyMatchClosureB
		{
			public FileItem2 Item;
			public bool Matches(FileItem2 d) { return Equals(d.ApplicationId, Item.ApplicationId) && Equals(d.FileId, Item.FileId); }
		}
	}

	public partial class FileStreamViewModel
	{
		/// <summary>Items are keyed by their file id (FileID).</summary>
		internal sealed class FirstItemFilter
		{
			public ChangeItem ExpectedItem;
			public bool MatchesItemKey(ChangeItem d) { return Equals(d.__390303800, ExpectedItem.__390303800); }
		}

		internal sealed class ItemKeyFilterB
		{
			public ChangeItem ExpectedItem;
			public bool MatchesItemKey(ChangeItem d) { return Equals(d.__390303800, ExpectedItem.__390303800); }
		}
	}
}
