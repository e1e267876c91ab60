namespace Galrilix.Network.Emails {
	/// <summary>
	/// A folder choice shown to the user: a scope and its display name.
	/// </summary>
	public class FolderItem {
		/// <summary>Create a new instance of the <see cref="FolderItem" />  class.</summary>
		/// <param name="scope">the scope.</param>
		/// <param name="name">the name.</param>
		public FolderItem(FolderScope scope, string name) {
			this.Scope = scope;
			this.DisplayName = name;
		}
		/// <summary>Gets or sets the folder scope.</summary>
		/// <value>the scope.</value>
		public FolderScope Scope { get; set; }
		/// <summary>Gets or sets the display name of the folder scope.</summary>
		/// <value>the display name.</value>
		public string DisplayName { get; set; }

		/// <summary>
		/// Returns a separate item, so editing the copy leaves this one unchanged.
		/// </summary>
		public FolderItem Clone() => new FolderItem(this.Scope, this.DisplayName);
	}
}
