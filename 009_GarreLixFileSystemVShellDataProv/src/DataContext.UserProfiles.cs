namespace GarreLix.FileSystem.VShell.DataProviders
{
	public partial class DataContext
	{
		/// <summary>
		/// Whether a file node lists its user-profile database set (VShellNode.Nodes keeps a file node's
		/// UserProfile_DB set beside its listed sets only while this is set). Off until the shell sets it (our
		/// choice: the first commit sets it nowhere).
		/// </summary>
		public static bool RestrictUserProfiles { get; set; }
	}
}
