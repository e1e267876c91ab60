#pragma warning disable 1591

namespace GarreLix.FileSystem.VShell.DataProviders
{
	using System;
	using System.ComponentModel;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.IO;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Security.Cryptography;
	using System.Threading;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
			


		using System;
		using System.Xml;
		using GarreLix.FileSystem;
		using GarreLix.FileSystem.Data;
		using GarreLix.FileSystem.Data.FileSystemVShellDB;
		using System.Collections.Generic;
		
	/// <summary>
	/// Keeps DataItem edits in step with their XML settings node and renames the item's .xdb file
	/// in the background. It also reconciles domain and log entity sets against the "domain" and
	/// "logitem" elements of the owner's configuration documents.
	/// </summary>
	public class VShellDataProvider2 : DataProviderBase3
	{
		/// <summary>
		/// Runs when a property of a DataItem changes and does nothing while the item is still
		/// loading. The first change after a reset snapshots the prior values. The switch then
		/// copies the changed property into the XML attribute that matches it.
		/// </summary>
		public void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var d = sender as DataItem;			
			if (d.IsLoading)
				return;			
			
			// The snapshot is taken only when none is pending. It stays until eventMapperPerform
			// clears it, so a burst of edits is compared against the state before the first edit.
			// For example, if the name goes from "a" to "b" to "c" within the thread's 300 ms
			// wait, oldItem keeps "a" and the later rename targets the name "c".
			if (this.oldItem == null)
			{
			
				// The node is read before any attribute below is rewritten, so its attributes
				// still hold the values from before this change. OldAttribute falls back to the
				// item's current value when an attribute is missing.
				var oldNode = FileSystemVShellHelpers.GetXmlNode(d);
				this.oldItem = new DataItem
				{
					NodeId = d.NodeId,
					ParentNodeId = d.ParentNodeId,
					@__1297394259 = OldAttribute(oldNode, "root_entry", d.@__1297394259),
					@_2055482249 = OldAttribute(oldNode, "root_select", d.@_2055482249),
					@_1202491489 = OldAttribute(oldNode, "path", d.@_1202491489),
					@__1178241997 = OldAttribute(oldNode, "name", d.@__1178241997)
				};
			}

			
			XmlNode currentExpr;
			XmlAttribute attribExpr;
			// Each case maps a property to one attribute. Only the name, root_entry, root_select
			// and path cases start the rename thread, because those values feed the file path.
			switch (e.PropertyName)
			{
				case "__1178241997":			
					currentExpr = FileSystemVShellHelpers.GetXmlNode(d);
					{
						{
							attribExpr = currentExpr.Attributes["name"];
							// If the attribute already holds this value, the plain break leaves
							// the whole switch. The settings are not marked dirty and no thread
							// starts.
							if (attribExpr != null && d.@__1178241997 == attribExpr.Value)
								break;
							if (attribExpr == null)
							{
								attribExpr = currentExpr.OwnerDocument.CreateAttribute("name");
								currentExpr.Attributes.Append(attribExpr);
							}
							attribExpr.Value = d.@__1178241997;
							// Flags the settings store as changed after the attribute has been
							// written.
							DataProviderStore.SettingsDirty = true;
				// A new thread starts only when none is pending or the previous one has finished.
				// Later edits inside the wait window ride on the thread that is already running.
				// IsBackground false keeps the process alive until the rename completes.
				if (this.eventMapper == null ||
					!this.eventMapper.IsAlive)
				{
					this.eventMapper = new Thread(eventMapperPerform);
					this.eventMapper.IsBackground = false;
					this.eventMapper.Start(d);
				}
				
						}
					}
					break;	
				case "__1297394259":			
					currentExpr = FileSystemVShellHelpers.GetXmlNode(d);
					{
						{
							attribExpr = currentExpr.Attributes["root_entry"];
							if (attribExpr != null && d.@__1297394259 == attribExpr.Value)
								break;
							if (attribExpr == null)
							{
								attribExpr = currentExpr.OwnerDocument.CreateAttribute("root_entry");
								currentExpr.Attributes.Append(attribExpr);
							}
							attribExpr.Value = d.@__1297394259;
							DataProviderStore.SettingsDirty = true;
				if (this.eventMapper == null ||
					!this.eventMapper.IsAlive)
				{
					this.eventMapper = new Thread(eventMapperPerform);
					this.eventMapper.IsBackground = false;
					this.eventMapper.Start(d);
				}
				
						}
					}
					break;	
				case "_2055482249":			
					currentExpr = FileSystemVShellHelpers.GetXmlNode(d);
					{
						{
							attribExpr = currentExpr.Attributes["root_select"];
							if (attribExpr != null && d.@_2055482249 == attribExpr.Value)
								break;
							if (attribExpr == null)
							{
								attribExpr = currentExpr.OwnerDocument.CreateAttribute("root_select");
								currentExpr.Attributes.Append(attribExpr);
							}
							attribExpr.Value = d.@_2055482249;
							DataProviderStore.SettingsDirty = true;
				if (this.eventMapper == null ||
					!this.eventMapper.IsAlive)
				{
					this.eventMapper = new Thread(eventMapperPerform);
					this.eventMapper.IsBackground = false;
					this.eventMapper.Start(d);
				}
				
						}
					}
					break;	
				case "_1202491489":			
					currentExpr = FileSystemVShellHelpers.GetXmlNode(d);
					{
						{
							attribExpr = currentExpr.Attributes["path"];
							if (attribExpr != null && d.@_1202491489 == attribExpr.Value)
								break;
							if (attribExpr == null)
							{
								attribExpr = currentExpr.OwnerDocument.CreateAttribute("path");
								currentExpr.Attributes.Append(attribExpr);
							}
							attribExpr.Value = d.@_1202491489;
							DataProviderStore.SettingsDirty = true;
				if (this.eventMapper == null ||
					!this.eventMapper.IsAlive)
				{
					this.eventMapper = new Thread(eventMapperPerform);
					this.eventMapper.IsBackground = false;
					this.eventMapper.Start(d);
				}
				
						}
					}
					break;	
				case "__1867468190":			
					currentExpr = FileSystemVShellHelpers.GetXmlNode(d);
					{
						{
							attribExpr = currentExpr.Attributes["temp_file"];
							// temp_file is optional. A missing attribute equals null, so the
							// update is skipped when both sides are null or both hold the same
							// string.
							if ((attribExpr == null && d.@__1867468190 == null) ||
								(attribExpr != null && d.@__1867468190 != null && d.@__1867468190 == attribExpr.Value))
								break;
							// There are three outcomes. A new value creates the attribute, a null
							// value removes an existing attribute, and otherwise the existing
							// attribute is overwritten.
							if (attribExpr == null &&
								d.@__1867468190 != null)
							{
								attribExpr = currentExpr.OwnerDocument.CreateAttribute("temp_file");
								currentExpr.Attributes.Append(attribExpr);
								attribExpr.Value = d.@__1867468190;
							}	
							else if (((attribExpr != null) &&
								(d.@__1867468190 == null)))							
								currentExpr.Attributes.Remove(attribExpr);							
							else
								attribExpr.Value = d.@__1867468190;
							DataProviderStore.SettingsDirty = true;
						}
					}
					break;	
				case "_975546977":			
					currentExpr = FileSystemVShellHelpers.GetXmlNode(d);
					{
						{
							attribExpr = currentExpr.Attributes["active"];
							// Flag attributes are compared through
							// DataContext.GetIsTrueAttributeValue rather than by string equality.
							// Values are written in lowercase via ToString().ToLower().
							if (attribExpr != null && DataContext.GetIsTrueAttributeValue(attribExpr, d.@_975546977))
								break;
							if (attribExpr == null)
							{
								attribExpr = currentExpr.OwnerDocument.CreateAttribute("active");
								currentExpr.Attributes.Append(attribExpr);
							}
							attribExpr.Value = d.@_975546977.ToString().ToLower();
							DataProviderStore.SettingsDirty = true;
						}
					}
					break;	
				case "__1712461958":			
					currentExpr = FileSystemVShellHelpers.GetXmlNode(d);
					{
						{
							attribExpr = currentExpr.Attributes["update_pending"];
							if (attribExpr != null && DataContext.GetIsTrueAttributeValue(attribExpr, d.@__1712461958))
								break;
							if (attribExpr == null)
							{
								attribExpr = currentExpr.OwnerDocument.CreateAttribute("update_pending");
								currentExpr.Attributes.Append(attribExpr);
							}
							attribExpr.Value = d.@__1712461958.ToString().ToLower();
							DataProviderStore.SettingsDirty = true;
						}
					}
					break;	
				case "_2084052876":			
					currentExpr = FileSystemVShellHelpers.GetXmlNode(d);
					{
						{
							attribExpr = currentExpr.Attributes["alloc_failed"];
							if (attribExpr != null && DataContext.GetIsTrueAttributeValue(attribExpr, d.@_2084052876))
								break;
							if (attribExpr == null)
							{
								attribExpr = currentExpr.OwnerDocument.CreateAttribute("alloc_failed");
								currentExpr.Attributes.Append(attribExpr);
							}
							attribExpr.Value = d.@_2084052876.ToString().ToLower();
							DataProviderStore.SettingsDirty = true;
						}
					}
					break;	
				case "_1005881434":			
					currentExpr = FileSystemVShellHelpers.GetXmlNode(d);
					{
						{
							attribExpr = currentExpr.Attributes["default"];
							if (attribExpr != null && DataContext.GetIsTrueAttributeValue(attribExpr, d.@_1005881434))
								break;
							if (attribExpr == null)
							{
								attribExpr = currentExpr.OwnerDocument.CreateAttribute("default");
								currentExpr.Attributes.Append(attribExpr);
							}
							// Comparing with == true writes "false" for any value that is not
							// true.
							attribExpr.Value = d.@_1005881434 == true ? "true" : "false";
							DataProviderStore.SettingsDirty = true;
						}
					}
					break;	
				}
			
		}
		
