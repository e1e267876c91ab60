using System.Collections.Generic;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What a step of a sort chain keeps besides its link: the flags it is made with, the direction it
	/// sorts in when it is given none, the lambda parts it shares with its chain, the column set it
	/// belongs to (ColumnSource, whose Columns are that set's steps) and the steps it offers to follow
	/// it (Items). A step builds its Items on first read through its build hook; a column set that is
	/// handed its Items becomes their ColumnSource. Fresh steps start with default sorting disabled;
	/// a step whose default sorting is on turns it on for the steps it offers.
	/// </summary>
	public abstract class ColumnStep<TStep> where TStep : ColumnStep<TStep>
	{
		private SortContext sortContext;
		private TStep[] items;
		private bool building;

		public bool IsFileAttribute { get; set; }
		public bool IsSet { get; set; }
		public bool IsNegated { get; set; }
		public bool IsRequired { get; set; }
		public bool IsGroupOnly { get; set; }
		public bool DefaultAscending { get; set; } = true;
		public bool DisableDefaultSort { get; set; } = true;

		public SortContext SortContext
		{
			get { return sortContext ?? (sortContext = new SortContext()); }
			set { sortContext = value; }
		}

		public TStep ColumnSource { get; set; }

		public IEnumerable<TStep> Columns
		{
			get { return Items ?? Enumerable.Empty<TStep>(); }
		}

		public TStep[] Items
		{
			get
			{
				if (items == null && !building)
				{
					building = true;
					try
					{
						BuildItems();
					}
					finally
					{
						building = false;
					}
				}
				return items;
			}
			set
			{
				items = value;
				if (value == null) return;
				foreach (TStep step in value)
					if (step != null && step != this && step.ColumnSource == null) step.ColumnSource = (TStep)this;
			}
		}

		protected bool ItemsBuilt
		{
			get { return items != null; }
		}

		protected virtual void BuildColumns() { }

		/// <summary>
		/// The build hook Items runs; the step kinds whose families name it otherwise run those.
		/// </summary>
		protected virtual void BuildItems()
		{
			BuildColumns();
		}
	}
}
