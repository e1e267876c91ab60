/*
 * Defines the abstract base for record entities. Subclasses supply the stored text, number, date
 * and tick properties and the four read-only links. This part adds copying and change-flag
 * handling on top of ScriptibleEntity. Children is routed to ChildReferences, and the change-flag
 * members map onto the inherited visit state. As a result, ResetVisited clears this record's flag
 * and count, then the flags of each child that is a ChangeSender.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    public abstract partial class RecordBase : ScriptibleEntity
    {
        public abstract event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        public abstract event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public abstract string Name
        {
            get;
            set;
        }

        public abstract string Label
        {
            get;
            set;
        }

        public abstract string Description
        {
            get;
            set;
        }

        public abstract string Category
        {
            get;
            set;
        }

        public abstract string Reference
        {
            get;
            set;
        }

        public abstract string Comment
        {
            get;
            set;
        }

        public abstract int Priority
        {
            get;
            set;
        }

        public abstract string Owner
        {
            get;
            set;
        }

        public abstract System.Nullable<System.DateTime> CreatedOn
        {
            get;
            set;
        }

        public abstract string Notes
        {
            get;
            set;
        }

        public abstract System.Nullable<double> Score
        {
            get;
            set;
        }

        public abstract System.Nullable<long> StartTicks
        {
            get;
            set;
        }

        public abstract System.Nullable<long> EndTicks
        {
            get;
            set;
        }

        /// <summary>
        /// The four links are read-only here and CopyTo does not copy them, so a copy keeps its own
        /// related records.
        /// </summary>
        public abstract CategoryBase PrimaryLink
        {
            get;
        }

        public abstract KeyValueBase SecondaryLink
        {
            get;
        }

        public abstract RecordBase ParentLink
        {
            get;
        }

        public abstract AccessRecordBase ExtraLink
        {
            get;
        }

        // FolderEntry2 keeps its child list under ChildReferences, because its Children is the child-entry association.
        public override ScriptibleEntity[] Children { get { return ChildReferences; } set { ChildReferences = value; } }

        /// <summary>
        /// The default returns a fresh empty array and ignores assignments, so a subclass that does
        /// not override this reports no children and ResetVisited has none to clear.
        /// </summary>
        public virtual ScriptibleEntity[] ChildReferences { get { return new ScriptibleEntity[0]; } set { } }

        // The change-flag names of this version stand for the visit flag, count, children and base-state copy.
        public bool IsChanged { get { return IsVisited; } set { IsVisited = value; } }
        public int ChangeCount { get { return visitCount; } set { visitCount = value; } }
        /// <summary>
        /// Builds a new array on each read, keeping only children that are ChangeSender; OfType
        /// also drops null entries.
        /// </summary>
        public ChangeSender[] ChangedChildren { get { return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<ChangeSender>(Children)); } }
        protected void CopyStateTo(ScriptibleEntity other) { CopyBaseStateTo(other); }

        public bool HasSameName(RecordBase other)
        {
            // Plain string equality, case-sensitive and ordinal, where two null names count as
            // equal; other must not be null.
            return 
				this.Name == other.Name;
        }

        public virtual void CopyTo(RecordBase other)
        {
            // Base state goes first, then each settable value in declaration order, while the
            // links of other are left as they are.
            this.CopyStateTo(other);
            other.Name = this.Name;
            other.Label = this.Label;
            other.Description = this.Description;
            other.Category = this.Category;
            other.Reference = this.Reference;
            other.Comment = this.Comment;
            other.Priority = this.Priority;
            other.Owner = this.Owner;
            other.CreatedOn = this.CreatedOn;
            other.Notes = this.Notes;
            other.Score = this.Score;
            other.StartTicks = this.StartTicks;
            other.EndTicks = this.EndTicks;
        }

        public override void ResetVisited()
        {
            // A record not marked as changed returns at once, so its children's flags are not
            // cleared here even if they are set.
            if (this.IsChanged) {
                this.IsChanged = false;
                this.ChangeCount = 0;
                ChangeSender[] children = this.ChangedChildren;
                foreach (ChangeSender child in children) {
                    child.ClearChangeFlags();
                }
            }
        }
    }
}
