using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Runtime.CompilerServices;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// Root of the records that the data providers (009) fill from the XML documents and from the
	/// disk. A set of such a record is handed to the record's provider on its first read, once a
	/// provider is attached; until then it reads as it is.
	/// </summary>
	public abstract class ProviderRecord : ScriptibleEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		private ScriptibleEntity[] parents = new ScriptibleEntity[0];
		private ScriptibleEntity[] children = new ScriptibleEntity[0];

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Result of the last hook a set getter ran.
		/// </summary>
		protected HandlingResult syncResult;

		/// <summary>
		/// Stores the value and raises PropertyChanging/PropertyChanged under the property's name,
		/// only when the value differs.
		/// </summary>
		protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return;
			if (PropertyChanging != null)
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			field = value;
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// True on the first read of a set while a provider is attached; the set counts as loaded
		/// from then on.
		/// </summary>
		protected static bool FirstRead(ref bool loaded, object provider)
		{
			if (loaded || provider == null)
				return false;
			loaded = true;
			return true;
		}

		public override ScriptibleEntity[] Parents
		{
			get { return parents; }
			set { parents = value ?? new ScriptibleEntity[0]; }
		}

		public override ScriptibleEntity[] Children
		{
			get { return children; }
			set { children = value ?? new ScriptibleEntity[0]; }
		}

		public override void ResetVisited()
		{
			if (IsVisited)
			{
				IsVisited = false;
				visitCount = 0;
				foreach (ScriptibleEntity child in Children)
					child.ResetVisited();
			}
		}

		public override void DetachFromParents()
		{
			parents = new ScriptibleEntity[0];
		}
	}

	/// <summary>
	/// What DataContext.FillFileEntry/RefreshFileEntry copy from a folder on the disk. Null
	/// attribute flags read as false.
	/// </summary>
	public interface EntryDetails
	{
		string Name { get; set; }
		bool? Exists { get; set; }
		bool? IsArchive { get; set; }
		bool? IsCompressed { get; set; }
		bool? IsDevice { get; set; }
		bool? IsDirectory { get; set; }
		bool? IsEncrypted { get; set; }
		bool? IsHidden { get; set; }
		bool? IsNormal { get; set; }
		bool? IsNotContentIndexed { get; set; }
		bool? IsOffline { get; set; }
		bool? IsReadOnly { get; set; }
		bool? IsReparsePoint { get; set; }
		bool? IsSparseFile { get; set; }
		bool? IsSystem { get; set; }
		bool? IsTemporary { get; set; }
		DateTime? CreatedOn { get; set; }
		DateTime? LastAccessedOn { get; set; }
		DateTime? LastWrittenOn { get; set; }

		/// <summary>
		/// Identifies the folder's path among the records of one store.
		/// </summary>
		string PathKey { get; set; }

		string RootId { get; set; }

		/// <summary>
		/// Bytes of the files below the folder, once counted.
		/// </summary>
		long? TotalSize { get; set; }

		/// <summary>
		/// The folder is (below) a backup folder of its store.
		/// </summary>
		bool IsBackupFolder { get; set; }
	}

	/// <summary>
	/// What DataContext.FillFileRecord/RefreshFileRecord copy from a file on the disk. Name is the
	/// file name without its extension.
	/// </summary>
	public interface FileFields
	{
		string Name { get; set; }
		string Extension { get; set; }
		bool? Exists { get; set; }
		long? Size { get; set; }
		bool? IsArchive { get; set; }
		bool? IsCompressed { get; set; }
		bool? IsDevice { get; set; }
		bool? IsDirectory { get; set; }
		bool? IsEncrypted { get; set; }
		bool? IsHidden { get; set; }
		bool? IsNormal { get; set; }
		bool? IsNotContentIndexed { get; set; }
		bool? IsOffline { get; set; }
		bool? IsReadOnly { get; set; }
		bool? IsReparsePoint { get; set; }
		bool? IsSparseFile { get; set; }
		bool? IsSystem { get; set; }
		bool? IsTemporary { get; set; }
		DateTime? CreatedOn { get; set; }
		DateTime? LastAccessedOn { get; set; }
		DateTime? LastWrittenOn { get; set; }

		/// <summary>
		/// MIME type from the registry's "Content Type" of the extension, when it has one.
		/// </summary>
		string CurrentContentType { get; set; }

		/// <summary>
		/// The file's text is indexed for this version of the file.
		/// </summary>
		bool FileText { get; set; }

		/// <summary>
		/// The name without its extension, under the names the path builders and the tracking
		/// files read it.
		/// </summary>
		string NameBase { get; set; }
		string FileName { get; set; }
		string FileExtension { get; set; }

		/// <summary>
		/// The size in bytes, 0 while it is not known.
		/// </summary>
		long Length { get; }

		string FileId { get; set; }
		string FileKey { get; set; }
		string NodeId { get; set; }
		string NodeID { get; set; }
		string OwnerId { get; set; }
		string RootId { get; set; }

		/// <summary>
		/// For a file of a tracked folder: its write time still equals the one the tracking file
		/// holds; null where the folder keeps no write times.
		/// </summary>
		bool? IsUnchanged { get; set; }
	}
}
