// Stand-in for the maker's Branevik.Lib.Util.CopyProgressEventArgs, which can't be had.
using System;

namespace Branevik.Lib.Util
{
	public class CopyProgressEventArgs : EventArgs
	{
		/// <summary>
		/// The bytes of input read so far in the stream being copied.
		/// </summary>
		public readonly long Val;

		public CopyProgressEventArgs(long val)
		{
			this.Val = val;
		}
	}
}
