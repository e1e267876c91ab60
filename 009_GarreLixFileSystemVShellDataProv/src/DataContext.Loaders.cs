/*
 * Reconciles in-memory record collections with the XML settings documents, fixed name lists and
 * this computer's drives and network shares. Each loader receives the current records and a list
 * of changes, appends to that list any record it creates, and sets refreshcontrol to Success once
 * it reaches its end. BuildFolderItems is the only loader that also marks records as deleted. It
 * can write generated id attributes into CategoryDocument or RootDocument and then raises the
 * matching DataProviderStore dirty flag. Remote sites, access types and security types are matched
 * against FileSystemVShellDataContext.EntryStore rather than against the bag passed in.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml;

using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

using GarreLix.FileSystem.VShell.PInvokes;

namespace GarreLix.FileSystem.VShell.DataProviders
{
	public partial class DataContext
	{
		/// <summary>
		/// Works out the top-level folder set: built-in folders, one folder per category node, and
		/// folders for the remote_sites and access_security nodes. Any non-deleted record that none
		/// of these claim is marked deleted. When IsDirty is true, the built-in and category
		/// folders are not matched at all, so existing records for them end up deleted.
		/// </summary>
		public static void BuildFolderItems( ConcurrentBag<ChildRecord> allfolders , List<ChildRecord> changedfolders ,
			ref HandlingResult refreshcontrol )
		{
			// Starts with every live record. Each match removes its record from this list, so
			// whatever is left at the end is stale.
			List<ChildRecord> remainingfolders = new List<ChildRecord>( allfolders.Where( d => !d.IsDeleted ) );

			ChildRecord folder;
			XmlNodeList folders;

			if( !IsDirty )
			{
				// SingleOrDefault throws if two non-deleted records share this name, so built-in
				// folder names must stay unique among live records.
				folder = allfolders.Where( d => d.name == "Application_Named_Folders" &&
					!d.IsDeleted ).SingleOrDefault();

				if( folder == null )
				{
					// A missing built-in folder gets a fresh GUID on every creation, and its
					// display text comes from the resources.
					folder = new ChildRecord { IsNew = true , IsChanged = true , id = Guid.NewGuid().ToString() ,
						name = "Application_Named_Folders" , text = Properties.Resources.ResourceString40 };

					changedfolders.Add( folder );
				}
				else remainingfolders.Remove( folder );

				folder = allfolders.Where( d => d.name == "Special_Folders" && !d.IsDeleted ).
					SingleOrDefault();

				if( folder == null )
				{
					folder = new ChildRecord { IsNew = true , IsChanged = true , id = Guid.NewGuid().ToString() ,
						name = "Special_Folders" , text = Properties.Resources.ResourceString61 };

					changedfolders.Add( folder );
				}
				else remainingfolders.Remove( folder );

				folder = allfolders.Where( d => d.name == "Data_Proc_ApplicationSet_Folders" &&
					!d.IsDeleted ).SingleOrDefault();

				if( folder == null )
				{
					folder = new ChildRecord { IsNew = true , IsChanged = true , id = Guid.NewGuid().ToString() ,
						name = "Data_Proc_ApplicationSet_Folders" , text = Properties.Resources.ResourceString24 };

					changedfolders.Add( folder );
				}
				else remainingfolders.Remove( folder );

				if( CategoryDocument != null )
				{
					folders = CategoryDocument.DocumentElement.SelectNodes( "category" );

					foreach( XmlNode category in folders )
					{
						// Category folders are matched by the node's name attribute, ignoring
						// deleted records.
						folder = allfolders.Where( d => d.name == category.Attributes[ "name" ].Value ).Where(
							d => !d.IsDeleted ).SingleOrDefault();

						if( folder == null )
						{
							folder = new ChildRecord();

							// Reusing an existing id attribute keeps the folder id stable across
							// loads. A generated id is written back into the category node and
							// flags the virtual-folder data as changed.
							if( category.Attributes[ "id" ] == null )
							{
								folder.id = Guid.NewGuid().ToString();
								XmlAttribute attribute = CategoryDocument.CreateAttribute( "id" );
								attribute.Value = folder.id;
								category.Attributes.Append( attribute );
								DataProviderStore.VirtualFoldersDirty = true;
							}
							else folder.id = category.Attributes[ "id" ].Value;

							folder.name = category.Attributes[ "name" ].Value;
							folder.text = Properties.Resources.ResourceString65;

							// Links the record to its category node.
							VShellDataNodeExtensions.SetDataXmlNode( folder , category );
							changedfolders.Add( folder );
						}
						else remainingfolders.Remove( folder );
					}
				}
			}

			if( RootDocument != null )
			{
				// A remote_sites node yields a single Remote_Domains folder, using the same id
				// scheme as categories, but a written id flags SettingsDirty instead.
				XmlNode networkdomainsnode = RootDocument.DocumentElement.SelectSingleNode( "remote_sites" );

				if( networkdomainsnode != null )
				{
					folder = allfolders.Where( d => d.name == "Remote_Domains" &&
						!d.IsDeleted ).SingleOrDefault();

					if( folder == null )
					{
						folder = new ChildRecord();

						if( networkdomainsnode.Attributes[ "id" ] == null )
						{
							folder.id = Guid.NewGuid().ToString();
							XmlAttribute attribute = RootDocument.CreateAttribute( "id" );
							attribute.Value = folder.id;
							networkdomainsnode.Attributes.Append( attribute );
							DataProviderStore.SettingsDirty = true;
						}
						else folder.id = networkdomainsnode.Attributes[ "id" ].Value;

						folder.name = "Remote_Domains";
						folder.text = Properties.Resources.ResourceString58;

						VShellDataNodeExtensions.SetDataXmlNode( folder , networkdomainsnode );
						changedfolders.Add( folder );
					}
					else remainingfolders.Remove( folder );
				}

				// The access_security node is handled the same way as remote_sites, producing the
				// AccessToken_Folders record.
				XmlNode accesstokensnode = RootDocument.DocumentElement.SelectSingleNode( "access_security" );

				if( accesstokensnode != null )
				{
					folder = allfolders.Where( d => d.name == "AccessToken_Folders" &&
						!d.IsDeleted ).SingleOrDefault();

					if( folder == null )
					{
						folder = new ChildRecord();

						if( accesstokensnode.Attributes[ "id" ] == null )
						{
							folder.id = Guid.NewGuid().ToString();
							XmlAttribute attribute = RootDocument.CreateAttribute( "id" );
							attribute.Value = folder.id;
							accesstokensnode.Attributes.Append( attribute );
							DataProviderStore.SettingsDirty = true;
						}
						else folder.id = accesstokensnode.Attributes[ "id" ].Value;

						folder.name = "AccessToken_Folders";
						folder.text = Properties.Resources.ResourceString01;

						VShellDataNodeExtensions.SetDataXmlNode( folder , accesstokensnode );
						changedfolders.Add( folder );
					}
					else remainingfolders.Remove( folder );
				}
			}

			// For example, if a category that has a live record is removed from CategoryDocument,
			// its record stays here and is reported as deleted.
			foreach( ChildRecord removed in remainingfolders )
			{
				removed.IsDeleted = true;
				changedfolders.Add( removed );
			}

			refreshcontrol = HandlingResult.Success;
		}

		/// <summary>
		/// Adds a record for each remote_sites/site node whose id is absent from
		/// EntryStore.RemoteSites or is marked deleted there. Existing sites are not updated, and
		/// sites with no node are not removed.
		/// </summary>
		public static void LoadRemoteSites( ConcurrentBag<ParentLookup> allremotesites , List<ParentLookup> changedremotesites ,
			ref HandlingResult refreshcontrol )
		{
			if( RootDocument != null )
			{
				XmlNodeList sitenodes = RootDocument.DocumentElement.SelectNodes( "remote_sites/site" );

				foreach( XmlNode sitenode in sitenodes )
				{
					string siteid = sitenode.Attributes[ "id" ].Value;

					if( !FileSystemVShellDataContext.EntryStore.RemoteSites.TryGetValue( siteid , out ParentLookup match ) ||
						match.IsDeleted )
					{
						// The name attribute is optional and defaults to "". The protocol and
						// domain attributes are read directly.
						match = new ParentLookup { IsNew = true , IsChanged = true , id = siteid ,
							name = sitenode.Attributes[ "name" ] != null ? sitenode.Attributes[ "name" ].Value : "" ,
							protocol = sitenode.Attributes[ "protocol" ].Value ,
							domain = sitenode.Attributes[ "domain" ].Value };

						int protocolnumber;

						// A protocol of "3" also sets protocol_Number to 3. A non-numeric protocol
						// leaves protocol_Number at its default.
						if( sitenode.Attributes[ "protocol" ] != null && int.TryParse( sitenode.Attributes[ "protocol" ].Value ,
							out protocolnumber ) ) match.protocol_Number = protocolnumber;

						FileSystemVShellHelpers.SetXmlNode( match , sitenode );

						changedremotesites.Add( match );
					}
				}
			}

			refreshcontrol = HandlingResult.Success;
		}

		/// <summary>
		/// Ensures EntryStore.AccessTypes holds one live entry per name in AccessTypeNames.Names.
		/// New entries are flagged IsNew but not IsChanged, and SingleOrDefault throws if a name
		/// appears twice.
		/// </summary>
		public static void LoadAccessTypes( ConcurrentBag<AccessTypeEntry> allaccesstypes ,
			List<AccessTypeEntry> changedaccesstypes , ref HandlingResult refreshcontrol )
		{
			foreach( string accesstype in AccessTypeNames.Names )
			{
				AccessTypeEntry match = FileSystemVShellDataContext.EntryStore.AccessTypes.Where(
					d => d.accesstype == accesstype ).SingleOrDefault();

				if( match == null || match.IsDeleted )
				{
					match = new AccessTypeEntry { IsNew = true , IsChanged = false ,
						id = Guid.NewGuid().ToString() , accesstype = accesstype };

					changedaccesstypes.Add( match );
				}
			}

			refreshcontrol = HandlingResult.Success;
		}

		/// <summary>
		/// Same reconciliation as LoadAccessTypes, applied to SecurityTypeNames.Names against
		/// EntryStore.SecurityTypes.
		/// </summary>
		public static void LoadSecurityTypes( ConcurrentBag<ChangeAction> allsecuritytypes ,
			List<ChangeAction> changedsecuritytypes , ref HandlingResult refreshcontrol )
		{
			foreach( string securitytype in SecurityTypeNames.Names )
			{
				ChangeAction match = FileSystemVShellDataContext.EntryStore.SecurityTypes.Where(
					d => d.securitytype == securitytype ).SingleOrDefault();

				if( match == null || match.IsDeleted )
				{
					match = new ChangeAction { IsNew = true , IsChanged = false ,
						id = Guid.NewGuid().ToString() , securitytype = securitytype };

					changedsecuritytypes.Add( match );
				}
			}

			refreshcontrol = HandlingResult.Success;
		}

		public static void LoadDrivesAndShares( ConcurrentBag<DriveEntry> allnamepathspairs ,
			List<DriveEntry> changednamepaths , ref HandlingResult refreshcontrol )
		{
			// Drive roots are sorted by name so new drive records are appended in a predictable
			// order.
			string[] thiscomputerdisks = Directory.GetLogicalDrives().OrderBy( d => d ).ToArray();

			for( int index = 0 ; index < thiscomputerdisks.Length ; index++ )
			{
				DriveInfo disk = new DriveInfo( thiscomputerdisks[ index ] );

				// Only non-deleted records count as a match. A drive without one gets a new record
				// filled from DriveInfo, while a matched record is refreshed in place and not
				// appended.
				DriveEntry match = allnamepathspairs.Where(
					d => d.drivepath == thiscomputerdisks[ index ] && !d.IsDeleted ).SingleOrDefault();

				if( match == null || match.IsDeleted )
				{
					string previousid = match != null ? match.id : Guid.NewGuid().ToString();

					match = new DriveEntry { IsChanged = true , IsNew = true ,
						id = previousid , drivepath = thiscomputerdisks[ index ] ,
						rootpath = "\\" };

					FillDriveRecord( match , disk );

					changednamepaths.Add( match );
				}
				else
				{
					RefreshDriveRecord( match , disk );
				}
			}

			// Share enumeration is optional. Only resources of DisplayKind3 are kept, identified
			// by their RemoteName.
			if( EnumerateNetworkShares )
			{
				List<MprInterop.ResourceEntry> sharelist = new List<MprInterop.ResourceEntry>();

				MprInterop.EnumerateResources( sharelist );

				using( IEnumerator<string> RootFolderSharesEnumerator = sharelist.Where( d => d.DisplayType ==
					MprInterop.ResourceDisplayType.DisplayKind3 ).Select( d => d.RemoteName ).GetEnumerator() )
				{
					while( RootFolderSharesEnumerator.MoveNext() )
					{
						string currentshare = RootFolderSharesEnumerator.Current;

						// Skips shares whose path begins with \\ followed by this machine's name.
						// On a machine named PC1, \\PC1\docs is left out because local disks are
						// already covered above.
						if( currentshare.StartsWith( @"\\" + Environment.MachineName ) ) continue;

						DriveEntry match = allnamepathspairs.Where(
							d => d.drivepath == currentshare && !d.IsDeleted ).SingleOrDefault();

						if( match == null || match.IsDeleted )
						{
							string previousid = match != null ? match.id : Guid.NewGuid().ToString();

							// Share records get fixed values marking them as network drives and
							// are not filled from DriveInfo. Shares that already have a record are
							// left untouched.
							match = new DriveEntry { IsChanged = true , IsNew = true , id = previousid ,
								drivepath = currentshare , rootpath = "\\" , drivetype = "Network" ,
								isnetworkdrive = true };

							changednamepaths.Add( match );
						}
					}
				}
			}

			refreshcontrol = HandlingResult.Success;
		}
	}
}
