namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// The record a shell node set stands for (DispatchedOperation.Record): marking it not loaded has the set
	/// read again. Our choice of an interface, as the hub reads it as records of its own kinds (StoreKinds).
	/// </summary>
	public interface ISetRecord
	{
		void SetLoaded(bool loaded);
	}
}
