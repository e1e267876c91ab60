namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	public partial class FileListView8 : System.Windows.DependencyObject, IPagedDocument 	{
		public partial class EmptyColumnOptions<ItemType> : AppendResult {
			protected override void BuildChildren() {
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[0] );
				AppendResult column;if(FileSystemSyncView.IsInitialized){
				System.Collections.Generic.List<AppendResult> target = columns;
				target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdSortableOptions<ItemType>(true,true,false,true),new FileListView8.FileIdFilterOptions<ItemType>(true,false,false,false),new FileListView8.EditMenuNode<ItemType>(true,false,false,true),new FileListView8.FileIdGroupOptions<ItemType>(true,false,false,false),new FileListView8.FileIdLinkOptions<ItemType>(true,false,false,true),});
}if(FileSystemSyncView.IsInitialized){
				columns.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[0]);
}if(FileSystemSyncView.IsInitialized){
				System.Collections.Generic.List<AppendResult> target = columns;
				target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false,false,false,true),new FileListView8.FileIdExtOptions<ItemType>(false,false,false,true),new FileListView8.ExtensionMenuNode<ItemType>(true,false,false,true),new FileListView8.ButtonItem<ItemType>(true,true,true,false),new FileListView8.FileIdPathOptions<ItemType>(true,false,false,false),new FileListView8.FileIdCreateOptions<ItemType>(true,true,false,true),new FileListView8.FileIdWriteOptions<ItemType>(false,false,true,false),new FileListView8.FileIdHashOptions<ItemType>(false,false,true,false),new FileListView8.FileIdOwnerOptions<ItemType>(false,false,false,false),new FileListView8.FileIdVersionOptions<ItemType>(true,true,true,false),new FileListView8.CompactItemSet<ItemType>(true,true,true,false),new FileListView8.FileIdTagOptions<ItemType>(true,true,false,false),new FileListView8.FileIdFolderOptions<ItemType>(true,true,false,false),new FileListView8.ContextItem<ItemType>(true,true,false,false),new FileListView8.FileIdParentOptions<ItemType>(true,true,false,true),});
}if(FileSystemSyncView.IsInitialized){
				System.Collections.Generic.List<AppendResult> target = columns;
				target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false,false,false),});
}if( !DisableDefaultSort){
				foreach( AppendResult item in columns ) {
					column = item;
					column.DisableDefaultSort = false;
				}
				if( ColumnSource != null ) {
					foreach( AppendResult candidate in ColumnSource.Columns ) {
						column = candidate;
						if( column is GroupMarker ) {
							columns.Add( column );
							break;
						}
					}
				}
			}
			Items = columns.ToArray();
		}
	}

public class FileIdSortableOptions<ItemType> : FileListControl.AddDateSort<ItemType> {
	public FileIdSortableOptions(){
	}

