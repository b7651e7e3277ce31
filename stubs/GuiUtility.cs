// Stand-in for the maker's Branevik.Lib.Util.GuiUtility, which can't be had.
using System.Windows.Forms;

namespace Branevik.Lib.Util
{
	public static class GuiUtility
	{
		/// <summary>
		/// Shows the message in an error message box.  The owner may be null.
		/// </summary>
		public static void ShowErrorDialog(IWin32Window owner, string message)
		{
			MessageBox.Show(owner, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
