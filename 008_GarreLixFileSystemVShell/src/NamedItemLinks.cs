using System;
using System.Collections.Generic;
using System.Windows;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell
{
	/// <summary>
	/// The folders a named item links to.
	/// </summary>
	public class NamedItemLinks
	{
		readonly List<FilePathTag> _items = new List<FilePathTag>();

		public void Add(FilePathTag folder)
		{
			_items.Add(folder);
		}

		public IEnumerable<FilePathTag> GetItems()
		{
			return _items.ToArray();
		}
	}
}