		/// <summary>
		/// Runs on the thread started from OnEntityPropertyChanged, with the edited DataItem as
		/// state. It sleeps 300 ms so that further edits are collected before the file is moved.
		/// The file work is done only when UsesFileStore is true.
		/// </summary>
		private void eventMapperPerform(object state)		
		{
			Thread.Sleep(300);
			var itm = state as DataItem;
			if (itm.UsesFileStore.HasValue &&
				itm.UsesFileStore.Value)
				FileSystemContextBase.ParseCompltexPath(this.oldItem, (o_, p_, s_) =>
				{
					// The old file path is built from the values ParseCompltexPath supplies for
					// the snapshot, followed by the old name and ".xdb".
					var oldpath = p_ + s_ + this.oldItem.@__1178241997 + ".xdb";
					
					if (File.Exists(oldpath))
					{
						// The new path is built the same way from the live item, which by now
						// reflects every edit made during the wait.
						FileSystemContextBase.ParseCompltexPath(itm, (n_, np_, ns_) =>
						{
							var f = np_ + ns_ + itm.@__1178241997 + ".xdb";
							// When name and path parts are unchanged, the paths are equal and no
							// move happens.
							if (f != oldpath)
							{
								// File.Move fails if the destination exists, so any file already
								// at the new path is deleted and replaced by the old one.
								if (File.Exists(f))
									File.Delete(f);						
								
								File.Move(oldpath, f);
							}
						}, (st) =>
						{
							// This callback sets the property that OnEntityPropertyChanged writes
							// to the "alloc_failed" attribute.
							st.@_2084052876 = true;
						}, true);
					}
				}, null, true);
			// Both fields are cleared whether or not a move happened. The next edit then takes a
			// fresh snapshot and may start a new thread.
			this.oldItem = null;
			this.eventMapper = null;
		}
		
