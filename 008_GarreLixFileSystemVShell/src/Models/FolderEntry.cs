using System;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// A group of a shell node's set (DispatchedOperation.Entries): a page of its nodes, with the set it belongs
	/// to (held weakly). The set makes one per group of the grouped record set it was read from.
	/// </summary>
	public class FolderEntry : PageItem
	{
		WeakReference _operationRef = null;

		public FolderEntry()
		{
		}

		public FolderEntry(DispatchedOperation operation)
		{
			Operation = operation;
		}

		public DispatchedOperation Operation
		{
			get { return _operationRef == null ? null : _operationRef.Target as DispatchedOperation; }
			set { _operationRef = value == null ? null : new WeakReference(value); }
		}

		/// <summary>
		/// The entry is read when its set is.
		/// </summary>
		public override bool IsPopulated
		{
			get
			{
				DispatchedOperation operation = Operation;
				return operation != null && operation.IsPopulated;
			}
		}
	}
}
