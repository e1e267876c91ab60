/*
 * Declares shared contracts for resource content. These are a text processor, callbacks for item
 * change, item save and control status, a log entry, a large content service and a record set
 * cursor, along with the enums they use. The content service covers listing, loading, saving,
 * versioning, commenting, rating and locking items by long id or by GUID bytes. Many of its calls
 * report an outcome through an out SortEntry, and the block variants report through a SortEntry
 * array. IContentService.Validate consumes an IRecordSet, and IRecordSet sets are merged through
 * Combine under an Alignment.
 */
using System;
using System.Xml;
using System.Security;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.Generic;
using System.Collections;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Web.Services.Protocols;
using GarreLix.Resources.Encoders;

namespace GarreLix.Resources.Shared
{
	/// <summary>
	/// Contract for searching and substituting text. ForType hands back another ITextProcessor for
	/// a ValueType, so a processor can be picked per value shape.
	/// </summary>
	public interface ITextProcessor
	{
		bool	TryFind(string path, string pattern, out int position);

		/// <summary>
		/// ValueType here resolves to the enum in this namespace rather than System.ValueType,
		/// because a type declared in the enclosing namespace is found before types imported by
		/// using directives.
		/// </summary>
		ITextProcessor		 ForType(ValueType type);

		NamedItem[]		GetRules();

		string Substitute(string Source, string From, string To);
		string Substitute(string Source, int index);
	}

	#region Actions
	/// <summary>
	/// Both item callbacks receive only the ResourceNode involved. The status callback also
	/// receives the control and a boolean state.
	/// </summary>
	public delegate void ItemChangedHandler(ResourceNode node);
	public delegate void ItemSavedHandler(ResourceNode node);
	public delegate void StatusChangedHandler(ResourceChainControl control, bool value);
	#endregion

	#region Shared Resource Interface
	public enum ContentKind
	{
		None,
		Text,
		Binary
	}

	/// <summary>
	/// Every property has a setter, so an entry can be filled in field by field.
	/// </summary>
	public interface ILogEntry 
	{
		long			 Id { get; set; }
		UserAccount		 Status { get; set; }
		DateTime		 Timestamp { get; set; }
		string			 Author { get; set; }
		string			 Message { get; set; }
	}

	#endregion

	/// <summary>
	/// OK is the first member and has value 0, so it is also the default of any ValidationResult
	/// that was never assigned.
	/// </summary>
	public enum ValidationResult
	{
		OK,
		Empty,
		Invalid,
		Duplicate
	}

	#region System Client Interface
	/// <summary>
	/// CanRead, CanWrite and IsConnected are read-only, while IsEnabled can be set by the caller.
	/// Languages are set either from a CultureInfo array or from a single string.
	/// </summary>
	public interface IContentService
	{
		bool		CanRead { get; }

		bool		CanWrite { get; }

		bool		IsEnabled { get; set; }

		bool		IsConnected { get; }

		string[]	SupportedLanguages { get; }


		void		SetCultures(CultureInfo[] cultures);

		void		SetLanguage(string language);

		SearchCriteria		FindPage(string key);
		void		Register(MessageContent content);
		SearchCriteria		 FindPageByKey(string key);
		/// <summary>
		/// Takes a SoapHttpClientProtocol, the base type of generated ASMX web-service client
		/// proxies.
		/// </summary>
		void		SetClientProtocol(SoapHttpClientProtocol protocol);

		void							AddRange(Project[] projects, bool Append);
		Project						Merge(Project project, out SortEntry result);
		Project[]					ListItems(bool refresh, out bool complete);
		long[]							GetIds();
		void							Publish(bool enable, out SortEntry result);

		void							ToggleListing(bool Add,								out SortEntry	result);
		void							RemoveIds(int[]				ids);
		AccessRecord[]						GetCategories();