		/// <summary>
		/// The pending rename thread. When it is null or no longer alive, the next path-related
		/// edit starts a new one.
		/// </summary>
		Thread eventMapper = null;
		
		/// <summary>
		/// Returns the named attribute's value, or current when the node or the attribute is
		/// missing. For example, a node without "path" yields the item's present path.
		/// </summary>
		private static string OldAttribute(XmlNode node, string name, string current)
		{
			var attrib = node != null ? node.Attributes[name] : null;
			return attrib != null ? attrib.Value : current;
		}
		
		/// <summary>
		/// The values from before the first edit of the current burst; eventMapperPerform reads
		/// them.
		/// </summary>
		private DataItem oldItem = null;
		

		
		/// <summary>
		/// Polls GetDocument up to 300 times at 100 ms intervals, about 30 seconds, outside the
		/// lock. Reconciliation happens under DataContext.SyncRoot. If no main document or root is
		/// found, nothing is changed, but result is still set to Completed.
		/// </summary>
		public override void MergeDomains(DataItem owner, EntitySet<Domain> items, List<Domain> changes, ref HandlingResult result)
		{
			ConfigDocuments docs = null;
			int i = 0;
			
			while (docs == null &&
				i < 300)
			{
				docs = FileSystemVShellHelpers.GetDocument(owner);
				if (docs == null)
				{
					Thread.Sleep(100);		
					i++;						
				}
			}
			
			lock (DataContext.SyncRoot)
			{
			
				if (docs != null &&
					docs.MainDocument != null)
				{
					var root = docs.MainDocument.DocumentElement;
					
					if (root != null)
					{
						// Starts with every current domain. Each one matched to an XML element is
						// taken out, and whatever is left afterwards no longer appears in the
						// document.
						var remaining = new List<Domain>(items);
						
						var nodes = root.SelectNodes("domain");
						
						foreach (var node in nodes.Cast<XmlNode>())
						{
							var id = node.Attributes["id"].Value;
							
							// Expects at most one domain per id; SingleOrDefault throws on
							// duplicates.
							var domain = items.Where(d => d.DomainId == id).SingleOrDefault();
							
							// A deleted local domain is dropped from both lists and always
							// replaced by a fresh one. A missing domain is first looked up in
							// EntryStore, and a non-deleted stored domain is reused without being
							// added to changes.
							if (domain == null || domain.IsDeleted)
							{
								if (domain != null)
								{
									items.Remove(domain);
									remaining.Remove(domain);
								}
								
								if (domain != null || !FileSystemVShellDataContext.EntryStore.Domains.TryGetValue(id, out domain) || domain.IsDeleted)
								{
									// New domains are read from the node, made top-level and
									// attached to the owner. Only these are reported in changes.
									domain = new Domain();
								
									DataContext.ReadSecret(node, domain);
									
									domain.ParentDomainId = null;
									domain.ParentDomain = null;
							
									domain.OwnerNodeId = owner.NodeId;
									domain.OwnerNode = owner;
									
									changes.Add(domain);
								}
								
								items.Add(domain);
							}
							else
								remaining.Remove(domain);							
						}
					
						// Domains with no matching element are marked deleted and reported rather
						// than removed from items.
						foreach(var domain in remaining)
						{
							Domain item = domain;
							item.IsDeleted = true;
							changes.Add(item);							
						}
					}
				}
			}
				
			result = HandlingResult.Completed;
		}
		
