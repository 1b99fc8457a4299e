/*
 * Prints each drive DepotManager lists for this machine, then each depot with its disks and its
 * primary and secondary paths.
 */
using System;

using PELDEBEX.ServerCluster.Depot;

foreach (DiskDrive drive in DepotManager.ListDiskDrives())
{
   Console.WriteLine($"Drive '{drive.DriveLetter}' label '{drive.DiskVolumeName}' serial {drive.VolumeSerialNumber}: {drive.FreeSpace} of {drive.TotalSpace} bytes free");
}

foreach (Depot depot in DepotManager.ListDepots())
{
   Console.WriteLine($"Depot {depot.Id}");
   foreach (DepotDisk disk in depot.DepotDisks)
   {
      Console.WriteLine($"   Disk volume {disk.Volume} root '{disk.Root}' on drive '{disk.DriveLetter}': {disk.FreeSpace} of {disk.TotalSpace} bytes free");
   }

   // The tests expect the drive letter, root and directory separator joined here, or an empty
   // string when the disk or its drive letter is missing.
   Console.WriteLine($"   Primary path: '{DepotManager.GetPrimaryPath(depot)}'");
   Console.WriteLine($"   Secondary path: '{DepotManager.GetSecondaryPath(depot)}'");
}
