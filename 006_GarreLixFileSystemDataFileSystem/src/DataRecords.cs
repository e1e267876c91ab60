namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	/// <summary>
	/// The RecordBase of the UI layer's (005) records: each field holds its value and a write raises
	/// PropertyChanging before and PropertyChanged after it, as FolderEntry's fields do. The records
	/// written from the UI layer's callers (DataRecords.*.cs) derive from it and add their own columns.
	/// </summary>
	public abstract class TableRecord : RecordBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private string name;
		private string label;
		private string description;
		private string category;
		private string reference;
		private string comment;
		private int priority;
		private string owner;
		private Nullable<DateTime> createdOn;
		private string notes;
		private Nullable<double> score;
		private Nullable<long> startTicks;
		private Nullable<long> endTicks;
		private ScriptibleEntity[] parents = new ScriptibleEntity[0];

		public override event PropertyChangingEventHandler PropertyChanging;

		public override event PropertyChangedEventHandler PropertyChanged;

		protected virtual void RaisePropertyChanging()
		{
			if (this.PropertyChanging != null)
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Writes a field: an equal value raises nothing; otherwise Changing is raised before the write
		/// and Changed, with the property's name, after it.
		/// </summary>
		protected void SetValue<T>(ref T field, T value, string propertyName)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
			{
				return;
			}
			this.RaisePropertyChanging();
			field = value;
			this.RaisePropertyChanged(propertyName);
		}

		public override string Name
		{
			get { return this.name; }
			set { this.SetValue(ref this.name, value, "Name"); }
		}

		public override string Label
		{
			get { return this.label; }
			set { this.SetValue(ref this.label, value, "Label"); }
		}

		public override string Description
		{
			get { return this.description; }
			set { this.SetValue(ref this.description, value, "Description"); }
		}

		public override string Category
		{
			get { return this.category; }
			set { this.SetValue(ref this.category, value, "Category"); }
		}

		public override string Reference
		{
			get { return this.reference; }
			set { this.SetValue(ref this.reference, value, "Reference"); }
		}

		public override string Comment
		{
			get { return this.comment; }
			set { this.SetValue(ref this.comment, value, "Comment"); }
		}

		public override int Priority
		{
			get { return this.priority; }
			set { this.SetValue(ref this.priority, value, "Priority"); }
		}

		public override string Owner
		{
			get { return this.owner; }
			set { this.SetValue(ref this.owner, value, "Owner"); }
		}

		public override Nullable<DateTime> CreatedOn
		{
			get { return this.createdOn; }
			set { this.SetValue(ref this.createdOn, value, "CreatedOn"); }
		}

		public override string Notes
		{
			get { return this.notes; }
			set { this.SetValue(ref this.notes, value, "Notes"); }
		}

		public override Nullable<double> Score
		{
			get { return this.score; }
			set { this.SetValue(ref this.score, value, "Score"); }
		}

		public override Nullable<long> StartTicks
		{
			get { return this.startTicks; }
			set { this.SetValue(ref this.startTicks, value, "StartTicks"); }
		}

		public override Nullable<long> EndTicks
		{
			get { return this.endTicks; }
			set { this.SetValue(ref this.endTicks, value, "EndTicks"); }
		}

		/// <summary>
		/// These records hold no category, key-value, parent or access record of RecordBase's links.
		/// </summary>
		public override CategoryBase PrimaryLink
		{
			get { return null; }
		}

		public override KeyValueBase SecondaryLink
		{
			get { return null; }
		}

		public override RecordBase ParentLink
		{
			get { return null; }
		}

		public override AccessRecordBase ExtraLink
		{
			get { return null; }
		}

		/// <summary>
		/// The record's name, as FolderEntry's; a record with a mapped key returns that key.
		/// </summary>
		public override string EntityKey
		{
			get { return this.Name; }
		}

		/// <summary>
		/// The records a loader attached this one under; null resets the list to empty.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get { return this.parents; }
			set { this.parents = value ?? new ScriptibleEntity[0]; }
		}

		public override void DetachFromParents()
		{
			this.parents = new ScriptibleEntity[0];
		}
	}
}
