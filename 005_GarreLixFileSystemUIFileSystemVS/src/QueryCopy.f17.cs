using System;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public abstract partial class IQueryCopy
	{
		/// <summary>
		/// The member path of the column that the node names, under the name FileListControl4's stages build
		/// it; like the other path builders here, a copy that holds no column builds none.
		/// </summary>
		public virtual string BuildFilterPath(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
	}
}
