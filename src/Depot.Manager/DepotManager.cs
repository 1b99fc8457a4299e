/*
 * Builds the in-memory view of depots by joining their database records with the drives present on
 * this machine right now. ListDiskDrives takes a snapshot of ready fixed and removable drives,
 * with space, label and volume serial number. ListDepots reads every depot and its disks through
 * one Access and matches each disk to that snapshot by serial number, or to the running assembly's
 * drive when the stored volume is blank. A matched disk takes the drive's letter and space
 * figures; an unmatched one gets an empty letter and zero space. The path helpers then turn a
 * disk's letter and Root into a directory path, returning an empty string when the disk is
 * unavailable.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Microsoft.Extensions.Logging;

using PELDEBEX.Utils.Common;
using PELDEBEX.ServerCluster.Database;
using WindowsVolumeInterop;

namespace PELDEBEX.ServerCluster.Depot
{
   public class DepotManager
   {
      private static readonly ILogger logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

      /// <summary>
      /// The purpose of this method is to return a list of depots.
      /// </summary>
      public static IList<Depot> ListDepots()
      {
         // Drives are enumerated once, before any depot is read, so every depot is matched against
         // the same snapshot.
         IList<DiskDrive> diskDrives = ListDiskDrives();
         using Access access = Access.NewAccess(IoCouple.WRITE);
         IList<Depot> list = DepotOps.ReadAll(access);

         foreach (Depot item in list)
         {
            // The depot's DepotDisks are replaced with the rows stored for its Id, already
            // resolved against the drive snapshot.
            item.DepotDisks = ReadDepotDisks(access, item.Id, diskDrives);
         }

         return list;
      }


      public static IList<DiskDrive> ListDiskDrives()
      {
         DriveInfo[] allDrives = DriveInfo.GetDrives();
         IList<DiskDrive> result = new List<DiskDrive>();
         foreach (DriveInfo driveInfo in allDrives)
         {
            if (driveInfo.IsReady)
            {
               if (driveInfo.DriveType == DriveType.Removable || driveInfo.DriveType == DriveType.Fixed)
               {
                  DiskDrive diskDrive = new DiskDrive
                  {
                     DriveLetter = driveInfo.Name,
                     FreeSpace = driveInfo.AvailableFreeSpace,
                     TotalSpace = driveInfo.TotalSize,
                     DiskVolumeName = driveInfo.VolumeLabel
                  };

                  // The serial is queried while the name still has its trailing separator, e.g.
                  // "C:\", the root form the volume call takes.
                  diskDrive.VolumeSerialNumber = VolumeInfoNative.GetVolumeSerialNumber(diskDrive.DriveLetter);

                  // "C:\" becomes "C:", so letters match the two-character prefix used in
                  // ReadDepotDisks and the path helpers can append the separator themselves.
                  if (diskDrive.DriveLetter.EndsWith(Path.DirectorySeparatorChar.ToString()))
                  {
                     diskDrive.DriveLetter = diskDrive.DriveLetter.Substring(0, diskDrive.DriveLetter.Length - 1);
                  }

                  result.Add(diskDrive);
               }
            }
         }

         return result;
      }


      /// <summary>
      /// The given depot has the ability to work with both a primary and secondary disk. The
      /// primary disk has priority over the secondary disk.
      /// </summary>
      public static string GetPrimaryPath(Depot depot)
      {
         string result;
         if (depot != null)
         {
            // An empty DriveLetter is what ReadDepotDisks and GetDepotDisk leave on a disk that
            // wasn't found, so such a disk yields no path. Otherwise letter, Root and separator
            // are joined with nothing between them.
            if (depot.PrimaryDisk != null && depot.PrimaryDisk.DriveLetter != string.Empty)
            {
               result = string.Format(
                  @"{0}{1}{2}",
                  depot.PrimaryDisk.DriveLetter,
                  depot.PrimaryDisk.Root,
                  Path.DirectorySeparatorChar);
            }
            else
            {
               // The two debug messages tell a depot with no primary disk apart from one whose
               // disk isn't mounted.
               if (depot.PrimaryDisk == null)
               {
                  logger.LogDebug("GetPrimaryPath: No primary disk.");
               }
               else
               {
                  logger.LogDebug("GetPrimaryPath: Drives not available at this time.");
               }

               result = string.Empty;
            }
         }
         else
         {
            logger.LogDebug("GetPrimaryPath: No depot specified.");
            result = string.Empty;
         }

         return result;
      }


      /// <summary>
      /// The given depot has the ability to work with both a primary and secondary disk. The
      /// primary disk has priority over the secondary disk.
      /// </summary>
      public static string GetSecondaryPath(Depot depot)
      {
         string result;
         if (depot != null)
         {
            // The secondary path follows the same rules as the primary one but logs nothing.
            if (depot.SecondaryDisk != null && depot.SecondaryDisk.DriveLetter != string.Empty)
            {
               result = string.Format(
                  @"{0}{1}{2}",
                  depot.SecondaryDisk.DriveLetter,
                  depot.SecondaryDisk.Root,
                  Path.DirectorySeparatorChar);
            }
            else
            {
               result = string.Empty;
            }
         }
         else
         {
            result = string.Empty;
         }

         return result;
      }


      private static IList<DepotDisk> ReadDepotDisks(Access access, Guid depotId, IList<DiskDrive> diskDrives)
      {
         IList<DepotDisk> list = DepotDiskOps.ReadByDepotId(access, depotId);

         foreach (DepotDisk depotDisk in list)
         {
            DiskDrive diskDrive;
            // A blank stored volume means the disk is taken to be the drive holding the running
            // assembly.
            if (string.IsNullOrEmpty(depotDisk.Volume.Trim()))
            {
               // The first two characters of the assembly's directory, e.g. "C:" from "C:\App",
               // have the same form as the trimmed letters in the snapshot.
               string driveLetter = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).Substring(0, 2);
               diskDrive = FindDiskByLetter(diskDrives, driveLetter);
            }
            else
            {
               diskDrive = GetDiskDrive(diskDrives, depotDisk.Volume);
            }

            if (diskDrive != null)
            {
               // For a blank volume, DriveLetter is set to the whole assembly directory, e.g.
               // "C:\App", rather than just "C:".
               depotDisk.DriveLetter = (string.IsNullOrEmpty(depotDisk.Volume.Trim())) ? Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) : diskDrive.DriveLetter;
               depotDisk.TotalSpace = diskDrive.TotalSpace;
               depotDisk.VolumeSerialNumber = diskDrive.VolumeSerialNumber;
               depotDisk.FreeSpace = diskDrive.FreeSpace;
               logger.LogDebug("DepotManager.ListDepots: Found Disk: {volumeSerialNumber} at Drive Letter: {driveLetter}", depotDisk.Volume, depotDisk.DriveLetter);
            }
            else
            {
               depotDisk.DriveLetter = string.Empty;
               depotDisk.TotalSpace = 0L;
               // An unmatched disk keeps its stored volume as its serial, so the record still
               // identifies which drive is missing.
               depotDisk.VolumeSerialNumber = depotDisk.Volume;
               depotDisk.FreeSpace = 0L;
               logger.LogDebug("DepotManager.ListDepots: Disk not found: {volumeSerialNumber}", depotDisk.Volume);
            }
         }

         return list;
      }

      internal static DiskDrive FindDiskByLetter(IList<DiskDrive> diskDrives, string driveLetter)
      {
         // Letters are compared ordinally and case-insensitively, so "c:" finds "C:". The first
         // match is returned, or null if there is none.
         return diskDrives.FirstOrDefault((DiskDrive dd) => string.Compare(dd.DriveLetter, driveLetter, StringComparison.OrdinalIgnoreCase) == 0);
      }

      public static DiskDrive GetDiskDrive(IList<DiskDrive> diskDrives, string volumeSerialNumber)
      {
         // Returns the first drive whose serial matches by EqualsInvariant, or null if none does.
         return diskDrives.FirstOrDefault((DiskDrive dd) => dd.VolumeSerialNumber.EqualsInvariant(volumeSerialNumber));
      }

      public static DepotDisk GetDepotDisk(DepotDisk dd)
      {
         // Enumerates the drives again on every call. Unlike ReadDepotDisks, a blank Volume gets
         // no fallback to the assembly's drive.
         DiskDrive diskDrive = GetDiskDrive(ListDiskDrives(), dd.Volume);
         if (diskDrive != null)
         {
            dd.DriveLetter = diskDrive.DriveLetter;
            dd.TotalSpace = diskDrive.TotalSpace;
            dd.VolumeSerialNumber = diskDrive.VolumeSerialNumber;
            dd.FreeSpace = diskDrive.FreeSpace;
         }
         else
         {
            dd.DriveLetter = string.Empty;
            dd.TotalSpace = 0L;
            dd.VolumeSerialNumber = dd.Volume;
            dd.FreeSpace = 0L;
         }

         return dd;
      }
   }
}
