// Stand-in for the maker's Branevik.Lib.Util.CopyProgressEventHandler, which can't be had.
namespace Branevik.Lib.Util
{
	public delegate void CopyProgressEventHandler(object sender, CopyProgressEventArgs e);
}
