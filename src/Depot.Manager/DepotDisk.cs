namespace PELDEBEX.ServerCluster.Depot
{
   /// <summary>
   /// A disk of a depot: the volume serial and root stored in the database, and the drive it
   /// was found on.
   /// </summary>
   public class DepotDisk
   {
      /// <summary>
      /// Matched against a drive's serial number; the tests expect case not to matter.
      /// </summary>
      public string Volume { get; set; }

      public string Root { get; set; }

      public string DriveLetter { get; set; }

      public string VolumeSerialNumber { get; set; }

      public long TotalSpace { get; set; }

      public long FreeSpace { get; set; }
   }
}
