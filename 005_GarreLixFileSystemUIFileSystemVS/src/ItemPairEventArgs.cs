/*
 * Carries two FilterValue items, exposed as FirstItem and SecondItem, through an event.
 */
using System;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// Both items start null and are set by the sender after the parameterless constructor runs.
	/// </summary>
	public class ItemPairEventArgs : EventArgs
	{
		private FilterValue firstItem;
		private FilterValue secondItem;

		public ItemPairEventArgs()
		{
		}

		public FilterValue FirstItem
		{
			get => firstItem;

			set => firstItem = value;
		}

		public FilterValue SecondItem
		{
			get => secondItem;

			set => secondItem = value;
		}
	}
}
