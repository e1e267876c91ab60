/*
 * Builds the search vocabularies for application, media and audio file queries. Five node classes,
 * two that extend FileFilterGroup directly, one that extends MediaCriteria2 and two that extend
 * SearchNode, each fill a private ownEntries list in the constructor. The list holds one
 * FieldDescriptor per searchable column, each wrapping a criterion bound to a record type,
 * followed by "(" and "!" tokens when the node is not detached. The Grammar getter then picks
 * between that full list and the short Entries list from the node's pending-token state.
 * CreateNode and CreateChild clone the node type and hand on the shared Context.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// Search node for application fields on FileRecord26. Its own fields are listed first, and the
	/// FileFilterGroup grammar is appended to them.
	/// </summary>
	public class ApplicationCriteria2 : FileFilterGroup
	{
		/// <summary>
		/// Full list of choices offered when no token is pending: this class's fields, then
		/// inherited fields not already present, then the "(" and "!" tokens if the node is not
		/// detached.
		/// </summary>
		private ObservableCollection<FieldDescriptor> ownEntries;

		public ApplicationCriteria2() : this(false) {}

		/// <summary>
		/// The base is constructed with true whatever detached is, so the detached argument only
		/// controls the tokens this constructor adds itself.
		/// </summary>
		public ApplicationCriteria2(bool detached) : base(true)
		{
			ownEntries = new ObservableCollection<FieldDescriptor>();
			// Fixes the record type this node queries. It matches the type that every criterion
			// below is built against.
			dataEntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26);

			FieldDescriptor d;

			// Each descriptor pairs an id string and a field name with a criterion that is bound
			// to the same record type, column type, id and name. ContainingNode links the
			// criterion back to this node.
			d = new FieldDescriptor("__390303800", "FileID", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26), typeof(String), "__390303800", "FileID", false, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__616637907", "AppTitleStr", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26), typeof(String), "__616637907", "AppTitleStr", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__1507389540", "AppVersion", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26), typeof(String), "__1507389540", "AppVersion", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__285682996", "AppCopyright", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26), typeof(String), "__285682996", "AppCopyright", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("_22386139", "AppDescription", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26), typeof(String), "_22386139", "AppDescription", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__1995697734", "AppProducer", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26), typeof(String), "__1995697734", "AppProducer", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			// AppRuntimeType gets a ValueCriterion carrying the two allowed strings "Native" and
			// ".Net". A plain FieldDescriptor2 for the same column is supplied through Wrapped.
			d = new FieldDescriptor("_709795905", "AppRuntimeType", new ValueCriterion<String>(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26), typeof(String), "_709795905", "AppRuntimeType", true, false, new String[] { "Native", ".Net" }, false) { Wrapped = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26), typeof(String), "_709795905", "AppRuntimeType", true, false), ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__28005136", "AppRuntimeVersion", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26), typeof(String), "__28005136", "AppRuntimeVersion", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__577856699", "AppTargetFramework", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26), typeof(String), "__577856699", "AppTargetFramework", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			// Merges in the inherited vocabulary after the application fields, so the application
			// fields come first in the list.
			foreach (FieldDescriptor e in base.Grammar)
			{
				// A base entry is added only if no entry with the same FieldName exists yet. For
				// example, the base's FileID entry, if present, is skipped and the
				// FileRecord26-bound FileID defined above is kept. The scan is linear over the
				// growing list.
				if (ownEntries.Where(delegate(FieldDescriptor c) { return(c.FieldName == e.FieldName); }).Count() == 0)
					ownEntries.Add(e);
			}
			// Sub-expression and negation tokens are offered only on attached nodes. Their
			// criterion is null, so they carry no field binding.
			if (!detached)
			{
				d = new FieldDescriptor("", "(", null);
				d.Description = "Sub-expression";
				ownEntries.Add(d);
			}
			if (!detached)
			{
				d = new FieldDescriptor("", "!", null);
				d.Description = "Not";
				ownEntries.Add(d);
			}
			// Short list returned by Grammar while a token is pending. It holds just "(" when
			// attached and is empty when detached.
			Entries = new ObservableCollection<FieldDescriptor>();
			FieldDescriptor x = new FieldDescriptor("", "(", null);
			x.Description = "Sub-expression";
			if (!detached) Entries.Add(x);
			// The detached flag is recorded only after both lists have been built from it.
			IsDetached = detached;
		}

		/// <summary>
		/// The new node uses the parameterless constructor, so it is always attached even if this
		/// node is detached. It shares this node's Context.
		/// </summary>
		public override FilterExpression CreateNode()
		{
			return new ApplicationCriteria2() { Context = Context };
		}

		/// <summary>
		/// Same as CreateNode, but also sets whether the child is a root.
		/// </summary>
		public override SearchNode CreateChild(bool isRoot)
		{
			return new ApplicationCriteria2() { IsRoot = isRoot, Context = Context };
		}

		/// <summary>
		/// Returns Entries when an open token is pending, or when some token is pending outside an
		/// open group. Otherwise it returns ownEntries. So with PendingOpenToken set, an attached
		/// node offers only "(", and with nothing pending it offers the full field list.
		/// </summary>
		public override ObservableCollection<FieldDescriptor> Grammar
		{
			get { return ((PendingOpenToken != null || (PendingToken != null && !IsOpenGroup)) ? Entries : ownEntries); }
		}

		/// <summary>
		/// Operator recognition and lookup are left entirely to FileFilterGroup.
		/// </summary>
		public override bool IsKnownOperator(string token)
		{
			return base.IsKnownOperator(token);
		}

		public override FilterExpression FindOperator(string token)
		{
			return base.FindOperator(token);
		}
	}

	/// <summary>
	/// Application search node over ApplicationRecordAlt built on SearchNode. It has the same nine
	/// fields as ApplicationCriteria2 but merges in no inherited grammar and recognizes no
	/// operators.
	/// </summary>
	public class ApplicationFilter : SearchNode
	{
		private ObservableCollection<FieldDescriptor> ownEntries;

		public ApplicationFilter() : this(false) {}

		protected System.Type DataType = null;

		/// <summary>
		/// No base grammar is merged here, so ownEntries holds only the nine fields plus the
		/// attached-only tokens.
		/// </summary>
		public ApplicationFilter(bool detached)
		{
			ownEntries = new ObservableCollection<FieldDescriptor>();

			FieldDescriptor d;

			// The criteria bind to ApplicationRecordAlt, while the id strings and field names are
			// the same as in ApplicationCriteria2.
			d = new FieldDescriptor("__390303800", "FileID", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt), typeof(String), "__390303800", "FileID", false, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__616637907", "AppTitleStr", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt), typeof(String), "__616637907", "AppTitleStr", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__1507389540", "AppVersion", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt), typeof(String), "__1507389540", "AppVersion", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__285682996", "AppCopyright", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt), typeof(String), "__285682996", "AppCopyright", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("_22386139", "AppDescription", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt), typeof(String), "_22386139", "AppDescription", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__1995697734", "AppProducer", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt), typeof(String), "__1995697734", "AppProducer", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			// Same fixed "Native"/".Net" value list as ApplicationCriteria2, bound to
			// ApplicationRecordAlt.
			d = new FieldDescriptor("_709795905", "AppRuntimeType", new ValueCriterion<String>(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt), typeof(String), "_709795905", "AppRuntimeType", true, false, new String[] { "Native", ".Net" }, false) { Wrapped = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt), typeof(String), "_709795905", "AppRuntimeType", true, false), ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__28005136", "AppRuntimeVersion", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt), typeof(String), "__28005136", "AppRuntimeVersion", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__577856699", "AppTargetFramework", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt), typeof(String), "__577856699", "AppTargetFramework", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			// Tokens are added after the fields, so "(" and "!" appear last in the list.
			if (!detached)
			{
				d = new FieldDescriptor("", "(", null);
				d.Description = "Sub-expression";
				ownEntries.Add(d);
			}
			if (!detached)
			{
				d = new FieldDescriptor("", "!", null);
				d.Description = "Not";
				ownEntries.Add(d);
			}
			// As in the other nodes, Entries is empty for a detached node and holds only "("
			// otherwise.
			Entries = new ObservableCollection<FieldDescriptor>();
			FieldDescriptor x = new FieldDescriptor("", "(", null);
			x.Description = "Sub-expression";
			if (!detached) Entries.Add(x);
			IsDetached = detached;
		}

		public override FilterExpression CreateNode()
		{
			return new ApplicationFilter() { Context = Context };
		}

		public override SearchNode CreateChild(bool isRoot)
		{
			return new ApplicationFilter() { IsRoot = isRoot, Context = Context };
		}

		/// <summary>
		/// Same selection rule as the other nodes: the short Entries list while a token is pending
		/// outside an open group, or while an open token is pending.
		/// </summary>
		public override ObservableCollection<FieldDescriptor> Grammar
		{
			get { return ((PendingOpenToken != null || (PendingToken != null && !IsOpenGroup)) ? Entries : ownEntries); }
		}

		/// <summary>
		/// No token is ever treated as an operator by this node.
		/// </summary>
		public override bool IsKnownOperator(string token)
		{
			return false;
		}

		/// <summary>
		/// Always null, matching IsKnownOperator returning false for every token.
		/// </summary>
		public override FilterExpression FindOperator(string token)
		{
			return null;
		}
	}

	/// <summary>
	/// Search node for media fields on FileEntry7. It extends FileFilterGroup and is itself the
	/// base of AudioCriteria.
	/// </summary>
	public class MediaCriteria2 : FileFilterGroup
	{
		private ObservableCollection<FieldDescriptor> ownEntries;

		public MediaCriteria2() : this(false) {}

		/// <summary>
		/// As with ApplicationCriteria2, the base always receives true. When AudioCriteria calls
		/// this constructor with true, no "(" or "!" tokens are added here.
		/// </summary>
		public MediaCriteria2(bool detached) : base(true)
		{
			ownEntries = new ObservableCollection<FieldDescriptor>();
			dataEntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7);

			FieldDescriptor d;

			// MediaUri is registered with false as its first flag, like FileID and unlike the
			// other media fields.
			d = new FieldDescriptor("__390303800", "FileID", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7), typeof(String), "__390303800", "FileID", false, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__1393520307", "MediaUri", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7), typeof(String), "__1393520307", "MediaUri", false, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__147452562", "MediaCopyright", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7), typeof(String), "__147452562", "MediaCopyright", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("_1679200658", "MediaDescription", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7), typeof(String), "_1679200658", "MediaDescription", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			// MediaRating compares as Double?. The parser returns the value on success and null on
			// failure: "3.5" gives 3.5 and "abc" gives null. Double.TryParse follows the current
			// culture, so the decimal separator depends on it.
			d = new FieldDescriptor("__592675569", "MediaRating", new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7), typeof(Double?), "__592675569", "MediaRating", true, true, delegate(String v) {Double s; if (Double.TryParse(v, out s)) return s; else return new Double?();}) { ContainingNode = this });
			ownEntries.Add(d);
			// Inherited entries are added only when their FieldName is not already listed, so the
			// FileEntry7-bound fields take precedence over same-named base entries.
			foreach (FieldDescriptor e in base.Grammar)
			{
				if (ownEntries.Where(delegate(FieldDescriptor c) { return(c.FieldName == e.FieldName); }).Count() == 0)
					ownEntries.Add(e);
			}
			if (!detached)
			{
				d = new FieldDescriptor("", "(", null);
				d.Description = "Sub-expression";
				ownEntries.Add(d);
			}
			if (!detached)
			{
				d = new FieldDescriptor("", "!", null);
				d.Description = "Not";
				ownEntries.Add(d);
			}
			Entries = new ObservableCollection<FieldDescriptor>();
			FieldDescriptor x = new FieldDescriptor("", "(", null);
			x.Description = "Sub-expression";
			if (!detached) Entries.Add(x);
			IsDetached = detached;
		}

		/// <summary>
		/// Creates an attached MediaCriteria2 with the shared Context, even when called on a
		/// subclass that does not override it.
		/// </summary>
		public override FilterExpression CreateNode()
		{
			return new MediaCriteria2() { Context = Context };
		}

		public override SearchNode CreateChild(bool isRoot)
		{
			return new MediaCriteria2() { IsRoot = isRoot, Context = Context };
		}

		public override ObservableCollection<FieldDescriptor> Grammar
		{
			get { return ((PendingOpenToken != null || (PendingToken != null && !IsOpenGroup)) ? Entries : ownEntries); }
		}

		public override bool IsKnownOperator(string token)
		{
			return base.IsKnownOperator(token);
		}

		public override FilterExpression FindOperator(string token)
		{
			return base.FindOperator(token);
		}
	}

	/// <summary>
	/// Audio search node on AudioRecord. Its private ownEntries is a separate list from
	/// MediaCriteria2's, and the media fields reach it through the base grammar merge.
	/// </summary>
	public class AudioCriteria : MediaCriteria2
	{
		private ObservableCollection<FieldDescriptor> ownEntries;

		public AudioCriteria() : this(false) {}

		/// <summary>
		/// base(true) runs the MediaCriteria2 constructor in detached mode first, which fills
		/// MediaCriteria2's own lists and sets dataEntityType to FileEntry7.
		/// </summary>
		public AudioCriteria(bool detached) : base(true)
		{
			ownEntries = new ObservableCollection<FieldDescriptor>();
			// Overwrites the FileEntry7 value left by the MediaCriteria2 constructor, so this node
			// reports AudioRecord.
			dataEntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord);

			FieldDescriptor d;

			d = new FieldDescriptor("__390303800", "FileID", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord), typeof(String), "__390303800", "FileID", false, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__2101080005", "AudioTitle", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord), typeof(String), "__2101080005", "AudioTitle", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__41956771", "AudioAlbum", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord), typeof(String), "__41956771", "AudioAlbum", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__733666463", "AudioGenre", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord), typeof(String), "__733666463", "AudioGenre", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("_588733331", "AudioAuthor", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord), typeof(String), "_588733331", "AudioAuthor", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			// AudioLength parses with TimeSpan.TryParse: "00:03:30" becomes three minutes thirty
			// seconds, and unparsable text becomes null.
			d = new FieldDescriptor("__1564892966", "AudioLength", new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord), typeof(TimeSpan?), "__1564892966", "AudioLength", true, true, delegate(String v) {TimeSpan s; if (TimeSpan.TryParse(v, out s)) return s; else return new TimeSpan?();}) { ContainingNode = this });
			ownEntries.Add(d);
			// Integer parsing: "128" gives 128, while "12.5" fails Int32.TryParse and gives null.
			d = new FieldDescriptor("_1405470689", "AduioTrackNumber", new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord), typeof(Int32?), "_1405470689", "AduioTrackNumber", true, true, delegate(String v) {Int32 s; if (Int32.TryParse(v, out s)) return s; else return new Int32?();}) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__1968144817", "AudioAlbumAuthor", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord), typeof(String), "__1968144817", "AudioAlbumAuthor", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__2001715417", "AudioBitRate", new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord), typeof(Int32?), "__2001715417", "AudioBitRate", true, true, delegate(String v) {Int32 s; if (Int32.TryParse(v, out s)) return s; else return new Int32?();}) { ContainingNode = this });
			ownEntries.Add(d);
			// AudioYear is kept as a String field rather than a numeric comparison.
			d = new FieldDescriptor("_1879619971", "AudioYear", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord), typeof(String), "_1879619971", "AudioYear", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			// base.Grammar calls MediaCriteria2's getter directly. This appends the media and
			// file-group entries whose names are not among the audio fields, so FileID stays bound
			// to AudioRecord.
			foreach (FieldDescriptor e in base.Grammar)
			{
				if (ownEntries.Where(delegate(FieldDescriptor c) { return(c.FieldName == e.FieldName); }).Count() == 0)
					ownEntries.Add(e);
			}
			// These tokens are added after the inherited entries, so they follow the media fields
			// in the list.
			if (!detached)
			{
				d = new FieldDescriptor("", "(", null);
				d.Description = "Sub-expression";
				ownEntries.Add(d);
			}
			if (!detached)
			{
				d = new FieldDescriptor("", "!", null);
				d.Description = "Not";
				ownEntries.Add(d);
			}
			Entries = new ObservableCollection<FieldDescriptor>();
			FieldDescriptor x = new FieldDescriptor("", "(", null);
			x.Description = "Sub-expression";
			if (!detached) Entries.Add(x);
			IsDetached = detached;
		}

		/// <summary>
		/// Overrides the media clone, so copies of an audio node stay audio nodes.
		/// </summary>
		public override FilterExpression CreateNode()
		{
			return new AudioCriteria() { Context = Context };
		}

		/// <summary>
		/// Child nodes are attached AudioCriteria sharing this node's Context, with IsRoot set from
		/// the argument.
		/// </summary>
		public override SearchNode CreateChild(bool isRoot)
		{
			return new AudioCriteria() { IsRoot = isRoot, Context = Context };
		}

		public override ObservableCollection<FieldDescriptor> Grammar
		{
			get { return ((PendingOpenToken != null || (PendingToken != null && !IsOpenGroup)) ? Entries : ownEntries); }
		}

		public override bool IsKnownOperator(string token)
		{
			// Defers to MediaCriteria2, which in turn defers to FileFilterGroup.
			return base.IsKnownOperator(token);
		}

		public override FilterExpression FindOperator(string token)
		{
			return base.FindOperator(token);
		}
	}

	/// <summary>
	/// Audio search node over AudioRecordAlt built on SearchNode. It has the same ten fields as
	/// AudioCriteria, with no inherited entries and no operators.
	/// </summary>
	public class AudioFilter : SearchNode
	{
		private ObservableCollection<FieldDescriptor> ownEntries;

		public AudioFilter() : this(false) {}

		protected System.Type DataType = null;

		/// <summary>
		/// Only the fields listed here and, when attached, the "(" and "!" tokens make up
		/// ownEntries.
		/// </summary>
		public AudioFilter(bool detached)
		{
			ownEntries = new ObservableCollection<FieldDescriptor>();

			FieldDescriptor d;

			d = new FieldDescriptor("__390303800", "FileID", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt), typeof(String), "__390303800", "FileID", false, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__2101080005", "AudioTitle", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt), typeof(String), "__2101080005", "AudioTitle", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__41956771", "AudioAlbum", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt), typeof(String), "__41956771", "AudioAlbum", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__733666463", "AudioGenre", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt), typeof(String), "__733666463", "AudioGenre", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("_588733331", "AudioAuthor", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt), typeof(String), "_588733331", "AudioAuthor", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			// Same TimeSpan parsing as AudioCriteria, but bound to AudioRecordAlt. Unparsable
			// input yields null.
			d = new FieldDescriptor("__1564892966", "AudioLength", new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt), typeof(TimeSpan?), "__1564892966", "AudioLength", true, true, delegate(String v) {TimeSpan s; if (TimeSpan.TryParse(v, out s)) return s; else return new TimeSpan?();}) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("_1405470689", "AduioTrackNumber", new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt), typeof(Int32?), "_1405470689", "AduioTrackNumber", true, true, delegate(String v) {Int32 s; if (Int32.TryParse(v, out s)) return s; else return new Int32?();}) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("__1968144817", "AudioAlbumAuthor", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt), typeof(String), "__1968144817", "AudioAlbumAuthor", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			// Bit rate is parsed as Int32?, so a value such as "320" becomes 320 and non-integer
			// text becomes null.
			d = new FieldDescriptor("__2001715417", "AudioBitRate", new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt), typeof(Int32?), "__2001715417", "AudioBitRate", true, true, delegate(String v) {Int32 s; if (Int32.TryParse(v, out s)) return s; else return new Int32?();}) { ContainingNode = this });
			ownEntries.Add(d);
			d = new FieldDescriptor("_1879619971", "AudioYear", new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt), typeof(String), "_1879619971", "AudioYear", true, false) { ContainingNode = this });
			ownEntries.Add(d);
			if (!detached)
			{
				d = new FieldDescriptor("", "(", null);
				d.Description = "Sub-expression";
				ownEntries.Add(d);
			}
			if (!detached)
			{
				d = new FieldDescriptor("", "!", null);
				d.Description = "Not";
				ownEntries.Add(d);
			}
			// Entries is empty for a detached node and holds only "(" otherwise.
			Entries = new ObservableCollection<FieldDescriptor>();
			FieldDescriptor x = new FieldDescriptor("", "(", null);
			x.Description = "Sub-expression";
			if (!detached) Entries.Add(x);
			IsDetached = detached;
		}

		public override FilterExpression CreateNode()
		{
			return new AudioFilter() { Context = Context };
		}

		public override SearchNode CreateChild(bool isRoot)
		{
			// Children are always attached AudioFilter nodes sharing this Context.
			return new AudioFilter() { IsRoot = isRoot, Context = Context };
		}

		public override ObservableCollection<FieldDescriptor> Grammar
		{
			get { return ((PendingOpenToken != null || (PendingToken != null && !IsOpenGroup)) ? Entries : ownEntries); }
		}

		/// <summary>
		/// Like ApplicationFilter, this node recognizes no operator tokens, and FindOperator below
		/// correspondingly returns null.
		/// </summary>
		public override bool IsKnownOperator(string token)
		{
			return false;
		}

		public override FilterExpression FindOperator(string token)
		{
			return null;
		}
	}
}
