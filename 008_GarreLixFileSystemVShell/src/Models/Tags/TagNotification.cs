using System;
using System.Collections.Generic;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The read state of the note a notes node shows (MessageTag, NoticeTag, AlertTag): selecting an unread
	/// note marks it seen. Our choice of a class: the first commit names only its two flags.
	/// </summary>
	public class TagNotification
	{
		public bool IsRead { get; set; }
		public bool IsSeen { get; set; }
	}
}
