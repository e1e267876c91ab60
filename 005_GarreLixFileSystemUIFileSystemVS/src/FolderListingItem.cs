/*
 * Wraps a FileRecord13 as a listing item and forwards the record's property changes to its own
 * PropertyChanged listeners. The Entity property subscribes to the record it stores and can fill
 * itself lazily from EntityLoader; storing a record runs OnEntityChanged, which ends the
 * refreshing state. Changes from records flagged as deferred are raised at once on the calling
 * thread. Other changes go to the base class and are then marshalled to the dispatcher thread.
 * Create builds new items marked as refreshing, and RecordCommands exposes two routed commands for
 * this item type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Xml.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FolderListingItem : ListingItem, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        public override string DisplayName { get { return GetDisplayName(true); } }

        /// <summary>
        /// isFull does not change the result; the base name is returned either way.
        /// </summary>
        private string GetDisplayName(bool isFull)
        {
            return base.DisplayName;
        }

        public DocumentPage Page { get { return _page; } set { _page = value; } }

        private DocumentPage _page = null;
        private PropertyChangedEventHandler _delChanged = null;
        private FileRecord13 _entity = null;
        private bool _flagNothing = false;
        private string _idEntity = null;
        private PropertyChangingEventHandler _propertyChanging = null;
        private PropertyChangedEventHandler _propertyChanged = null;
        private static PropertyChangingEventArgs _args = new PropertyChangingEventArgs(string.Empty);

        public FolderListingItem()
            : base()
        {
            _delChanged = new PropertyChangedEventHandler(EntityPropertyChangedHandler);
        }

        public FolderListingItem(IFileEntry entity)
            : this()
        {
            Entity = entity;
        }

        /// <summary>
        /// The getter loads lazily through EntityLoader while no record is held and _flagNothing is
        /// false; a null load leaves the field empty, so the next read tries again. The setter
        /// accepts only null or a FileRecord13. Any other entry is ignored, and the current record
        /// stays subscribed. Only storing a record runs OnEntityChanged; clearing to null does not.
        /// </summary>
        public override IFileEntry Entity { get { if (_entity == null && _flagNothing == false) { IFileEntry tmpEntity = EntityLoader?.EntityDataSelect(_idEntity); if (tmpEntity != null) Entity = tmpEntity; } return _entity; } set { if (value == _entity) return; if (_entity != null && (value == null || value is FileRecord13)) _entity.PropertyChanged -= _delChanged; if (value == null) _entity = null; if (value is FileRecord13) { _entity = value as FileRecord13; if (_entity != null) _entity.PropertyChanged += _delChanged; OnEntityChanged(_entity); } } }

        protected override void OnEntityChanged(IFileEntry value)
        {
            base.OnEntityChanged(value);
            if (_entity != null)
            {
                SendOrPostCallback callback = new SendOrPostCallback(delegate(object v)
                {
                });
                // The callback is empty, but off the UI thread Invoke still blocks the caller
                // until the dispatcher runs it at Background priority.
                if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[1]);
                else callback(null);
            }
            else
            {
                SendOrPostCallback callback = new SendOrPostCallback(delegate(object v)
                {
                    // _flagNothing is false again once this callback returns.
                    _flagNothing = true;
                    _flagNothing = false;
                });
                if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[1]);
                else callback(null);
            }
            // Clears the refreshing state that Create sets. This runs whether the new entity is
            // null or not. The shared FileItemView.suppressNotifications is left as is because other
            // items may have raised it.
            IsRefreshing = false;
        }

        public override event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler tmp = _propertyChanging;
                PropertyChangingEventHandler comparand;
                PropertyChangingEventHandler newDel;
                do
                {
                    // The update is lock-free: the new list is combined from a snapshot and
                    // published only if the field still holds that snapshot. Otherwise the loop
                    // retries with the newer value, so concurrent subscribers are not lost.
                    comparand = tmp;
                    newDel = (PropertyChangingEventHandler)Delegate.Combine(comparand, value);
                    tmp = Interlocked.CompareExchange(ref _propertyChanging, newDel, comparand);
                } while (tmp != comparand);
            }
            remove
            {
                PropertyChangingEventHandler tmp = _propertyChanging;
                PropertyChangingEventHandler comparand;
                PropertyChangingEventHandler newDel;
                do
                {
                    comparand = tmp;
                    // Same retry loop as add, but with Delegate.Remove; removing a handler that is
                    // not subscribed leaves the list unchanged.
                    newDel = (PropertyChangingEventHandler)Delegate.Remove(comparand, value);
                    tmp = Interlocked.CompareExchange(ref _propertyChanging, newDel, comparand);
                } while (tmp != comparand);
            }
        }

        public override event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler tmp = _propertyChanged;
                PropertyChangedEventHandler comparand;
                PropertyChangedEventHandler newDel;
                do
                {
                    comparand = tmp;
                    newDel = (PropertyChangedEventHandler)Delegate.Combine(comparand, value);
                    tmp = Interlocked.CompareExchange(ref _propertyChanged, newDel, comparand);
                } while (tmp != comparand);
            }
            remove
            {
                PropertyChangedEventHandler tmp = _propertyChanged;
                PropertyChangedEventHandler comparand;
                PropertyChangedEventHandler newDel;
                do
                {
                    comparand = tmp;
                    newDel = (PropertyChangedEventHandler)Delegate.Remove(comparand, value);
                    tmp = Interlocked.CompareExchange(ref _propertyChanged, newDel, comparand);
                } while (tmp != comparand);
            }
        }

        protected override void OnPropertyChanging()
        {
            // One shared args instance with an empty property name is reused for every raise, so
            // listeners are not told which property is changing.
            if (_propertyChanging != null) _propertyChanging(this, _args);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private void EntityPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            IFileEntry myEntity = sender as IFileEntry;
            // Listeners receive the entity, not this item, as sender. Deferred records notify
            // synchronously on the current thread. Other changes are passed to the base class
            // first and then raised through the dispatcher.
            if (((RecordBase)myEntity).IsDeferred == true)
            {
                if (_propertyChanged != null) _propertyChanged(sender, e);
            }
            else
            {
                base.RaisePropertyChanged(myEntity, e);
                this.RaisePropertyChanged(myEntity, e);
            }
        }

        protected override void RaisePropertyChanged(IFileEntry myEntity, PropertyChangedEventArgs e)
        {
            // The handler list is read when the callback runs, not when it is queued, and Invoke
            // makes the caller wait for that run.
            SendOrPostCallback callback = new SendOrPostCallback(delegate(object v)
            {
                if (_propertyChanged != null) _propertyChanged(myEntity, e);
            });
            if (!Dispatcher.CheckAccess()) Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[1]);
            else callback(null);
        }

        public static FolderListingItem Create()
        {
            return Create(false);
        }

        public static FolderListingItem Create(bool flagIsAmmendingState)
        {
            FolderListingItem newRecord = null;
            if (flagIsAmmendingState == false)
            {
                // A blank record needs FileSystemSyncView to be initialized; otherwise an
                // Exception with the resource message is thrown. With flagIsAmmendingState true,
                // no record is attached, so the Entity getter tries EntityLoader on its first
                // read.
                if (FileSystemSyncView.IsInitialized == false) throw new Exception(Resources.StringResources.idMsg9);
                newRecord = new FolderListingItem(new FileRecord13());
                newRecord.CanEdit = false;
                newRecord.CanSave = false;
            }
            else newRecord = new FolderListingItem();
            if (newRecord != null)
            {
                // Attaching the record in the constructor already ran OnEntityChanged, which
                // cleared IsRefreshing. Setting it here afterwards keeps the new item refreshing
                // until the next OnEntityChanged.
                newRecord.IsRefreshing = true;
            }
            return newRecord;
        }

        public override void Activate() { }
        public override void Deactivate() { }
    }

    /// <summary>
    /// The constructors are private, so outside code uses only the two static commands, which are
    /// registered with RecordCommands as their owner type.
    /// </summary>
    public class RecordCommands : CommandBase<FolderListingItem>
    {
        private RecordCommands(EntityHandler<FolderListingItem> exe, EntityFilter<FolderListingItem> prob) : base(exe, prob) { }
        private RecordCommands(EntityHandler<FolderListingItem> exe, EntityFilter<FolderListingItem> prob, EntityMatcher<FolderListingItem>[] validators) : base(exe, prob, validators) { }
        public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(RecordCommands));
        public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(RecordCommands));
    }
}
