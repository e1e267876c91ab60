using System;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// Tells that a shell node's item changed as shown (VShellNode.NameChanged: its name was written anew).
	/// </summary>
	public delegate void ItemChangedHandler(object sender, EventArgs e);
}
