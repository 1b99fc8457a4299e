/* Stand-in for Windows' kernel32.dll on Linux: only GetVolumeInformation, as
   VolumeInfoNative declares it. The serial number is the id of the file system
   that holds the path (statvfs's f_fsid); the other outputs are left alone. */
#include <sys/statvfs.h>

long GetVolumeInformation(const char *pathName, char *volumeNameBuffer, unsigned volumeNameSize,
   unsigned *volumeSerialNumber, unsigned *maximumComponentLength, unsigned *fileSystemFlags,
   char *fileSystemNameBuffer, unsigned fileSystemNameSize)
{
   struct statvfs info;
   if (statvfs(pathName, &info) != 0)
   {
      return 0;
   }

   *volumeSerialNumber = (unsigned)info.f_fsid;
   return 1;
}
