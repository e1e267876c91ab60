/*
 * Builds an AddressGroupViewModel's contact list from two autocomplete text boxes and a suggestion
 * list, with the group taken from DataContext. A data-context change moves the group's
 * ImportCompleted callback from the old group to the new one, and that callback shows or collapses
 * the suggestion list. Picking an autocomplete suggestion adds it to the group. Finishing typed
 * input creates or updates an entry flagged IsNew: NameTextBox text goes into AddressValue and
 * AddressTextBox text into DisplayName. Selecting an IsNew entry loads it back into the boxes, so
 * the next finished input updates that entry instead of adding one.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Aviad.WPF.Controls;
using Aviad.WPF.Controls.Events;
using Galrilix.Network.Emails.ViewModels;



namespace Galrilix.Network.Emails.Controls
{
    /// <summary>
    /// Interaction logic for ContactAddressListInput.xaml
    /// </summary>
    public partial class ContactAddressListInput : UserControl
    {
        public ContactAddressListInput()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Null when DataContext is not an AddressGroupViewModel. Every handler checks for null and
        /// does nothing in that case.
        /// </summary>
        private AddressGroupViewModel Group
        {
            get
            {
                return DataContext as AddressGroupViewModel;
            }
        }

        /// <summary>
        /// Clearing the old group's callback stops a group that is no longer bound from changing
        /// this control's list visibility. A group that already has contacts shows the list at
        /// once; otherwise it stays as it was until an import reports.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null && e.OldValue is AddressGroupViewModel)
                (e.OldValue as AddressGroupViewModel).ImportCompleted = null;
            if (Group != null)
            {
                if (Group.Contacts.Count > 0)
                    SuggestionList.Visibility = Visibility.Visible;
                Group.ImportCompleted = (hasContacts) =>
                {
                    if (hasContacts)
                        SuggestionList.Visibility = Visibility.Visible;
                    else
                        SuggestionList.Visibility = Visibility.Collapsed;
                };
            }
        }
        
        /// <summary>
        /// Adds the suggestion to the group and clears both boxes. Focus returns to the name box
        /// for the next entry.
        /// </summary>
        private void NameTextBox_AutoCompleted(object sender, AutoCompletedEventArgs e)
        {
            if (Group != null)
            {
                if (SuggestionList.Visibility == Visibility.Collapsed)
                    SuggestionList.Visibility = Visibility.Visible;
                var item = e.CompletedObject as AddressListItem;
                item.Owner = Group;
                Group.Contacts.Add(item);
                NameTextBox.SetTextValue("");
                AddressTextBox.SetTextValue("");

                NameTextBox.Focus();
            }
        }

        /// <summary>
        /// Same as the name-box handler, except that focus stays in the address box.
        /// </summary>
        private void AddressTextBox_AutoCompleted(object sender, AutoCompletedEventArgs e)
        {
            if (Group != null)
            {
                if (SuggestionList.Visibility == Visibility.Collapsed)
                    SuggestionList.Visibility = Visibility.Visible;
                var item = e.CompletedObject as AddressListItem;
                item.Owner = Group;
                Group.Contacts.Add(item);

                NameTextBox.SetTextValue("");
                AddressTextBox.SetTextValue("");

                AddressTextBox.Focus();
            }
        }

        /// <summary>
        /// Does nothing unless NameTextBox has text. For example, if AddressTextBox holds "Sales"
        /// and an IsNew entry already has DisplayName "Sales", that entry gets the new AddressValue
        /// and raises a display change; otherwise a new entry is added.
        /// </summary>
        private void NameTextBox_InputTerminated(object sender, InputTerminatedEventArgs e)
        {
            if (Group != null && !string.IsNullOrEmpty(NameTextBox.Text))
            {
                if (SuggestionList.Visibility == Visibility.Collapsed)
                    SuggestionList.Visibility = Visibility.Visible;
                AddressListItem entry = null;
                if (!string.IsNullOrEmpty(AddressTextBox.Text))
                {
                    // Reuses an entry created by this control with the same DisplayName, so
                    // entering the same address again updates it instead of adding a duplicate.
                    if (Group.Contacts.Where(d => d.IsNew == true && d.DisplayName == AddressTextBox.Text).Any())
                        entry = Group.Contacts.Where(d => d.IsNew == true && d.DisplayName == AddressTextBox.Text).Take(1).Single();
                }
                if (entry == null)
                {
                    entry = new AddressListItem();
                    entry.IsNew = true;

                    entry.Owner = Group;
                    entry.Kind = AddressKind.OutgoingAddress;
                    entry.DisplayName = AddressTextBox.Text;
                    if (!string.IsNullOrEmpty(entry.DisplayName))
                        entry.Aliases.Add(entry.DisplayName);
                    entry.AddressValue = NameTextBox.Text;
                    Group.Contacts.Add(entry);
                    // Both filters are reset only when an entry is added. Unlike the address-box
                    // handler, the text boxes are left filled here.
                    Group.AddressFilter = "";
                    Group.NameFilter = "";
                }
                else
                {
                    entry.AddressValue = NameTextBox.Text;
                    entry.RaiseDisplayTextChanged();
                }
                // Clearing the selection means that picking the same entry again raises
                // SelectionChanged and reloads it into the boxes.
                SuggestionList.SelectedIndex = -1;
            }
        }

        private void AddressTextBox_InputTerminated(object sender, InputTerminatedEventArgs e)
        {
            if (Group != null && !string.IsNullOrEmpty(NameTextBox.Text))
            {
                if (SuggestionList.Visibility == Visibility.Collapsed)
                    SuggestionList.Visibility = Visibility.Visible;
                AddressListItem entry = null;
                if (!string.IsNullOrEmpty(NameTextBox.Text))
                    if (Group.Contacts.Where(d => d.IsNew == true && d.AddressValue == NameTextBox.Text.ToLower()).Any())
                        entry = Group.Contacts.Where(d => d.IsNew == true && d.AddressValue == NameTextBox.Text.ToLower()).Take(1).Single();
                if (entry == null)
                {
                    entry = new AddressListItem();
                    entry.IsNew = true;

                    entry.Owner = Group;
                    entry.Kind = AddressKind.OutgoingAddress;
                    entry.AddressValue = NameTextBox.Text;
                    entry.DisplayName = AddressTextBox.Text;
                    if (!string.IsNullOrEmpty(entry.DisplayName))
                        entry.Aliases.Add(entry.DisplayName);

                    Group.Contacts.Add(entry);
                }
                else
                {
                    // The new display name is appended to Aliases, and earlier aliases are kept.
                    entry.DisplayName = AddressTextBox.Text;
                    if (!string.IsNullOrEmpty(entry.DisplayName))
                        entry.Aliases.Add(entry.DisplayName);

                    entry.RaiseDisplayTextChanged();
                }
                // Both boxes are cleared and focus goes back to the name box, ready for the next
                // contact.
                AddressTextBox.SetTextValue("");
                NameTextBox.SetTextValue("");

                NameTextBox.Focus();
                SuggestionList.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Only entries flagged IsNew are copied back, with AddressValue into NameTextBox and
        /// DisplayName into AddressTextBox. A later input termination can then find and update that
        /// entry.
        /// </summary>
        private void SuggestionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems!=null && e.AddedItems.Count > 0)
            {
                var item = e.AddedItems[0] as AddressListItem;
                if (item != null && item.IsNew)
                {
                    NameTextBox.SetTextValue(item.AddressValue);
                    AddressTextBox.SetTextValue(item.DisplayName);
                }
            }
        }
    }
}
