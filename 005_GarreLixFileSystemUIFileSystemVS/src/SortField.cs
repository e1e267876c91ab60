namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// A field of AccessSecurityViewModel's sort and filter sources: its name, the criterion that appends
	/// its ordering, the nested field and the source that translates it into a member path, and the
	/// flags that leave it out.
	/// </summary>
	public class SortField
	{
		public string Name { get; set; }
		public SortField Child { get; set; }
		public FilterClone DataSource { get; set; }
		public SortField Options { get; set; }
		public bool IsNested { get; set; }
		public SortCriterion Criterion { get; set; }
		public bool _213761316 { get; set; }
		public SortField _426120368 { get; set; }
		public SortCriterion _377027632 { get; set; }
	}
}
