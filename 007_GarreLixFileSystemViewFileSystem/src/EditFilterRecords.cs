namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	// The two record generations of each entity kind that API.EditFilter hands its filter dialog (the record type the
	// dialog builds its expression tree over), chosen by the hub's switch _1979174488.__1809079725: with the switch on,
	// the kind's mapped LINQ to SQL record (the type its filter root's grammar is over); with it off, the kind's other
	// generation, the data-contract record of the same table (006 pairs the two), whose members mostly carry the
	// same names: the dialog's output reads them by name (FilterExpression.GetExpressionTree), and fails for a field
	// that generation lacks or types otherwise (e.g. FileId of most file records).
	// Each joins its record by deriving from it and adds nothing; none is mapped, so the data context never sees them.
	// Our choice: the switch's "on" is the mapped generation; where a kind has one generation only (filenode,
	// filevectorgraphic) both names derive from it.

	// Kind 1, "accessaccount".
	public class _1185499956 : AccessAccount2 { }
	public class _2016555438 : AccessAccount { }

	// Kind 2, "accessaccountdomain".
	public class _1718287007 : AccessAccountDomain2 { }
	public class __332961786 : AccessAccountDomain { }

	// Kind 3, "accessidentity".
	public class __171108960 : Accessor { }
	public class _574974268 : AccessIdentity { }

	// Kind 4, "accessrole".
	public class _1033064854 : AccessRole2 { }
	public class _279003035 : AccessRole { }

	// Kind 5, "accesssecurity".
	public class __1446290718 : DocumentRecord { }
	public class _855872210 : AccessSecurityRecord { }

	// Kind 6, "accesssecuritydomain".
	public class __1071430194 : AccessSecurityDomain { }
	public class _405630810 : AccessSecurityDomain2 { }

	// Kind 7, "accountsystem".
	public class __1217912032 : AccountSystem { }
	public class _356361818 : AccountSystem2 { }

	// Kind 8, "applcontext".
	public class __1339957718 : ApplContext { }
	public class _406516281 : ApplContext2 { }

	// Kind 9, "applentry".
	public class _914807528 : ApplEntry2 { }
	public class __179064015 : ApplEntry { }

	// Kind 10, "dataprocapplication".
	public class _1655601941 : DataProcApplication { }
	public class _537958774 : ApplicationEntity { }

	// Kind 11, "entrycategory".
	public class _148639288 : EntryCategory { }
	public class _1661354017 : CategoryEntry { }

	// Kind 12, "fileapplication".
	public class __229642200 : FileApplication2 { }
	public class __904503934 : FileApplication { }

	// Kind 13, "fileaudiostream".
	public class __1550074313 : FileAudioStream { }
	public class _985103517 : FileAudioStream2 { }

	// Kind 14, "filebackup".
	public class _1715147197 : FileBackup2 { }
	public class _2102545719 : FileBackup { }

	// Kind 15, "filebackupdomain".
	public class _556420123 : VersionRecord { }
	public class __964232948 : FileBackupDomain { }

	// Kind 16, "filebackupstore".
	public class __1593269012 : FileBackupStore { }
	public class _637210049 : FileBackupStore2 { }

	// Kind 17, "filebrowseable".
	public class __829143411 : FileBrowseable { }
	public class __737762333 : FileBrowseable2 { }

	// Kind 18, "filecustomappdata".
	public class _2034286466 : FileCustomAppData2 { }
	public class __888763683 : FileCustomAppData { }

	// Kind 19, "filecustomaudiohandler".
	public class _92984745 : FileCustomAudioHandler2 { }
	public class __1403561860 : FileCustomAudioHandler { }

	// Kind 20, "filecustomaudiostream".
	public class __1689540367 : FileCustomAudioStream { }
	public class _1811689686 : FileCustomAudioStream2 { }

	// Kind 21, "filecustomdatahandler".
	public class __1975898184 : FileCustomDataHandler { }
	public class _1181817410 : FileCustomDataHandler2 { }

	// Kind 22, "filecustomimagehandler".
	public class __341635634 : FileCustomImageHandler { }
	public class _1251931857 : CustomImageHandler { }

	// Kind 23, "filecustomvideohandler".
	public class _423627726 : FileCustomVideoHandler { }
	public class __587677942 : CustomVideoHandler { }

	// Kind 24, "filecustomvideostream".
	public class _1056720046 : FileCustomVideoStream2 { }
	public class __507045230 : FileCustomVideoStream { }

	// Kind 25, "filecustomweburlhandler".
	public class _186213758 : WebUrlHandler { }
	public class _296638910 : FileCustomWebUrlHandler { }

	// Kind 26, "filedatafeedagent".
	public class _692158526 : ShareRecord { }
	public class _535251206 : FileDataFeedAgent { }

	// Kind 27, "fileemail".
	public class _1326179380 : FileEmail { }
	public class _1534190107 : FileEMail { }

	// Kind 28, "fileexecutable".
	public class __1755859600 : FileExecutable { }
	public class _897935673 : FileExecutable2 { }

	// Kind 29, "fileexecutablehandler".
	public class __1234067097 : FileExecutableHandler { }
	public class _731044331 : FileExecutableHandler2 { }

	// Kind 30, "fileimage".
	public class __1262166478 : FileImage { }
	public class _60699136 : FileImage2 { }

	// Kind 31, "fileimageexif".
	public class __364826735 : FileImageExif { }
	public class _123051191 : FileImageExif2 { }

	// Kind 32, "filelibrary".
	public class __1892536178 : FileLibrary { }
	public class __1752484777 : FileLibrary2 { }

	// Kind 33, "filelibraryhandler".
	public class _1604910924 : FileLibraryHandler2 { }
	public class _1971594237 : FileLibraryHandler { }

	// Kind 34, "filelink".
	public class __24763530 : TagRecord { }
	public class _90646663 : FileLink { }

	// Kind 35, "filemediastream".
	public class _377929452 : FileMediaStream2 { }
	public class __1712978981 : FileMediaStream { }

	// Kind 36, "filemessage".
	public class __707165818 : FileMessage { }
	public class _237218590 : FileMessage2 { }

	// Kind 37, "filemicrosoftoffice".
	public class _1656397094 : FileMicrosoftOffice { }
	public class __995711776 : OfficeFile { }

	// Kind 38, "filenode".
	public class __415678432 : PermissionRecord { }
	public class __1706816297 : PermissionRecord { }

	// Kind 39, "filenodedatastream".
	public class _1869116189 : FileNodeDataStream { }
	public class _700904432 : FileDataStream { }

	// Kind 40, "filenote".
	public class __29304698 : FileNote { }
	public class _952761744 : FileNote2 { }

	// Kind 41, "filesystype".
	public class __1729126986 : FileSystemTypeRecord { }
	public class _612509332 : FileSystemFolder { }

	// Kind 42, "filevectorgraphic".
	public class _149743565 : ConfigEntry { }
	public class __1923532010 : ConfigEntry { }

	// Kind 43, "filevideostream".
	public class __1429889544 : FileVideoStream2 { }
	public class __1613512438 : FileVideoStream { }

	// Kind 44, "fileweburl".
	public class _21741426 : FileWebUrl2 { }
	public class _486677094 : FileWebUrl { }

	// Kind 45, "fileweburlie".
	public class _986933012 : FileWebUrlIE { }
	public class __819595019 : FileWebUrlIe { }

	// Kind 46, "folder".
	public class _2126826182 : Folder2 { }
	public class __1873541159 : Folder { }

	// Kind 47, "folderentry".
	public class _819156933 : FolderEntry2 { }
	public class __2076189705 : FolderEntry { }

	// Kind 48, "folderentryaccess".
	public class __2028152591 : LockRecord { }
	public class _1953709719 : FolderEntryAccess { }

	// Kind 49, "folderentryaccount".
	public class __1630601765 : FolderEntryAccount2 { }
	public class __2006312212 : FolderEntryAccount { }

	// Kind 50, "folderentrynote".
	public class __612869247 : AuditRecord { }
	public class __740542410 : FolderEntryNote { }

	// Kind 51, "folderlink".
	public class __1652587840 : NoteRecord { }
	public class _1183005907 : FolderLink { }

	// Kind 52, "foldernote".
	public class __680647526 : FolderNote { }
	public class _308124726 : FolderNote2 { }

	// Kind 53, "folderroot".
	public class __1686675341 : FolderRoot { }
	public class _549854813 : FolderRoot2 { }

	// Kind 54, "globalidentity".
	public class __1104573715 : GlobalIdentity { }
	public class _1984591984 : GlobalIdentity2 { }

	// Kind 55, "identitymap".
	public class _2100209256 : IdentityMap2 { }
	public class __272070248 : IdentityMap { }

	// Kind 56, "remotesite".
	public class __1380404588 : RemoteSite2 { }
	public class __1700616373 : RemoteSite { }

	// Kind 57, "securitydomain".
	public class __627103119 : SecurityDomain { }
	public class __493918574 : SecurityDomain2 { }

	// Kind 58, "securitystorage".
	public class _1656143346 : SecurityStorage2 { }
	public class __688624751 : SecurityStorage { }

	// Kind 59, "securitystoragelog".
	public class _2044481651 : SecurityStorageLog2 { }
	public class _731089975 : SecurityStorageLog { }

	// Kind 60, "securitysystem".
	public class _629848755 : SecuritySystem { }
	public class _1522825215 : SecuritySystem2 { }

	// Kind 61, "weburlgraph".
	public class _573555891 : WebUrlGraph { }
	public class _102666058 : WebUrlGraph2 { }

}
