// Stand-in for the maker's Branevik.Lib.Gui.AppVariablesBase, which can't be had.
using System.Globalization;

namespace Branevik.Lib.Gui
{
	/// <summary>
	/// Holds the product details that a program shows in its title and About dialog.
	/// </summary>
	public class AppVariablesBase
	{
		public readonly string ProductVersion;
		public readonly string ProductCopyright;
		public readonly VendorInfo VendorInfo;

		public AppVariablesBase(string copyrightYear, float productVersion)
		{
			this.ProductVersion = productVersion.ToString(CultureInfo.InvariantCulture);
			this.ProductCopyright = "Copyright \u00a9 " + copyrightYear;
			this.VendorInfo = new VendorInfo();
		}
	}
}
