/*
 * Supplies an association provider whose two sync overrides ignore the change action, entity set
 * and list passed in, and only report success through the ref result.
 */
namespace GarreLix.FileSystem.VShell.DataProviders
{
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System.Collections.Generic;
    using System.Data.Linq;
    using ChangeAction = GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeAction;
    using System.Windows;

    public class AssociationDataProvider : AssociationProviderBase
    {

        public override void SyncAssociations(ChangeAction changeAction, EntitySet<AssociatedEntity> entities, List<AssociatedEntity> entityList, ref HandlingResult result)
        {
            // Overwrites any result the caller passed in, including an earlier failure.
            result = HandlingResult.Succeeded;
        }

        /// <summary>
        /// The entity set is passed by ref yet is never reassigned.
        /// </summary>
        public override void SyncAssociationsByRef(ChangeAction changeAction, ref EntitySet<AssociatedEntity> entities, List<AssociatedEntity> entityList, ref HandlingResult result)
        {
            result = HandlingResult.Succeeded;
        }
    }

}
