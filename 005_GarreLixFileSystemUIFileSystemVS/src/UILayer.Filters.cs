using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The filter root of an entity kind (007's API.GetFilterRoot, the roots LoadSet and UpdateSet parse with, the
	/// template EditFilter edits): a search node over the kind's record type, whose grammar is that type's mapped
	/// columns, each typed under its column name (the field is the property mapped to it), with "(" and "!".
	/// </summary>
	public abstract class __1613773853 : SearchNode
	{
		private readonly ObservableCollection<FieldDescriptor> grammarItems = new ObservableCollection<FieldDescriptor>();

		protected __1613773853(Type recordType)
			: this(recordType, false)
		{
		}

		/// <summary>
		/// A detached root (a reference sub-filter a member-access operator leads into) has no "(" or "!" of its own.
		/// </summary>
		protected __1613773853(Type recordType, bool isDetached)
		{
			FieldDescriptor d;
			foreach (KeyValuePair<PropertyInfo, string> column in ColumnsOf(recordType))
			{
				ColumnAttribute mapping = (ColumnAttribute)Attribute.GetCustomAttribute(column.Key, typeof(ColumnAttribute), true);
				Type type = column.Key.PropertyType;
				bool nullable = type.IsValueType ? Nullable.GetUnderlyingType(type) != null : mapping.CanBeNull;
				FieldDescriptor2 descriptor = new FieldDescriptor2(recordType, type, column.Key.Name, column.Value, nullable, mapping.IsPrimaryKey)
				{
					ContainingNode = this
				};
				grammarItems.Add(new FieldDescriptor(column.Key.Name, column.Value, descriptor));
			}
			Entries = new ObservableCollection<FieldDescriptor>();
			IsDetached = isDetached;
			if (isDetached) return;
			d = new FieldDescriptor("(", "(", null);
			d.Description = "Sub-expression";
			grammarItems.Add(d);
			d = new FieldDescriptor("!", "!", null);
			d.Description = "Not";
			grammarItems.Add(d);
			d = new FieldDescriptor("(", "(", null);
			d.Description = "Sub-expression";
			Entries.Add(d);
		}

		/// <summary>
		/// The mapped columns of a record type: each property that carries a column mapping, with its column's
		/// name; of the properties of one name, or mapped to one column, the most derived one.
		/// </summary>
		public static IEnumerable<KeyValuePair<PropertyInfo, string>> ColumnsOf(Type recordType)
		{
			HashSet<string> names = new HashSet<string>();
			HashSet<string> columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			for (Type type = recordType; type != null; type = type.BaseType)
			{
				foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					ColumnAttribute mapping = (ColumnAttribute)Attribute.GetCustomAttribute(property, typeof(ColumnAttribute), true);
					if (mapping == null || !names.Add(property.Name)) continue;
					string column = (mapping.Name ?? property.Name).Trim('[', ']');
					if (columns.Add(column)) yield return new KeyValuePair<PropertyInfo, string>(property, column);
				}
			}
		}

		public override FilterExpression CreateNode()
		{
			__1613773853 node = (__1613773853)Activator.CreateInstance(GetType());
			node.Context = Context;
			return node;
		}

		public override SearchNode CreateChild(bool isRoot)
		{
			__1613773853 node = (__1613773853)Activator.CreateInstance(GetType());
			node.IsRoot = isRoot;
			node.Context = Context;
			return node;
		}

		public override ObservableCollection<FieldDescriptor> Grammar
		{
			get
			{
				// A pending opening token, or a pending token outside a group, limits the choices to Entries.
				if ((PendingOpenToken != null) || (PendingToken != null && IsOpenGroup == false))
				{
					return Entries;
				}
				return grammarItems;
			}
		}

		/// <summary>
		/// A root has no member-access operators of its own.
		/// </summary>
		public override bool IsKnownOperator(string op)
		{
			return false;
		}

		public override FilterExpression FindOperator(string op)
		{
			return null;
		}
	}

	/// <summary>
	/// The filter language's parser entry as the view layer calls it: QueryParser.ParseQuery, which makes a new
	/// node of root's type and parses text into it (null, with fail set, when the text doesn't parse).
	/// </summary>
	public static class _1648551608
	{
		public static __1613773853 __149705280(__1613773853 root, string text, out bool fail)
		{
			return QueryParser.ParseQuery(root, text, out fail) as __1613773853;
		}
	}

	/// <summary>
	/// The text indexing of the file filters: _1111892649 is what a text indexing provider is to them (the shell
	/// hands one in through API.SetTextIndexingProvider).
	/// </summary>
	public static class __1410256358
	{
		public interface _1111892649
		{
		}
	}

	/// <summary>
	/// The filter root of entity kind 1, "accessaccount" (AccessAccount2).
	/// </summary>
	public class _45281535 : __1613773853 { public _45281535() : base(typeof(Data.FileSystemVShellDB.AccessAccount2)) { } }

	/// <summary>
	/// The filter root of entity kind 2, "accessaccountdomain" (AccessAccountDomain2).
	/// </summary>
	public class __1122614027 : __1613773853 { public __1122614027() : base(typeof(Data.FileSystemVShellDB.AccessAccountDomain2)) { } }

	/// <summary>
	/// The filter root of entity kind 3, "accessidentity" (Accessor).
	/// </summary>
	public class _1660880313 : __1613773853 { public _1660880313() : base(typeof(Data.FileSystemVShellDB.Accessor)) { } }

	/// <summary>
	/// The filter root of entity kind 4, "accessrole" (AccessRole2).
	/// </summary>
	public class __1740075790 : __1613773853 { public __1740075790() : base(typeof(Data.FileSystemVShellDB.AccessRole2)) { } }

	/// <summary>
	/// The filter root of entity kind 5, "accesssecurity" (DocumentRecord).
	/// </summary>
	public class __1238633286 : __1613773853 { public __1238633286() : base(typeof(Data.FileSystemVShellDB.DocumentRecord)) { } }

	/// <summary>
	/// The filter root of entity kind 6, "accesssecuritydomain" (AccessSecurityDomain).
	/// </summary>
	public class __1547677682 : __1613773853 { public __1547677682() : base(typeof(Data.FileSystemVShellDB.AccessSecurityDomain)) { } }

	/// <summary>
	/// The filter root of entity kind 7, "accountsystem" (AccountSystem).
	/// </summary>
	public class __1996979252 : __1613773853 { public __1996979252() : base(typeof(Data.FileSystemVShellDB.AccountSystem)) { } }

	/// <summary>
	/// The filter root of entity kind 8, "applcontext" (ApplContext).
	/// </summary>
	public class __1040749914 : __1613773853 { public __1040749914() : base(typeof(Data.FileSystemVShellDB.ApplContext)) { } }

	/// <summary>
	/// The filter root of entity kind 9, "applentry" (ApplEntry2).
	/// </summary>
	public class _439462331 : __1613773853 { public _439462331() : base(typeof(Data.FileSystemVShellDB.ApplEntry2)) { } }

	/// <summary>
	/// The filter root of entity kind 10, "dataprocapplication" (DataProcApplication).
	/// </summary>
	public class _877539259 : __1613773853 { public _877539259() : base(typeof(Data.FileSystemVShellDB.DataProcApplication)) { } }

	/// <summary>
	/// The filter root of entity kind 11, "entrycategory" (EntryCategory).
	/// </summary>
	public class __968214477 : __1613773853 { public __968214477() : base(typeof(Data.FileSystemVShellDB.EntryCategory)) { } }

	/// <summary>
	/// The filter root of entity kind 12, "fileapplication" (FileApplication2).
	/// </summary>
	public class _727037088 : __1613773853 { public _727037088() : base(typeof(Data.FileSystemVShellDB.FileApplication2)) { } }

	/// <summary>
	/// The filter root of entity kind 13, "fileaudiostream" (FileAudioStream).
	/// </summary>
	public class _679814049 : __1613773853 { public _679814049() : base(typeof(Data.FileSystemVShellDB.FileAudioStream)) { } }

	/// <summary>
	/// The filter root of entity kind 14, "filebackup" (FileBackup2).
	/// </summary>
	public class _350456344 : __1613773853 { public _350456344() : base(typeof(Data.FileSystemVShellDB.FileBackup2)) { } }

	/// <summary>
	/// The filter root of entity kind 15, "filebackupdomain" (VersionRecord).
	/// </summary>
	public class _1234006327 : __1613773853 { public _1234006327() : base(typeof(Data.FileSystemVShellDB.VersionRecord)) { } }

	/// <summary>
	/// The filter root of entity kind 16, "filebackupstore" (FileBackupStore).
	/// </summary>
	public class _1887515320 : __1613773853 { public _1887515320() : base(typeof(Data.FileSystemVShellDB.FileBackupStore)) { } }

	/// <summary>
	/// The filter root of entity kind 17, "filebrowseable" (FileBrowseable).
	/// </summary>
	public class _1153227655 : __1613773853 { public _1153227655() : base(typeof(Data.FileSystemVShellDB.FileBrowseable)) { } }

	/// <summary>
	/// The filter root of entity kind 18, "filecustomappdata" (FileCustomAppData2).
	/// </summary>
	public class __675530262 : __1613773853 { public __675530262() : base(typeof(Data.FileSystemVShellDB.FileCustomAppData2)) { } }

	/// <summary>
	/// The filter root of entity kind 19, "filecustomaudiohandler" (FileCustomAudioHandler2).
	/// </summary>
	public class _1357860652 : __1613773853 { public _1357860652() : base(typeof(Data.FileSystemVShellDB.FileCustomAudioHandler2)) { } }

	/// <summary>
	/// The filter root of entity kind 20, "filecustomaudiostream" (FileCustomAudioStream).
	/// </summary>
	public class _924853542 : __1613773853 { public _924853542() : base(typeof(Data.FileSystemVShellDB.FileCustomAudioStream)) { } }

	/// <summary>
	/// The filter root of entity kind 21, "filecustomdatahandler" (FileCustomDataHandler).
	/// </summary>
	public class __268360538 : __1613773853 { public __268360538() : base(typeof(Data.FileSystemVShellDB.FileCustomDataHandler)) { } }

	/// <summary>
	/// The filter root of entity kind 22, "filecustomimagehandler" (FileCustomImageHandler).
	/// </summary>
	public class _926919184 : __1613773853 { public _926919184() : base(typeof(Data.FileSystemVShellDB.FileCustomImageHandler)) { } }

	/// <summary>
	/// The filter root of entity kind 23, "filecustomvideohandler" (FileCustomVideoHandler).
	/// </summary>
	public class _1249230112 : __1613773853 { public _1249230112() : base(typeof(Data.FileSystemVShellDB.FileCustomVideoHandler)) { } }

	/// <summary>
	/// The filter root of entity kind 24, "filecustomvideostream" (FileCustomVideoStream2).
	/// </summary>
	public class _63836055 : __1613773853 { public _63836055() : base(typeof(Data.FileSystemVShellDB.FileCustomVideoStream2)) { } }

	/// <summary>
	/// The filter root of entity kind 25, "filecustomweburlhandler" (WebUrlHandler).
	/// </summary>
	public class _1642975183 : __1613773853 { public _1642975183() : base(typeof(Data.FileSystemVShellDB.WebUrlHandler)) { } }

	/// <summary>
	/// The filter root of entity kind 26, "filedatafeedagent" (ShareRecord).
	/// </summary>
	public class __858759479 : __1613773853 { public __858759479() : base(typeof(Data.FileSystemVShellDB.ShareRecord)) { } }

	/// <summary>
	/// The filter root of entity kind 27, "fileemail" (FileEmail).
	/// </summary>
	public class __719151643 : __1613773853 { public __719151643() : base(typeof(Data.FileSystemVShellDB.FileEmail)) { } }

	/// <summary>
	/// The filter root of entity kind 28, "fileexecutable" (FileExecutable).
	/// </summary>
	public class _1453755215 : __1613773853 { public _1453755215() : base(typeof(Data.FileSystemVShellDB.FileExecutable)) { } }

	/// <summary>
	/// The filter root of entity kind 29, "fileexecutablehandler" (FileExecutableHandler).
	/// </summary>
	public class __1944856872 : __1613773853 { public __1944856872() : base(typeof(Data.FileSystemVShellDB.FileExecutableHandler)) { } }

	/// <summary>
	/// The filter root of entity kind 30, "fileimage" (FileImage).
	/// </summary>
	public class _1567595238 : __1613773853 { public _1567595238() : base(typeof(Data.FileSystemVShellDB.FileImage)) { } }

	/// <summary>
	/// The filter root of entity kind 31, "fileimageexif" (FileImageExif).
	/// </summary>
	public class _1259147586 : __1613773853 { public _1259147586() : base(typeof(Data.FileSystemVShellDB.FileImageExif)) { } }

	/// <summary>
	/// The filter root of entity kind 32, "filelibrary" (FileLibrary).
	/// </summary>
	public class __137555791 : __1613773853 { public __137555791() : base(typeof(Data.FileSystemVShellDB.FileLibrary)) { } }

	/// <summary>
	/// The filter root of entity kind 33, "filelibraryhandler" (FileLibraryHandler2).
	/// </summary>
	public class _1500509515 : __1613773853 { public _1500509515() : base(typeof(Data.FileSystemVShellDB.FileLibraryHandler2)) { } }

	/// <summary>
	/// The filter root of entity kind 34, "filelink" (TagRecord).
	/// </summary>
	public class __1237148814 : __1613773853 { public __1237148814() : base(typeof(Data.FileSystemVShellDB.TagRecord)) { } }

	/// <summary>
	/// The filter root of entity kind 35, "filemediastream" (FileMediaStream2).
	/// </summary>
	public class __900528125 : __1613773853 { public __900528125() : base(typeof(Data.FileSystemVShellDB.FileMediaStream2)) { } }

	/// <summary>
	/// The filter root of entity kind 36, "filemessage" (FileMessage).
	/// </summary>
	public class _1609889099 : __1613773853 { public _1609889099() : base(typeof(Data.FileSystemVShellDB.FileMessage)) { } }

	/// <summary>
	/// The filter root of entity kind 37, "filemicrosoftoffice" (FileMicrosoftOffice).
	/// </summary>
	public class _1011400315 : __1613773853 { public _1011400315() : base(typeof(Data.FileSystemVShellDB.FileMicrosoftOffice)) { } }

	/// <summary>
	/// The filter root of entity kind 38, "filenode" (PermissionRecord).
	/// </summary>
	public class _1778670975 : __1613773853
	{
		public _1778670975() : base(typeof(Data.FileSystemVShellDB.PermissionRecord)) { }

		/// <summary>
		/// The text indexing provider that the shell hands in (API.SetTextIndexingProvider), for the whole process.
		/// </summary>
		public static __1410256358._1111892649 _1229608913;
	}

	/// <summary>
	/// The filter root of entity kind 39, "filenodedatastream" (FileNodeDataStream).
	/// </summary>
	public class _986328739 : __1613773853 { public _986328739() : base(typeof(Data.FileSystemVShellDB.FileNodeDataStream)) { } }

	/// <summary>
	/// The filter root of entity kind 40, "filenote" (FileNote).
	/// </summary>
	public class _396015938 : __1613773853 { public _396015938() : base(typeof(Data.FileSystemVShellDB.FileNote)) { } }

	/// <summary>
	/// The filter root of entity kind 41, "filesystype" (FileSystemTypeRecord).
	/// </summary>
	public class _1456829666 : __1613773853 { public _1456829666() : base(typeof(Data.FileSystemVShellDB.FileSystemTypeRecord)) { } }

	/// <summary>
	/// The filter root of entity kind 42, "filevectorgraphic" (ConfigEntry).
	/// </summary>
	public class _1954612334 : __1613773853 { public _1954612334() : base(typeof(Data.FileSystemVShellDB.ConfigEntry)) { } }

	/// <summary>
	/// The filter root of entity kind 43, "filevideostream" (FileVideoStream2).
	/// </summary>
	public class __703360711 : __1613773853 { public __703360711() : base(typeof(Data.FileSystemVShellDB.FileVideoStream2)) { } }

	/// <summary>
	/// The filter root of entity kind 44, "fileweburl" (FileWebUrl2).
	/// </summary>
	public class _1913659182 : __1613773853 { public _1913659182() : base(typeof(Data.FileSystemVShellDB.FileWebUrl2)) { } }

	/// <summary>
	/// The filter root of entity kind 45, "fileweburlie" (FileWebUrlIE).
	/// </summary>
	public class __1084651131 : __1613773853 { public __1084651131() : base(typeof(Data.FileSystemVShellDB.FileWebUrlIE)) { } }

	/// <summary>
	/// The filter root of entity kind 46, "folder" (Folder2).
	/// </summary>
	public class __1645261588 : __1613773853 { public __1645261588() : base(typeof(Data.FileSystemVShellDB.Folder2)) { } }

	/// <summary>
	/// The filter root of entity kind 47, "folderentry" (FolderEntry2).
	/// </summary>
	public class __617382164 : __1613773853 { public __617382164() : base(typeof(Data.FileSystemVShellDB.FolderEntry2)) { } }

	/// <summary>
	/// The filter root of entity kind 48, "folderentryaccess" (LockRecord).
	/// </summary>
	public class __300970932 : __1613773853 { public __300970932() : base(typeof(Data.FileSystemVShellDB.LockRecord)) { } }

	/// <summary>
	/// The filter root of entity kind 49, "folderentryaccount" (FolderEntryAccount2).
	/// </summary>
	public class __959973112 : __1613773853 { public __959973112() : base(typeof(Data.FileSystemVShellDB.FolderEntryAccount2)) { } }

	/// <summary>
	/// The filter root of entity kind 50, "folderentrynote" (AuditRecord).
	/// </summary>
	public class __977221536 : __1613773853 { public __977221536() : base(typeof(Data.FileSystemVShellDB.AuditRecord)) { } }

	/// <summary>
	/// The filter root of entity kind 51, "folderlink" (NoteRecord).
	/// </summary>
	public class _263399443 : __1613773853 { public _263399443() : base(typeof(Data.FileSystemVShellDB.NoteRecord)) { } }

	/// <summary>
	/// The filter root of entity kind 52, "foldernote" (FolderNote).
	/// </summary>
	public class _177598093 : __1613773853 { public _177598093() : base(typeof(Data.FileSystemVShellDB.FolderNote)) { } }

	/// <summary>
	/// The filter root of entity kind 53, "folderroot" (FolderRoot).
	/// </summary>
	public class __1410077832 : __1613773853 { public __1410077832() : base(typeof(Data.FileSystemVShellDB.FolderRoot)) { } }

	/// <summary>
	/// The filter root of entity kind 54, "globalidentity" (GlobalIdentity).
	/// </summary>
	public class _32661604 : __1613773853 { public _32661604() : base(typeof(Data.FileSystemVShellDB.GlobalIdentity)) { } }

	/// <summary>
	/// The filter root of entity kind 55, "identitymap" (IdentityMap2).
	/// </summary>
	public class __1922072800 : __1613773853 { public __1922072800() : base(typeof(Data.FileSystemVShellDB.IdentityMap2)) { } }

	/// <summary>
	/// The filter root of entity kind 56, "remotesite" (RemoteSite2).
	/// </summary>
	public class _134491897 : __1613773853 { public _134491897() : base(typeof(Data.FileSystemVShellDB.RemoteSite2)) { } }

	/// <summary>
	/// The filter root of entity kind 57, "securitydomain" (SecurityDomain).
	/// </summary>
	public class __951694683 : __1613773853 { public __951694683() : base(typeof(Data.FileSystemVShellDB.SecurityDomain)) { } }

	/// <summary>
	/// The filter root of entity kind 58, "securitystorage" (SecurityStorage2).
	/// </summary>
	public class _2025095391 : __1613773853 { public _2025095391() : base(typeof(Data.FileSystemVShellDB.SecurityStorage2)) { } }

	/// <summary>
	/// The filter root of entity kind 59, "securitystoragelog" (SecurityStorageLog2).
	/// </summary>
	public class _193265341 : __1613773853 { public _193265341() : base(typeof(Data.FileSystemVShellDB.SecurityStorageLog2)) { } }

	/// <summary>
	/// The filter root of entity kind 60, "securitysystem" (SecuritySystem).
	/// </summary>
	public class __1743433754 : __1613773853 { public __1743433754() : base(typeof(Data.FileSystemVShellDB.SecuritySystem)) { } }

	/// <summary>
	/// The filter root of entity kind 61, "weburlgraph" (WebUrlGraph).
	/// </summary>
	public class _1983727516 : __1613773853 { public _1983727516() : base(typeof(Data.FileSystemVShellDB.WebUrlGraph)) { } }
}
