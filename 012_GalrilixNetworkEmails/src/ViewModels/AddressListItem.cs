/*
 * Represents one address as a list entry that can remove itself from its owning group or save
 * itself into the application's address book. Owner is held through a weak reference, so the entry
 * does not keep its recipient alive, and Owner reads null once that recipient is collected.
 * RemoveCommand and SaveCommand wrap RemoveFromOwner and SaveToBook. Saving looks up the shared
 * address book reached through the running EmailApplication and then clears IsNew, which disables
 * SaveCommand.
 */
namespace Galrilix.Network.Emails.ViewModels
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using NS.MVVM;
    using Props = System.Collections.Generic.IEnumerable<AddressListItem>;

    public class AddressListItem : AddressViewModel
    {
        #region Public Properties
        public float Scale
        {
            get;
            set;
        }

        public RecipientViewModel Owner
        {
            // Returns null when no owner was set, when the owner has been collected, or when the
            // target is not a RecipientViewModel.
            get { return ent == null ? null : ent.Target as RecipientViewModel; }
            set { ent = (value == null ? null : new WeakReference(value)); }
        }

        public string DisplayText
        {
            // Built on each read: DisplayName N and AddressValue V give "N" <V>. The DisplayName
            // and AddressValue setters raise notices only under their own names, so
            // RaiseDisplayTextChanged must be called for bindings to this text to refresh.
            get { return "\"" + DisplayName + "\" <" + AddressValue + ">"; }
        }
        #endregion Public Properties

        #region Public Methods
        public void RaiseDisplayTextChanged() // raise event
        {
            RaisePropertyChanged("DisplayText");
        }
        #endregion Public Methods

        #region Private Properties
        private MailboxViewModel Book { get { return (System.Windows.Application.Current as Galrilix.Network.Emails.EmailApplication).ViewModel; } }
        #endregion Private Properties

        #region Public Commands
        /// <summary>
        ///  Remove this AddressListItem object from its owner
        /// </summary>
        public ICommand RemoveCommand
        {
            get
            {
                return removeCommand ?? new NS.MVVM.RelayCommand(RemoveFromOwner, () => true);
            }
        }

        #region Private Command Implementations
        /// <summary>
        /// Remove this item from the contacts of the owning group
        /// </summary>
        public void RemoveFromOwner()
        {
            // Does nothing unless the owner is still alive and is an AddressGroupViewModel.
            if (Owner != null)
            {
                var iea = Owner as AddressGroupViewModel;
                if (iea != null)
                    iea.Contacts.Remove(this);
            }
        }
        #endregion

        /// <summary>
        ///  Save this AddressListItem object to the address book
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return saveCommand ?? new NS.MVVM.RelayCommand(SaveToBook, () => IsNew);
            }
        }

        #region Private Command Implementations
        /// <summary>
        /// Put this AddressListItem on the address book
        /// </summary>
        public void SaveToBook()
        {
            // Compares stored addresses with this address, ignoring case. The first entry that
            // matches is used.
            var iea = Book.AddressBook.Where((AddressViewModel a) => string.Equals(a.AddressValue, AddressValue, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            // No stored address matched, so a fresh copy is stored rather than this list item
            // itself.
            if (iea == null)
            {
                iea = new AddressViewModel();
                iea.CopyFrom(this);
                Book.AddressBook.Add(iea);
            }
            else
            {
                // The address is already stored, so its entry is kept and this display name is
                // recorded as an extra alias, skipping empty names and exact duplicates.
                if (!string.IsNullOrEmpty(DisplayName))
                {
                    if (!iea.Aliases.Contains(DisplayName))
                        iea.Aliases.Add(DisplayName);
                }
            }
            // Clearing IsNew makes SaveCommand's CanExecute false.
            IsNew = false;
        }
        #endregion
        #endregion Public Commands
        #region Private Fields
        private WeakReference ent = null;
        private ICommand removeCommand = null;
        private ICommand saveCommand = null;
        #endregion Private Fields
    }
}
