namespace PELDEBEX.ServerCluster.Depot
{
   /// <summary>
   /// A fixed or removable drive present on this machine.
   /// </summary>
   public class DiskDrive
   {
      public string DriveLetter { get; set; }

      public string DiskVolumeName { get; set; }

      /// <summary>
      /// Decimal digits only; the tests reject "0".
      /// </summary>
      public string VolumeSerialNumber { get; set; }

      public long TotalSpace { get; set; }

      public long FreeSpace { get; set; }
   }
}
