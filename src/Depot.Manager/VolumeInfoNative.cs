/*
 * Reads a volume's serial number through the Windows GetVolumeInformation call. It returns the
 * number as text, formatted with a format string fetched by index from StringResources.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace WindowsVolumeInterop
{
   internal static class VolumeInfoNative
   {
      [DllImport("kernel32.dll")]
      private static extern long GetVolumeInformation(string PathName, StringBuilder VolumeNameBuffer, uint VolumeNameSize, ref uint VolumeSerialNumber, ref uint MaximumComponentLength, ref uint FileSystemFlags, StringBuilder FileSystemNameBuffer, uint FileSystemNameSize);

      public static string GetVolumeSerialNumber(string pathName)
      {
         uint VolumeSerialNumber = 0u;
         uint MaximumComponentLength = 0u;
         StringBuilder VolumeNameBuffer = new StringBuilder(256);
         uint FileSystemFlags = 0u;
         StringBuilder FileSystemNameBuffer = new StringBuilder(256);
         // The name buffers are 256 characters, and their capacities are passed as their sizes.
         // Only the serial number is used; the names, flags and component length are discarded.
         GetVolumeInformation(pathName, VolumeNameBuffer, (uint)VolumeNameBuffer.Capacity, ref VolumeSerialNumber, ref MaximumComponentLength, ref FileSystemFlags, FileSystemNameBuffer, (uint)FileSystemNameBuffer.Capacity);
         return VolumeSerialNumber.ToString(StringResources.StringLookup.GetString(660));
      }
   }
}