		DirectMessage[]						GetItems(bool includeAll, bool outbound);
		void							MoveItems(long[] sourceIds, long[] targetIds);
		DirectMessage[]						GetItemsByParent(long id);
		/// <summary>
		/// activities is by ref, so the call can both read the caller's array and replace it. tags
		/// is out, so a new array comes back alongside the string result.
		/// </summary>
		string							DeleteWithDependencies(long id, bool Delete, ref ReadOnlyActivity[] activities, out UserLink[] tags);
		UserLink[]					GetVersions(long id);
		MessageBundle							GetUsage(long id);

		long[]							FilterIds(long[] ids, bool exclude, DirectMessage message);
		void							LockItems(long[] ids);

		ValidationResult						Validate(IRecordSet recordSet);

		/// <summary>
		/// refresh is optional and defaults to null, so callers may leave it out. file and name are
		/// out, so both are assigned whenever the call returns.
		/// </summary>
		bool						TryLoadContent(int index, out EmbeddedFile file, out string name, bool? refresh = default);
		EmbeddedFile							LoadContent(string name, int lcid, out SortEntry result);
		bool						HasTranslation(int lcid, string key, string page);
		int							GetTranslationCount(int lcid);
		/// <summary>
		/// Both return the item and hand back its key bytes through an out parameter.
		/// </summary>
		ContentBase					ReadItem(out byte[] key);
		ContentBase					ParseItem(out byte[] key);
		TextItemSet					GetText(ContentBase item);
		void						SetText(TextItemSet item);
		ContentBase					GetData(ContentBase item);
		void						SetData(ContentBase item);

		TextItemSet					GetTextVersion(long id);
		TextItemSet					GetTextVersion(long id, long version);

		/// <summary>
		/// Each lookup comes in a pair, with and without an int lcid. Each returns a main Hashtable
		/// and a second one through extra.
		/// </summary>
		Hashtable							GetDictionary(EmbeddedFile file, out Hashtable extra);
		Hashtable							GetDictionary(EmbeddedFile file, int lcid, out Hashtable extra);
		Hashtable							GetLookups(EmbeddedFile file, out Hashtable extra);
		Hashtable							GetLookups(EmbeddedFile file, int lcid, out Hashtable extra);
		Hashtable							GetMetadata(EmbeddedFile file, out Hashtable extra);
		Hashtable							GetMetadata(EmbeddedFile file, int lcid, out Hashtable extra);

		ContentBase[]						GetChildren(ContentBase item);
		int							GetIdFromGuid(byte[] guid);

		void						SetActive(long id, bool active, out SortEntry result);

		decimal						GetScore(long id);
		void						AddComment(long id, string Comment, bool visible);

		Invitation[]				GetComments(long id);

		void						SetLocked(long id, bool locked);

		void						ResetCache();
		/// <summary>
		/// output and handled are ref, so the caller passes their current values in and sees any
		/// change afterwards. results is out and is always set by the call.
		/// </summary>
		void						Process(string						page, 
											string						culture, 
									Hashtable						values, 
										XmlNode							n, 
										Match							match, 
										int							position, 
										ArrayList						items, 
										string						prefix, 
								ref		string						output, 
								ref		bool						handled, 
							out			SortEntry[]				results);

		void						SaveText(TextItemSet				item, out SortEntry result);
		/// <summary>
		/// Block variants take arrays and report through a SortEntry array instead of the single
		/// SortEntry used by the one-item forms.
		/// </summary>
		void						SaveTexts(TextItemSet[]			block,		out SortEntry[] results);
		
		void						SaveItem(byte[]					guid, 
												int						lcid, 
												long					key, 
												ContentBase				item,		out SortEntry result);

		void						SaveRecord(MediaItem			item, out SortEntry result);
		void						SaveRecords(MediaCollection[]		block,		out SortEntry[] results);

		void						UpdateText(TextItemSet			item, out SortEntry result);
		void						UpdateItems(ContentBase[]		block,		out SortEntry[] results);
		
