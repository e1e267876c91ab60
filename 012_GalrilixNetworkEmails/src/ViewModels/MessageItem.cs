/*
 * One message entry in a MailView. It holds editable metadata with change notification and a
 * membership in folders held through weak references, and reads and writes that metadata as XML.
 * LoadFromXml reads attributes from a data element and keeps its message child. SaveToXml writes
 * the attributes back, attaches the message child if absent, and reports whether anything
 * differed. The owning view is held weakly and must be set before loading, since loading consults
 * its source object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Input;

namespace Galrilix.Network.Emails.ViewModels
{
    public class MessageItem : ObservableViewModel
    {
        /// <summary>
        /// True while LoadFromXml runs, so Name changes made by loading do not stamp LastModified.
        /// </summary>
        private bool isLoading = false;

        /// <summary>
        /// A new message gets a fresh GUID string; LoadFromXml overwrites it with the stored id.
        /// </summary>
        public MessageItem()
        {
            Id = Guid.NewGuid().ToString();
        }

        public MessageItem(string id)
        {
            Id = id;
        }

#region properties

        /// <summary>
        /// Weak reference to the folder the message is shown under; Delete and
        /// RemoveFromCurrentFolder act on it, and the getter returns null once it has been
        /// collected.
        /// </summary>
        private System.WeakReference folderRef = null;
        public FolderViewModel Folder
        {
            get { return folderRef == null ? null : folderRef.Target as FolderViewModel; }
            set { folderRef = value == null ? null : new System.WeakReference(value); }
        }

        /// <summary>
        /// Starts as MessageDraft; MailView overwrites it with its Kind whenever the message is
        /// added to its Messages.
        /// </summary>
        private ComposeMode messageType = ComposeMode.MessageDraft;
        public ComposeMode MessageType
        {
            get { return messageType; }
            set
            {
                if (messageType != value)
                {
                    messageType = value;
                    RaisePropertyChanged("MessageType");
                }
            }
        }

        private string id = null;
        public string Id
        {
            get { return id; }
            private set { id = value; }
        }

        private string name = "";
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    RaisePropertyChanged("Name");
                    // Edits made outside loading stamp the current local time.
                    if(!isLoading) LastModified = DateTime.Now;
                }
            }
        }

        private System.DateTime created = new DateTime();
        public DateTime Created
        {
            get
            {
                return created;
            }
            set
            {
                if (created != value)
                {
                    created = value;
                    RaisePropertyChanged("Created");
                }
            }
        }

        private System.DateTime lastModified = new DateTime();
        public DateTime LastModified
        {
            get
            {
                return lastModified;
            }
            set
            {
                if (lastModified != value)
                {
                    lastModified = value;
                    RaisePropertyChanged("LastModified");
                }
            }
        }
        
        private bool isPinned = false;
        public bool IsPinned
        {
            get { return isPinned; }
            set
            {
                if (isPinned != value)
                {
                    isPinned = value;
                    RaisePropertyChanged("IsPinned");
                }
            }
        }

        /// <summary>
        /// The message child element of the loaded node; SaveToXml appends it only when the target
        /// node has no message child.
        /// </summary>
        private XmlNode messageNode = null;
        public XmlNode MessageNode
        {
            get { return messageNode; }
            set { messageNode = value; }
        }

        /// <summary>
        /// Makes SaveToXml report a change even when no attribute differed; LoadFromXml resets it
        /// to false.
        /// </summary>
        private bool forceSave = false;
        public bool ForceSave
        {
            get { return forceSave; }
            set { forceSave = value; }
        }

        private MessageEditMode editMode = MessageEditMode.NewMessage;
        public MessageEditMode EditMode
        {
            get { return editMode; }
            set { editMode = value; }
        }

        /// <summary>
        /// Written to XML only when non-empty, together with RefPath, and read back only when the
        /// view's source object is a MailAccount.
        /// </summary>
        private string refId = null;
        public string RefId
        {
            get { return refId; }
            set { refId = value; }
        }

        private string refPath = null;
        public string RefPath
        {
            get { return refPath; }
            set { refPath = value; }
        }


        /// <summary>
        /// Held weakly; the owning MailView assigns it when the message is added or loaded.
        /// </summary>
        private System.WeakReference viewRef = null;
        public MailView View
        {
            get { return viewRef == null ? null : viewRef.Target as MailView; }
            set { viewRef = value == null ? null : new System.WeakReference(value);  }
        }

        /// <summary>
        /// Returns a new array of the folders still alive and skips collected ones, so changing the
        /// array does not change membership.
        /// </summary>
        public FolderViewModel[] Folders
        {
            get
            {
                if (folderRefs == null) folderRefs = new List<System.WeakReference>();
                return folderRefs.Where(d => d.IsAlive).Select(d => d.Target as FolderViewModel).ToArray();
            }
            // Replaces every membership; null empties the list.
            set
            {
                if (value == null)
                    folderRefs = new List<System.WeakReference>();
                else
                {
                    if (folderRefs == null) folderRefs = new List<System.WeakReference>();
                    else folderRefs.Clear();
                    foreach (var folder in value)
                        folderRefs.Add(new System.WeakReference(folder));
                }
            }
        }

        private List<System.WeakReference> folderRefs = null;
        /// <summary>
        /// Rebuilds the list from the live folders, appends the folder only when it is absent, and
        /// stores the list back. This also drops references to folders that have been collected.
        /// </summary>
        public void AddToFolder(FolderViewModel folder)
        {
            List<FolderViewModel> list = new List<FolderViewModel>(Folders);
            if (!list.Contains(folder)) list.Add(folder);
            Folders = list.ToArray();
        }

        /// <summary>
        /// The stored references stay unchanged when the folder is not a member.
        /// </summary>
        public void RemoveFromFolder(FolderViewModel folder)
        {
            List<FolderViewModel> list = new List<FolderViewModel>(Folders);
            if (list.Contains(folder))
            {
                list.Remove(folder);
                Folders = list.ToArray();
            }
        }
#endregion


#region methods

        /// <summary>
        /// Requires the id, type, name, created and last_modified attributes and a non-null View;
        /// if one is missing, this throws. The message child may be absent, which leaves
        /// MessageNode null.
        /// </summary>
        public void LoadFromXml(XmlNode node)
        {
            isLoading = true;
            MessageNode = node.SelectSingleNode("message");
            ForceSave = false;

            Id = node.Attributes["id"].Value;
            MessageType = (ComposeMode)Enum.Parse(typeof(ComposeMode), node.Attributes["type"].Value);
            Name = node.Attributes["name"].Value;
            // Dates are stored as tick counts and rebuilt with new DateTime(long), so their
            // DateTimeKind comes back Unspecified.
            Created = new DateTime(long.Parse(node.Attributes["created"].Value));
            // Loaded after Name, so the stored value stands regardless of the Name setter.
            LastModified = new DateTime(long.Parse(node.Attributes["last_modified"].Value));
            // Stays NewMessage when edit_mode is absent or names no MessageEditMode member.
            EditMode = MessageEditMode.NewMessage;
            XmlAttribute attr = node.Attributes["edit_mode"];
            if (attr != null)
            {
                MessageEditMode mode;
                if (Enum.TryParse<MessageEditMode>(attr.Value, out mode)) EditMode = mode;
            }

            // refId and ref_path are read only when the view's source object is a MailAccount;
            // otherwise RefId and RefPath keep their current values.
            if (View.SourceObject is MailAccount)
            {
                attr = node.Attributes["refId"];
                if (attr != null) RefId = attr.Value;
                attr = node.Attributes["ref_path"];
                if (attr != null) RefPath = attr.Value;
            }
            isLoading = false;
        }

        /// <summary>
        /// Each attribute is created when missing, or compared and overwritten when present, and
        /// changed accumulates across them. Returns true when any tracked value differed, the
        /// message child was attached, or ForceSave is set.
        /// </summary>
        public bool SaveToXml(XmlNode node)
        {
            bool changed = false;

            XmlAttribute attr = node.Attributes["id"];
            if (attr == null)
            {
                attr = node.OwnerDocument.CreateAttribute("id");
                node.Attributes.Append(attr);
                changed = true;
            }
            else changed = attr.Value != Id;
            // id is checked first, so plain assignment is enough to seed changed; the attribute is
            // written only when it is new or differs.
            if(changed) attr.Value = Id;

            attr = node.Attributes["type"];
            if (attr == null)
            {
                attr = node.OwnerDocument.CreateAttribute("type");
                node.Attributes.Append(attr);
                changed = true;
            }
            else changed = changed || attr.Value != MessageType.ToString();
            attr.Value = MessageType.ToString();

            attr = node.Attributes["name"];
            if (attr == null)
            {
                attr = node.OwnerDocument.CreateAttribute("name");
                node.Attributes.Append(attr);
                changed = true;
            }
            else changed = changed || attr.Value != Name;
            attr.Value = Name;

            attr = node.Attributes["created"];
            if (attr == null)
            {
                attr = node.OwnerDocument.CreateAttribute("created");
                node.Attributes.Append(attr);
                changed = true;
            }
            else changed = changed || attr.Value != Created.Ticks.ToString();
            attr.Value = Created.Ticks.ToString();

            attr = node.Attributes["last_modified"];
            if (attr == null)
            {
                attr = node.OwnerDocument.CreateAttribute("last_modified");
                node.Attributes.Append(attr);
                changed = true;
            }
            else changed = changed || attr.Value != LastModified.Ticks.ToString();
            attr.Value = LastModified.Ticks.ToString();

            attr = node.Attributes["edit_mode"];
            // A newly created edit_mode, refId or ref_path attribute does not count as a change;
            // only a differing existing value does.
            if (attr == null)
            {
                attr = node.OwnerDocument.CreateAttribute("edit_mode");
                attr.Value = EditMode.ToString();
                node.Attributes.Append(attr);
            }
            else
            {
                changed = changed || attr.Value != EditMode.ToString();
                attr.Value = EditMode.ToString();
            }

            // When RefId is null or empty, any existing refId and ref_path attributes are left as
            // they are.
            if (!string.IsNullOrEmpty(RefId))
            {
                attr = node.Attributes["refId"];
                if (attr == null)
                {
                    attr = node.OwnerDocument.CreateAttribute("refId");
                    attr.Value = RefId;
                    node.Attributes.Append(attr);
                }
                else
                {
                    changed = changed || attr.Value != RefId;
                    attr.Value = RefId;
                }

                attr = node.Attributes["ref_path"];
                if (attr == null)
                {
                    attr = node.OwnerDocument.CreateAttribute("ref_path");
                    attr.Value = RefPath;
                    node.Attributes.Append(attr);
                }
                else
                {
                    changed = changed || attr.Value != RefPath;
                    attr.Value = RefPath;
                }
            }

            XmlNode msg = node.SelectSingleNode("message");
            // An existing message child is left untouched; MessageNode is appended only when none
            // is present.
            if (msg == null)
            {
                node.AppendChild(MessageNode);
                changed = true;
            }

            if (!changed) changed = ForceSave;

            return changed;
        }

#endregion

#region commands

        private ICommand deleteCommand = null;
        public ICommand DeleteCommand
        {
            get
            {
                return deleteCommand ?? new NS.MVVM.RelayCommand(new Action(Delete));
            }
        }

        /// <summary>
        /// Removes the message from its view, then drops its membership in the folder it is shown
        /// under and raises ContainingSources on that folder.
        /// </summary>
        private void Delete()
        {
            View.Messages.Remove(this);

            if (Folder != null)
            {
                RemoveFromFolder(Folder);
                Folder.RaisePropertyChanged("ContainingSources");
            }
        }

        private ICommand removeFromFolderCommand = null;
        public ICommand RemoveFromFolderCommand
        {
            get
            {
                // Enabled only while Folder is set, through CanRemoveFromFolder.
                return removeFromFolderCommand ?? new NS.MVVM.RelayCommand(new Action(RemoveFromCurrentFolder), new Func<bool>(CanRemoveFromFolder));
            }
        }

        /// <summary>
        /// Depends on the command's CanRemoveFromFolder check, since a null Folder would throw at
        /// RaisePropertyChanged.
        /// </summary>
        private void RemoveFromCurrentFolder()
        {
            RemoveFromFolder(Folder);
            Folder.RaisePropertyChanged("ContainingSources");
        }

        private bool CanRemoveFromFolder()
        {
            return Folder != null;
        }

#endregion
    }
}
