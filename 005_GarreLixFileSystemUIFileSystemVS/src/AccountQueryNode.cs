/*
 * Builds the clause vocabulary that a query editor offers for account records, then compiles a
 * finished clause into a LINQ expression. The constructor fills `fields` with one descriptor per
 * column. Each descriptor wraps a criterion object typed against FileNode or FolderNode, chosen by
 * FileSystemSyncView.IsInitialized. It then adds two reference entries and, unless detached,
 * grouping and negation entries. Grammar picks between `fields` and Entries from the pending-token
 * state. Choosing a reference entry makes FindOperator create a nested node, and CompileNode then
 * compiles through that nested node instead of First.
 */
using System;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
#pragma warning disable 0168
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class AccountQueryNode : SearchNode
	{
		/// <summary>
		/// Completion list for the start of a clause, filled once by the constructor and returned
		/// by Grammar whenever no token is pending.
		/// </summary>
		private ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> fields;

		/// <summary>
		/// Delegates with isDetached false, so the "(" and "!" entries are included in both lists.
		/// </summary>
		public AccountQueryNode() : this(false)
		{
		}

		/// <summary>
		/// Stays null until FindOperator("AccessIdentityRef.") runs; once set, CompileNode compiles
		/// through it and ignores both remoteSite and First.
		/// </summary>
		private IdentityExpression accessIdentityNode = null;
		protected IdentityExpression AccessIdentityNode
		{
			get
			{
				return accessIdentityNode;
			}
			set
			{
				accessIdentityNode = value;
			}
		}

		/// <summary>
		/// Stays null until FindOperator("RemoteSiteRef.") runs; CompileNode only uses it when
		/// accessIdentityNode is still null.
		/// </summary>
		private RemoteSiteFilter remoteSite = null;
		protected RemoteSiteFilter RemoteSite
		{
			get
			{
				return remoteSite;
			}
			set
			{
				remoteSite = value;
			}
		}

		/// <summary>
		/// Fixed at construction from the same flag that picks the entity type for each column's
		/// criterion below.
		/// </summary>
		protected System.Type dataType = null;
		public AccountQueryNode(bool isDetached)
		{
			fields = new ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
			// FileNode when the view is initialized, FolderNode otherwise; every column repeats
			// this choice so its criterion reflects properties on that same type.
			if(FileSystemSyncView.IsInitialized == true)
				dataType = typeof(FileNode);
			else
				dataType = typeof(FolderNode);
			FieldDescriptor item;
			if(FileSystemSyncView.IsInitialized == true)
			{
				FieldDescriptor2 idField = new FieldDescriptor2(typeof(FileNode), typeof(string), "__167441585",
					"AccountID", false, false);
				// Linking the criterion back lets it call into this node; ComparisonNode, for
				// example, uses ContainingNode for FindHits and AttachToken.
				idField.ContainingNode = this;
				item = new FieldDescriptor("__167441585", "AccountID", idField);
			}
			else
			{
				FieldDescriptor2 idField = new FieldDescriptor2(typeof(FolderNode), typeof(string), "__167441585",
					"AccountID", false, false);
				idField.ContainingNode = this;
				item = new FieldDescriptor("__167441585", "AccountID", idField);
			}

			fields.Add(item);
			if(FileSystemSyncView.IsInitialized == true)
			{
				BoolColumnCriterion recoveredField = new BoolColumnCriterion(typeof(FileNode), typeof(bool), "__538537694",
					"IsDataRecovered", false, false);
				recoveredField.ContainingNode = this;
				item = new FieldDescriptor("__538537694", "IsDataRecovered", recoveredField);
			}
			else
			{
				BoolColumnCriterion recoveredField = new BoolColumnCriterion(typeof(FolderNode), typeof(bool), "__538537694",
					"IsDataRecovered", false, false);
				recoveredField.ContainingNode = this;
				item = new FieldDescriptor("__538537694", "IsDataRecovered", recoveredField);
			}

			fields.Add(item);
			if(FileSystemSyncView.IsInitialized == true)
			{
				FieldDescriptor2 nameField = new FieldDescriptor2(typeof(FileNode), typeof(string), "__841572702",
					"AccountName", true, false);
				nameField.ContainingNode = this;
				item = new FieldDescriptor("__841572702", "AccountName", nameField);
			}
			else
			{
				FieldDescriptor2 nameField = new FieldDescriptor2(typeof(FolderNode), typeof(string), "__841572702",
					"AccountName", true, false);
				nameField.ContainingNode = this;
				item = new FieldDescriptor("__841572702", "AccountName", nameField);
			}

			fields.Add(item);
			if(FileSystemSyncView.IsInitialized == true)
			{
				FieldDescriptor2 noteField = new FieldDescriptor2(typeof(FileNode), typeof(string), "__1494479457",
					"AccountNote", true, false);
				noteField.ContainingNode = this;
				item = new FieldDescriptor("__1494479457", "AccountNote", noteField);
			}
			else
			{
				FieldDescriptor2 noteField = new FieldDescriptor2(typeof(FolderNode), typeof(string), "__1494479457",
					"AccountNote", true, false);
				noteField.ContainingNode = this;
				item = new FieldDescriptor("__1494479457", "AccountNote", noteField);
			}

			fields.Add(item);
			ComparisonNode quotaField;
			if(FileSystemSyncView.IsInitialized == true)
			{
				// The converter returns null when parsing fails, e.g. "500" gives 500L but "abc"
				// gives null. Because allowNull is true here, ComparisonNode also appends its null
				// operators and calls this converter with "" to get its null constant.
				quotaField = new ComparisonNode(typeof(FileNode), typeof(long?), "_1828660823",
					"AccountQuota", true, true, (string v) => { long value; if(long.TryParse(v, out value)) return value; else return null; });
				quotaField.ContainingNode = this;
				item = new FieldDescriptor("_1828660823", "AccountQuota", quotaField);
			}
			else
			{
				quotaField = new ComparisonNode(typeof(FolderNode), typeof(long?), "_1828660823",
					"AccountQuota", true, true, (string v) => { long value; if(long.TryParse(v, out value)) return value; else return null; });
				quotaField.ContainingNode = this;
				item = new FieldDescriptor("_1828660823", "AccountQuota", quotaField);
			}

			fields.Add(item);
			if(FileSystemSyncView.IsInitialized == true)
			{
				BoolColumnCriterion loggedInField = new BoolColumnCriterion(typeof(FileNode), typeof(bool?), "__1722053398",
					"IsLoggedIn", true, true);
				loggedInField.ContainingNode = this;
				item = new FieldDescriptor("__1722053398", "IsLoggedIn", loggedInField);
			}
			else
			{
				BoolColumnCriterion loggedInField = new BoolColumnCriterion(typeof(FolderNode), typeof(bool?), "__1722053398",
					"IsLoggedIn", true, true);
				loggedInField.ContainingNode = this;
				item = new FieldDescriptor("__1722053398", "IsLoggedIn", loggedInField);
			}

			fields.Add(item);
			if(FileSystemSyncView.IsInitialized == true)
			{
				FieldDescriptor2 userField = new FieldDescriptor2(typeof(FileNode), typeof(string), "_1002456835",
					"NameOfUser", true, false);
				userField.ContainingNode = this;
				item = new FieldDescriptor("_1002456835", "NameOfUser", userField);
			}
			else
			{
				FieldDescriptor2 userField = new FieldDescriptor2(typeof(FolderNode), typeof(string), "_1002456835",
					"NameOfUser", true, false);
				userField.ContainingNode = this;
				item = new FieldDescriptor("_1002456835", "NameOfUser", userField);
			}

			fields.Add(item);
			if(FileSystemSyncView.IsInitialized == true)
			{
				FieldDescriptor2 pwdField = new FieldDescriptor2(typeof(FileNode), typeof(string), "__1687683897",
					"PwdString", true, false);
				pwdField.ContainingNode = this;
				item = new FieldDescriptor("__1687683897", "PwdString", pwdField);
			}
			else
			{
				FieldDescriptor2 pwdField = new FieldDescriptor2(typeof(FolderNode), typeof(string), "__1687683897",
					"PwdString", true, false);
				pwdField.ContainingNode = this;
				item = new FieldDescriptor("__1687683897", "PwdString", pwdField);
			}

			fields.Add(item);
			// Reference entries carry no criterion; their text, trailing dot included, is what
			// IsKnownOperator and FindOperator compare against.
			item = new FieldDescriptor("_1261745214", "AccessIdentityRef.", null);
			fields.Add(item);
			item = new FieldDescriptor("__1528403422", "RemoteSiteRef.", null);
			fields.Add(item);
			// A detached node offers no "(" or "!" entry, so it cannot open a sub-expression or
			// negate.
			if(!isDetached)
			{
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				fields.Add(item);
			}

			if(!isDetached)
			{
				item = new FieldDescriptor("", "!", null);
				item.Description = "Not";
				fields.Add(item);
			}

			// Holds at most the "(" entry and is empty for detached nodes; Grammar offers it while
			// a token is still pending.
			Entries = new ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
			if(!isDetached)
			{
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				Entries.Add(item);
			}

			// ComparisonNode checks IsDetached and, when it is true, attaches its tokens to
			// RootNode instead of to this node.
			IsDetached = isDetached;
		}

		/// <summary>
		/// The new node is never detached and copies only Context; its columns are rebuilt by the
		/// constructor, and any reference nodes already created here are not carried over.
		/// </summary>
		public override FilterExpression CreateNode()
		{
			AccountQueryNode node = new AccountQueryNode();
			node.Context = Context;
			return node;
		}

		/// <summary>
		/// Same as CreateNode, but also sets IsRoot from the argument.
		/// </summary>
		public override SearchNode CreateChild(bool isRoot)
		{
			AccountQueryNode node = new AccountQueryNode();
			node.IsRoot = isRoot;
			node.Context = Context;
			return node;
		}

		public override ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>
		Grammar
		{
			get
			{
				// Entries is returned while an opening token is pending, or while a token is
				// pending outside an open group; otherwise the full column list is returned.
				if(PendingOpenToken != null || (PendingToken != null && IsOpenGroup == false))
					return Entries;
				else
					return fields;
			}
		}

		public override bool IsKnownOperator(string name)
		{
			// Exact, case-sensitive comparison, trailing dot included; "AccessIdentityRef" without
			// the dot is not recognised.
			return name == "AccessIdentityRef." || name == "RemoteSiteRef.";
		}

		/// <summary>
		/// Creates each reference node on first request and caches it, so repeated calls return the
		/// same instance. The node is created detached, with this node as its root, and any unknown
		/// name returns null.
		/// </summary>
		public override FilterExpression FindOperator(string name)
		{
			switch(name)
			{
				case "AccessIdentityRef.":
					if(AccessIdentityNode == null)
					{
						AccessIdentityNode = new IdentityExpression(true);
						AccessIdentityNode.RootNode = this;
					}

					return AccessIdentityNode;
				case "RemoteSiteRef.":
					if(RemoteSite == null)
					{
						RemoteSite = new RemoteSiteFilter(true);
						RemoteSite.RootNode = this;
					}

					return RemoteSite;
			}

			return null;
		}

		public override Expression CompileNode(Expression d, Expression other, bool describe,
			out string description)
		{
			// Checked before remoteSite, so when both exist only the access identity path is
			// compiled. Both d and other are stepped into member "_679058750" before delegating,
			// and the nested description is wrapped with MemberAccessFmt.
			if(accessIdentityNode != null)
			{
				if(other != null)
					other = Expression.PropertyOrField(other, "_679058750");
				Expression exp2 = accessIdentityNode.ToExpression(Expression.PropertyOrField(d, "_679058750"), other,
					describe, out description);
				description = describe
					? string.Format((GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt),
						QueryParser.GetResourceString("AccessIdentityRef", null), description)
					: "";
				return exp2;
			}

			if(remoteSite != null)
			{
				if(other != null)
					other = Expression.PropertyOrField(other, "__421688089");
				Expression exp = remoteSite.ToExpression(Expression.PropertyOrField(d, "__421688089"), other,
					describe, out description);
				description = describe
					? string.Format((GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt),
						QueryParser.GetResourceString("RemoteSiteRef", null), description)
					: "";
				return exp;
			}

			// With no reference node selected, the clause's first criterion compiles against d
			// unchanged.
			return First.ToExpression(d, other, describe, out description);
		}
	}
}
