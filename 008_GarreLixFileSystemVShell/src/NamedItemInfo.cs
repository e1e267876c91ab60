using System;
using System.Collections.Generic;
using System.Windows;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell
{
	/// <summary>
	/// The tag of a named item of the shell (a backup, virtual or access-token folder, an application's root):
	/// its source record, its names (Name, the shown DisplayName, which editors write through its dependency
	/// property, LocalName, AppName, ItemId), the category it is in (Backup_Folders, Virtual_Folders ...; an item
	/// without one takes its parent's), its parent item and the folders it links to (Links). In the shell's
	/// namespace, which every caller sees (the node model, the hub, the dialogs and controls).
	/// </summary>
	public class NamedItemInfo : DependencyObject, INodeItem
	{
		public static readonly DependencyProperty DisplayNameProperty =
			DependencyProperty.Register("DisplayName", typeof(string), typeof(NamedItemInfo), new UIPropertyMetadata(null));

		readonly List<WeakReference> _views = new List<WeakReference>();
		readonly NamedItemLinks _links = new NamedItemLinks();

		public object Source { get; set; }

		public string Name { get; set; }

		public string DisplayName
		{
			get { return (string)GetValue(DisplayNameProperty); }
			set { SetValue(DisplayNameProperty, value); }
		}

		/// <summary>
		/// The item's title: its shown name, else its name.
		/// </summary>
		public string Title
		{
			get { return DisplayName ?? Name; }
		}

		public string LocalName { get; set; }

		public string AppName { get; set; }

		public string ItemId { get; set; }

		public NamedItemCategory Category { get; set; }

		public NamedItemInfo Parent { get; set; }

		public NamedItemLinks Links { get { return _links; } }

		public List<WeakReference> Views { get { return _views; } }
	}
}
