using System;
using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// The members the shell's node model (VShellNode) reads of a file node's item, the folder tree's FileNode:
	/// the file's source record (Source, a change-source context, which the path provider reads), its id,
	/// extension, content type and read-only flag from that record, and when the node was last selected and how
	/// long it was viewed (SelectedAt, ViewTicks: the node keeps a running average). As a node's item it carries
	/// its views and its name without the extension as its title.
	/// </summary>
	public partial class FileNode : INodeItem
	{
		readonly List<WeakReference> _views = new List<WeakReference>();

		/// <summary>
		/// The item of a file node over a file record of the data providers (a change-source context): a file
		/// entry of the folder tree, named by the file's name and extension.
		/// </summary>
		public FileNode(ChangeSourceContext file)
		{
			Source = file;
			Kind = GarreLix.FileSystem.UI.FileSystemVShellDB.ElementKind._file;
			Name = file.Name + file.Extension;
		}

		public object Source { get; set; }

		/// <summary>
		/// The file's source record, under the name the settings dialog reads it by.
		/// </summary>
		public object Entity { get { return Source; } }

		private ChangeSourceContext File
		{
			get { return Source as ChangeSourceContext; }
		}

		public string FileId
		{
			get { return File == null ? null : File.FileId; }
		}

		/// <summary>
		/// The file's extension: its record's, else the one of its name.
		/// </summary>
		public string Extension
		{
			get { return File != null ? File.Extension : System.IO.Path.GetExtension(Name ?? ""); }
		}

		public string MimeType
		{
			get { return File == null ? null : File.CurrentContentType; }
		}

		public bool IsReadOnly
		{
			get { return File != null && File.IsReadOnly == true; }
		}

		/// <summary>
		/// The file's name without its extension: its record's name, else its own name without the extension.
		/// </summary>
		public string BaseName
		{
			get { return File != null ? File.Name : System.IO.Path.GetFileNameWithoutExtension(Name ?? ""); }
		}

		/// <summary>
		/// The set's view data (options, filter) that the node set view shows; made with the set.
		/// </summary>
		public new NodeData Data { get; } = new NodeData();

		public DateTime? SelectedAt { get; set; }

		public long? ViewTicks { get; set; }

		/// <summary>
		/// The file's title without its extension (the node shows title and extension).
		/// </summary>
		string INodeItem.Title
		{
			get { return BaseName; }
		}

		List<WeakReference> INodeItem.Views
		{
			get { return _views; }
		}
	}
}
