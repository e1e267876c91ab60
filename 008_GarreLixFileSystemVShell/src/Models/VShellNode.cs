/*
 * Wraps one shell item (file, folder, backup entry, note, identity and so on) as a WPF tree node
 * whose dependency properties carry the bindable state, while Kind decides which provider, tag
 * type and child filter each member uses. Setting IsSelected, IsExpanded, IsChecked, IsBusy or
 * IsLoaded does more than store a value: it updates the pinned and favorite lists in
 * VirtualShellManager, records viewing time, writes busy state back to the data providers, or
 * loads child pages. The Nodes override filters the base children per kind into one cached
 * collection, and VisibleNodes then drops excluded kinds and swaps in permission-restricted
 * clones. Many getters briefly expand the base node, read its children and collapse it again.
 * Reset clears every cache so the next read rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml;

using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.Plugins;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
// A kind's permissions (VirtualShellManager.PermissionsByKey) are the hub's PermissionEntry rows.
using NodePermission = GarreLix.FileSystem.VShell.Models.PermissionEntry;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// Members cast Item to the tag type that matches Kind: FileNode for files, FilePathTag for
	/// folders, IdentityTag for Backup_File_Info and NamedItemInfo for Backup_Folder. A node whose
	/// Item does not match its Kind fails with a null reference in those members.
	/// </summary>
	public class VShellNode : TreeNodeBase
	{
		/// <summary>
		/// Backing store for OwnerNode. Nothing else in this class reads it.
		/// </summary>
		VShellNode parentfilesystem;

		bool _cleanUpFlag = false;
		/// <summary>
		/// Re-entrancy guard for Reset. A nested Reset reached through observers or the base reset
		/// returns at once.
		/// </summary>
		bool enumToBe = false;
		/// <summary>
		/// Held weakly so the bitmap can be collected. Thumbnail then returns null.
		/// </summary>
		WeakReference _thumbnailRef = null;
		public bool IsMarked = false;
		/// <summary>
		/// Set while the folder children are being copied into _childItems. It stops a second
		/// expand or read from starting an overlapping load.
		/// </summary>
		bool _loadingChildren = false;
		public bool AllowAutoExpand = true;
		FileSysNodeRecord _record = null;
		/// <summary>
		/// True once IsChecked has loaded the notes child. Reset clears it so a later check loads
		/// again.
		/// </summary>
		bool populated = false;
		/// <summary>
		/// True only while the IsBusy getter stores the provider's answer. The setter then skips
		/// writing that same value back to the provider.
		/// </summary>
		bool setrunit = false;
		/// <summary>
		/// Ensures the providers are asked for busy state only once per node.
		/// </summary>
		bool busyQueried = false;
		bool _childrenLoaded = false;
		/// <summary>
		/// -1 means no explicit depth; Depth then falls back to the parent's value.
		/// </summary>
		int _depth = -1;
		/// <summary>
		/// Observers are held weakly, so a collected store drops out of the Observers list.
		/// </summary>
		List<WeakReference> _observerRefs = null;
		WeakReference _linkedObserverRef = null;
		ObservableCollection<VShellNode> _path = null;
		string _fullName = null;
		ObservableCollection<RibbonCommandViewModel> _fileMenuItems = null;
		ObservableCollection<RibbonCommandViewModel> _folderMenuItems = null;
		ObservableCollection<RibbonCommandViewModel> _rootMenuItems = null;
		/// <summary>
		/// Single cache shared by every branch of the Nodes override and by CollectNodes. Whichever
		/// branch fills it first decides its contents until Reset sets it back to null.
		/// </summary>
		ObservableCollection<DataNode> childten = null;
		/// <summary>
		/// Folder children shown by ChildItems. It starts with one ShellItemModel placeholder that
		/// a load replaces.
		/// </summary>
		ObservableCollection<VShellNode> _childItems = null;

		/// <summary>
		/// Raised only when UpdateName computes a name that differs from the stored one.
		/// </summary>
		public event ItemChangedHandler NameChanged;

		#region " ctr "

		/// <summary>
		/// Unlike the keyed constructors, this one does not compute Name; only the menus are built.
		/// </summary>
		public VShellNode()
		{
			InitializeMenus();
		}

		public VShellNode(ParentKey key)
			: base(key)
		{
			UpdateName(false);
			InitializeMenus();
		}

		public VShellNode(TreeNodeBase source, PageItem page, ParentKey key)
			: base(source, page, key)
		{
			UpdateName(false);
			InitializeMenus();
		}

		~VShellNode()
		{
			Dispose(false);
			GC.SuppressFinalize(this);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (!_cleanUpFlag)
			{
				_cleanUpFlag = true;
			}
		}

		#endregion

		#region " ICloneable "

		/// <summary>
		/// Factory overrides so the base class produces VShellNode instances when it creates or
		/// copies nodes.
		/// </summary>
		public override TreeNodeBase CreateInstance()
		{
			return new VShellNode();
		}

		public override TreeNodeBase CreateInstance(ParentKey key)
		{
			return new VShellNode(key);
		}

		public override TreeNodeBase CreateInstance(TreeNodeBase source, PageItem page, ParentKey key)
		{
			return new VShellNode(source, page, key);
		}

		#endregion

		#region " Name "

		public string Name
		{
			get { return (string)GetValue(NameProperty); }
			set { SetValue(NameProperty, value); }
		}

		/// <summary>
		/// Works out the display name from Kind and stores it only when it changed. The new name is
		/// copied to every other view of the same Item so all views show one name. With recursive
		/// set, it repeats on every child in the populated pages of the raw children.
		/// </summary>
		private void UpdateName(bool recursive = false)
		{
			string name;

			// File names are the title with the extension appended as is, with no separator added,
			// e.g. Title "report" and Extension ".txt" give "report.txt". A folder alias, when
			// present, replaces the title.
			if (Kind == NodeKind.File || Kind == NodeKind.Backup_File)
				name = Item.Title + (Item as FileNode).Extension;
			else if (Kind == NodeKind.Folder)
			{
				FilePathTag tag = Item as FilePathTag;
				if (tag.Alias == null)
					name = Item.Title;
				else
					name = tag.Alias.Text;
			}
			else
				name = Item.Title;

			if ((string)GetValue(NameProperty) != name)
			{
				SetValue(NameProperty, name);

				// Views are matched by Target, so this node is skipped and targets that are not
				// VShellNode come through as null and are ignored.
				foreach (VShellNode view in Item.Views.Where(d => (d.Target as VShellNode) != this).Select(d => d.Target as VShellNode))
				{
					if (view != null)
						view.SetValue(NameProperty, name);
				}

				if (NameChanged != null)
					NameChanged(this, EventArgs.Empty);
			}

			if (!recursive) return;

			// The base node is expanded while AllNodes is read, then collapsed through the
			// override so the node ends collapsed as before.
			bool changedtemphastasyncparent = IsExpanded;

			if (!changedtemphastasyncparent)
			{
				base.IsExpanded = true;
				IsExpanded = false;
			}

			// Only populated nodes and populated page entries are visited, so unloaded descendants
			// keep their old names until they are loaded and changed again.
			foreach (DispatchedOperation node in AllNodes)
			{
				if (node.IsPopulated)
				{
					foreach (FolderEntry entry in node.Pages)
					{
						if (entry.IsPopulated)
						{
							foreach (TreeNodeBase child in entry.Items)
								((VShellNode)child).UpdateName(recursive);
						}
					}
				}
			}
		}

		#endregion

		#region " Live Life here"

		/// <summary>
		/// Every property change recomputes the name of this node and of its loaded descendants.
		/// </summary>
		public override void OnPropertyChanged(object sender, PropertyChangedEventArgs ev)
		{
			base.OnPropertyChanged(sender, ev);
			UpdateName(true);
		}

		private void InitializeMenus()
		{
			ContextMenuItems = new ObservableCollection<RibbonCommandViewModel>();
			InitializeToolbar();
		}

		/// <summary>
		/// Only File nodes get toolbar buttons; every other kind gets an empty toolbar. Each button
		/// passes this node as its command parameter.
		/// </summary>
		private void InitializeToolbar()
		{
			ToolbarItems = new ObservableCollection<RibbonCommandViewModel>();

			if (Kind == NodeKind.File)
			{
				RibbonCommandViewModel applicationRibbonCommandButtonViewModel = new RibbonCommandViewModel(false);
				applicationRibbonCommandButtonViewModel.Label = Properties.Resources.__9947574;
				applicationRibbonCommandButtonViewModel.ToolTip = Properties.Resources._851200095;
				applicationRibbonCommandButtonViewModel.Command = ShellCommands.ShellCommand47;
				applicationRibbonCommandButtonViewModel.Parameter = this;
				Images.IconHelper.SetIcon(applicationRibbonCommandButtonViewModel, "cog_go.png");
				ToolbarItems.Add(applicationRibbonCommandButtonViewModel);

				applicationRibbonCommandButtonViewModel = new RibbonCommandViewModel(false);
				applicationRibbonCommandButtonViewModel.Label = Properties.Resources._1954737896;
				applicationRibbonCommandButtonViewModel.Command = ShellCommands.ShellCommand48;
				applicationRibbonCommandButtonViewModel.Parameter = this;
				Images.IconHelper.SetIcon(applicationRibbonCommandButtonViewModel, "edit_list.png");
				ToolbarItems.Add(applicationRibbonCommandButtonViewModel);
			}

			InitializeActions();
		}

		/// <summary>
		/// Builds the action ribbon groups per kind. Files get none, and every other kind gets the
		/// refresh group; Folder alone also gets the database group.
		/// </summary>
		private void InitializeActions()
		{
			ActionMenuItems = new ObservableCollection<RibbonCommandViewModel>();

			RibbonCommandViewModel commandViewModel;
			RibbonCommandViewModel child;

			// Backup_File_Info nodes also take their lock state from the identity here: an
			// identity that is not open shows as locked.
			switch (Kind)
			{
				case NodeKind.File:
					return;

				case NodeKind.Backup_File_Info:
					IsLocked = !(Item as IdentityTag).IsOpen;
					break;
			}

			#region " Refresh "

			commandViewModel = new RibbonCommandViewModel(false);
			commandViewModel.Label = Properties.Resources.__1163567924;
			Images.IconHelper.SetIcon(commandViewModel, "arrow_refresh.png");

			child = new RibbonCommandViewModel(false);
			child.Label = Properties.Resources._1036886925;
			child.Command = ShellCommands.ShellCommand08;
			child.Parameter = this;
			Images.IconHelper.SetIcon(child, "arrow_refresh.png");

			commandViewModel.Children.Add(child);

			child = new RibbonCommandViewModel(false);
			child.Label = Properties.Resources._491963561;
			child.Command = ShellCommands.ShellCommand09;
			child.Parameter = this;
			Images.IconHelper.SetIcon(child, "arrow_refresh.png");

			commandViewModel.Children.Add(child);

			ActionMenuItems.Add(commandViewModel);

			#endregion

			// Every group below this point is for Folder nodes only.
			if (Kind != NodeKind.Folder) return;

			#region " Database "

			commandViewModel = new RibbonCommandViewModel(false);
			commandViewModel.Label = Properties.Resources._1960529967;
			Images.IconHelper.SetIcon(commandViewModel, "database_go.png");

			child = new RibbonCommandViewModel(false);
			child.Label = Properties.Resources._1368448276;
			child.Command = ShellCommands.ShellCommand26;
			child.Parameter = this;
			Images.IconHelper.SetIcon(child, "database_add.png");

			commandViewModel.Children.Add(child);

			child = new RibbonCommandViewModel(false);
			child.Label = Properties.Resources.__1331008267;
			child.Command = ShellCommands.ShellCommand27;
			child.Parameter = this;
			Images.IconHelper.SetIcon(child, "database_refresh.png");

			commandViewModel.Children.Add(child);

			child = new RibbonCommandViewModel(false);
			child.Label = Properties.Resources.__401633525;
			child.Command = ShellCommands.ShellCommand28;
			child.Parameter = this;
			Images.IconHelper.SetIcon(child, "table_save.png");

			commandViewModel.Children.Add(child);

			ActionMenuItems.Add(commandViewModel);

			#endregion
		}

		/// <summary>
		/// Clears the cached child lists and load flags so the next reads rebuild them. Observers
		/// are reset without their parents. IsChecked and IsLoaded return to false, and IsLoaded
		/// ignores that for non-file kinds.
		/// </summary>
		public override void Reset(bool IncludeParents, Stack<DataNode> folderstack = null, bool dependStatus = false, NodeKind[] accept = null, bool getsynced = false)
		{
			// The flag is cleared at the end, so an exception in base.Reset would leave every
			// later Reset ignored.
			if (enumToBe) return;

			enumToBe = true;

			base.Reset(IncludeParents, folderstack, dependStatus, accept, getsynced);

			if (Observers != null)
			{
				foreach (BackupStore m in Observers)
					m.Reset(false);
			}
			// Dropping childten makes the next Nodes read rebuild the filtered children, and
			// clearing populated lets IsChecked load the notes again.
			childten = null;
			populated = false;

			if (ChildPages != null)
				ChildPages.Clear();

			IsChecked = false;
			_childrenLoaded = false;
			IsLoaded = false;

			enumToBe = false;
		}

		/// <summary>
		/// Resets this node, then reloads and expands every node the base reset pushed onto the
		/// stack. The pops run in last-in, first-out order.
		/// </summary>
		public void Refresh(bool IncludeParents, bool dependStatus = false, NodeKind[] accept = null)
		{
			Stack<DataNode> folderstack = new Stack<DataNode>();

			Reset(IncludeParents, folderstack, dependStatus, accept, false);

			while (folderstack.Count > 0)
			{
				// Every stacked entry is expected to be a DispatchedOperation; any other type
				// becomes null here and Reload throws.
				DispatchedOperation node = folderstack.Pop() as DispatchedOperation;
				node.Reload();
				node.IsExpanded = true;
			}
		}

		/// <summary>
		/// Walks the visible children whose kind equals this node's kind and refreshes the items of
		/// the populated ones, recursing down through loaded levels only.
		/// </summary>
		public void Refresh()
		{
			foreach (DispatchedOperation node in VisibleNodes.Where(d => d.Kind == Kind))
			{
				if (node.IsPopulated)
				{
					foreach (VShellNode child in node.Items)
						child.Refresh();
				}
			}
		}

		/// <summary>
		/// Looks up the saved-file child (a Backup_Files node whose Location contains "SavedFile")
		/// and highlights it. It does this only once, while SavedFileChild is still null.
		/// </summary>
		public void SelectSavedFile()
		{
			if (SavedFileChild == null)
			{
				IsExpanded = true;

				SavedFileChild = base.Nodes.SingleOrDefault(d => d.Kind == NodeKind.Backup_Files && d.Location.Contains("SavedFile")) as DispatchedOperation;

				if (SavedFileChild != null)
					SavedFileChild.IsHighlighted = true;
			}
		}

		/// <summary>
		/// Snapshot of this node for the pipeline. Folders use FolderId and an empty Mime, files
		/// use FileId and their MimeType, and every record starts as New.
		/// </summary>
		public FileSysNodeRecord ToRecord()
		{
			FileSysNodeRecord record = new FileSysNodeRecord();
			record.IsFolder = Kind == NodeKind.Folder;
			record.ID = record.IsFolder ? (Item as FilePathTag).FolderId : (Item as FileNode).FileId;
			record.Name = FullName;
			record.Mime = record.IsFolder ? "" : (Item as FileNode).MimeType;
			record.Status = PipelineStatus.New;
			return record;
		}

		#endregion

		#region " bitmap source"

		/// <summary>
		/// Returns null once the weakly held bitmap has been collected, so callers must be ready to
		/// load it again.
		/// </summary>
		public BitmapSource Thumbnail
		{
			get
			{
				return _thumbnailRef == null ? null : _thumbnailRef.Target as BitmapSource;
			}

			set
			{
				_thumbnailRef = new WeakReference(value);
			}
		}

		#endregion

		#region " Properties "

		#region " IsSelected "

		/// <summary>
		/// Besides storing the flag, selection keeps VirtualShellManager's PinnedNodes (files) and
		/// FavoriteNodes (folders) in step and stamps the time, and deselection turns the time
		/// since that stamp into ViewTicks.
		/// </summary>
		public override bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set
			{
				// SetValue fires the dependency property callback, which calls this setter again.
				// The Contains checks below keep the lists free of duplicates across both runs.
				if (value != IsSelected) SetValue(IsSelectedProperty, value);

				base.IsSelected = value;

				switch (Kind)
				{
					case NodeKind.File:
					case NodeKind.Backup_File:
						#region " File "

						if (value)
						{
							if (!VirtualShellManager.PinnedNodes.Contains(this))
							{
								// With auto-load off, selection is single: every pinned and
								// favorite node is deselected before this one is added. With it
								// on, selections accumulate.
								if (!VirtualShellManager.IsAutoLoadEnabled)
								{
									// Iterates a copy because each deselection removes the node
									// from the list being walked.
									foreach (VShellNode node in VirtualShellManager.PinnedNodes.ToArray())
										node.IsSelected = false;

									foreach (VShellNode node in VirtualShellManager.FavoriteNodes.ToArray())
										node.IsSelected = false;
								}

								VirtualShellManager.PinnedNodes.Add(this);
							}

							(Item as FileNode).SelectedAt = DateTime.UtcNow.ToUniversalTime();
						}
						else
						{
							VirtualShellManager.PinnedNodes.Remove(this);

							FileNode file = Item as FileNode;
							// -1 marks a file that has no recorded viewing time yet.
							long viewTicks = file.ViewTicks.HasValue ? file.ViewTicks.Value : -1L;

							if (file.SelectedAt.HasValue)
							{
								long elapsed = DateTime.UtcNow.ToUniversalTime().Ticks - file.SelectedAt.Value.Ticks;

								// The first view stores the elapsed ticks. Later views average
								// with the stored value, e.g. stored 100 and elapsed 300 give (100
								// + 300) / 2 = 200.
								if (viewTicks == -1L)
									file.ViewTicks = elapsed;
								else
									file.ViewTicks = (viewTicks + elapsed) / 2L;
							}
						}
						break;

						#endregion

					case NodeKind.Folder:
						#region " Folder "

						if (value)
						{
							if (!VirtualShellManager.FavoriteNodes.Contains(this))
							{
								if (!VirtualShellManager.IsAutoLoadEnabled)
								{
									foreach (VShellNode node in VirtualShellManager.PinnedNodes.ToArray())
										node.IsSelected = false;

									foreach (VShellNode node in VirtualShellManager.FavoriteNodes.ToArray())
										node.IsSelected = false;
								}

								VirtualShellManager.FavoriteNodes.Add(this);
							}

							(Item as FilePathTag).SelectedAt = DateTime.UtcNow.ToUniversalTime();
						}
						else
						{
							VirtualShellManager.FavoriteNodes.Remove(this);

							FilePathTag folder = Item as FilePathTag;

							// Folders keep only the most recent viewing time; they do not average.
							if (folder.SelectedAt.HasValue)
								folder.ViewTicks = DateTime.UtcNow.ToUniversalTime().Ticks - folder.SelectedAt.Value.Ticks;
						}
						break;

						#endregion

					// Selecting an unread note marks its notification as seen. The three notes
					// kinds differ only in their tag type.
					case NodeKind.File_Notes:
						if (value)
						{
							MessageTag message = Item as MessageTag;
							if (!message.Notification.IsRead)
								message.Notification.IsSeen = true;
						}
						break;

					case NodeKind.Folder_Notes:
						if (value)
						{
							NoticeTag notice = Item as NoticeTag;
							if (!notice.Notification.IsRead)
								notice.Notification.IsSeen = true;
						}
						break;

					case NodeKind.Backup_Folder_Notes:
						if (value)
						{
							AlertTag alert = Item as AlertTag;
							if (!alert.Notification.IsRead)
								alert.Notification.IsSeen = true;
						}
						break;
				}
			}
		}

		#endregion

		#region " IsActive "

		public bool IsActive
		{
			get { return (bool)GetValue(IsActiveProperty); }
			set { SetValue(IsActiveProperty, value); }
		}

		#endregion

		#region " IsExpanded "

		/// <summary>
		/// Stores the flag and moves the base node to match. Folder nodes additionally fill
		/// _childItems from the folder child when they are expanded from a binding.
		/// </summary>
		public override bool IsExpanded
		{
			get { return (bool)GetValue(IsExpandedProperty); }
			set
			{
				// When the stored value changes, the dependency property callback re-enters this
				// setter with AllowAutoExpand false. That nested run does the work, and this outer
				// run then stops at the next check.
				if (value != IsExpanded) SetValue(IsExpandedProperty, value);

				// Setting the same expansion state again does nothing.
				if (base.IsExpanded == value) return;

				base.IsExpanded = value;

				if (!value) return;

				// AllowAutoExpand is false only inside the dependency property callback, i.e. when
				// the change came through SetValue.
				if (!AllowAutoExpand)
				{
					if (Kind != NodeKind.Folder) return;

					// _childItems exists only after ChildItems has been read, so folders that were
					// never shown with ChildItems skip the load.
					if (_childItems != null)
					{
						DispatchedOperation folders = VisibleNodes.SingleOrDefault(d => d.Kind == NodeKind.Folder) as DispatchedOperation;

						if (!folders.IsPopulated)
						{
							if (!_loadingChildren)
							{
								_loadingChildren = true;
								Mouse.OverrideCursor = Cursors.Wait;

								// The wait cursor stays until the callback replaces the
								// placeholder with the loaded folder items.
								folders.LoadAsync(FileSystemContextBase.UIDispatcher, ar =>
								{
									_childItems.Clear();
									foreach (VShellNode node in folders.Items)
										_childItems.Add(node);
									_loadingChildren = false;
									Mouse.OverrideCursor = null;
								});
							}
						}
						else if (_childItems.Count == 1 && _childItems[0] is ShellItemModel)
						{
							if (!_loadingChildren)
							{
								_loadingChildren = true;
								_childItems.Clear();
								foreach (VShellNode node in folders.Items)
									_childItems.Add(node);
								_loadingChildren = false;
							}
						}
					}
					else if (Properties.Settings.Default.Setting32)
						IsExpanded = false;
				}
				else if (Properties.Settings.Default.Setting32 && _childItems == null)
					IsExpanded = false;
			}
		}

		#endregion

		#region " IsChecked "

		/// <summary>
		/// The first time the node is checked, it finds the notes child for its kind and exposes
		/// that child's pages as ChildPages. Later checks and all unchecks only store the flag.
		/// </summary>
		public bool IsChecked
		{
			get { return (bool)GetValue(IsCheckedProperty); }
			set
			{
				if (value != IsChecked) SetValue(IsCheckedProperty, value);

				if (populated || !value) return;

				populated = true;

				bool changedtemphastasyncparent;

				switch (Kind)
				{
					case NodeKind.File:
					case NodeKind.Backup_File:
						// Same expand, read, collapse pattern as in UpdateName, so the node ends
						// in its previous expansion state.
						changedtemphastasyncparent = IsExpanded;
						if (!changedtemphastasyncparent) base.IsExpanded = true;
						ActiveChild = base.Nodes.SingleOrDefault(d => d.Kind == NodeKind.File_Notes) as DispatchedOperation;
						if (!changedtemphastasyncparent) IsExpanded = false;
						break;

					case NodeKind.Folder:
						changedtemphastasyncparent = IsExpanded;
						if (!changedtemphastasyncparent) base.IsExpanded = true;
						ActiveChild = base.Nodes.SingleOrDefault(d => d.Kind == NodeKind.Folder_Notes) as DispatchedOperation;
						if (!changedtemphastasyncparent) IsExpanded = false;
						break;

					case NodeKind.Backup_Folder:
						changedtemphastasyncparent = IsExpanded;
						if (!changedtemphastasyncparent) base.IsExpanded = true;
						ActiveChild = base.Nodes.SingleOrDefault(d => d.Kind == NodeKind.Backup_Folder_Notes) as DispatchedOperation;
						if (!changedtemphastasyncparent) IsExpanded = false;
						break;
				}

				// Notes are paged three per page. If no page is current after loading, the first
				// page becomes current.
				if (ActiveChild != null)
				{
					ActiveChild.PageSize = 3;

					if (ActiveChild.IsPopulated)
					{
						ActiveChild.IsExpanded = true;
						ChildPages = ActiveChild.Pages;

						if (ChildPages.Where(d => d.IsCurrent).Count() == 0 && ChildPages.Count > 0)
							ChildPages[0].IsCurrent = true;
					}
					else
						ActiveChild.LoadAsync(Dispatcher, ar =>
						{
							ActiveChild.IsExpanded = true;
							ChildPages = ActiveChild.Pages;

							if (ChildPages.Where(d => d.IsCurrent).Count() == 0 && ChildPages.Count > 0)
								ChildPages[0].IsCurrent = true;
						});
				}
			}
		}

		#endregion

		#region " Status & Record "

		public PipelineStatus Status
		{
			get { return (PipelineStatus)GetValue(StatusProperty); }
			set { SetValue(StatusProperty, value); }
		}

		/// <summary>
		/// Status follows the record's status and reverts to Unknown when the record is cleared.
		/// </summary>
		public FileSysNodeRecord Record
		{
			get { return _record; }
			set
			{
				_record = value;

				if (value != null)
					Status = value.Status;
				else
					Status = PipelineStatus.Unknown;
			}
		}

		#endregion

		/// <summary>
		/// Read-only state comes from the Item for folders, files and Backup_File_Info; every other
		/// kind reports read-only. Assigned values are discarded.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				if (Kind == NodeKind.Folder)
					return (Item as FilePathTag).IsReadOnly;

				else if (Kind == NodeKind.File || Kind == NodeKind.Backup_File)
					return (Item as FileNode).IsReadOnly;

				else if (Kind == NodeKind.Backup_File_Info)
					return (Item as IdentityTag).IsReadOnly;

				else
					return true;
			}
			set
			{
			}
		}

		#region " IsHidden "

		public bool IsHidden
		{
			get { return (bool)GetValue(IsHiddenProperty); }
			set { SetValue(IsHiddenProperty, value); }
		}

		#endregion

		#region " IsLocked & IsVisible "

		/// <summary>
		/// A null stored value means not yet computed. For Backup_File_Info the lock is derived
		/// from whether the identity is open and stored, so later reads use it directly. Other
		/// kinds stay null until set.
		/// </summary>
		public bool? IsLocked
		{
			get
			{
				var check = (bool?)GetValue(IsLockedProperty);
				if (!check.HasValue)
				{
					if (Kind == NodeKind.Backup_File_Info)
					{
						check = !(Item as IdentityTag).IsOpen;
						IsLocked = check;
					}
				}

				return check;
			}
			set { SetValue(IsLockedProperty, value); }
		}

		/// <summary>
		/// IsHidden defaults to true, so a node is invisible until something sets IsHidden to
		/// false.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return !IsHidden;
			}
		}

		#endregion

		#region " IsBusy "

		/// <summary>
		/// The first read asks the file or folder provider for busy state, passing a dispatcher
		/// pump callback and whether the caller is on the UI thread. The answer is stored and later
		/// reads return the stored flag. Kinds with no provider report false.
		/// </summary>
		public bool IsBusy
		{
			get
			{
				if (!busyQueried)
				{
					busyQueried = true;
					// Storing the provider's answer fires the property callback into the setter,
					// and setrunit stops that from writing the answer back to the provider.
					setrunit = true;

					if (Kind == NodeKind.Folder)
						SetValue(IsBusyProperty,
							DataProviders.FilePathProvider.IsBusy((Item as FilePathTag).Source as FilePathSource,
							() => VirtualShellManager.PumpDispatcher(), Dispatcher.CheckAccess()));
					else if (Kind == NodeKind.File || Kind == NodeKind.Backup_File || Kind == NodeKind.Virtual_Folder)
						SetValue(IsBusyProperty,
							DataProviders.FolderPathProvider.IsBusy((Item as FileNode).Source as FolderPathSource,
							() => VirtualShellManager.PumpDispatcher(), Dispatcher.CheckAccess()));
					else
						SetValue(IsBusyProperty, false);

					setrunit = false;
				}

				return (bool)GetValue(IsBusyProperty);
			}
			set
			{
				if (value != IsBusy) SetValue(IsBusyProperty, value);

				// Values set from outside are also pushed to the provider for folders, files,
				// backup files and virtual folders.
				if (!setrunit)
				{
					if (Kind == NodeKind.Folder)
						DataProviders.FilePathProvider.SetBusy((Item as FilePathTag).Source as FilePathSource, value);
					else if (Kind == NodeKind.File || Kind == NodeKind.Backup_File || Kind == NodeKind.Virtual_Folder)
						DataProviders.FolderPathProvider.SetBusy((Item as FileNode).Source as FolderPathSource, value);
				}
			}
		}

		#endregion

		#region " IsLoaded "

		/// <summary>
		/// Only File and Backup_File track loading. Other kinds always report loaded and ignore
		/// assignments.
		/// </summary>
		public bool IsLoaded
		{
			get
			{
				if (Kind != NodeKind.File && Kind != NodeKind.Backup_File)
					return true;

				return (bool)GetValue(IsLoadedProperty);
			}
			set
			{
				if (Kind != NodeKind.File && Kind != NodeKind.Backup_File)
					return;

				if (value != IsLoaded) SetValue(IsLoadedProperty, value);

				// Setting the node loaded while its children are not marked loaded starts loading
				// the saved-file child.
				if (!_childrenLoaded && value)
					LoadChildren(null);
			}
		}

		/// <summary>
		/// Finds the saved-file child and pages it twenty per page. It expands the child, loading
		/// it first if needed, and makes its first page current when none is. The callback runs
		/// after that, with a null argument; when there is no saved-file child the callback is
		/// never called.
		/// </summary>
		public void LoadChildren(AsyncCallback callback)
		{
			bool changedtemphastasyncparent = IsExpanded;

			if (!changedtemphastasyncparent)
				base.IsExpanded = true;

			SavedFileChild = base.Nodes.SingleOrDefault(d => d.Kind == NodeKind.Backup_Files && d.Location.Contains("SavedFile")) as DispatchedOperation;

			if (!changedtemphastasyncparent)
				IsExpanded = false;

			if (SavedFileChild != null)
			{
				SavedFileChild.PageSize = 20;
				if (SavedFileChild.IsPopulated)
				{
					SavedFileChild.IsExpanded = true;

					if (SavedFileChild.Pages.Where(d => d.IsCurrent).Count() == 0 && SavedFileChild.Pages.Count > 0)
						SavedFileChild.Pages[0].IsCurrent = true;

					if (callback != null) callback(null);
				}
				else
					SavedFileChild.Populate(ar =>
					{
						SavedFileChild.IsExpanded = true;

						if (SavedFileChild.Pages.Where(d => d.IsCurrent).Count() == 0 && SavedFileChild.Pages.Count > 0)
							SavedFileChild.Pages[0].IsCurrent = true;

						if (callback != null) callback(null);
					});
			}
		}

		#endregion

		#region " IsDirty "

		public bool IsDirty
		{
			get { return (bool)GetValue(IsDirtyProperty); }
			set { SetValue(IsDirtyProperty, value); }
		}

		#endregion

		#region " Depth "

		/// <summary>
		/// An explicit depth wins; otherwise the parent's depth is inherited unchanged, not
		/// incremented, e.g. parent 2 gives 2, and a root with none gives -1.
		/// </summary>
		public int Depth
		{
			get
			{
				if (_depth > -1) return _depth;
				else
					return ParentNode == null ? -1 : (ParentNode as VShellNode).Depth;
			}
			set { _depth = value; }
		}

		#endregion

		#region " Observers "

		/// <summary>
		/// Each read builds a new list of the observers still alive. Assigning replaces all
		/// references, and assigning null leaves an empty list.
		/// </summary>
		public List<BackupStore> Observers
		{
			get
			{
				List<BackupStore> observers = new List<BackupStore>();

				if (_observerRefs != null)
				{
					foreach (WeakReference wr in _observerRefs)
					{
						if (wr.Target != null)
							observers.Add(wr.Target as BackupStore);
					}
				}
				return observers;
			}
			set
			{
				_observerRefs = new List<WeakReference>();
				if (value != null)
				{
					foreach (BackupStore f in value) _observerRefs.Add(new WeakReference(f));
				}
			}
		}

		#endregion

		#region " OwnerNode "

		public VShellNode OwnerNode
		{
			get { return parentfilesystem; }
			set { parentfilesystem = value; }
		}

		#endregion

		#region " Sync props"

		/// <summary>
		/// XML sync data is read from and written to the provider that matches Kind. Other kinds
		/// read null and ignore writes.
		/// </summary>
		public XmlNode XmlData
		{
			get
			{
				switch (Kind)
				{
					case NodeKind.File:
					case NodeKind.Backup_File:
						return DataProviders.FolderPathProvider.XmlData((Item as FileNode).Source as FolderPathSource);

					case NodeKind.Folder:
						return DataProviders.FilePathProvider.XmlData((Item as FilePathTag).Source as FilePathSource);

					case NodeKind.Backup_Folder:
						return DataProviders.NamedItemProvider.XmlData((Item as NamedItemInfo).Source as NamedItemSource);
				}

				return null;
			}

			set
			{
				switch (Kind)
				{
					case NodeKind.File:
					case NodeKind.Backup_File:
						DataProviders.FolderPathProvider.SetXmlData((Item as FileNode).Source as FolderPathSource, value);
						break;

					case NodeKind.Folder:
						DataProviders.FilePathProvider.SetXmlData((Item as FilePathTag).Source as FilePathSource, value);
						break;

					case NodeKind.Backup_Folder:
						DataProviders.NamedItemProvider.SetXmlData((Item as NamedItemInfo).Source as NamedItemSource, value);
						break;
				}
			}
		}

		#endregion

		public DispatchedOperation ActiveChild { get; set; }

		public ObservableCollection<PageItem> ChildPages
		{
			get { return (ObservableCollection<PageItem>)GetValue(ChildPagesProperty); }
			set { SetValue(ChildPagesProperty, value); }
		}

		public ObservableCollection<VShellNode> ChildNodes
		{
			get { return (ObservableCollection<VShellNode>)GetValue(ChildNodesProperty); }
			set { SetValue(ChildNodesProperty, value); }
		}

		public DispatchedOperation SavedFileChild { get; set; }

		#region " ParentPath "

		/// <summary>
		/// Only Backup_Files nodes have a parent path: the disk path of the folder that owns their
		/// container. All others give an empty string.
		/// </summary>
		public string ParentPath
		{
			get
			{
				if (Kind == NodeKind.Backup_Files)
					return DataProviders.FilePathProvider.Path((Item as ContainerTag).Container.Folder.Source as FilePathSource);

				return "";
			}
		}

		#endregion

		#region " method to get relative path to parent folder "

		/// <summary>
		/// Branches on the kind of the context's active node, not on this node's kind.
		/// </summary>
		public string RelativePath
		{
			get
			{
				string result;
				string parentPath;
				VShellNode parent;

				switch (Context.ActiveNode.Kind)
				{
					case NodeKind.Backup_File:
						FolderPathSource source = (Item as FileNode).Source as FolderPathSource;
						string separator;
						result = DataProviders.FolderPathProvider.Path(source, out separator);

						// Exactly one ancestor must carry a FilePathTag, or Single throws.
						FilePathSource folder = Ancestors
							.Where(d => d.Target != null && (d.Target as TreeNodeBase).Item is FilePathTag)
							.Select(d => (d.Target as TreeNodeBase).Item as FilePathTag)
							.Single().Source as FilePathSource;

						// Example with separator "\": folder "C:\A\" becomes "C:\A", file
						// "C:\A\B\c.txt" minus 4 + 1 characters leaves "B\c.txt", and the cut at
						// the last separator gives "B".
						string folderPath = DataProviders.FilePathProvider.Path(folder).TrimEnd(separator.ToCharArray());

						result = result.Substring(folderPath.Length + separator.Length);

						// A file sitting directly in the folder has no separator left, so its
						// relative path is empty.
						if (result.LastIndexOf(separator) > 0)
							result = result.Substring(0, result.LastIndexOf(separator));
						else
							result = "";

						return result;

					case NodeKind.Shared_Identity:
						parentPath = "";
						result = DataProviders.IdentityProviders.Path((Item as IdentityLinkTag).Identity.Source as IdentitySource, " > ");

						parent = ParentNode as VShellNode;
						if (parent != null && parent.Kind == NodeKind.Backup_File_Info)
							parentPath = DataProviders.IdentityProviders.Path((parent.Item as IdentityTag).Source as IdentitySource, " > ");

						// Removes the Backup_File_Info parent's path and the " > " after it, e.g.
						// parent "A > B" and result "A > B > C" give "C". A node whose path equals
						// the parent's yields an empty string.
						if (parentPath == result) return "";

						return result.Substring(parentPath.Length + " > ".Length);

					case NodeKind.Identity_Group:
						parentPath = "";
						result = DataProviders.IdentityProviders.Path((Item as IdentityGroupTag).Identity.Source as IdentitySource, " > ");

						parent = ParentNode as VShellNode;
						if (parent != null && parent.Kind == NodeKind.Backup_File_Info)
							parentPath = DataProviders.IdentityProviders.Path((parent.Item as IdentityTag).Source as IdentitySource, " > ");

						if (parentPath == result) return "";

						return result.Substring(parentPath.Length + " > ".Length);
				}

				return "";
			}
		}

		#endregion

		#region " method to get breadcrumb path "

		/// <summary>
		/// Joins titles from the top of the Parent chain down with " &gt; ", e.g. Root, Sub, Leaf
		/// give "Root &gt; Sub &gt; Leaf". Kinds not listed give an empty string.
		/// </summary>
		public string BreadcrumbPath
		{
			get
			{
				NamedItemInfo column;
				string result;

				switch (Kind)
				{
					case NodeKind.DB_Manager_Windows:
						column = (Item as ItemInfoTag).Info;
						result = column.Title;

						while (column.Parent != null)
						{
							column = column.Parent;
							result = column.Title + " > " + result;
						}
						return result;

					case NodeKind.Database_Folder:
					case NodeKind.Identity_Group:
						column = (Item as IdentityGroupTag).Group.Info;
						result = column.Title;

						while (column.Parent != null)
						{
							column = column.Parent;
							result = column.Title + " > " + result;
						}
						return result;
				}

				return "";
			}
		}

		#endregion

		#region " Backup link "

		/// <summary>
		/// Links a folder to the backup folder that lists it. It returns false for non-folders and
		/// when there is no Backup_Folders child, and otherwise true. BackupLink is set in
		/// onLoaded, which runs at once if the backups are loaded and later if not.
		/// </summary>
		public bool TryLoadBackup(AsyncCallback callback)
		{
			if (Kind != NodeKind.Folder)
				return false;

			// Expanding makes sure the base children exist before the Backup_Folders child is
			// looked up.
			if (!base.IsPopulated)
				IsExpanded = true;

			DispatchedOperation backups = base.Nodes.SingleOrDefault(d => d.Kind == NodeKind.Backup_Folders) as DispatchedOperation;

			if (backups == null)
				return false;

			AsyncCallback onLoaded = ar =>
			{
				foreach (FolderEntry entry in backups.Entries)
				{
					entry.IsExpanded = true;

					foreach (VShellNode node in entry.Items)
					{
						if ((node.Item as NamedItemInfo).Category.Name == "Backup_Folders")
						{
							foreach (FilePathTag tag in (node.Item as NamedItemInfo).Links.GetItems())
							{
								if (tag.FolderId == (Item as FilePathTag).FolderId)
								{
									BackupLink = new BackupFolderLink(this, node);
									// Break leaves only the loop over that node's links; the scan
									// goes on with the remaining nodes and entries.
									break;
								}
							}
						}
					}
				}

				if (callback != null)
					callback(ar);
			};

			if (!backups.IsPopulated)
				backups.LoadAsync(Dispatcher, onLoaded);
			else
				onLoaded(null);

			return true;
		}

		public BackupFolderLink BackupLink { get; set; }

		public BackupStore LinkedObserver
		{
			get
			{
				return _linkedObserverRef == null ? null : _linkedObserverRef.Target as BackupStore;
			}
			set
			{
				_linkedObserverRef = new WeakReference(value);
			}
		}

		#endregion

		#region " Path "

		/// <summary>
		/// Built once from Lineage without its first entry and cached, so later changes to the
		/// lineage are not reflected.
		/// </summary>
		public ObservableCollection<VShellNode> Path
		{
			get
			{
				if (_path == null)
				{
					_path = new ObservableCollection<VShellNode>();
					for (int f = 1; f < Lineage.Count; f++)
						_path.Add(Lineage[f] as VShellNode);
				}
				return _path;
			}
		}

		#endregion

		#region " FullName "

		/// <summary>
		/// Cached after the first read for every kind except Folder, which asks the provider for
		/// its path on each read.
		/// </summary>
		public string FullName
		{
			get
			{
				if (_fullName == null)
				{
					string result;
					VShellNode f;

					// Joins non-empty ancestor titles with " > ", stopping below the Home node.
					if (Kind == NodeKind.Backup_File_Info)
					{
						result = Title;
						f = ParentNode as VShellNode;
						while (f != null && f.Kind != NodeKind.Home)
						{
							if (f.Title != "")
								result = f.Title + " > " + result;
							f = f.ParentNode as VShellNode;
						}

						_fullName = result;
					}
					else if (Kind == NodeKind.File || Kind == NodeKind.Backup_File)
					{
						FolderPathSource d = (Item as FileNode).Source as FolderPathSource;
						_fullName = DataProviders.FolderPathProvider.Path(d);
					}
					else
					{
						if (Kind == NodeKind.Folder)
						{
							FilePathSource d = (Item as FilePathTag).Source as FilePathSource;

							return DataProviders.FilePathProvider.Path(d);
						}
						else if (Kind == NodeKind.Backup_Folder)
						{
							// Only consecutive Backup_Folder ancestors take part, e.g. "c" under
							// "b" under "a", all backup folders, gives "a/b/c".
							result = Title;
							f = ParentNode as VShellNode;
							while (f != null && f.Kind == NodeKind.Backup_Folder)
							{
								result = f.Title + "/" + result;
								f = f.ParentNode as VShellNode;
							}

							_fullName = result;
						}
						else
						{
							// Any other kind joins all non-empty ancestor titles with "/", up to
							// the root.
							result = Title;
							f = ParentNode as VShellNode;
							while (f != null)
							{
								if (f.Title != "")
									result = f.Title + "/" + result;
								f = f.ParentNode as VShellNode;
							}

							_fullName = result;
						}
					}
				}

				return _fullName;
			}
		}

		#endregion

		#region " Menus "

		/// <summary>
		/// Menu of this node's filtered children, excluding Backup_File ones. It is built once and
		/// cached, and each entry targets its child node.
		/// </summary>
		public ObservableCollection<RibbonCommandViewModel> FileMenuItems
		{
			get
			{
				if (_fileMenuItems == null)
				{
					_fileMenuItems = new ObservableCollection<RibbonCommandViewModel>();

					if (!IsExpanded)
					{
						base.IsExpanded = true;
						IsExpanded = false;
					}

					foreach (DispatchedOperation f in Nodes)
					{
						if (f.Kind == NodeKind.Backup_File)
							continue;

						_fileMenuItems.Add(new RibbonCommandViewModel() { Type = CRUD_Action.Set, Label = f.Name, Target = f });
					}
				}

				return _fileMenuItems;
			}
		}

		/// <summary>
		/// Same as FileMenuItems but keeps only Folder children.
		/// </summary>
		public ObservableCollection<RibbonCommandViewModel> FolderMenuItems
		{
			get
			{
				if (_folderMenuItems == null)
				{
					_folderMenuItems = new ObservableCollection<RibbonCommandViewModel>();

					if (!IsExpanded)
					{
						base.IsExpanded = true;
						IsExpanded = false;
					}

					foreach (DispatchedOperation f in Nodes)
					{
						if (f.Kind == NodeKind.Folder)
						{
							_folderMenuItems.Add(new RibbonCommandViewModel() { Type = CRUD_Action.Set, Label = f.Name, Target = f });
						}
					}
				}

				return _folderMenuItems;
			}
		}

		/// <summary>
		/// Same as FileMenuItems but keeps only File children.
		/// </summary>
		public ObservableCollection<RibbonCommandViewModel> RootMenuItems
		{
			get
			{
				if (_rootMenuItems == null)
				{
					_rootMenuItems = new ObservableCollection<RibbonCommandViewModel>();

					if (!IsExpanded)
					{
						base.IsExpanded = true;
						IsExpanded = false;
					}

					foreach (DispatchedOperation f in Nodes)
					{
						if (f.Kind == NodeKind.File)
						{
							_rootMenuItems.Add(new RibbonCommandViewModel() { Type = CRUD_Action.Set, Label = f.Name, Target = f });
						}
					}
				}

				return _rootMenuItems;
			}
		}

		public ObservableCollection<RibbonCommandViewModel> ContextMenuItems { get; set; }

		public ObservableCollection<RibbonCommandViewModel> ToolbarItems { get; set; }

		public ObservableCollection<RibbonCommandViewModel> ActionMenuItems { get; set; }

		#endregion

		#region " Subchildren "

		/// <summary>
		/// Filters base.Nodes per kind and caches the result in childten. File-like and folder-like
		/// kinds use the rules below, a few kinds keep fixed sets of child kinds, XML_Record has
		/// none, and any other kind passes the base children through.
		/// </summary>
		public override ObservableCollection<DataNode> Nodes
		{
			get
			{
				bool changedtemphastasyncparent;

				if (Kind == NodeKind.Folder || Kind == NodeKind.File || Kind == NodeKind.Filegrid_Folder ||
					Kind == NodeKind.Backup_File || Kind == NodeKind.Backup_Folder)
				{
					string category = null;

					// A backup folder takes the category of its nearest NamedItemInfo ancestor
					// that has one; the category stays null if none does.
					if (Kind == NodeKind.Backup_Folder)
					{
						NamedItemInfo info = Item as NamedItemInfo;

						while (info != null && info.Category == null)
							info = info.Parent;

						if (info != null)
							category = info.Category != null ? info.Category.Name : null;
					}

					if (Kind == NodeKind.Backup_Folder && category == "AccessToken_Folders")
						return CollectNodes(NodeKind.Backup_Folder, NodeKind.DB_Manager_Windows, NodeKind.Database_Folders);

					// Once the manager is initialized, these kinds show only their single Folder
					// child. SingleOrDefault throws if there are two, and a missing one makes the
					// PageSize line throw.
					if (VirtualShellManager.IsInitialized)
					{
						#region " processingcontext "

						if (childten == null)
						{
							changedtemphastasyncparent = IsExpanded;

							if (!changedtemphastasyncparent)
								base.IsExpanded = true;

							childten = new ObservableCollection<DataNode>();

							DispatchedOperation folders = base.Nodes.SingleOrDefault(d => d.Kind == NodeKind.Folder) as DispatchedOperation;
							folders.PageSize = VirtualShellManager.DefaultPageSize;
							childten.Add(folders);

							if (!changedtemphastasyncparent)
								IsExpanded = false;
						}

						return childten;

						#endregion
					}

					#region " nonprocessingcontext "

					// Before initialization, files, folders and their backup variants are listed.
					// Virtual folders are listed only under a "Virtual_Folders" category.
					if (childten == null)
					{
						changedtemphastasyncparent = IsExpanded;

						if (!changedtemphastasyncparent)
							base.IsExpanded = true;

						childten = new ObservableCollection<DataNode>();

						bool virtualFolders = category == "Virtual_Folders";

						foreach (DataNode f in base.Nodes)
						{
							f.PageSize = VirtualShellManager.DefaultPageSize;

							bool listed = f.Kind == NodeKind.Folder || f.Kind == NodeKind.File ||
								f.Kind == NodeKind.Backup_Folder || f.Kind == NodeKind.Backup_File ||
								(virtualFolders && f.Kind == NodeKind.Virtual_Folder);

							#region " Condition for withholding user profile folders "

							// Any other child is skipped unless all three hold: the Item is a
							// FileNode, user profiles are restricted, and the child's source kind
							// is UserProfile_DB.
							if (!listed &&
								(!(Item is FileNode) || !DataProviders.DataContext.RestrictUserProfiles || f.SourceKind != NodeKind.UserProfile_DB))
								continue;

							#endregion

							childten.Add(f);
						}

						if (!changedtemphastasyncparent)
							IsExpanded = false;
					}

					return childten;

					#endregion
				}

				if (Kind == NodeKind.Backup_File_Info)
					return CollectNodes(NodeKind.Backup_File_Info, NodeKind.Normal_Folder, NodeKind.Database_Folder,
						NodeKind.Shared_Identity, NodeKind.Identity_Group);

				if (Kind == NodeKind.Workspace)
					return CollectNodes(NodeKind.Root);

				if (Kind == NodeKind.Root)
					return CollectNodes(NodeKind.Normal_Folder, NodeKind.Shares_Root_Folder);

				if (Kind == NodeKind.DB_Manager_Windows || Kind == NodeKind.Database_Folders)
					return CollectNodes(NodeKind.Database_Folder);

				if (Kind == NodeKind.XML_Record)
				{
					if (childten == null)
						childten = new ObservableCollection<DataNode>();

					return childten;
				}

				return base.Nodes;
			}
		}

		/// <summary>
		/// Keeps the base children whose kind is in the given list, setting each one's default page
		/// size. It fills the same childten cache, so the kinds passed on the first call stay in
		/// force until Reset.
		/// </summary>
		private ObservableCollection<DataNode> CollectNodes(params NodeKind[] kinds)
		{
			if (childten == null)
			{
				bool changedtemphastasyncparent = IsExpanded;

				if (!changedtemphastasyncparent)
					base.IsExpanded = true;

				childten = new ObservableCollection<DataNode>();

				foreach (DataNode f in base.Nodes)
				{
					f.PageSize = VirtualShellManager.DefaultPageSize;

					if (kinds.Contains(f.Kind))
						childten.Add(f);
				}

				if (!changedtemphastasyncparent)
					IsExpanded = false;
			}

			return childten;
		}

		/// <summary>
		/// Returns the children from Nodes after the manager's exclusion list for this kind, with
		/// each one passed through ApplyPermissions. Every entry in Nodes must be a
		/// DispatchedOperation or the cast in the loop throws.
		/// </summary>
		public ObservableCollection<DataNode> VisibleNodes
		{
			get
			{
				// The same collection object is cleared and refilled on every read, so a
				// collection returned earlier changes too.
				invalidateprops.Clear();

				if (!IsExpanded)
				{
					base.IsExpanded = true;
					IsExpanded = false;
				}

				// ChildrenByKey names the child kinds to hide. Kinds with no entry hide nothing.
				if (VirtualShellManager.ChildrenByKey == null ||
					!VirtualShellManager.ChildrenByKey.ContainsKey(Kind))
				{
					foreach (DispatchedOperation _file in Nodes)
					{
						DispatchedOperation file = _file;
						ApplyPermissions(ref file);

						invalidateprops.Add(file);
					}
				}
				else
				{
					ObservableCollection<NodeKind> excludase = VirtualShellManager.ChildrenByKey[Kind];

					foreach (DispatchedOperation file in Nodes)
					{
						if (!excludase.Contains(file.Kind))
						{
							DispatchedOperation f = file;
							ApplyPermissions(ref f);

							invalidateprops.Add(f);
						}
					}
				}

				return invalidateprops;
			}
		}

		/// <summary>
		/// For a child whose source kind has permissions, the reference is replaced by a clone
		/// limited to the permitted types, keeping the display name. Children without permissions
		/// pass through unchanged.
		/// </summary>
		private void ApplyPermissions(ref DispatchedOperation f)
		{
			NodePermission[] permissions;
			if (VirtualShellManager.PermissionsByKey != null && VirtualShellManager.PermissionsByKey.TryGetValue(f.SourceKind, out permissions))
			{
				NodeKind[] kinds = permissions.Select(d => d.Type).ToArray();
				DispatchedOperation clone = f.CloneAs(kinds) as DispatchedOperation;
				clone.DisplayName = f.Name;
				f = clone;

				// Only the last permission's scope is checked. The owner's full path is compared
				// case-insensitively, ignoring trailing backslashes, e.g. "C:\Data\" matches
				// "c:\data".
				if (permissions[permissions.Length - 1].Scope != null && !f.IsShared)
				{
					string ownerPath = (f.Owner as VShellNode).FullName.ToLower().TrimEnd('\\');

					if (permissions[permissions.Length - 1].Scope.Paths.Where(d => d.ToLower().TrimEnd('\\') == ownerPath).Any())
						f.IsShared = true;
				}
				// Unloaded clones are flagged as having a model when the manager has one
				// registered for their source kind.
				if (!f.IsPopulated)
				{
					if (VirtualShellManager.ModelsByKey != null &&
						VirtualShellManager.ModelsByKey.ContainsKey(f.SourceKind))
						f.HasModel = true;
				}
			}
		}

		#endregion

		#region " ChildItems "

		/// <summary>
		/// Chooses children by the active node's kind. File-like kinds show none. Under a folder, a
		/// ShellItemModel placeholder stands in until the folder child's items are loaded, and each
		/// read returns that same cached collection.
		/// </summary>
		public ObservableCollection<VShellNode> ChildItems
		{
			get
			{
				if (Context != null && Context.ActiveNode != null)
				{
					switch (Context.ActiveNode.Kind)
					{
						case NodeKind.File:
						case NodeKind.Backup_File:
						case NodeKind.Virtual_Folder:
							return new ObservableCollection<VShellNode>();

						case NodeKind.Folder:
							// The placeholder itself never has children.
							if (this is ShellItemModel)
								return new ObservableCollection<VShellNode>();

							if (_childItems == null)
							{
								_childItems = new ObservableCollection<VShellNode>();
								_childItems.Add(new ShellItemModel());
							}

							// Loading starts only when the node is expanded and the placeholder is
							// still the only entry. It is asynchronous on the UI dispatcher and
							// has no wait cursor, unlike the load in IsExpanded.
							if (IsExpanded && _childItems.Count == 1 && _childItems[0] is ShellItemModel)
							{
								DispatchedOperation folders = VisibleNodes.SingleOrDefault(d => d.Kind == NodeKind.Folder) as DispatchedOperation;

								if (!folders.IsPopulated)
								{
									if (!_loadingChildren)
									{
										_loadingChildren = true;

										folders.LoadAsync(FileSystemContextBase.UIDispatcher, ar =>
										{
											_childItems.Clear();
											foreach (VShellNode node in folders.Items)
												_childItems.Add(node);
											_loadingChildren = false;
										});
									}
								}
							}

							return _childItems;
					}
				}

				return new ObservableCollection<VShellNode>();
			}
		}

		/// <summary>
		/// Companion to ChildItems, by the active node's kind. Folders yield the non-folder
		/// children, since folders appear in ChildItems. Backup folders yield only virtual folders,
		/// and other kinds yield nothing.
		/// </summary>
		public IEnumerable<DispatchedOperation> ChildNodeSequence
		{
			get
			{
				if (Context != null && Context.ActiveNode != null)
				{
					switch (Context.ActiveNode.Kind)
					{
						case NodeKind.File:
						case NodeKind.Backup_File:
						case NodeKind.Virtual_Folder:
							if (!IsBusy)
								return VisibleNodes.Select(d => d as DispatchedOperation);

							SelectSavedFile();

							// While busy, the saved-file child is appended. Union drops it if it
							// is already among the visible nodes.
							return VisibleNodes.Select(d => d as DispatchedOperation).Union(new DispatchedOperation[] { SavedFileChild });

						case NodeKind.Folder:
							return VisibleNodes.Where(d => d.Kind != NodeKind.Folder).Select(d => d as DispatchedOperation);

						case NodeKind.Backup_Folder:
							return VisibleNodes.Where(d => d.Kind == NodeKind.Virtual_Folder).Select(d => d as DispatchedOperation);
					}
				}

				return new DispatchedOperation[0];
			}
		}

		#endregion

		public int SortOrder
		{
			get { return (int)GetValue(SortOrderProperty); }
			set { SetValue(SortOrderProperty, value); }
		}

		/// <summary>
		/// The unfiltered base children, bypassing the Nodes override. UpdateName walks these.
		/// </summary>
		public ObservableCollection<DataNode> AllNodes
		{
			get { return base.Nodes; }
		}

		#region " HasNewDatabase "

		/// <summary>
		/// Each database property checks for a fixed file name in the ".vfsdb" subfolder of
		/// FullName. The new and old files differ only in their last character.
		/// </summary>
		public bool HasNewDatabase
		{
			get
			{
				string folderpath = FullName + "\\.vfsdb\\__cgwdb.2";
				return System.IO.File.Exists(folderpath);
			}
		}

		#endregion

		#region " HasOldDatabase "

		public bool HasOldDatabase
		{
			get
			{
				string folderpath = FullName + "\\.vfsdb\\__cgwdb.1";
				return System.IO.File.Exists(folderpath);
			}
		}

		#endregion

		#endregion

		#region " Dependency properties "

		/// <summary>
		/// Properties with change callbacks route every SetValue back into their CLR setters, so
		/// bindings trigger the same side work as code does.
		/// </summary>
		public static readonly DependencyProperty NameProperty =
			DependencyProperty.Register("Name", typeof(string), typeof(VShellNode), new UIPropertyMetadata());

		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register("IsSelected", typeof(bool), typeof(VShellNode), new UIPropertyMetadata(false,
				(d, e) => { (d as VShellNode).IsSelected = (bool)e.NewValue; }));

		public static readonly DependencyProperty IsActiveProperty =
			DependencyProperty.Register("IsActive", typeof(bool), typeof(VShellNode), new UIPropertyMetadata(false));

		/// <summary>
		/// The callback clears AllowAutoExpand around the setter call, and that is what sends
		/// binding-driven changes into the folder-loading branch.
		/// </summary>
		public static readonly DependencyProperty IsExpandedProperty =
			DependencyProperty.Register("IsExpanded", typeof(bool), typeof(VShellNode), new UIPropertyMetadata(false,
				(d, e) =>
				{
					VShellNode node = d as VShellNode;
					node.AllowAutoExpand = false;
					node.IsExpanded = (bool)e.NewValue;
					node.AllowAutoExpand = true;
				}));

		public static readonly DependencyProperty IsCheckedProperty =
			DependencyProperty.Register("IsChecked", typeof(bool), typeof(VShellNode), new UIPropertyMetadata(false,
				(d, e) => { (d as VShellNode).IsChecked = (bool)e.NewValue; }));

		public static readonly DependencyProperty StatusProperty =
			DependencyProperty.Register("Status", typeof(PipelineStatus), typeof(VShellNode), new UIPropertyMetadata(PipelineStatus.Unknown));

		/// <summary>
		/// Defaults to true, so IsVisible is false until a node is explicitly unhidden.
		/// </summary>
		public static readonly DependencyProperty IsHiddenProperty =
			DependencyProperty.Register("IsHidden", typeof(bool), typeof(VShellNode), new UIPropertyMetadata(true));

		/// <summary>
		/// The default null lets IsLocked work out the lock state on its first read.
		/// </summary>
		public static readonly DependencyProperty IsLockedProperty =
			DependencyProperty.Register("IsLocked", typeof(bool?), typeof(VShellNode), new UIPropertyMetadata(default(bool?)));

		public static readonly DependencyProperty IsBusyProperty =
			DependencyProperty.Register("IsBusy", typeof(bool), typeof(VShellNode), new UIPropertyMetadata(false,
				(d, e) => { (d as VShellNode).IsBusy = (bool)e.NewValue; }));

		public static readonly DependencyProperty IsLoadedProperty =
			DependencyProperty.Register("IsLoaded", typeof(bool), typeof(VShellNode), new UIPropertyMetadata(false,
				(d, e) => { (d as VShellNode).IsLoaded = (bool)e.NewValue; }));

		public static readonly DependencyProperty IsDirtyProperty =
			DependencyProperty.Register("IsDirty", typeof(bool), typeof(VShellNode), new UIPropertyMetadata(false));

		public static readonly DependencyProperty ChildPagesProperty =
			DependencyProperty.Register("ChildPages", typeof(ObservableCollection<PageItem>), typeof(VShellNode), new UIPropertyMetadata());

		public static readonly DependencyProperty ChildNodesProperty =
			DependencyProperty.Register("ChildNodes", typeof(ObservableCollection<VShellNode>), typeof(VShellNode), new UIPropertyMetadata());

		public static readonly DependencyProperty SortOrderProperty =
			DependencyProperty.Register("SortOrder", typeof(int), typeof(VShellNode), new UIPropertyMetadata(0));

		#endregion

		#region " invalidateprops "

		/// <summary>
		/// Shared result buffer for VisibleNodes, created once per node and reused on every read.
		/// </summary>
		ObservableCollection<DataNode> invalidateprops = new ObservableCollection<DataNode>();

		#endregion
	}
}
