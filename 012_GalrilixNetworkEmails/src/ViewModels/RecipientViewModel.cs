/*
 * Backs recipient input fields with fuzzy suggestions drawn from the application's mailbox view
 * model, and lets recipients be kept as a group. Setting the typed name or address records which
 * field is active, clears the old suggestions and raises SuggestionItems. Reading SuggestionItems
 * then scores every candidate by normalized edit distance against that text and keeps up to 20
 * above 0.1. AddressGroupViewModel adds a contact collection that can be turned into an
 * AddressList, merged into XML mailbox nodes, or exported to and imported from .addrgrp files.
 */
namespace Galrilix.Network.Emails.ViewModels
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.Linq;
	using System.Text;
	using System.Xml;
	using System.Windows;
	using System.Windows.Input;
	using LumiSoft.Net.Mime;
	using LumiSoft.Net;

	/// <summary>
	/// Suggests recipients from the address book while a name or an address is typed.
	/// </summary>
	public class RecipientViewModel : ObservableViewModel
	{
		/// <summary>
		/// Gets the status texts shown while suggestions are looked up.
		/// </summary>
		public IEnumerable StatusItems
		{
			get
			{
				return statusItems;
			}
		}

		/// <summary>
		/// Gets a reference to the application's ViewModel.
		/// </summary>
		public MailboxViewModel Book
		{
			get
			{
				// Cast with as, so if Application.Current is not an EmailApplication, reading
				// ViewModel throws NullReferenceException.
				return ( Application.Current as EmailApplication ).ViewModel;
			}
		}

		private List<string> statusItems = new List<string> { Properties.Resources._565045677 };

		/// <summary>
		/// Identifies which filter the suggestions are computed from.
		/// </summary>
		private SearchMode searchMode = SearchMode.Unknown;

		/// <summary>
		/// Null keeps every kind of address, false keeps incoming and associated ones, and true
		/// keeps outgoing and associated ones. The setter raises no notification, so a change only
		/// affects the next rebuild.
		/// </summary>
		private System.Nullable<bool> associatedOnly;

		public System.Nullable<bool> AssociatedOnly
		{
			get
			{
				return associatedOnly;
			}
			set
			{
				associatedOnly = value;
			}
		}

		private string nameFilter;

		/// <summary>
		/// Contains the typed name that suggestions are matched against.
		/// </summary>
		public string NameFilter
		{
			get
			{
				return nameFilter;
			}
			set
			{
				// Only a real change makes the name the active search. Nulling Suggestions and
				// raising SuggestionItems makes bound lists read the getter again, and the getter
				// recomputes the list.
				if( nameFilter != value )
				{
					searchMode = SearchMode.__907073685;
					nameFilter = value;
					RaisePropertyChanged( "NameFilter" );

					Suggestions = null;
					RaisePropertyChanged( "SuggestionItems" );
				}
			}
		}

		private string addressFilter;
		/// <summary>
		/// Contains the typed address that suggestions are matched against.
		/// </summary>
		public string AddressFilter
		{
			get
			{
				return addressFilter;
			}
			set
			{
				if( addressFilter != value )
				{
					// Whichever filter was set last decides the search mode.
					searchMode = SearchMode.MailAddress;
					addressFilter = value;
					RaisePropertyChanged( "AddressFilter" );

					Suggestions = null;
					RaisePropertyChanged( "SuggestionItems" );
				}
			}
		}

		private AddressListItem selectedContact = null;

		/// <summary>
		/// Contains the suggested contact that was picked.
		/// </summary>
		public AddressListItem SelectedContact
		{
			get
			{
				return selectedContact;
			}
			set
			{
				if( selectedContact != value )
				{
					selectedContact = value;
					RaisePropertyChanged( "SelectedContact" );
				}
			}
		}

		/// <summary>
		/// Holds the suggested contacts for the current filter.
		/// </summary>
		public IEnumerable SuggestionItems
		{
			get
			{
				// Every read rebuilds and rescores the whole candidate list.
				UpdateSuggestions();

				return Suggestions;
			}
		}

		/// <summary>
		/// Holds a deferred LINQ query, so it is evaluated again each time it is enumerated.
		/// </summary>
		public IEnumerable Suggestions = null;

		/// <summary>
		/// The name is set last, so if it changes, the name search becomes active. Because the
		/// setters null Suggestions and an empty filter leaves it untouched, no suggestions show
		/// after a reset.
		/// </summary>
		public virtual void Reset()
		{
			AddressFilter = "";
			NameFilter = "";
		}

		public Action OnSelected = null;

		/// <summary>
		/// Writes a Scale into every candidate, then orders by Scale and then RefCount before
		/// applying the 0.1 cutoff and the AssociatedOnly filter, and takes at most 20.
		/// </summary>
		private void UpdateSuggestions()
		{
			switch( searchMode )
			{
				case SearchMode.__907073685:
					if( !string.IsNullOrEmpty( NameFilter ) )
					{
						Book.BuildComposeAddresses();
						foreach( AddressListItem addressEntry in Book.composeAddresses )
						{
							addressEntry.Scale = Similarity( addressEntry.DisplayName, NameFilter, true );
						}

						Suggestions = Book.composeAddresses.OrderByDescending( d => d.Scale ).ThenByDescending( d => d.RefCount ).Where( d => d.Scale > 0.1
							&& ( !AssociatedOnly.HasValue
								|| AssociatedOnly == false && ( d.Kind == AddressKind.IncomingAddress || d.Kind == AddressKind.AssociatedAddress )
								|| AssociatedOnly == true && ( d.Kind == AddressKind.OutgoingAddress || d.Kind == AddressKind.AssociatedAddress ) ) ).Take( 20 );
					}
					break;
				case SearchMode.MailAddress:
					if( !string.IsNullOrEmpty( AddressFilter ) )
					{
						Book.BuildComposeAddresses();
						foreach( AddressListItem addressEntry in Book.composeAddresses )
						{
							addressEntry.Scale = Similarity( addressEntry.AddressValue, AddressFilter, true );
						}

						Suggestions = Book.composeAddresses.OrderByDescending( d => d.Scale ).ThenByDescending( d => d.RefCount ).Where( d => d.Scale > 0.1
							&& ( !AssociatedOnly.HasValue
								|| AssociatedOnly == false && ( d.Kind == AddressKind.IncomingAddress || d.Kind == AddressKind.AssociatedAddress )
								|| AssociatedOnly == true && ( d.Kind == AddressKind.OutgoingAddress || d.Kind == AddressKind.AssociatedAddress ) ) ).Take( 20 );
					}
					break;
				default:
					Suggestions = null;
					break;
			}
		}

		/// <summary>
		/// Returns 1 minus the edit distance divided by the longer length. For example, "Anna
		/// Smith" (10 characters) against "Anna" needs 6 insertions, giving 1 - 6/10 = 0.4, which
		/// passes the 0.1 cutoff. Two empty strings give 1, and a null argument throws. Every
		/// caller passes caseSensitive true.
		/// </summary>
		private float Similarity( string s, string t, bool caseSensitive = true )
		{
			float d = EditDistance( s, t, caseSensitive );
			float l = s.Length;
			if( l < t.Length ) l = t.Length;
			if( l == 0.0f )
				return 1.0f;

			return 1.0f - ( (float)d / l );
		}

		/// <summary>
		/// Levenshtein distance by dynamic programming, where matrix[i, j] holds the edits needed
		/// to turn the first i characters of s into the first j of t. For example, "cat" to "cut"
		/// is 1.
		/// </summary>
		private int EditDistance( string s, string t, bool caseSensitive = true )
		{
			//Step 1
			int z = s.Length;
			int n = t.Length;
			int[,] matrix = new int[z + 1, n + 1];
			int cost = 0;

			// An empty string needs as many edits as the other string has characters, so the
			// matrix is not filled.
			if( z == 0 ) return n;
			if( n == 0 ) return z;

			//Step 2
			for( int i = 0; i <= z; matrix[i, 0] = i++ ) ;
			// The first column and row hold the costs against an empty prefix: i deletions or i
			// insertions.
			for( int i = 0; i <= n; matrix[0, i] = i++ ) ;

			//Step 3
			for( int i = 1; i <= z; i++ )
			{
				//Step 4
				for( int j = 1; j <= n; j++ )
				{
					if( caseSensitive )
					{
						cost = ( t.Substring( j - 1, 1 ) == s.Substring( i - 1, 1 ) ) ? 0 : 1;
					}
					else
					{
						// ToLower uses the current culture.
						cost = ( t.Substring( j - 1, 1 ).ToLower() == s.Substring( i - 1, 1 ).ToLower() ) ? 0 : 1;
					}
					//Step 5
					matrix[i, j] = Minimum( matrix[i - 1, j] + 1, matrix[i, j - 1] + 1, matrix[i - 1, j - 1] + cost );
				}
			}
			//Step 6
			return matrix[z, n];
		}
		private int Minimum( int first, int second, int third )
		{
			return System.Math.Min( System.Math.Min( first, second ), third );
		}

		/// <summary>
		/// Returns an Address representation of the selected contact.
		/// </summary>
		/// <returns>Returns an Address representation of the selected contact.</returns>
		public Address ToAddress()
		{
			// Null when nothing is picked; otherwise a MailboxAddress built from the stored
			// display name and address.
			return SelectedContact == null ? null : new MailboxAddress( SelectedContact.DisplayName, SelectedContact.AddressValue );
		}

		public System.Windows.Input.ICommand SelectCommand
		{
			get
			{
				return selectCommand
				?? new NS.MVVM.RelayCommand( Select, () => { return SelectedContact != null; } );
			}
		}

		/// <summary>
		/// OnSelected runs while the picked contact is still selected; the selection is cleared
		/// after it.
		/// </summary>
		public void Select()
		{
			if( OnSelected != null )
				OnSelected();
			SelectedContact = null;
		}

		public System.Windows.Input.ICommand AddToGroupCommand
		{
			get
			{
				// CanExecute needs a picked contact marked IsNew; AddToGroup clears IsNew, so
				// CanExecute then returns false for that contact.
				return addToGroupCommand
				?? new NS.MVVM.RelayCommand( AddToGroup, () => { return SelectedContact != null && SelectedContact.IsNew; } );
			}
		}

		/// <summary>
		/// Requires SelectedContact to be non-null. An address already in the book, even with
		/// different letter case, only gains the display name as an alias if it isn't listed yet;
		/// an unknown address becomes a new book entry.
		/// </summary>
		public void AddToGroup()
		{
			// Book entries are compared with the address, ignoring case. The first entry that
			// matches is used.
			AddressViewModel bookEntry = Book.AddressBook.Where( d => string.Equals( d.AddressValue, SelectedContact.AddressValue, StringComparison.OrdinalIgnoreCase ) ).FirstOrDefault();
			if( bookEntry == null )
			{
				bookEntry = new AddressViewModel();
				bookEntry.CopyFrom( SelectedContact );
				Book.AddressBook.Add( bookEntry );
			}
			else if( !string.IsNullOrEmpty( SelectedContact.DisplayName ) )
			{
				if( !bookEntry.Aliases.Contains( SelectedContact.DisplayName ) )
					bookEntry.Aliases.Add( SelectedContact.DisplayName );
			}
			// Set in both branches, so the contact is no longer offered for adding.
			SelectedContact.IsNew = false;
		}

		private System.Windows.Input.ICommand selectCommand = null;
		private System.Windows.Input.ICommand addToGroupCommand = null;
	}

	/// <summary>
	/// A group of recipients that can be saved to and loaded from files.
	/// </summary>
	public class AddressGroupViewModel : RecipientViewModel
	{
		/// <summary>
		/// Created on first read, with the change handler attached at that point so HasContacts
		/// notifications follow every later change.
		/// </summary>
		public ObservableCollection<AddressListItem> Contacts
		{
			get
			{
				if( contacts == null )
				{
					contacts = new ObservableCollection<AddressListItem>();
					contacts.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler( OnContactsChanged );
				}

				return contacts;
			}
		}

		// Contains the contacts of the group
		private ObservableCollection<AddressListItem> contacts = null;

		/// <summary>
		/// Generic handler for the observable collection CollectionChanged event.
		/// </summary>
		/// <param name="sender">Not used</param>
		/// <param name="e">Not used</param>
		private void OnContactsChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			RaisePropertyChanged( "HasContacts" );
		}

		// Tells whether the group holds any contacts.
		public bool HasContacts
		{
			get
			{
				// Reads the field rather than Contacts, so checking HasContacts does not create
				// the collection.
				return contacts != null && contacts.Count > 0;
			}
		}
		/// <summary>
		/// Returns the number of recipients, counting the typed address and the contacts.
		/// </summary>
		/// <returns>Returns the number of recipients.</returns>
		public int GetRecipientCount()
		{
			// A typed address plus 3 contacts gives 4; the typed address is counted even if it
			// also appears among the contacts.
			int count = 0;

			if( !string.IsNullOrEmpty( AddressFilter ) ) count++;
			count += Contacts.Count;

			return count;
		}

		/// <summary>
		/// Returns null when there is nothing to send. Otherwise the typed address comes first,
		/// paired with the typed name or an empty name, followed by each contact in collection
		/// order, with every address trimmed.
		/// </summary>
		public AddressList ToAddressList()
		{
			if( Contacts.Count == 0 && string.IsNullOrEmpty( AddressFilter ) )
				return null;

			AddressList addresses = new AddressList();
			MailboxAddress mailbox;

			if( !string.IsNullOrEmpty( AddressFilter ) )
			{
				mailbox = new MailboxAddress( NameFilter == null ? "" : NameFilter, AddressFilter.Trim() );
				addresses.Add( mailbox );
			}

			foreach( AddressListItem oContact in Contacts )
			{
				mailbox = new MailboxAddress( oContact.DisplayName, oContact.AddressValue.Trim() );
				addresses.Add( mailbox );
			}

			return addresses.Count == 0 ? null : addresses;
		}

		public override void Reset()
		{
			base.Reset();
			Contacts.Clear();
			AddressFilter = "";
		}

		/// <summary>
		/// Called after a file loads, with true when at least one contact was read.
		/// </summary>
		public Action<bool> ImportCompleted = null;

		public System.Windows.Input.ICommand ExportCommand
		{
			get
			{
				return exportCommand
				?? new NS.MVVM.RelayCommand( ExportAddresses, () => { return Contacts.Count > 0; } );
			}
		}
		private System.Windows.Input.ICommand exportCommand = null;

		/// <summary>
		/// Writes each contact as an address element under a mailaddressbook root, with a type
		/// attribute taken from its Kind, and lets SaveToXml fill in the rest. The foreach casts
		/// each contact to AddressViewModel.
		/// </summary>
		void ExportAddresses()
		{
			Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
			dialog.AddExtension = true;
			dialog.CheckFileExists = false;
			dialog.DefaultExt = ".addrgrp";
			dialog.Filter = String.Format( Properties.Resources._1210839061, "*.addrgrp", "*.addrgrp" );
			dialog.OverwritePrompt = true;

			dialog.InitialDirectory = (Application.Current as EmailApplication).ViewModel.RootStorePath;
			if( dialog.ShowDialog().GetValueOrDefault() )
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml( "<mailaddressbook></mailaddressbook>" );

				XmlNode node;
				XmlAttribute attr;

				foreach( AddressViewModel address in Contacts )
				{
					node = doc.CreateElement( "address" );
					attr = doc.CreateAttribute( "type" );
					// A Kind outside these three cases leaves the type attribute empty.
					switch( address.Kind )
					{
						case AddressKind.OutgoingAddress: attr.Value = "outgoingAddress"; break;
						case AddressKind.IncomingAddress: attr.Value = "incomingAddress"; break;
						case AddressKind.AssociatedAddress: attr.Value = "associateAddress"; break;
					}
					node.Attributes.Append( attr );

					address.SaveToXml( node );

					doc.DocumentElement.AppendChild( node );
				}

				XmlTextWriter xw = new XmlTextWriter( dialog.FileName, Encoding.UTF8 );
				xw.Indentation = 4;
				xw.Formatting = Formatting.Indented;

				MailboxViewModel.SaveXmlDocument( doc, xw, true );

				xw.Close();
			}
		}

		/// <summary>
		/// Appends a contact owned by this group for each mailbox child, keeping the existing
		/// contacts. WriteTo stores Kind.ToString(), which Enum.Parse reads back; a missing
		/// attribute or an unknown type name throws.
		/// </summary>
		public void ReadFrom( XmlNode xn )
		{
			XmlNodeList xnMailboxes = xn.SelectNodes( "mailbox" );

			foreach( XmlNode xnMailbox in xnMailboxes )
			{
				AddressListItem oContact = new AddressListItem();
				oContact.AddressValue = xnMailbox.Attributes["address"].Value;
				oContact.DisplayName = xnMailbox.Attributes["name"].Value;
				oContact.Kind = (AddressKind)Enum.Parse( typeof( AddressKind ), xnMailbox.Attributes["type"].Value );
				oContact.Owner = this;

				Contacts.Add( oContact );
			}
		}
		/// <summary>
		/// Appends a mailbox element for each contact that has no exact type, address and name
		/// match under xn. Returns true if any element was added, so the caller can tell whether
		/// the XML changed.
		/// </summary>
		public bool WriteTo( XmlNode xn )
		{
			bool result = false;
			XmlNode xnMatch;
			XmlAttribute attr;

			foreach( AddressListItem oContact in Contacts )
			{
				xnMatch = FindMailbox( xn, oContact.Kind.ToString(), oContact.AddressValue, oContact.DisplayName );

				if( xnMatch == null )
				{
					xnMatch = xn.OwnerDocument.CreateElement( "mailbox" );
					xn.AppendChild( xnMatch );

					attr = xn.OwnerDocument.CreateAttribute( "type" );
					attr.Value = oContact.Kind.ToString();
					xnMatch.Attributes.Append( attr );

					attr = xn.OwnerDocument.CreateAttribute( "address" );
					attr.Value = oContact.AddressValue;
					xnMatch.Attributes.Append( attr );

					attr = xn.OwnerDocument.CreateAttribute( "name" );
					attr.Value = oContact.DisplayName;
					xnMatch.Attributes.Append( attr );

					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Null arguments are compared as empty strings, and a node missing any of the three
		/// attributes never matches.
		/// </summary>
		private static XmlNode FindMailbox( XmlNode xn, string type, string address, string name )
		{
			foreach( XmlNode xnMailbox in xn.SelectNodes( "mailbox" ) )
			{
				XmlAttribute typeAttr = xnMailbox.Attributes["type"];
				XmlAttribute addressAttr = xnMailbox.Attributes["address"];
				XmlAttribute nameAttr = xnMailbox.Attributes["name"];

				if( typeAttr != null && addressAttr != null && nameAttr != null
					&& typeAttr.Value == ( type ?? "" )
					&& addressAttr.Value == ( address ?? "" )
					&& nameAttr.Value == ( name ?? "" ) )
				{
					return xnMailbox;
				}
			}

			return null;
		}

		private System.Windows.Input.ICommand importCommand = null;
		public System.Windows.Input.ICommand ImportCommand
		{
			get
			{
				System.Windows.Input.ICommand command = importCommand;
				if( command == null )
				{
					command = new NS.MVVM.RelayCommand( ImportAddresses, () => { return true; } );
				}

				return command;
			}
		}

		/// <summary>
		/// Replaces the group with the address elements of the chosen file, each read through
		/// LoadFromXml. The XmlResolver is nulled so the file cannot pull in external resources
		/// during Load.
		/// </summary>
		void ImportAddresses()
		{
			Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
			dialog.AddExtension = true;
			dialog.CheckFileExists = true;
			dialog.DefaultExt = ".addrgrp";
			dialog.Filter = String.Format( Properties.Resources._1210839061, "*.addrgrp", "*.addrgrp" );

			dialog.InitialDirectory = (Application.Current as EmailApplication).ViewModel.RootStorePath;
			if( dialog.ShowDialog().GetValueOrDefault() )
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load( dialog.FileName );

				XmlNodeList xnAddresses = doc.DocumentElement.SelectNodes( "address" );
				// Contacts are cleared only after the file has parsed, so a load exception leaves
				// the current group intact.
				Contacts.Clear();

				AddressListItem oContact;
				foreach( XmlNode xn in xnAddresses )
				{
					oContact = new AddressListItem();
					oContact.LoadFromXml( xn );
					oContact.Owner = this;
					Contacts.Add( oContact );
				}

				if( ImportCompleted != null )
					ImportCompleted( Contacts.Count > 0 );
			}
		}
	}
}
