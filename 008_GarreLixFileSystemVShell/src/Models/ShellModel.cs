/*
 * Declares a TreeItem subtype with only an empty constructor, adding no members.
 */
namespace GarreLix.FileSystem.VShell.Models
{
	public class ShellModel : TreeItem
	{
		public ShellModel()
		{
		}
	}
}