	public FileIdSortableOptions(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {
	}

	public FileIdSortableOptions(bool isVisible,bool isSortable,bool isReadOnly,bool isKey) : base(isVisible,isSortable,isReadOnly,isKey) {
	}

	public override AppendResult CreateNew() {
		return new FileListView8.FileIdSortableOptions<ItemType>(  );
	}

	protected override void BuildSteps() {
		System.Collections.Generic.List<AppendResult> columns;AppendResult column;columns = new System.Collections.Generic.List<AppendResult>((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.EmptyColumnOptions<ItemType>(false,false,false,false),});if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdFilterOptions<ItemType>(true,false,false,false),new FileListView8.EditMenuNode<ItemType>(true,false,false,true),new FileListView8.FileIdGroupOptions<ItemType>(true,false,false,false),new FileListView8.FileIdLinkOptions<ItemType>(true,false,false,true),});
}if(FileSystemSyncView.IsInitialized){
		columns.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[0]);
}if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false,false,false,true),new FileListView8.FileIdExtOptions<ItemType>(false,false,false,true),new FileListView8.ExtensionMenuNode<ItemType>(true,false,false,true),new FileListView8.ButtonItem<ItemType>(true,true,true,false),new FileListView8.FileIdPathOptions<ItemType>(true,false,false,false),new FileListView8.FileIdCreateOptions<ItemType>(true,true,false,true),new FileListView8.FileIdWriteOptions<ItemType>(false,false,true,false),new FileListView8.FileIdHashOptions<ItemType>(false,false,true,false),new FileListView8.FileIdOwnerOptions<ItemType>(false,false,false,false),new FileListView8.FileIdVersionOptions<ItemType>(true,true,true,false),new FileListView8.CompactItemSet<ItemType>(true,true,true,false),new FileListView8.FileIdTagOptions<ItemType>(true,true,false,false),new FileListView8.FileIdFolderOptions<ItemType>(true,true,false,false),new FileListView8.ContextItem<ItemType>(true,true,false,false),new FileListView8.FileIdParentOptions<ItemType>(true,true,false,true),});
}if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false,false,false),});
}if( !DisableDefaultSort){
		foreach( AppendResult item in columns ) {
			column = item;
			column.DisableDefaultSort = false;
		}
		if( ColumnSource != null ) {
			foreach( AppendResult candidate in ColumnSource.Columns ) {
				column = candidate;
				if( column is GroupMarker ) {
					columns.Add( column );
					break;
				}
			}
		}
	}
	Items = columns.ToArray();
}
}

public class FileIdFilterOptions<ItemType> : FileListControl.BaseUrlSortStep<ItemType> {
	public FileIdFilterOptions(){
	}

	public FileIdFilterOptions(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {
	}

	public FileIdFilterOptions(bool isVisible,bool isSortable,bool isReadOnly,bool isKey) : base(isVisible,isSortable,isReadOnly,isKey) {
	}

	public override AppendResult CreateFresh() {
		return new FileListView8.FileIdFilterOptions<ItemType>(  );
	}

	protected override void BuildSteps() {
		System.Collections.Generic.List<AppendResult> columns;AppendResult column;columns = new System.Collections.Generic.List<AppendResult>((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.EmptyColumnOptions<ItemType>(false,false,false,false),});if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdSortableOptions<ItemType>(true,true,false,true),new FileListView8.EditMenuNode<ItemType>(true,false,false,true),new FileListView8.FileIdGroupOptions<ItemType>(true,false,false,false),new FileListView8.FileIdLinkOptions<ItemType>(true,false,false,true),});
}if(FileSystemSyncView.IsInitialized){
		columns.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[0]);
}if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false,false,false,true),new FileListView8.FileIdExtOptions<ItemType>(false,false,false,true),new FileListView8.ExtensionMenuNode<ItemType>(true,false,false,true),new FileListView8.ButtonItem<ItemType>(true,true,true,false),new FileListView8.FileIdPathOptions<ItemType>(true,false,false,false),new FileListView8.FileIdCreateOptions<ItemType>(true,true,false,true),new FileListView8.FileIdWriteOptions<ItemType>(false,false,true,false),new FileListView8.FileIdHashOptions<ItemType>(false,false,true,false),new FileListView8.FileIdOwnerOptions<ItemType>(false,false,false,false),new FileListView8.FileIdVersionOptions<ItemType>(true,true,true,false),new FileListView8.CompactItemSet<ItemType>(true,true,true,false),new FileListView8.FileIdTagOptions<ItemType>(true,true,false,false),new FileListView8.FileIdFolderOptions<ItemType>(true,true,false,false),new FileListView8.ContextItem<ItemType>(true,true,false,false),new FileListView8.FileIdParentOptions<ItemType>(true,true,false,true),});
}if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false,false,false),});
}if( !DisableDefaultSort){
		foreach( AppendResult item in columns ) {
			column = item;
			column.DisableDefaultSort = false;
		}
		if( ColumnSource != null ) {
			foreach( AppendResult candidate in ColumnSource.Columns ) {
				column = candidate;
				if( column is GroupMarker ) {
					columns.Add( column );
					break;
				}
			}
		}
	}
	Items = columns.ToArray();
}
}

