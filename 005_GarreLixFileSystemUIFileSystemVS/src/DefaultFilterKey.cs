using System.Collections.ObjectModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The filter language root of the custom video handler views (FileSystemQuery, FileSearchQueries),
	/// whose queries run over AppEntry (the FileCustomVideoHandler rows): its terms are the row's columns,
	/// as ApplicationExpression offers them for the application handler rows; it has no link terms.
	/// </summary>
	public class DefaultFilterKey : SearchNode
	{
		private ObservableCollection<FieldDescriptor> fieldEntries = new ObservableCollection<FieldDescriptor>();

		public DefaultFilterKey() : this(false)
		{
		}

		public DefaultFilterKey(bool isDetached)
		{
			Add("ApplicationId", "ApplicationID", new FieldDescriptor2(typeof(AppEntry), typeof(string), "ApplicationId", "ApplicationID", false, false));
			Add("FileId", "FileID", new FieldDescriptor2(typeof(AppEntry), typeof(string), "FileId", "FileID", false, false));
			// A weight that double.TryParse rejects becomes null.
			Add("AssocWeight", "AssocWeight", new ComparisonNode(typeof(AppEntry), typeof(double?), "AssocWeight", "AssocWeight", true, true, v => { double value; if (double.TryParse(v, out value)) return value; return null; }));
			Add("CmdLineParameters", "CmdLineParameters", new FieldDescriptor2(typeof(AppEntry), typeof(string), "CmdLineParameters", "CmdLineParameters", true, false));
			Add("RunAsAdmin", "RunAsAdmin", new BoolColumnCriterion(typeof(AppEntry), typeof(bool?), "RunAsAdmin", "RunAsAdmin", true, true));
			Entries = new ObservableCollection<FieldDescriptor>();
			// As in the other roots, only an attached node offers grouping and negation.
			if (!isDetached)
			{
				fieldEntries.Add(new FieldDescriptor("", "(") { Description = "Sub-expression" });
				fieldEntries.Add(new FieldDescriptor("", "!") { Description = "Not" });
				Entries.Add(new FieldDescriptor("", "(") { Description = "Sub-expression" });
			}
			IsDetached = isDetached;
		}

		private void Add(string key, string keyword, FieldMeta term)
		{
			term.ContainingNode = this;
			fieldEntries.Add(new FieldDescriptor(key, keyword, term));
		}

		public override FilterExpression CreateNode()
		{
			return new DefaultFilterKey { Context = Context };
		}

		public override SearchNode CreateChild(bool isRoot)
		{
			return new DefaultFilterKey { IsRoot = isRoot, Context = Context };
		}

		public override ObservableCollection<FieldDescriptor> Grammar
		{
			get
			{
				if (PendingOpenToken != null || (PendingToken != null && IsOpenGroup == false))
					return Entries;
				return fieldEntries;
			}
		}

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
