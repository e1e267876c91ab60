// The declarations of the filter language, of IPagedDocument's page source and of the hub's events, moved here
// (lines kept) from Delegates.cs and ItemEventHandlers.cs: the other delegates of those two files name the
// entity types of nearly every file family, so these build before the families do.
using System;
using System.Collections.Generic;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	/// <summary>
	/// Receives an assigned value, whether it is valid, and the tokens it came from.
	/// </summary>
	public delegate void ValueAssignedHandler(object value, bool isValid, List<QueryToken> tokens);
	public delegate void TokenHandler(QueryToken token);
	public delegate object ValueResolver(string name);
	/// <summary>
	/// The same as ValueAssignedHandler, with the affected node passed first.
	/// </summary>
	public delegate void NodeValueHandler(FilterExpression node, object value, bool isValid, List<QueryToken> tokens);
	public delegate void NodeHandler(FilterExpression node);
	/// <summary>
	/// Has the same shape as FilterExpression.ParseToken and ParseTokenAt.
	/// </summary>
	public delegate bool SearchHandler(int position, string text, QueryToken token, out int end, out List<QueryToken> tokens, out int count);
	/// <summary>
	/// Returns the child names for a node, given a source object.
	/// </summary>
	public delegate string[] ChildNamesResolver(object source, FilterExpression node);
	/// <summary>
	/// Every member carries an explicit number, so reordering or renaming members leaves the
	/// integer values unchanged. Unknown is 0 and so is the default of an uninitialised field.
	/// Other is 87, one past Value86; adding a kind before it without renumbering would make two
	/// names share a value.
	/// </summary>
	public enum __259562463 : int
	{
		Unknown = 0,
		Value1 = 1,
		Value2 = 2,
		Value3 = 3,
		Value4 = 4,
		Value5 = 5,
		Value6 = 6,
		Value7 = 7,
		Value8 = 8,
		Value9 = 9,
		Value10 = 10,
		Value11 = 11,
		Value12 = 12,
		Value13 = 13,
		Value14 = 14,
		Value15 = 15,
		Value16 = 16,
		Value17 = 17,
		Value18 = 18,
		Value19 = 19,
		Value20 = 20,
		Value21 = 21,
		Value22 = 22,
		Value23 = 23,
		Value24 = 24,
		Value25 = 25,
		Value26 = 26,
		Value27 = 27,
		Value28 = 28,
		Value29 = 29,
		Value30 = 30,
		Value31 = 31,
		Value32 = 32,
		Value33 = 33,
		Value34 = 34,
		Value35 = 35,
		Value36 = 36,
		Value37 = 37,
		Value38 = 38,
		Value39 = 39,
		Value40 = 40,
		Value41 = 41,
		Value42 = 42,
		Value43 = 43,
		Value44 = 44,
		Value45 = 45,
		Value46 = 46,
		Value47 = 47,
		Value48 = 48,
		Value49 = 49,
		Value50 = 50,
		Value51 = 51,
		Value52 = 52,
		Value53 = 53,
		Value54 = 54,
		Value55 = 55,
		Value56 = 56,
		Value57 = 57,
		Value58 = 58,
		Value59 = 59,
		Value60 = 60,
		Value61 = 61,
		Value62 = 62,
		Value63 = 63,
		Value64 = 64,
		Value65 = 65,
		Value66 = 66,
		Value67 = 67,
		Value68 = 68,
		Value69 = 69,
		Value70 = 70,
		Value71 = 71,
		Value72 = 72,
		Value73 = 73,
		Value74 = 74,
		Value75 = 75,
		Value76 = 76,
		Value77 = 77,
		Value78 = 78,
		Value79 = 79,
		Value80 = 80,
		Value81 = 81,
		Value82 = 82,
		Value83 = 83,
		Value84 = 84,
		Value85 = 85,
		Value86 = 86,
		Other = 87,
		// The kinds the item wrappers name (the lists their Save drops, the kinds they give the
		// views they open), each a number of its own after Other.
		All = 88,
		Image = 89,
		Handlers = 90,
		Exifs = 91,
		VectorGraphics = 92,
		DataProcApplications = 93,
		Audio = 94,
		Data2 = 95,
		Video = 96,
		WebUrl = 97,
		Executable = 98,
		Library = 99,
		StorageLogs = 100,
		Domains = 101,
		// The kinds the data providers' views name (009 DataProviderStore.Views.cs, as EntityKind): a view's set
		// kind and member kind, and the kind of an annotated entity. Folder, FileNote and FolderNote are the kinds
		// 007's GetEntityKindStr names "folder", "filenote" and "foldernote"; Files is the kind of the folder's
		// "Files" table (FileSystemViewModel's table list, on base kind filenode); the others, which no list
		// names, each a number of its own after Domains (our choice).
		Folder = 46,
		FileNote = 40,
		FolderNote = 52,
		Files = 74,
		NestedFiles = 102,
		VirtualFolder = 103,
		VirtualFolderFiles = 104,
		VirtualFolderMembers = 105,
		Note = 106,
		VirtualFolderNote = 107,
	}
	/// <summary>
	/// A source of pages. IsLoaded has a setter, so callers can change it independently of
	/// LoadPages. GetPages returns an array, which the caller can modify in place.
	/// </summary>
	public interface IPageSource
	{
		int PageCount
		{
			get;
		}

		bool IsLoaded
		{
			get;
			set;
		}

		void LoadPages();

		IDocumentEntity[] GetPages();
	}
	public delegate void ResultCallback(FilterExpression filter);
	public delegate bool StringPredicate(string value);
	/// <summary>
	/// The result is a bool. If several handlers are combined into one multicast delegate, invoking
	/// it returns only the last handler's answer and the earlier results are lost.
	/// </summary>
	public delegate bool ErrorFilter(System.Exception exception, string context);
}
