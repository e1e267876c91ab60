namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// The base of a plug-in step's settings (ProcessSettings): the plug-in entry it is copied from
	/// (ShellEntry.CopyTo sets the entry's ID, texts, data and its protected isSequentialRequired on the copy,
	/// which it can only do on a ShellEntry), with that flag read as the step's SequentialMandatory.
	/// </summary>
	public class DependencyObjectBase : ShellEntry
	{
		public bool SequentialMandatory
		{
			get { return isSequentialRequired; }
			set { isSequentialRequired = value; }
		}
	}
}
