// Replacement for the SimpleDiskUtils plugin (DiskUtils): the real free space of this machine's disk, in megabytes.
using System;
using System.IO;

namespace SimpleDiskUtils
{
	public static class DiskUtils
	{
		/// <summary>
		/// Free megabytes on the disk that holds the user's home folder (external storage) or the
		/// program (internal storage).
		/// </summary>
		public static int CheckAvailableSpace(bool isExternalStorage = true)
		{
			var folder = isExternalStorage
				? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile)
				: AppContext.BaseDirectory;
			if (string.IsNullOrEmpty(folder)) folder = Directory.GetCurrentDirectory();
			var drive = new DriveInfo(Path.GetFullPath(folder));
			return (int) Math.Min(int.MaxValue, drive.AvailableFreeSpace / (1024L * 1024L));
		}
	}
}
