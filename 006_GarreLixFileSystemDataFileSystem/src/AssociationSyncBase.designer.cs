namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    #region Extensibility Method Definitions
    /// <summary>
    ///    This class provides extensibility methods.
    /// </summary>
    public abstract class AssociationSyncBase
    {

        public virtual void AttachChildRecordOne(Node entity, System.Data.Linq.EntitySet<ChangeItem01> items, System.Collections.Generic.List<ChangeItem01> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachChildRecordOneByRef(Node entity, ref System.Data.Linq.EntitySet<ChangeItem01> items, System.Collections.Generic.List<ChangeItem01> changes, ref HandlingResult result)
        {
        }

        public virtual void DetachChildRecordOne(Node entity, System.Data.Linq.EntitySet<ChangeItem01> items, System.Collections.Generic.List<ChangeItem01> changes, ref HandlingResult result)
        {
        }

        public virtual void DetachChildRecordOneByRef(Node entity, ref System.Data.Linq.EntitySet<ChangeItem01> items, System.Collections.Generic.List<ChangeItem01> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachChildRecordTwo(Node entity, System.Data.Linq.EntitySet<ChildRecordTwo> items, System.Collections.Generic.List<ChildRecordTwo> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachChildRecordTwoByRef(Node entity, ref System.Data.Linq.EntitySet<ChildRecordTwo> items, System.Collections.Generic.List<ChildRecordTwo> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachChildRecordThree(Node entity, System.Data.Linq.EntitySet<ChildRecordThree> items, System.Collections.Generic.List<ChildRecordThree> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachChildRecordThreeByRef(Node entity, ref System.Data.Linq.EntitySet<ChildRecordThree> items, System.Collections.Generic.List<ChildRecordThree> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachChildRecordFour(Node entity, System.Data.Linq.EntitySet<ChangeItem07> items, System.Collections.Generic.List<ChangeItem07> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachChildRecordFourByRef(Node entity, ref System.Data.Linq.EntitySet<ChangeItem07> items, System.Collections.Generic.List<ChangeItem07> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachChildRecordFive(Node entity, System.Data.Linq.EntitySet<ChangeItem09> items, System.Collections.Generic.List<ChangeItem09> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachChildRecordFiveByRef(Node entity, ref System.Data.Linq.EntitySet<ChangeItem09> items, System.Collections.Generic.List<ChangeItem09> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachNode(Node entity, System.Data.Linq.EntitySet<Node> items, System.Collections.Generic.List<Node> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachNodeByRef(Node entity, ref System.Data.Linq.EntitySet<Node> items, System.Collections.Generic.List<Node> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachChildRecordSix(Node entity, System.Data.Linq.EntitySet<ChildRecordSix> items, System.Collections.Generic.List<ChildRecordSix> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachChildRecordSixByRef(Node entity, ref System.Data.Linq.EntitySet<ChildRecordSix> items, System.Collections.Generic.List<ChildRecordSix> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachChildRecordSeven(Node entity, System.Data.Linq.EntitySet<ChildRecordSeven> items, System.Collections.Generic.List<ChildRecordSeven> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachChildRecordSevenByRef(Node entity, ref System.Data.Linq.EntitySet<ChildRecordSeven> items, System.Collections.Generic.List<ChildRecordSeven> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachChildRecordEight(Node entity, System.Data.Linq.EntitySet<ChildRecordEight> items, System.Collections.Generic.List<ChildRecordEight> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachChildRecordEightByRef(Node entity, ref System.Data.Linq.EntitySet<ChildRecordEight> items, System.Collections.Generic.List<ChildRecordEight> changes, ref HandlingResult result)
        {
        }
    }
    #endregion
}