		void						RenameGuid(byte[]					guid, 
											string					newName, out SortEntry result);
		string						GetLabel(ContentBase			Member);
		void						SetItemState(ContentBase		item, bool state, out SortEntry result);

		void						RateItem(long					id, 
												decimal				Score, 
												string				Comment,	out SortEntry result);

		void						SetFlags(long[] ids, bool[] flags);

		AuditEntry[]				GetReports();
		void								Flush();
		void								Abort();
		void								Print(string message, string category);
	}
	#endregion

	#region Enums
	[Flags()]
	public enum RecordOperation
	{
		Select,
		Insert,
		Update,
		Query
	}

	[Flags()]
	public enum Alignment
	{
		None			= 0,
		Center	= 1,
		Left			= 2,
		Right			= 3,
		Justify	= 4,
		Fill		= 5,
		// The joins of ResourceChainControl (Left and Right above serve there too).
		Inner		= 6,
		Union		= 7,
		Exclude	= 8
	}
	
	/// <summary>
	/// Each member is a distinct power of two, so flags combine with | and are tested with &amp;.
	/// For example, Sorted | Cached is 5, and 5 &amp; Locked is 0, which means not locked.
	/// </summary>
	[Flags()]
	public enum ViewFlags
	{
		Sorted	= 1,
		Reversed	= 2,
		Cached	= 4,
		Hidden	= 8,
		Locked	= 16,
		Readonly		= 32,
		Visible		= 64,
		Shared		= 128,
		Pinned	= 256,
		Archived		= 512
	}

	public enum ValueKind
	{
		Null,
		Integer,
		Decimal,
		Boolean
	}

	public enum ChangeKind
	{
		TextChanged,
		Added,
		Renamed,
		Deleted,
		DescriptionChanged,
		Disassociated
	}

	/// <summary>
	/// Unknown is -1 and the named values start at 1, so the default value 0 of this enum matches
	/// no member.
	/// </summary>
	public enum ValueType
	{
		Unknown				= -1,
		Array			= 1,
		List = 2,
		Scalar = 3,
		Dictionary			= 4
	}

	/// <summary>
	/// The values are powers of two and can be OR-ed, so Compressed | Encrypted is 3. Without a
	/// [Flags] attribute, ToString on 3 prints the number rather than member names.
	/// </summary>
	public enum ProtectionFlags
	{
		None		= 0,
		Compressed	= 1,
		Encrypted	= 2,
		Signed		= 4,
		Hashed		= 8
	}

	/// <summary>
	/// Also powers of two without [Flags], so Read | Write gives 3 and ToString shows it as a
	/// number.
	/// </summary>
	public enum AccessFlags
	{
		None		= 0,
		Read= 1,
		Write= 2,
		Execute= 4,
		Delete = 8
	}

	public enum LinkDirection
	{
		Inbound,
		Outbound,
		Both
	}
	#endregion

	#region Query Item
	/// <summary>
	/// Cursor-style contract over ResourceReference values. First, Last and Current read positions,
	/// and the Try forms return a bool with the reference given through out. Count returns a long,
	/// and Next yields another IRecordSet.
	/// </summary>
	public interface IRecordSet
	{
		string					 ShortName { get; }
		string					 Description { get; }
		RecordOperation				 Operation { get; }
		string					 Filter { get; set; }
		ResourceReference				 Current { get; }

		ResourceReference				 First();
		ResourceReference				Last();

		/// <summary>
		/// resid is by ref, so the caller's own reference is updated in place. The bool result
		/// reports whether the move happened.
		/// </summary>
		bool			 MoveTo(ref ResourceReference resid, bool forward);
		bool			 Contains(ResourceReference resid);
		bool			 TryFirst(out ResourceReference resid);
		bool			 TryLast(out ResourceReference resid);
		long					 Count();
		IRecordSet			 Combine(IRecordSet other, Alignment alignment);

		IRecordSet			Next();
	}
	#endregion
}
