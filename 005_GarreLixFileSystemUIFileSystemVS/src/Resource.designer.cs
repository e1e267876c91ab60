using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class KeyGroupFilter : SearchNode
	{
		private ObservableCollection<FieldDescriptor> _FileterPropertyList_;

		public KeyGroupFilter() : this(false)
		{
		}

		private KeyGroupFilter _UpperRef_ = null;
		private StoreFilter _SecurityStorageRef_ = null;

		protected System.Type dataType = null;

		public KeyGroupFilter(bool isValueExpression)
		{
			_FileterPropertyList_ = new ObservableCollection<FieldDescriptor>();
			if (FileSystemSyncView.IsInitialized)
				dataType = typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry16);
			else
				dataType = typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry3);

			FieldDescriptor item;

			FieldDescriptor2 textField;
			if (FileSystemSyncView.IsInitialized)
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry16), typeof(string), "_865653210", "GroupID", false, false);
			else
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry3), typeof(string), "_865653210", "GroupID", false, false);
			textField.ContainingNode = this;
			item = new FieldDescriptor("_865653210", "GroupID", textField);
			_FileterPropertyList_.Add(item);

			BoolColumnCriterion flagField;
			if (FileSystemSyncView.IsInitialized)
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry16), typeof(bool), "__203576630", "InheritParentKey", false, false);
			else
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry3), typeof(bool), "__203576630", "InheritParentKey", false, false);
			flagField.ContainingNode = this;
			item = new FieldDescriptor("__203576630", "InheritParentKey", flagField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry16), typeof(bool), "__538537694", "IsDataRecovered", false, false);
			else
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry3), typeof(bool), "__538537694", "IsDataRecovered", false, false);
			flagField.ContainingNode = this;
			item = new FieldDescriptor("__538537694", "IsDataRecovered", flagField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry16), typeof(string), "_1002456835", "NameOfUser", false, false);
			else
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry3), typeof(string), "_1002456835", "NameOfUser", false, false);
			textField.ContainingNode = this;
			item = new FieldDescriptor("_1002456835", "NameOfUser", textField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry16), typeof(string), "__67752258", "DomainLabel", true, false);
			else
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry3), typeof(string), "__67752258", "DomainLabel", true, false);
			textField.ContainingNode = this;
			item = new FieldDescriptor("__67752258", "DomainLabel", textField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry16), typeof(System.Nullable<bool>), "__1615371091", "IsDefaultDomain", true, true);
			else
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry3), typeof(System.Nullable<bool>), "__1615371091", "IsDefaultDomain", true, true);
			flagField.ContainingNode = this;
			item = new FieldDescriptor("__1615371091", "IsDefaultDomain", flagField);
			_FileterPropertyList_.Add(item);

			FieldCondition dateField;
			if (FileSystemSyncView.IsInitialized)
				dateField = new FieldCondition(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry16), typeof(System.Nullable<DateTime>), "__1425929487", "LastKeyLoaded", true, true, DateTimeKind.Utc);
			else
				dateField = new FieldCondition(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry3), typeof(System.Nullable<DateTime>), "__1425929487", "LastKeyLoaded", true, true, DateTimeKind.Utc);
			dateField.ContainingNode = this;
			item = new FieldDescriptor("__1425929487", "LastKeyLoaded", dateField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry16), typeof(string), "__1687683897", "PwdString", true, false);
			else
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry3), typeof(string), "__1687683897", "PwdString", true, false);
			textField.ContainingNode = this;
			item = new FieldDescriptor("__1687683897", "PwdString", textField);
			_FileterPropertyList_.Add(item);

			ComparisonNode numberField;
			if (FileSystemSyncView.IsInitialized)
				numberField = new ComparisonNode(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry16), typeof(System.Nullable<int>), "_1322469778", "SessionExpireTime", true, true, v =>
					{
						int value;
						if (int.TryParse(v, out value))
							return value; else
							return default(System.Nullable<int>);
					});
			else
				numberField = new ComparisonNode(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry3), typeof(System.Nullable<int>), "_1322469778", "SessionExpireTime", true, true, v =>
					{
						int value;
						if (int.TryParse(v, out value))
							return value; else
							return default(System.Nullable<int>);
					});
			numberField.ContainingNode = this;
			item = new FieldDescriptor("_1322469778", "SessionExpireTime", numberField);
			_FileterPropertyList_.Add(item);

			item = new FieldDescriptor("__1728964060", "UpperRef.", null);
			_FileterPropertyList_.Add(item);

			PropertyExpression refField;
			if (FileSystemSyncView.IsInitialized)
				refField = new PropertyExpression(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry16), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry16), "_1243042837", "UpperRef", true, false);
			else
				refField = new PropertyExpression(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry3), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry3), "_1243042837", "UpperRef", true, false);
			refField.ContainingNode = this;
			item = new FieldDescriptor("_1243042837", "UpperRef", refField);
			_FileterPropertyList_.Add(item);

			item = new FieldDescriptor("__1997215486", "SecurityStorageRef.", null);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				refField = new PropertyExpression(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry16), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry), "_219928317", "SecurityStorageRef", true, false);
			else
				refField = new PropertyExpression(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry3), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge), "_219928317", "SecurityStorageRef", true, false);
			refField.ContainingNode = this;
			item = new FieldDescriptor("_219928317", "SecurityStorageRef", refField);
			_FileterPropertyList_.Add(item);

			if (!isValueExpression)
			{
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				_FileterPropertyList_.Add(item);
			}

			if (!isValueExpression)
			{
				item = new FieldDescriptor("", "!", null);
				item.Description = "Not";
				_FileterPropertyList_.Add(item);
			}

			Entries = new ObservableCollection<FieldDescriptor>();
			if (!isValueExpression)
			{
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				Entries.Add(item);
			}

			IsDetached = isValueExpression;
		}

		protected KeyGroupFilter UpperRefNode
		{
			get { return _UpperRef_; }
			set { _UpperRef_ = value; }
		}

		protected StoreFilter SecurityStorageRefNode
		{
			get { return _SecurityStorageRef_; }
			set { _SecurityStorageRef_ = value; }
		}

		public override FilterExpression CreateNode()
		{
			return new KeyGroupFilter() { Context = Context };
		}

		public override SearchNode CreateChild(bool isRoot)
		{
			return new KeyGroupFilter() { IsRoot = isRoot, Context = Context };
		}

		public override ObservableCollection<FieldDescriptor> Grammar
		{
			get
			{
				if (PendingOpenToken != null || (PendingToken != null && !IsOpenGroup))
					return Entries; else
					return _FileterPropertyList_;
			}
		}

		public override bool IsKnownOperator(string Field)
		{
			return Field == "UpperRef." || Field == "SecurityStorageRef.";
		}

		public override FilterExpression FindOperator(string Field)
		{
			switch (Field)
			{
				case "UpperRef.":
					if (UpperRefNode == null)
					{
						UpperRefNode = new KeyGroupFilter(true);
						UpperRefNode.RootNode = this;
					}
					return UpperRefNode;
				case "SecurityStorageRef.":
					if (SecurityStorageRefNode == null)
					{
						SecurityStorageRefNode = new StoreFilter(true);
						SecurityStorageRefNode.RootNode = this;
					}
					return SecurityStorageRefNode;
			}

			return null;
		}

		public override Expression CompileNode(Expression leftExpn, Expression rightExpn, bool ispostback, out string localCheckScript)
		{
			string sb;

			Expression result;
			if (_UpperRef_ != null)
			{
				if (rightExpn != null)
					rightExpn = Expression.PropertyOrField(rightExpn, "_1243042837");
				result = _UpperRef_.ToExpression(Expression.PropertyOrField(leftExpn, "_1243042837"), rightExpn, ispostback, out sb);
				localCheckScript = ispostback ? string.Format(Resources.StringResources.MemberAccessFmt
					, QueryParser.GetResourceString("UpperRef", null), sb) : "";
				return result;
			}
			else if (_SecurityStorageRef_ != null)
			{
				if (rightExpn != null)
					rightExpn = Expression.PropertyOrField(rightExpn, "_219928317");
				result = _SecurityStorageRef_.ToExpression(Expression.PropertyOrField(leftExpn, "_219928317"), rightExpn, ispostback, out sb);
				localCheckScript = ispostback ? string.Format(Resources.StringResources.MemberAccessFmt
					, QueryParser.GetResourceString("SecurityStorageRef", null), sb) : "";
				return result;
			}
			else
				return base.ToExpression(leftExpn, rightExpn, ispostback, out localCheckScript);
		}

	}

	public class StoreFilter : SearchNode
	{
		private ObservableCollection<FieldDescriptor> _FileterPropertyList_;

		public StoreFilter() : this(false)
		{
		}

		private AccountSystemFilter _AccountSystemRef_ = null;
		private ContextFilter _ApplContextRef_ = null;

		protected System.Type dataType = null;

		public StoreFilter(bool isValueExpression)
		{
			_FileterPropertyList_ = new ObservableCollection<FieldDescriptor>();
			if (FileSystemSyncView.IsInitialized)
				dataType = typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry);
			else
				dataType = typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge);

			FieldDescriptor item;

			FieldDescriptor2 textField;
			if (FileSystemSyncView.IsInitialized)
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry), typeof(string), "_1422317499", "StoreID", false, false);
			else
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge), typeof(string), "_1422317499", "StoreID", false, false);
			textField.ContainingNode = this;
			item = new FieldDescriptor("_1422317499", "StoreID", textField);
			_FileterPropertyList_.Add(item);

			BoolColumnCriterion flagField;
			if (FileSystemSyncView.IsInitialized)
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry), typeof(bool), "_2084052876", "AllocationFailed", false, false);
			else
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge), typeof(bool), "_2084052876", "AllocationFailed", false, false);
			flagField.ContainingNode = this;
			item = new FieldDescriptor("_2084052876", "AllocationFailed", flagField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry), typeof(bool), "_975546977", "IsStoreActive", false, false);
			else
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge), typeof(bool), "_975546977", "IsStoreActive", false, false);
			flagField.ContainingNode = this;
			item = new FieldDescriptor("_975546977", "IsStoreActive", flagField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry), typeof(bool), "__1712461958", "IsUpdatePending", false, false);
			else
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge), typeof(bool), "__1712461958", "IsUpdatePending", false, false);
			flagField.ContainingNode = this;
			item = new FieldDescriptor("__1712461958", "IsUpdatePending", flagField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry), typeof(string), "__1297394259", "StoreEntry", false, false);
			else
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge), typeof(string), "__1297394259", "StoreEntry", false, false);
			textField.ContainingNode = this;
			item = new FieldDescriptor("__1297394259", "StoreEntry", textField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry), typeof(string), "__1718638501", "StoreEntryDisplay", false, false);
			else
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge), typeof(string), "__1718638501", "StoreEntryDisplay", false, false);
			textField.ContainingNode = this;
			item = new FieldDescriptor("__1718638501", "StoreEntryDisplay", textField);
			_FileterPropertyList_.Add(item);

			System.Type entryKindSourceType = null;
			if (FileSystemSyncView.IsInitialized)
				entryKindSourceType = typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry);
			else
				entryKindSourceType = typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge);
			string[] entryKinds = new string[] { "AppEntries", "SysEntries", "CustomEntries", "CompletePath", "ServiceProviders" };
			ValueCriterion<string> kindField = new ValueCriterion<string>(entryKindSourceType, typeof(string), "_1245751044", "StoreEntryKind", false, false, entryKinds, false);
			kindField.Wrapped = new FieldDescriptor2(entryKindSourceType, typeof(string), "_1245751044", "StoreEntryKind", false, false);
			kindField.ContainingNode = this;
			item = new FieldDescriptor("_1245751044", "StoreEntryKind", kindField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry), typeof(string), "__99687594", "StoreEntryKindDispl", false, false);
			else
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge), typeof(string), "__99687594", "StoreEntryKindDispl", false, false);
			textField.ContainingNode = this;
			item = new FieldDescriptor("__99687594", "StoreEntryKindDispl", textField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry), typeof(string), "__1178241997", "StoreName", false, false);
			else
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge), typeof(string), "__1178241997", "StoreName", false, false);
			textField.ContainingNode = this;
			item = new FieldDescriptor("__1178241997", "StoreName", textField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry), typeof(System.Nullable<bool>), "_1005881434", "IsDefaultStore", true, true);
			else
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge), typeof(System.Nullable<bool>), "_1005881434", "IsDefaultStore", true, true);
			flagField.ContainingNode = this;
			item = new FieldDescriptor("_1005881434", "IsDefaultStore", flagField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry), typeof(System.Nullable<bool>), "__737663749", "IsStoreAvailable", true, true);
			else
				flagField = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge), typeof(System.Nullable<bool>), "__737663749", "IsStoreAvailable", true, true);
			flagField.ContainingNode = this;
			item = new FieldDescriptor("__737663749", "IsStoreAvailable", flagField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry), typeof(string), "_1202491489", "StorePath", true, false);
			else
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge), typeof(string), "_1202491489", "StorePath", true, false);
			textField.ContainingNode = this;
			item = new FieldDescriptor("_1202491489", "StorePath", textField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry), typeof(string), "_2055482249", "StoreRoot", true, false);
			else
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge), typeof(string), "_2055482249", "StoreRoot", true, false);
			textField.ContainingNode = this;
			item = new FieldDescriptor("_2055482249", "StoreRoot", textField);
			_FileterPropertyList_.Add(item);

			if (FileSystemSyncView.IsInitialized)
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry), typeof(string), "__1867468190", "TempFilePath", true, false);
			else
				textField = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge), typeof(string), "__1867468190", "TempFilePath", true, false);
			textField.ContainingNode = this;
			item = new FieldDescriptor("__1867468190", "TempFilePath", textField);
			_FileterPropertyList_.Add(item);

			item = new FieldDescriptor("__1120369905", "AccountSystemRef.", null);
			_FileterPropertyList_.Add(item);

			item = new FieldDescriptor("_832691853", "ApplContextRef.", null);
			_FileterPropertyList_.Add(item);

			if (!isValueExpression)
			{
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				_FileterPropertyList_.Add(item);
			}

			if (!isValueExpression)
			{
				item = new FieldDescriptor("", "!", null);
				item.Description = "Not";
				_FileterPropertyList_.Add(item);
			}

			Entries = new ObservableCollection<FieldDescriptor>();
			if (!isValueExpression)
			{
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				Entries.Add(item);
			}

			IsDetached = isValueExpression;
		}

		protected AccountSystemFilter AccountSystemRefNode
		{
			get { return _AccountSystemRef_; }
			set { _AccountSystemRef_ = value; }
		}

		protected ContextFilter ApplContextRefNode
		{
			get { return _ApplContextRef_; }
			set { _ApplContextRef_ = value; }
		}

		public override FilterExpression CreateNode()
		{
			return new StoreFilter() { Context = Context };
		}

		public override SearchNode CreateChild(bool isRoot)
		{
			return new StoreFilter() { IsRoot = isRoot, Context = Context };
		}

		public override ObservableCollection<FieldDescriptor> Grammar
		{
			get
			{
				if (PendingOpenToken != null || (PendingToken != null && !IsOpenGroup))
					return Entries; else
					return _FileterPropertyList_;
			}
		}

		public override bool IsKnownOperator(string Field)
		{
			return Field == "AccountSystemRef." || Field == "ApplContextRef.";
		}

		public override FilterExpression FindOperator(string Field)
		{
			switch (Field)
			{
				case "AccountSystemRef.":
					if (AccountSystemRefNode == null)
					{
						AccountSystemRefNode = new AccountSystemFilter(true);
						AccountSystemRefNode.RootNode = this;
					}
					return AccountSystemRefNode;
				case "ApplContextRef.":
					if (ApplContextRefNode == null)
					{
						ApplContextRefNode = new ContextFilter(true);
						ApplContextRefNode.RootNode = this;
					}
					return ApplContextRefNode;
			}

			return null;
		}

		public override Expression CompileNode(Expression leftExpn, Expression rightExpn, bool ispostback, out string localCheckScript)
		{
			string sb;

			Expression result;
			if (_AccountSystemRef_ != null)
			{
				if (rightExpn != null)
					rightExpn = Expression.PropertyOrField(rightExpn, "__1933935310");
				result = _AccountSystemRef_.ToExpression(Expression.PropertyOrField(leftExpn, "__1933935310"), rightExpn, ispostback, out sb);
				localCheckScript = ispostback ? string.Format(Resources.StringResources.MemberAccessFmt
					, QueryParser.GetResourceString("AccountSystemRef", null), sb) : "";
				return result;
			}
			else if (_ApplContextRef_ != null)
			{
				if (rightExpn != null)
					rightExpn = Expression.PropertyOrField(rightExpn, "_963606457");
				result = _ApplContextRef_.ToExpression(Expression.PropertyOrField(leftExpn, "_963606457"), rightExpn, ispostback, out sb);
				localCheckScript = ispostback ? string.Format(Resources.StringResources.MemberAccessFmt
					, QueryParser.GetResourceString("ApplContextRef", null), sb) : "";
				return result;
			}
			else
				return base.ToExpression(leftExpn, rightExpn, ispostback, out localCheckScript);
		}

	}

}
