/*
 * Tests DepotManager with xUnit, covering path building on in-memory depots and drive listing and
 * volume lookup on this machine's real drives. The ListDepots test also writes rows through Access
 * and deletes them afterward, so it needs the cluster database with depot and depot_disk tables,
 * and the drive tests need at least one drive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Npgsql;
using Xunit;

using PELDEBEX.ServerCluster.Database;

namespace PELDEBEX.ServerCluster.Depot.Tests
{
   public class DepotManagerTests
   {
      private const string MissingVolume = "NOSUCHVOLUME";

      [Fact]
      public void PathsJoinDriveLetterRootAndSeparator()
      {
         Depot depot = new Depot();
         // Drive letters end in a colon and roots start with a slash, so the expected path is the
         // plain concatenation plus the separator.
         depot.DepotDisks.Add(new DepotDisk { DriveLetter = "D:", Root = "/depot" });
         depot.DepotDisks.Add(new DepotDisk { DriveLetter = "E:", Root = "/backup" });

         Assert.Equal("D:/depot" + Path.DirectorySeparatorChar, DepotManager.GetPrimaryPath(depot));
         Assert.Equal("E:/backup" + Path.DirectorySeparatorChar, DepotManager.GetSecondaryPath(depot));
      }

      [Fact]
      public void PathsAreEmptyWithoutDepotDiskOrDriveLetter()
      {
         Depot depot = new Depot();
         // A null depot is included on purpose, because both path methods must return empty rather
         // than throw.
         foreach (Depot item in new[] { null, depot })
         {
            Assert.Equal(string.Empty, DepotManager.GetPrimaryPath(item));
            Assert.Equal(string.Empty, DepotManager.GetSecondaryPath(item));
         }

         // These disks have empty drive letters, as a missing volume leaves them per
         // AssertCleared, and they must still give empty paths.
         depot.DepotDisks.Add(new DepotDisk { DriveLetter = string.Empty, Root = "/depot" });
         depot.DepotDisks.Add(new DepotDisk { DriveLetter = string.Empty, Root = "/backup" });
         Assert.Equal(string.Empty, DepotManager.GetPrimaryPath(depot));
         Assert.Equal(string.Empty, DepotManager.GetSecondaryPath(depot));
      }

      [Fact]
      public void ListDiskDrivesGivesEachDriveASerialAndSize()
      {
         IList<DiskDrive> drives = DepotManager.ListDiskDrives();

         Assert.NotEmpty(drives);
         Assert.All(drives, drive =>
         {
            // Each serial must be decimal digits and not "0", because the lookups below use it as
            // the volume.
            Assert.Matches("^[0-9]+$", drive.VolumeSerialNumber);
            Assert.NotEqual("0", drive.VolumeSerialNumber);
            Assert.True(drive.TotalSpace > 0);
         });
      }

      [Fact]
      public void GetDepotDiskResolvesPresentVolumeAndClearsMissingOne()
      {
         DiskDrive drive = DepotManager.ListDiskDrives()[0];

         DepotDisk found = DepotManager.GetDepotDisk(new DepotDisk { Volume = drive.VolumeSerialNumber.ToLowerInvariant() });
         AssertResolved(drive, found);

         // When no drive matches, the stale letter and sizes on the input must be reset to empty
         // and zero, and the serial set to the volume text.
         DepotDisk missing = DepotManager.GetDepotDisk(new DepotDisk { Volume = MissingVolume, DriveLetter = "Z:", TotalSpace = 1L, FreeSpace = 1L });
         AssertCleared(missing);
      }

      [Fact]
      public void ListDepotsResolvesDisksPrimaryFirst()
      {
         DiskDrive drive = DepotManager.ListDiskDrives()[0];
         Guid id = Guid.NewGuid();
         // The missing volume gets priority 2 and is inserted first, so finding the real volume at
         // index 0 shows ordering by priority rather than by insert order.
         Execute(
            "INSERT INTO depot (id) VALUES (@id);" +
            "INSERT INTO depot_disk (depot_id, priority, volume, root) VALUES (@id, 2, @missing, '/backup'), (@id, 1, @volume, '/depot')",
            id,
            drive.VolumeSerialNumber);
         try
         {
            Depot depot = DepotManager.ListDepots().Single(item => item.Id == id);

            Assert.Equal("/depot", depot.PrimaryDisk.Root);
            AssertResolved(drive, depot.PrimaryDisk);
            Assert.Equal("/backup", depot.SecondaryDisk.Root);
            AssertCleared(depot.SecondaryDisk);
         }
         finally
         {
            // Only the depot row is deleted, and its depot_disk rows are removed only if the
            // schema cascades the delete.
            Execute("DELETE FROM depot WHERE id = @id", id, drive.VolumeSerialNumber);
         }
      }

      private static void AssertResolved(DiskDrive drive, DepotDisk disk)
      {
         Assert.Equal(drive.DriveLetter, disk.DriveLetter);
         Assert.Equal(drive.VolumeSerialNumber, disk.VolumeSerialNumber);
         Assert.Equal(drive.TotalSpace, disk.TotalSpace);
         // Free space may change between the two reads, so only the range from 1 to the total is
         // checked.
         Assert.InRange(disk.FreeSpace, 1L, disk.TotalSpace);
      }

      private static void AssertCleared(DepotDisk disk)
      {
         Assert.Equal(string.Empty, disk.DriveLetter);
         Assert.Equal(MissingVolume, disk.VolumeSerialNumber);
         Assert.Equal(0L, disk.TotalSpace);
         Assert.Equal(0L, disk.FreeSpace);
      }

      /// <summary>
      /// Binds all three parameters for any statement, whether it uses them or not, and each call
      /// opens and disposes its own connection.
      /// </summary>
      private static void Execute(string sql, Guid id, string volume)
      {
         using Access access = Access.NewAccess(IoCouple.WRITE);
         using NpgsqlCommand command = new NpgsqlCommand(sql, access.Connection);
         command.Parameters.AddWithValue("id", id);
         command.Parameters.AddWithValue("missing", MissingVolume);
         command.Parameters.AddWithValue("volume", volume);
         command.ExecuteNonQuery();
      }
   }
}
