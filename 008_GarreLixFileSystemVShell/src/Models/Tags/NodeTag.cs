using System;
using System.Collections.Generic;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The base of the record tags a shell node shows (VShellNode.Item): the source record of the data
	/// providers it stands for (Source), its title and the nodes that show it. The tags live in this namespace
	/// as the shell's callers name them there (UI.FileSystemVShellDB.FilePathTag).
	/// </summary>
	public abstract class NodeTag : INodeItem
	{
		readonly List<WeakReference> _views = new List<WeakReference>();

		protected NodeTag()
		{
		}

		protected NodeTag(object source, string title)
		{
			Source = source;
			Title = title;
		}

		public string Title { get; set; }

		public object Source { get; set; }

		public List<WeakReference> Views { get { return _views; } }
	}
}
