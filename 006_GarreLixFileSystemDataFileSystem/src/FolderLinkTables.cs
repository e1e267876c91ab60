using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The [Table]-mapped rows of the two tables that had only their [DataContract] classes
	/// (FolderLink and FolderEntryNote): the slot names NoteRecord and AuditRecord that Folder2, FolderEntry2,
	/// FolderEntryAccount2, Accessor and the DataContext use, with the columns that FolderLink.CopyInto and
	/// FolderEntryNote.CopyToRow fill and the keys that their associations name.
	/// </summary>
	[Table(Name="FileSys.[FolderLink]")]
	public class NoteRecord : FolderLinkBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		public override event PropertyChangingEventHandler PropertyChanging;
		public override event PropertyChangedEventHandler PropertyChanged;

		private string _linkId, _entryId, _folderId, _domainPath, _linkLabel;
		private EntitySet<FolderEntryAccount2> _entryLinks;
		private EntityRef<Folder2> _folder;
		private EntityRef<FolderEntry2> _entry;

		public NoteRecord()
		{
			_entryLinks = new EntitySet<FolderEntryAccount2>(a => a.ParentFolderRef = this, a => a.ParentFolderRef = null);
		}

		[Column(Name="[LinkID]", Storage="_linkId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string LinkId { get { return _linkId; } set { Set(ref _linkId, value, "LinkId"); } }

		[Column(Name="[EntryID]", Storage="_entryId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public override string EntryId { get { return _entryId; } set { Set(ref _entryId, value, "EntryId"); } }

		[Column(Name="[FolderID]", Storage="_folderId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public override string FolderId { get { return _folderId; } set { Set(ref _folderId, value, "FolderId"); } }

		[Column(Name="[DomainPath]", Storage="_domainPath", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string DomainPath { get { return _domainPath; } set { Set(ref _domainPath, value, "DomainPath"); } }

		[Column(Name="[LinkLabel]", Storage="_linkLabel", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string LinkLabel { get { return _linkLabel; } set { Set(ref _linkLabel, value, "LinkLabel"); } }

		[Association(Name="FolderLink_FolderEntryAccount", Storage="_entryLinks", ThisKey="LinkId", OtherKey="EntryId")]
		public EntitySet<FolderEntryAccount2> EntryLinks { get { return _entryLinks; } set { _entryLinks.Assign(value); } }

		[Association(Name="Folder_FolderLink", Storage="_folder", ThisKey="FolderId", OtherKey="Name", IsForeignKey=true)]
		public Folder2 ParentFolder2 { get { return _folder.Entity; } set { _folder.Entity = value; } }

		[Association(Name="FolderEntry_FolderLink", Storage="_entry", ThisKey="EntryId", OtherKey="Name", IsForeignKey=true)]
		public FolderEntry2 OwnerEntry { get { return _entry.Entity; } set { _entry.Entity = value; } }

		public override FileEntity ParentFolder { get { return ParentFolder2; } }
		public override RecordBase ParentEntry { get { return OwnerEntry; } }
		public override string EntityKey { get { return LinkId; } }

		public override ScriptibleEntity[] Parents
		{
			get { var p = new List<ScriptibleEntity>(); if (ParentFolder2 != null) p.Add(ParentFolder2); if (OwnerEntry != null) p.Add(OwnerEntry); return p.ToArray(); }
			set { }
		}

		public override ScriptibleEntity[] Children
		{
			get { return new List<FolderEntryAccount2>(EntryLinks).ToArray(); }
			set { }
		}

		public override void DetachFromParents()
		{
			if (ParentFolder2 != null) ParentFolder2.OwnedItems.Remove(this);
			if (OwnerEntry != null) OwnerEntry.Permissions.Remove(this);
		}

		/// <summary>
		/// The [DataContract] copy of this row, kept weakly, so one traversal copies a row once.
		/// </summary>
		public FolderLink DetachedOwner
		{
			get { return _detachedOwner == null ? null : _detachedOwner.Target as FolderLink; }
			set { _detachedOwner = new WeakReference(value); }
		}
		private WeakReference _detachedOwner;

		/// <summary>
		/// Copies this row and its account rows into a FolderLink; the rows are detached from their parents
		/// once every parent has copied them, unless keepLinks is set.
		/// </summary>
		public FolderLink Detach(bool keepLinks)
		{
			var copy = new FolderLink();
			CopyTo(copy);
			foreach (FolderEntryAccount2 account in new List<FolderEntryAccount2>(EntryLinks))
			{
				FolderEntryAccount accountCopy;
				if (!account.IsVisited)
				{
					accountCopy = account.CreateCopy(keepLinks);
					account.EntityCopy = accountCopy;
					account.IsVisited = true;
				}
				else
					accountCopy = account.EntityCopy;
				copy.FolderEntryAccounts.Add(accountCopy);
				account.visitCount++;
				if (!keepLinks && account.visitCount == account.Parents.Length)
					account.DetachFromParents();
			}
			return copy;
		}

		private void Set(ref string field, string value, string name)
		{
			if (field == value) return;
			PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
			field = value;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}

	[Table(Name="FileSys.[FolderEntryNote]")]
	public class AuditRecord : ItemDetail2, INotifyPropertyChanging, INotifyPropertyChanged
	{
		public override event PropertyChangingEventHandler PropertyChanging;
		public override event PropertyChangedEventHandler PropertyChanged;

		private string _noteId, _entryId, _authorId, _note, _title;
		private DateTime _createTime;
		private DateTime? _lastModified;
		private EntityRef<Accessor> _author;
		private EntityRef<FolderEntry2> _entry;

		[Column(Name="[NoteID]", Storage="_noteId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string NoteId { get { return _noteId; } set { Set(ref _noteId, value, "NoteId"); } }

		[Column(Name="[EntryID]", Storage="_entryId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public override string EntryId { get { return _entryId; } set { Set(ref _entryId, value, "EntryId"); } }

		[Column(Name="[AuthorID]", Storage="_authorId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AuthorId { get { return _authorId; } set { Set(ref _authorId, value, "AuthorId"); } }

		[Column(Name="[CreateTime]", Storage="_createTime", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override DateTime CreateTime { get { return _createTime; } set { Set(ref _createTime, value, "CreateTime"); } }

		[Column(Name="[LastModified]", Storage="_lastModified", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override DateTime? LastModified { get { return _lastModified; } set { Set(ref _lastModified, value, "LastModified"); } }

		[Column(Name="[Note]", Storage="_note", DbType="NText NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public override string Note { get { return _note; } set { Set(ref _note, value, "Note"); } }

		[Column(Name="[Title]", Storage="_title", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Title { get { return _title; } set { Set(ref _title, value, "Title"); } }

		[Association(Name="AccessIdentity_FolderEntryNote", Storage="_author", ThisKey="AuthorId", OtherKey="RecordKey", IsForeignKey=true)]
		public Accessor OwnerFolder { get { return _author.Entity; } set { _author.Entity = value; } }

		[Association(Name="FolderEntry_FolderEntryNote", Storage="_entry", ThisKey="EntryId", OtherKey="Name", IsForeignKey=true)]
		public FolderEntry2 OwnerEntry { get { return _entry.Entity; } set { _entry.Entity = value; } }

		public override AccountRecordBase NoteLink { get { return OwnerFolder; } }
		public override RecordBase FolderLink { get { return OwnerEntry; } }
		public override string EntityKey { get { return NoteId; } }

		public override ScriptibleEntity[] Parents
		{
			get { var p = new List<ScriptibleEntity>(); if (OwnerFolder != null) p.Add(OwnerFolder); if (OwnerEntry != null) p.Add(OwnerEntry); return p.ToArray(); }
			set { }
		}

		public override ScriptibleEntity[] Children { get { return new ScriptibleEntity[0]; } set { } }

		public override void DetachFromParents()
		{
			if (OwnerFolder != null) OwnerFolder.Audits.Remove(this);
			if (OwnerEntry != null) OwnerEntry.Comments.Remove(this);
		}

		public FolderEntryNote DetachedOwner
		{
			get { return _detachedOwner == null ? null : _detachedOwner.Target as FolderEntryNote; }
			set { _detachedOwner = new WeakReference(value); }
		}
		private WeakReference _detachedOwner;

		/// <summary>
		/// Copies this row into a FolderEntryNote (the row has no children).
		/// </summary>
		public FolderEntryNote Detach(bool keepLinks)
		{
			var copy = new FolderEntryNote();
			CopyTo(copy);
			return copy;
		}

		private void Set<T>(ref T field, T value, string name)
		{
			if (Equals(field, value)) return;
			PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
			field = value;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}
}
