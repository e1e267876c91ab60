// ColumnCatalog2's column lists look for the column set's group marker under this name, where the other
// views' lists test "is GroupMarker": it is GroupMarker.
global using SummaryColumn = GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker;
