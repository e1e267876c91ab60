/*
 * Finds or creates the DirectoryItem for a drive and keeps it in the caller's set. It searches
 * three places in turn: the passed entries, then EntryStore._1122529738, then
 * EntryStore._515565006. When nothing matches, it builds an item from the drive's root directory
 * and records it as changed. An item that is already in the set is refreshed instead.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Data.Linq;


using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public class VShellDriveProvider : DataProviderBase
    {
        public override void ResolveDriveEntry(DriveEntry source, EntitySet<DirectoryItem> entries, List<DirectoryItem> changed, ref HandlingResult result)
        {
            DriveInfo drive = new DriveInfo(source.__1554702445);

            // SingleOrDefault throws if two items share the same __1554702445, and items with a
            // null _1140664790 are skipped before they are dereferenced.
            var d = entries.Where(dx => dx._1140664790 != null &&  dx._1140664790.__1554702445 == source.__1554702445).SingleOrDefault();
            if (d == null)
            {
                d = FileSystemVShellDataContext.EntryStore._1122529738.Where(dx => dx._1140664790 != null && dx._1140664790.__1554702445 == source.__1554702445).SingleOrDefault();
                if (d == null)
                {
                    d = FileSystemVShellDataContext.EntryStore._515565006.Where(dx => dx._1140664790 != null &&  dx._1140664790.__1554702445 == source.__1554702445).SingleOrDefault();
                    if (d == null)
                    {

                        d = new DirectoryItem()
                        {
                            _1103362735 = false,
                            __1267499714 = DataContext.ShouldSubmit,
                            _2038906551 = source._2038906551,
                            _1140664790 = source,
                            _935924381 = Guid.NewGuid().ToString()
                        };
                        DataContext.FillFileEntry(d, drive.RootDirectory);
                        d.__1866732736 = "";

                        changed.Add(d);
                        if (DataContext.ShouldSubmit)
                            FileSystemVShellDataContext.EntryStore._1122529738.InsertOnSubmit(d);
                        FileSystemVShellDataContext.EntryStore._515565006.Add(d);
                    }
                }
                // An item found in either store joins the set without being added to changed.
                entries.Add(d);
            }
            else
            {
                // Refreshes the entry of the set that matched the drive above.
                if (DataContext.RefreshFileEntry(d, drive.RootDirectory))
                    changed.Add(d);
            }
            // Every path that returns reports Success, and exceptions from DriveInfo or
            // SingleOrDefault propagate instead.
            result = HandlingResult.Success;
        }
    }
}
