/*
 * Keeps two autocomplete text boxes in step with the RecipientViewModel held in DataContext.
 * Picking a suggestion in either box makes it the selected contact and fills the other box from
 * it. Finishing typing builds a new outgoing AddressListItem when nothing is selected yet. The
 * view model can empty both boxes through its OnSelected callback, which this control attaches and
 * detaches as the DataContext changes.
 */
namespace Galrilix.Network.Emails.Controls
{
    using System.Linq;
    using System.Windows;
    using Aviad.WPF.Controls.Events;
    using ViewModels;

    public partial class SelfAddressInputControl
    {
        /// <summary>
        /// Null whenever DataContext is not a RecipientViewModel; every handler below checks it
        /// before acting.
        /// </summary>
        private RecipientViewModel Owner => DataContext as RecipientViewModel;

        public SelfAddressInputControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clearing the old model's callback first stops a model this control no longer shows from
        /// emptying its boxes.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is RecipientViewModel)
                (e.OldValue as RecipientViewModel).OnSelected = null;
            if (e.NewValue != null && e.NewValue is RecipientViewModel)
                (e.NewValue as RecipientViewModel).OnSelected = ClearInputs;
        }

        /// <summary>
        /// Installed as the view model's OnSelected callback, so the model decides when both boxes
        /// are emptied.
        /// </summary>
        private void ClearInputs()
        {
            NameInput.SetTextValue("");
            AddressInput.SetTextValue("");
        }

        /// <summary>
        /// Picking a suggestion makes it the selected contact and fills the other box from the same
        /// entry; NameInput carries AddressValue and AddressInput carries DisplayName throughout
        /// this control.
        /// </summary>
        private void OnNameInputAutoCompleted(object sender, AutoCompletedEventArgs e)
        {
            if (Owner != null)
            {
                var address = e.CompletedObject as AddressListItem;
                address.Owner = Owner;
                Owner.SelectedContact = address;
                AddressInput.SetTextValue(address.DisplayName);
            }
        }

        private void OnAddressInputAutoCompleted(object sender, AutoCompletedEventArgs e)
        {
            if (Owner != null)
            {
                var address = e.CompletedObject as AddressListItem;
                address.Owner = Owner;
                Owner.SelectedContact = address;
                NameInput.SetTextValue(address.AddressValue);
            }
        }

        /// <summary>
        /// Acts only when NameInput holds text. It builds a contact only when none is selected, so
        /// an existing selection, including one picked from a suggestion, is left unchanged.
        /// </summary>
        private void OnNameInputTerminated(object sender, Aviad.WPF.Controls.Events.InputTerminatedEventArgs e)
        {
            if (Owner != null && !string.IsNullOrEmpty(NameInput.Text))
            {
                AddressListItem address = null;
                if (Owner.SelectedContact == null)
                {
                    address = new AddressListItem();
                    address.IsNew = true;
                    address.Owner = Owner;
                    address.Kind = AddressKind.OutgoingAddress;
                    address.DisplayName = AddressInput.Text;
                    // An empty DisplayName is never added as an alias.
                    if (!string.IsNullOrEmpty(address.DisplayName))
                        address.Aliases.Add(address.DisplayName);
                    address.AddressValue = NameInput.Text;
                    Owner.SelectedContact = address;
                }
            }
        }

        /// <summary>
        /// Unlike the NameInput handler, this also updates an already selected contact. For
        /// example, with aliases ["Ann"] and AddressInput "Ann B", the aliases become ["Ann", "Ann
        /// B"] and the DisplayName becomes "Ann B".
        /// </summary>
        private void OnAddressInputTerminated(object sender, Aviad.WPF.Controls.Events.InputTerminatedEventArgs e)
        {
            if (Owner != null && !string.IsNullOrEmpty(NameInput.Text))
            {
                AddressListItem address = Owner.SelectedContact;
                if (Owner.SelectedContact == null)
                {
                    address = new AddressListItem();
                    address.IsNew = true;
                    address.Owner = Owner;
                    address.Kind = AddressKind.OutgoingAddress;
                    address.AddressValue = NameInput.Text;
                    Owner.SelectedContact = address;
                }
                if (address == null)
                    return;
                if (!string.IsNullOrEmpty(AddressInput.Text) && !address.Aliases.Contains(AddressInput.Text))
                    address.Aliases.Add(AddressInput.Text);
                // Runs even when AddressInput is empty, so clearing the box clears the display
                // name but keeps any earlier aliases.
                address.DisplayName = AddressInput.Text;
            }
        }
    }
}
