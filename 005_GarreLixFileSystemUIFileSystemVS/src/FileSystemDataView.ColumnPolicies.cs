namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemDataView
	{
		// The column steps of BuildItems' nodes 0-7: the view lists the same executable columns (ApplicationID, FileID,
		// AssocWeight, CmdLineParameters, RunAsAdmin ...) as CustomImageHandler, whose nodes 0-7 carry these steps, so each
		// policy is that step under the name the view gives it.

		/// <summary>Column step of node 0: CustomImageHandler.ApplicationIdSort.</summary>
		public class ReadOnlyKeyPolicy<ItemType> : CustomImageHandler.ApplicationIdSort<ItemType>
		{
			public ReadOnlyKeyPolicy() { }
			public ReadOnlyKeyPolicy(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override IColumnOptions Clone() { return new FileSystemDataView.ReadOnlyKeyPolicy<ItemType>(); }
		}

		/// <summary>Column step of node 1: CustomImageHandler.FileIdSort.</summary>
		public class ReadOnlyApplicationPolicy<ItemType> : CustomImageHandler.FileIdSort<ItemType>
		{
			public ReadOnlyApplicationPolicy() { }
			public ReadOnlyApplicationPolicy(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override IColumnOptions Clone() { return new FileSystemDataView.ReadOnlyApplicationPolicy<ItemType>(); }
		}

		/// <summary>Column step of node 2: CustomImageHandler.AssocWeightCriterion.</summary>
		public class EditableCompositePolicy<ItemType> : CustomImageHandler.AssocWeightCriterion<ItemType>
		{
			public EditableCompositePolicy() { }
			public EditableCompositePolicy(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override IColumnOptions Clone() { return new FileSystemDataView.EditableCompositePolicy<ItemType>(); }
		}

		/// <summary>Column step of node 3: CustomImageHandler.CmdLineParametersCriterion.</summary>
		public class ReadOnlyCompositePolicy<ItemType> : CustomImageHandler.CmdLineParametersCriterion<ItemType>
		{
			public ReadOnlyCompositePolicy() { }
			public ReadOnlyCompositePolicy(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override IColumnOptions Clone() { return new FileSystemDataView.ReadOnlyCompositePolicy<ItemType>(); }
		}

		/// <summary>Column step of node 4: CustomImageHandler.CompositeStep.</summary>
		public class EditableLinkedPolicy<ItemType> : CustomImageHandler.CompositeStep<ItemType>
		{
			public EditableLinkedPolicy() { }
			public EditableLinkedPolicy(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override IColumnOptions Clone() { return new FileSystemDataView.EditableLinkedPolicy<ItemType>(); }
		}

		/// <summary>Column step of node 5: CustomImageHandler.ApplicationRefStep.</summary>
		public class ExportKeyPolicy<ItemType> : CustomImageHandler.ApplicationRefStep<ItemType>
		{
			public ExportKeyPolicy() { }
			public ExportKeyPolicy(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override IColumnOptions Clone() { return new FileSystemDataView.ExportKeyPolicy<ItemType>(); }
		}

		/// <summary>Column step of node 6: CustomImageHandler.ChildListOptions.</summary>
		public class ExportKeyDeletePolicy<ItemType> : CustomImageHandler.ChildListOptions<ItemType>
		{
			public ExportKeyDeletePolicy() { }
			public ExportKeyDeletePolicy(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override IColumnOptions Clone() { return new FileSystemDataView.ExportKeyDeletePolicy<ItemType>(); }
		}

		/// <summary>Group marker of node 7 (all records): CustomImageHandler.CurrentTableStep.</summary>
		public class SelectionOnlyPolicy<ItemType> : CustomImageHandler.CurrentTableStep<ItemType>
		{
		}
	}
}
