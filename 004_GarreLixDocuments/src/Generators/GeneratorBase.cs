using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using GarreLix.Documents.Models;

namespace GarreLix.Documents.Generators
{
	/// <summary>
	/// Base of the block generators. GeneratorOwner is the object that hosts the reader (its
	/// ReaderHost); BlockGenerator reads the media root folders from it.
	/// </summary>
	public abstract class GeneratorBase
	{
		public DependencyObject GeneratorOwner
		{
			set { OnOwnerChanged(value); }
		}

		protected abstract void OnOwnerChanged(DependencyObject owner);
	}

	/// <summary>
	/// Helpers of the generators: the heading numbers, and letting the UI thread run while a long
	/// document is generated.
	/// </summary>
	public static class NumberingHelper
	{
		/// <summary>
		/// Runs the dispatcher's pending work down to Background priority (DocumentStore.FlushDispatcher).
		/// </summary>
		public static void DoEvents(Dispatcher dispatcher)
		{
			DocumentStore.FlushDispatcher(dispatcher);
		}

		/// <summary>
		/// The number of a heading: its place among the headings of its parent, after the numbers of
		/// the headings it is nested in ("2.1").
		/// </summary>
		public static string GetNumber(DocumentNode node)
		{
			List<string> numbers = new List<string>();
			for (DocumentNode n = node; n != null && n.NodeType.Kind == NodeKind2.Heading; n = n.Parent)
			{
				int index = 1;
				if (n.Parent != null)
					foreach (DocumentNode sibling in n.Parent.Children)
					{
						if (sibling == n)
							break;
						if (sibling.NodeType.Kind == NodeKind2.Heading)
							index++;
					}
				numbers.Insert(0, index.ToString());
			}
			return string.Join(".", numbers);
		}
	}
}
