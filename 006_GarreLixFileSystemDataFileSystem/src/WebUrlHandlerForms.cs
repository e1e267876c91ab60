namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq.Mapping;

	// The two other forms of the web-url handler row (FileRecord10) map FileSys.FileCustomWebUrlHandler too: LINQ to
	// SQL maps only the columns that the mapped class itself declares, so each re-states FileRecord10's columns.

	public partial class ApplicationRecord2
	{
		[Column(Name="[ApplicationID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplicationId { get { return base.ApplicationId; } set { base.ApplicationId = value; } }
		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId { get { return base.FileId; } set { base.FileId = value; } }
		[Column(Name="[AssocWeight]", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override double? AssocWeight { get { return base.AssocWeight; } set { base.AssocWeight = value; } }
		[Column(Name="[CmdLineParameters]", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string CmdLineParameters { get { return base.CmdLineParameters; } set { base.CmdLineParameters = value; } }
		[Column(Name="[RunAsAdmin]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? RunAsAdmin { get { return base.RunAsAdmin; } set { base.RunAsAdmin = value; } }
	}

	public partial class DirectoryRecord
	{
		[Column(Name="[ApplicationID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplicationId { get { return base.ApplicationId; } set { base.ApplicationId = value; } }
		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId { get { return base.FileId; } set { base.FileId = value; } }
		[Column(Name="[AssocWeight]", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override double? AssocWeight { get { return base.AssocWeight; } set { base.AssocWeight = value; } }
		[Column(Name="[CmdLineParameters]", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string CmdLineParameters { get { return base.CmdLineParameters; } set { base.CmdLineParameters = value; } }
		[Column(Name="[RunAsAdmin]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? RunAsAdmin { get { return base.RunAsAdmin; } set { base.RunAsAdmin = value; } }
	}
}