public class EditMenuNode<ItemType> : FileListControl.ContentUrlSortStep<ItemType> {
	public EditMenuNode(){
	}

	public EditMenuNode(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {
	}

	public EditMenuNode(bool isVisible,bool isSortable,bool isReadOnly,bool isKey) : base(isVisible,isSortable,isReadOnly,isKey) {
	}

	public override AppendResult CreateFresh() {
		return new FileListView8.EditMenuNode<ItemType>(  );
	}

	protected override void BuildSteps() {
		System.Collections.Generic.List<AppendResult> columns;AppendResult column;columns = new System.Collections.Generic.List<AppendResult>((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.EmptyColumnOptions<ItemType>(false,false,false,false),});if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdSortableOptions<ItemType>(true,true,false,true),new FileListView8.FileIdFilterOptions<ItemType>(true,false,false,false),new FileListView8.FileIdGroupOptions<ItemType>(true,false,false,false),new FileListView8.FileIdLinkOptions<ItemType>(true,false,false,true),});
}if(FileSystemSyncView.IsInitialized){
		columns.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[0]);
}if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false,false,false,true),new FileListView8.FileIdExtOptions<ItemType>(false,false,false,true),new FileListView8.ExtensionMenuNode<ItemType>(true,false,false,true),new FileListView8.ButtonItem<ItemType>(true,true,true,false),new FileListView8.FileIdPathOptions<ItemType>(true,false,false,false),new FileListView8.FileIdCreateOptions<ItemType>(true,true,false,true),new FileListView8.FileIdWriteOptions<ItemType>(false,false,true,false),new FileListView8.FileIdHashOptions<ItemType>(false,false,true,false),new FileListView8.FileIdOwnerOptions<ItemType>(false,false,false,false),new FileListView8.FileIdVersionOptions<ItemType>(true,true,true,false),new FileListView8.CompactItemSet<ItemType>(true,true,true,false),new FileListView8.FileIdTagOptions<ItemType>(true,true,false,false),new FileListView8.FileIdFolderOptions<ItemType>(true,true,false,false),new FileListView8.ContextItem<ItemType>(true,true,false,false),new FileListView8.FileIdParentOptions<ItemType>(true,true,false,true),});
}if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false,false,false),});
}if( !DisableDefaultSort){
		foreach( AppendResult item in columns ) {
			column = item;
			column.DisableDefaultSort = false;
		}
		if( ColumnSource != null ) {
			foreach( AppendResult candidate in ColumnSource.Columns ) {
				column = candidate;
				if( column is GroupMarker ) {
					columns.Add( column );
					break;
				}
			}
		}
	}
	Items = columns.ToArray();
}
}

public class FileIdGroupOptions<ItemType> : FileListControl.IconUrlSortStep<ItemType> {
	public FileIdGroupOptions(){
	}

