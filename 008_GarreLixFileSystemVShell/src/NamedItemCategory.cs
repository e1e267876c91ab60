using System;
using System.Collections.Generic;
using System.Windows;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell
{
	/// <summary>
	/// The category of a named item, by name.
	/// </summary>
	public class NamedItemCategory
	{
		public string Name { get; set; }
	}
}
