using System.Windows;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// What holds a ShellItem (ShellItem.Owner, held weakly). Its callers read no member of it.
	/// </summary>
	public class ShellContainer : DependencyObject
	{
	}
}