		/// <summary>
		/// Follows the same reconcile pattern as MergeDomains, over the "logitem" elements of the
		/// backup document. Here the document is fetched once inside the lock, and nothing is done
		/// when it is null.
		/// </summary>
		public override void MergeLogItems(DataItem owner, EntitySet<LogItem> items, List<LogItem> changes, ref HandlingResult result)
		{
			List<LogItem> remaining;
			
			lock (DataContext.SyncRoot)
			{	
			
				var docs = FileSystemVShellHelpers.GetDocument(owner);
			
				if (docs != null)
				{	
					remaining = new List<LogItem>(items);
				
					var nodes = docs.BackupDocument.DocumentElement.SelectNodes("logitem");
			
					foreach (var node in nodes.Cast<XmlNode>())
					{
						var id = node.Attributes["id"].Value;
				
						var f = items.Where(d => d.LogId == id).SingleOrDefault();
				
						if (f == null || f.IsDeleted)
						{
						
							if (f != null)
							{
								items.Remove(f);
								remaining.Remove(f);
							}
							
							if (f != null || !FileSystemVShellDataContext.EntryStore.LogItems.TryGetValue(id, out f) || f.IsDeleted)
							{
								f = new LogItem();
								
								DataContext.ReadLogEntry(f, node);
							
								f.OwnerNodeId = owner.NodeId;
								f.OwnerNode = owner;
								DomainEntity entity;
							
								// Links the new log item to its entity when EntryStore holds one
								// under its EntityKey; otherwise Entity is left unset.
								if (FileSystemVShellDataContext.EntryStore.DomainEntities.TryGetValue(f.EntityKey, out entity))
									f.Entity = entity;
										
								changes.Add(f);
							}
						
							items.Add(f);
						}
						else
							remaining.Remove(f);						
					}
					
					foreach(var f in remaining)
					{
						LogItem item = f;
						item.IsDeleted = true;
						changes.Add(item);							
					}
				}
			}
			
			result = HandlingResult.Completed;
		}
		
		

		
	}
	
	/// <summary>
	/// Every merge override here has an empty body. Items and changes are left untouched, and
	/// result keeps the value the caller passed in.
	/// </summary>
	public class VShellEmptyDataProvider : SyncProviderBase2
	{
		

		
		public override void MergeFirstItems(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord4 owner, EntitySet<AuxRecordOne> items, List<AuxRecordOne> changes, ref HandlingResult result)
		{
			
		}
		
		public override void MergeSecondItems(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord4 owner, EntitySet<AuxRecordTwo> items, List<AuxRecordTwo> changes, ref HandlingResult result)
		{
			
		}

		
		public override void MergeThirdItems(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord4 owner, EntitySet<AuxRecordThree> items, List<AuxRecordThree> changes, ref HandlingResult result)
		{
			
		}
		
		public override void MergeFourthItems(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord4 owner, EntitySet<AuxRecordThree> items, List<AuxRecordThree> changes, ref HandlingResult result)
		{
			
		}
		
		
	}
}
#pragma warning restore 1591
