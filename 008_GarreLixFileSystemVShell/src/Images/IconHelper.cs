using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell.Images
{
	/// <summary>
	/// Gives the shell's command entries their icons: the image of the name in the assembly's Images folder.
	/// </summary>
	public static class IconHelper
	{
		public const string ImageFolder = "pack://application:,,,/FileSystemVShell;component/Images/";

		public static void SetIcon(RibbonCommandViewModel command, string imageName)
		{
			command.Icon = ImageFolder + imageName;
		}
	}
}