	public FileIdGroupOptions(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {
	}

	public FileIdGroupOptions(bool isVisible,bool isSortable,bool isReadOnly,bool isKey) : base(isVisible,isSortable,isReadOnly,isKey) {
	}

	public override AppendResult CreateFresh() {
		return new FileListView8.FileIdGroupOptions<ItemType>(  );
	}

	protected override void BuildColumns() {
		System.Collections.Generic.List<AppendResult> columns;AppendResult column;columns = new System.Collections.Generic.List<AppendResult>((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.EmptyColumnOptions<ItemType>(false,false,false,false),});if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdSortableOptions<ItemType>(true,true,false,true),new FileListView8.FileIdFilterOptions<ItemType>(true,false,false,false),new FileListView8.EditMenuNode<ItemType>(true,false,false,true),new FileListView8.FileIdLinkOptions<ItemType>(true,false,false,true),});
}if(FileSystemSyncView.IsInitialized){
		columns.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[0]);
}if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false,false,false,true),new FileListView8.FileIdExtOptions<ItemType>(false,false,false,true),new FileListView8.ExtensionMenuNode<ItemType>(true,false,false,true),new FileListView8.ButtonItem<ItemType>(true,true,true,false),new FileListView8.FileIdPathOptions<ItemType>(true,false,false,false),new FileListView8.FileIdCreateOptions<ItemType>(true,true,false,true),new FileListView8.FileIdWriteOptions<ItemType>(false,false,true,false),new FileListView8.FileIdHashOptions<ItemType>(false,false,true,false),new FileListView8.FileIdOwnerOptions<ItemType>(false,false,false,false),new FileListView8.FileIdVersionOptions<ItemType>(true,true,true,false),new FileListView8.CompactItemSet<ItemType>(true,true,true,false),new FileListView8.FileIdTagOptions<ItemType>(true,true,false,false),new FileListView8.FileIdFolderOptions<ItemType>(true,true,false,false),new FileListView8.ContextItem<ItemType>(true,true,false,false),new FileListView8.FileIdParentOptions<ItemType>(true,true,false,true),});
}if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false,false,false),});
}if( !DisableDefaultSort){
		foreach( AppendResult item in columns ) {
			column = item;
			column.DisableDefaultSort = false;
		}
		if( ColumnSource != null ) {
			foreach( AppendResult candidate in ColumnSource.Columns ) {
				column = candidate;
				if( column is GroupMarker ) {
					columns.Add( column );
					break;
				}
			}
		}
	}
	Items = columns.ToArray();
}
}

public class FileIdLinkOptions<ItemType> : FileListControl.LinkTitleColumn<ItemType> {
	public FileIdLinkOptions(){
	}

	public FileIdLinkOptions(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {
	}

	public FileIdLinkOptions(bool isVisible,bool isSortable,bool isReadOnly,bool isKey) : base(isVisible,isSortable,isReadOnly,isKey) {
	}

	public override AppendResult Clone() {
		return new FileListView8.FileIdLinkOptions<ItemType>(  );
	}

	protected override void BuildColumns() {
		System.Collections.Generic.List<AppendResult> columns;AppendResult column;columns = new System.Collections.Generic.List<AppendResult>((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.EmptyColumnOptions<ItemType>(false,false,false,false),});if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdSortableOptions<ItemType>(true,true,false,true),new FileListView8.FileIdFilterOptions<ItemType>(true,false,false,false),new FileListView8.EditMenuNode<ItemType>(true,false,false,true),new FileListView8.FileIdGroupOptions<ItemType>(true,false,false,false),});
}if(FileSystemSyncView.IsInitialized){
		columns.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[0]);
}if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false,false,false,true),new FileListView8.FileIdExtOptions<ItemType>(false,false,false,true),new FileListView8.ExtensionMenuNode<ItemType>(true,false,false,true),new FileListView8.ButtonItem<ItemType>(true,true,true,false),new FileListView8.FileIdPathOptions<ItemType>(true,false,false,false),new FileListView8.FileIdCreateOptions<ItemType>(true,true,false,true),new FileListView8.FileIdWriteOptions<ItemType>(false,false,true,false),new FileListView8.FileIdHashOptions<ItemType>(false,false,true,false),new FileListView8.FileIdOwnerOptions<ItemType>(false,false,false,false),new FileListView8.FileIdVersionOptions<ItemType>(true,true,true,false),new FileListView8.CompactItemSet<ItemType>(true,true,true,false),new FileListView8.FileIdTagOptions<ItemType>(true,true,false,false),new FileListView8.FileIdFolderOptions<ItemType>(true,true,false,false),new FileListView8.ContextItem<ItemType>(true,true,false,false),new FileListView8.FileIdParentOptions<ItemType>(true,true,false,true),});
}if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false,false,false),});
}if( !DisableDefaultSort){
		foreach( AppendResult item in columns ) {
			column = item;
			column.DisableDefaultSort = false;
		}
		if( ColumnSource != null ) {
			foreach( AppendResult candidate in ColumnSource.Columns ) {
				column = candidate;
				if( column is GroupMarker ) {
					columns.Add( column );
					break;
				}
			}
		}
	}
	Items = columns.ToArray();
}
}

