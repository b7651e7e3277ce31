// Stand-in for the maker's Branevik.Lib.Util.IOUtility, which can't be had.
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace Branevik.Lib.Util
{
	public static class IOUtility
	{
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool GetVolumeInformation(string rootPathName, StringBuilder volumeNameBuffer,
			int volumeNameSize, out uint volumeSerialNumber, out uint maximumComponentLength,
			out uint fileSystemFlags, StringBuilder fileSystemNameBuffer, int fileSystemNameSize);

		/// <summary>
		/// Gets the volume serial number of the drive with the given letter, from Windows.
		/// </summary>
		public static long GetVolumeSerialNumber(char driveLetter)
		{
			uint serialNumber, maximumComponentLength, fileSystemFlags;

			if (!GetVolumeInformation(driveLetter + @":\", null, 0, out serialNumber,
				out maximumComponentLength, out fileSystemFlags, null, 0)) {
				throw new Win32Exception(Marshal.GetLastWin32Error());
			}

			return serialNumber;
		}
	}
}
