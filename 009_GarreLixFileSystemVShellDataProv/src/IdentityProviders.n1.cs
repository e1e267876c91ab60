namespace GarreLix.FileSystem.VShell.DataProviders
{
	/// <summary>
	/// What the shell's nodes ask of an identity's source (a security domain): its path, its domains' names from
	/// the top down joined with separator (009's FileSystemVShellHelpers.Path).
	/// </summary>
	public static class IdentityProviders
	{
		public static string Path(IdentitySource source, string separator)
		{
			return FileSystemVShellHelpers.Path(source, separator);
		}
	}
}