public class WindowMenuNode<ItemType> : FileColumns.ContentUriColumn<ItemType> {
	public WindowMenuNode(){
	}

	public WindowMenuNode(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {
	}

	public WindowMenuNode(bool isVisible,bool isSortable,bool isReadOnly,bool isKey) : base(isVisible,isSortable,isReadOnly,isKey) {
	}

	public override AppendResult CreateInstance() {
		return new FileListView8.WindowMenuNode<ItemType>(  );
	}

	protected override void BuildChildren() {
		System.Collections.Generic.List<AppendResult> columns;AppendResult column;columns = new System.Collections.Generic.List<AppendResult>((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.EmptyColumnOptions<ItemType>(false,false,false,false),new FileListView8.FileIdSortableOptions<ItemType>(true,true,false,true),new FileListView8.FileIdFilterOptions<ItemType>(true,false,false,false),new FileListView8.EditMenuNode<ItemType>(true,false,false,true),new FileListView8.FileIdGroupOptions<ItemType>(true,false,false,false),new FileListView8.FileIdLinkOptions<ItemType>(true,false,false,true),});if(FileSystemSyncView.IsInitialized){
		columns.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[0]);
}if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false,false,false,true),new FileListView8.FileIdExtOptions<ItemType>(false,false,false,true),new FileListView8.ExtensionMenuNode<ItemType>(true,false,false,true),new FileListView8.ButtonItem<ItemType>(true,true,true,false),new FileListView8.FileIdPathOptions<ItemType>(true,false,false,false),new FileListView8.FileIdCreateOptions<ItemType>(true,true,false,true),new FileListView8.FileIdWriteOptions<ItemType>(false,false,true,false),new FileListView8.FileIdHashOptions<ItemType>(false,false,true,false),new FileListView8.FileIdOwnerOptions<ItemType>(false,false,false,false),new FileListView8.FileIdVersionOptions<ItemType>(true,true,true,false),new FileListView8.CompactItemSet<ItemType>(true,true,true,false),new FileListView8.FileIdTagOptions<ItemType>(true,true,false,false),new FileListView8.FileIdFolderOptions<ItemType>(true,true,false,false),new FileListView8.ContextItem<ItemType>(true,true,false,false),new FileListView8.FileIdParentOptions<ItemType>(true,true,false,true),});
}if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false,false,false),});
}if( !DisableDefaultSort){
		foreach( AppendResult item in columns ) {
			column = item;
			column.DisableDefaultSort = false;
		}
		if( ColumnSource != null ) {
			foreach( AppendResult candidate in ColumnSource.Columns ) {
				column = candidate;
				if( column is GroupMarker ) {
					columns.Add( column );
					break;
				}
			}
		}
	}
	Items = columns.ToArray();
}
}

public class ContextMenuNode<ItemType> : FileListView10.DateSort<ItemType> {
	public ContextMenuNode(){
	}

