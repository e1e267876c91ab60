using System;
using System.Net.Mail;
using System.ComponentModel;
using System.Windows.Input;
using NS.MVVM;
using System.Collections.Generic;
using Galrilix.Network.Emails.Properties;

namespace Galrilix.Network.Emails {
	/// <summary>
	/// A mail message with bindable UI state; only Progress, IsBusy and IsSelected raise
	/// PropertyChanged.
	/// </summary>
	public class PopMessage : MailMessage, INotifyPropertyChanged {
		/// <summary>
		/// A new message starts unread.
		/// </summary>
		public PopMessage() { IsUnread = true; }

		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName) { var handler = PropertyChanged; if (null != handler) handler(this, new PropertyChangedEventArgs(propertyName)); }

		/// <summary>Gets or sets the minimal Mime for the message from the server.</summary>
		/// <value>the minimal Mime.</value>
		public LumiSoft.Net.Mime.Mime Mime { get; set; }

		/// <summary>Gets or sets the index of the mesage.</summary>
		/// <value>the index.</value>
		public int Index { get; set; }

		/// <summary>Gets or sets the number of the message.</summary>
		/// <value>the number.</value>
		public int Number { get; set; }

		/// <summary>Gets or sets the size of the message.</summary>
		/// <value>the size.</value>
		public int Size { get; set; }

		/// <summary>Gets or sets the unique id of the message.</summary>
		/// <value>the unique id.</value>
		public string Uid { get; set; }

		/// <summary>Gets or sets the date sent.</summary>
		/// <value>the send time.</value>
		public System.DateTime Date { get; set; }

		/// <summary>Gets or sets a value indicating if the message is new.</summary>
		/// <value><see langword="true" /> if new; otherwise <see langword="false" />.</value>
		public bool IsUnread { get; set; }

		private int status = 0;
		public int Status { get { return (status); } set { status = value; } }

		/// <summary>
		/// Returns an empty string rather than null when there is no sender.
		/// </summary>
		public string FromText { get { return (this.From == null ? "" : this.From.ToString()); } }
		public string ToText {
			get {
				// Empty string when there are no recipients.
				if (To == null || To.Count == 0) return ("");
				var addrs = "";
				foreach (var addr in To) addrs += addr + "; ";
				// The trailing separator is trimmed, so two addresses give "a@x; b@y".
				return (addrs.TrimEnd(" ;".ToCharArray()));
			}
		}
		public string CcText {
			get {
				if (CC == null || CC.Count == 0) return ("");
				var ccs = "";
				foreach (var cc in CC) ccs += cc + "; ";
				return (ccs.TrimEnd(" ;".ToCharArray()));
			}
		}
		public string BccText {
			get {
				if (Bcc == null || Bcc.Count == 0) return ("");
				var bccs = "";
				foreach (var bcc in Bcc) bccs += bcc + "; ";
				return (bccs.TrimEnd(" ;".ToCharArray()));
			}
		}

		/// <summary>Gets or sets the download progress.</summary>
		/// <value>the progress.</value>
		double progress = 0;
		public double Progress {
			get { return (progress); }
			set {
				// Raised only on an actual change, so assigning the same value does not refresh
				// bindings.
				if (progress != value) {
					progress = value;
					if (null != PropertyChanged) PropertyChanged(this, new PropertyChangedEventArgs("Progress"));
				}
			}
		}

		bool isBusy = false;
		public bool IsBusy {
			get { return (isBusy); }
			set {
				if (isBusy != value) {
					isBusy = value;
					if (null != PropertyChanged) PropertyChanged(this, new PropertyChangedEventArgs("IsBusy"));
				}
			}
		}

		bool isSelected = false;
		public bool IsSelected {
			get { return (isSelected); }
			set {
				if (isSelected != value) {
					isSelected = value;
					if (null != PropertyChanged) PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
					// SelectionChanged runs after PropertyChanged and only when the value changed.
					if (null != SelectionChanged) SelectionChanged(this);
				}
			}
		}

		List<FolderItem> folders = null;
		/// <summary>
		/// Created on first access; each message gets its own list.
		/// </summary>
		public List<FolderItem> Folders { get { if (null == folders) folders = DefaultFolders(); return folders; } }
		public static List<FolderItem> DefaultFolders() {
			var items = new List<FolderItem>();
			items.Add(new FolderItem(FolderScope.CurrentFolder, Resources.InCurrentFolder));
			items.Add(new FolderItem(FolderScope.Drafts, Resources.InDrafts));
			items.Add(new FolderItem(FolderScope.Inbox, Resources.InInbox));
			return (items);
		}

		/// <summary>Gets or sets the folder option.</summary>
		/// <value>the option.</value>
		public FolderItem Folder { get; set; }

		public Action<PopMessage> OpenAction = null;

		ICommand openCommand = null;
		public ICommand OpenCommand {
			get {
				// Cannot execute while OpenAction is null.
				return (openCommand ?? new NS.MVVM.RelayCommand(() => { if (null != OpenAction) OpenAction(this); }, () => { return (null != OpenAction); }));
			}
		}

		public Action<PopMessage> DeleteAction = null;
		public Func<PopMessage, bool> CanDelete = null;

		ICommand deleteCommand = null;
		public ICommand DeleteCommand {
			get {
				// Enabled only with a DeleteAction; CanDelete, when set, can further veto it.
				return (deleteCommand ?? new NS.MVVM.RelayCommand(() => { if (null != DeleteAction) DeleteAction(this); }, () => { return (null != DeleteAction && (null == CanDelete || CanDelete(this))); }));
			}
		}

		public Action<PopMessage> ReplyAction = null;
		public Func<PopMessage, bool> CanReply = null;

		ICommand replyCommand = null;
		public ICommand ReplyCommand {
			get {
				// Enabled only with a ReplyAction; CanReply, when set, can further veto it.
				return (replyCommand ?? new NS.MVVM.RelayCommand(() => { if (null != ReplyAction) ReplyAction(this); }, () => { return (null != ReplyAction && (null == CanReply || CanReply(this))); }));
			}
		}

		public Action<PopMessage> SelectionChanged = null;

		internal PopResponseCommand Command {
			// Held weakly, so the message does not keep the command alive; returns null if never
			// set or already collected.
			get { return (command == null ? null : command.Target as PopResponseCommand); }
			set { command = new WeakReference(value); }
		}
		WeakReference command = null;
	}
}
