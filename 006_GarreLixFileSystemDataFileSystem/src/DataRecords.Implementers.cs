// Other files' records (FileRecord16/19/4, FolderRecord, FileEntry8/18, FileItem2, FolderItem2) as the
// shapes (DataRecords.Shapes.cs) that the UI layer reads them through: the members they lacked.
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;

	/// <summary>
	/// FileRecord16 as DataRecord2: its application id under the name the file entry models key it by, and their
	/// pinned mark.
	/// </summary>
	public partial class FileRecord16 : DataRecord2
	{
		public string AppId
		{
			get { return this.ApplicationId; }
			set { this.ApplicationId = value; }
		}

		private bool isPinned;
		public bool IsPinned
		{
			get { return this.isPinned; }
			set { this.isPinned = value; }
		}
	}

	/// <summary>
	/// FileRecord19 as PrinterRecord: its key, and the printer node's stale and refresh marks.
	/// </summary>
	public partial class FileRecord19 : PrinterRecord
	{
		public string PrinterKey
		{
			get { return this.EntityKey; }
		}

		private bool isStale;
		public bool IsStale
		{
			get { return this.isStale; }
			set { this.isStale = value; }
		}

		private bool needsRefresh;
		public bool NeedsRefresh
		{
			get { return this.needsRefresh; }
			set { this.needsRefresh = value; }
		}
	}

	/// <summary>
	/// FolderRecord as PrinterRecord: its key, the printer node's label and caption, and its stale and refresh
	/// marks.
	/// </summary>
	public partial class FolderRecord : PrinterRecord
	{
		public string PrinterKey
		{
			get { return this.EntityKey; }
		}

		private string _1529132875Value;
		public string _1529132875
		{
			get { return this._1529132875Value; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this._1529132875Value, value))
				{
					this.SendPropertyChanging();
					this._1529132875Value = value;
					this.SendPropertyChanged("_1529132875");
				}
			}
		}

		private string __347377997Value;
		public string __347377997
		{
			get { return this.__347377997Value; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.__347377997Value, value))
				{
					this.SendPropertyChanging();
					this.__347377997Value = value;
					this.SendPropertyChanged("__347377997");
				}
			}
		}

		private bool isStale;
		public bool IsStale
		{
			get { return this.isStale; }
			set { this.isStale = value; }
		}

		private bool needsRefresh;
		public bool NeedsRefresh
		{
			get { return this.needsRefresh; }
			set { this.needsRefresh = value; }
		}
	}

	/// <summary>
	/// FileRecord4 as PageRecord: the name, display path, location, comment and selection the page change view
	/// shows and edits.
	/// </summary>
	public partial class FileRecord4 : PageRecord
	{
		private string name;
		public string Name
		{
			get { return this.name; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.name, value))
				{
					this.RaisePropertyChanging();
					this.name = value;
					this.RaisePropertyChanged("Name");
				}
			}
		}

		private string displayPath;
		public string DisplayPath
		{
			get { return this.displayPath; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.displayPath, value))
				{
					this.RaisePropertyChanging();
					this.displayPath = value;
					this.RaisePropertyChanged("DisplayPath");
				}
			}
		}

		private string location;
		public string Location
		{
			get { return this.location; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.location, value))
				{
					this.RaisePropertyChanging();
					this.location = value;
					this.RaisePropertyChanged("Location");
				}
			}
		}

		private string comment;
		public string Comment
		{
			get { return this.comment; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.comment, value))
				{
					this.RaisePropertyChanging();
					this.comment = value;
					this.RaisePropertyChanged("Comment");
				}
			}
		}

		private bool isSelected;
		public bool IsSelected
		{
			get { return this.isSelected; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.isSelected, value))
				{
					this.RaisePropertyChanging();
					this.isSelected = value;
					this.RaisePropertyChanged("IsSelected");
				}
			}
		}
	}

	/// <summary>
	/// FileEntry8 as ShareEntity: the fields its item view model shows and edits that the image row lacks.
	/// </summary>
	public partial class FileEntry8 : ShareEntity
	{
		private string fileName;
		public string FileName
		{
			get { return this.fileName; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.fileName, value))
				{
					this.SendPropertyChanging();
					this.fileName = value;
					this.SendPropertyChanged("FileName");
				}
			}
		}

		private string extension;
		public string Extension
		{
			get { return this.extension; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.extension, value))
				{
					this.SendPropertyChanging();
					this.extension = value;
					this.SendPropertyChanged("Extension");
				}
			}
		}

		private string summary;
		public string Summary
		{
			get { return this.summary; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.summary, value))
				{
					this.SendPropertyChanging();
					this.summary = value;
					this.SendPropertyChanged("Summary");
				}
			}
		}

		private string keywords;
		public string Keywords
		{
			get { return this.keywords; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.keywords, value))
				{
					this.SendPropertyChanging();
					this.keywords = value;
					this.SendPropertyChanged("Keywords");
				}
			}
		}

		private string secondaryKey;
		public string SecondaryKey
		{
			get { return this.secondaryKey; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.secondaryKey, value))
				{
					this.SendPropertyChanging();
					this.secondaryKey = value;
					this.SendPropertyChanged("SecondaryKey");
				}
			}
		}

		private Nullable<double> width;
		public Nullable<double> Width
		{
			get { return this.width; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<Nullable<double>>.Default.Equals(this.width, value))
				{
					this.SendPropertyChanging();
					this.width = value;
					this.SendPropertyChanged("Width");
				}
			}
		}

		private Nullable<double> height;
		public Nullable<double> Height
		{
			get { return this.height; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<Nullable<double>>.Default.Equals(this.height, value))
				{
					this.SendPropertyChanging();
					this.height = value;
					this.SendPropertyChanged("Height");
				}
			}
		}

		private Binary thumbnail;
		public Binary Thumbnail
		{
			get { return this.thumbnail; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<Binary>.Default.Equals(this.thumbnail, value))
				{
					this.SendPropertyChanging();
					this.thumbnail = value;
					this.SendPropertyChanged("Thumbnail");
				}
			}
		}
	}

	/// <summary>
	/// FileEntry18 as ShareInfoB (its refresh marks are RecordBase's).
	/// </summary>
	public partial class FileEntry18 : ShareInfoB
	{
		/// <summary>The key the file browser finds the entry by (FindRecord(key)): its FileID.</summary>
		public string Label
		{
			get { return this.FileID; }
		}

		/// <summary>The deleted flag the file browser's lookup skips.</summary>
		public bool _52993035
		{
			get { return this.IsDeleted; }
		}
	}

	/// <summary>
	/// FileItem2 as DataRecord8: its key, the folder node's name, description, comment, subtitle, note and
	/// payload, and its marks.
	/// </summary>
	public partial class FileItem2 : DataRecord8
	{
		public string Key
		{
			get { return this.EntityKey; }
		}

		private string name;
		public string Name
		{
			get { return this.name; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.name, value))
				{
					this.SendPropertyChanging();
					this.name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}

		private string description;
		public string Description
		{
			get { return this.description; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.description, value))
				{
					this.SendPropertyChanging();
					this.description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}

		private string comment;
		public string Comment
		{
			get { return this.comment; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.comment, value))
				{
					this.SendPropertyChanging();
					this.comment = value;
					this.SendPropertyChanged("Comment");
				}
			}
		}

		private string subtitle;
		public string Subtitle
		{
			get { return this.subtitle; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.subtitle, value))
				{
					this.SendPropertyChanging();
					this.subtitle = value;
					this.SendPropertyChanged("Subtitle");
				}
			}
		}

		private string note;
		public string Note
		{
			get { return this.note; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.note, value))
				{
					this.SendPropertyChanging();
					this.note = value;
					this.SendPropertyChanged("Note");
				}
			}
		}

		private Binary payload;
		public Binary Payload
		{
			get { return this.payload; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<Binary>.Default.Equals(this.payload, value))
				{
					this.SendPropertyChanging();
					this.payload = value;
					this.SendPropertyChanged("Payload");
				}
			}
		}

		private bool isEnabled;
		public bool IsEnabled
		{
			get { return this.isEnabled; }
			set { this.isEnabled = value; }
		}

		private bool isPinned;
		public bool IsPinned
		{
			get { return this.isPinned; }
			set { this.isPinned = value; }
		}
	}

	/// <summary>
	/// FolderItem2 as DataRecord8: its key, the folder node's name, description, comment, subtitle, note and
	/// payload, and its marks.
	/// </summary>
	public partial class FolderItem2 : DataRecord8
	{
		public string Key
		{
			get { return this.EntityKey; }
		}

		private string name;
		public string Name
		{
			get { return this.name; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.name, value))
				{
					this.OnPropertyChanging();
					this.name = value;
					this.OnPropertyChanged("Name");
				}
			}
		}

		private string description;
		public string Description
		{
			get { return this.description; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.description, value))
				{
					this.OnPropertyChanging();
					this.description = value;
					this.OnPropertyChanged("Description");
				}
			}
		}

		private string comment;
		public string Comment
		{
			get { return this.comment; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.comment, value))
				{
					this.OnPropertyChanging();
					this.comment = value;
					this.OnPropertyChanged("Comment");
				}
			}
		}

		private string subtitle;
		public string Subtitle
		{
			get { return this.subtitle; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.subtitle, value))
				{
					this.OnPropertyChanging();
					this.subtitle = value;
					this.OnPropertyChanged("Subtitle");
				}
			}
		}

		private string note;
		public string Note
		{
			get { return this.note; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.note, value))
				{
					this.OnPropertyChanging();
					this.note = value;
					this.OnPropertyChanged("Note");
				}
			}
		}

		private Binary payload;
		public Binary Payload
		{
			get { return this.payload; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<Binary>.Default.Equals(this.payload, value))
				{
					this.OnPropertyChanging();
					this.payload = value;
					this.OnPropertyChanged("Payload");
				}
			}
		}

		private bool isEnabled;
		public bool IsEnabled
		{
			get { return this.isEnabled; }
			set { this.isEnabled = value; }
		}

		private bool isPinned;
		public bool IsPinned
		{
			get { return this.isPinned; }
			set { this.isPinned = value; }
		}
	}
}