	public ContextMenuNode(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {
	}

	public ContextMenuNode(bool isVisible,bool isSortable,bool isReadOnly,bool isKey) : base(isVisible,isSortable,isReadOnly,isKey) {
	}

	public override AppendResult CreateEmpty() {
		return new FileListView8.ContextMenuNode<ItemType>(  );
	}

	protected override void BuildChildren() {
		System.Collections.Generic.List<AppendResult> columns;AppendResult column;columns = new System.Collections.Generic.List<AppendResult>((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.EmptyColumnOptions<ItemType>(false,false,false,false),});if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdExtOptions<ItemType>(false,false,false,true),new FileListView8.ExtensionMenuNode<ItemType>(true,false,false,true),new FileListView8.ButtonItem<ItemType>(true,true,true,false),new FileListView8.FileIdPathOptions<ItemType>(true,false,false,false),new FileListView8.FileIdCreateOptions<ItemType>(true,true,false,true),new FileListView8.FileIdWriteOptions<ItemType>(false,false,true,false),new FileListView8.FileIdHashOptions<ItemType>(false,false,true,false),new FileListView8.FileIdOwnerOptions<ItemType>(false,false,false,false),new FileListView8.FileIdVersionOptions<ItemType>(true,true,true,false),new FileListView8.CompactItemSet<ItemType>(true,true,true,false),new FileListView8.FileIdTagOptions<ItemType>(true,true,false,false),new FileListView8.FileIdFolderOptions<ItemType>(true,true,false,false),new FileListView8.ContextItem<ItemType>(true,true,false,false),new FileListView8.FileIdParentOptions<ItemType>(true,true,false,true),});
}if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false,false,false),});
}if( !DisableDefaultSort){
		foreach( AppendResult item in columns ) {
			column = item;
			column.DisableDefaultSort = false;
		}
		if( ColumnSource != null ) {
			foreach( AppendResult candidate in ColumnSource.Columns ) {
				column = candidate;
				if( column is GroupMarker ) {
					columns.Add( column );
					break;
				}
			}
		}
	}
	Items = columns.ToArray();
}
}

public class FileIdExtOptions<ItemType> : FileListView10.HiddenFilter<ItemType> {
	public FileIdExtOptions(){
	}

	public FileIdExtOptions(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {
	}

	public FileIdExtOptions(bool isVisible,bool isSortable,bool isReadOnly,bool isKey) : base(isVisible,isSortable,isReadOnly,isKey) {
	}

	public override AppendResult CreateNew() {
		return new FileListView8.FileIdExtOptions<ItemType>(  );
	}

	protected override void BuildChildren() {
		System.Collections.Generic.List<AppendResult> columns;AppendResult column;columns = new System.Collections.Generic.List<AppendResult>((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.EmptyColumnOptions<ItemType>(false,false,false,false),});if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false,false,false,true),new FileListView8.ExtensionMenuNode<ItemType>(true,false,false,true),new FileListView8.ButtonItem<ItemType>(true,true,true,false),new FileListView8.FileIdPathOptions<ItemType>(true,false,false,false),new FileListView8.FileIdCreateOptions<ItemType>(true,true,false,true),new FileListView8.FileIdWriteOptions<ItemType>(false,false,true,false),new FileListView8.FileIdHashOptions<ItemType>(false,false,true,false),new FileListView8.FileIdOwnerOptions<ItemType>(false,false,false,false),new FileListView8.FileIdVersionOptions<ItemType>(true,true,true,false),new FileListView8.CompactItemSet<ItemType>(true,true,true,false),new FileListView8.FileIdTagOptions<ItemType>(true,true,false,false),new FileListView8.FileIdFolderOptions<ItemType>(true,true,false,false),new FileListView8.ContextItem<ItemType>(true,true,false,false),new FileListView8.FileIdParentOptions<ItemType>(true,true,false,true),});
}if(FileSystemSyncView.IsInitialized){
		System.Collections.Generic.List<AppendResult> target = columns;
		target.AddRange((System.Collections.Generic.IEnumerable<AppendResult>)new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false,false,false),});
}if( !DisableDefaultSort){
		foreach( AppendResult item in columns ) {
			column = item;
			column.DisableDefaultSort = false;
		}
		if( ColumnSource != null ) {
			foreach( AppendResult candidate in ColumnSource.Columns ) {
				column = candidate;
				if( column is GroupMarker ) {
					columns.Add( column );
					break;
				}
			}
		}
	}
	Items = columns.ToArray();
}
}

public partial class ExtensionMenuNode<ItemType> : FileListView10.FolderFilter<ItemType> {
	public ExtensionMenuNode(){
	}

	public ExtensionMenuNode(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {
	}

	public ExtensionMenuNode(bool isVisible,bool isSortable,bool isReadOnly,bool isKey) : base(isVisible,isSortable,isReadOnly,isKey) {
	}

	public override AppendResult CreateNew() {
		return new FileListView8.ExtensionMenuNode<ItemType>(  );
	}
}
	}
}
