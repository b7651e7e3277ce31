// Stand-in for the maker's Branevik.Lib.Gui.VendorInfo, which can't be had.
using System.Configuration;

namespace Branevik.Lib.Gui
{
	/// <summary>
	/// Reads the product name and the company's contact details from the program's appSettings,
	/// each under its own name.
	/// </summary>
	public class VendorInfo
	{
		public string ProductName { get { return ConfigurationManager.AppSettings["ProductName"]; } }
		public string CompanyTechPhone { get { return ConfigurationManager.AppSettings["CompanyTechPhone"]; } }
		public string CompanyFaxNumber { get { return ConfigurationManager.AppSettings["CompanyFaxNumber"]; } }
		public string CompanySalesPhone { get { return ConfigurationManager.AppSettings["CompanySalesPhone"]; } }
		public string CompanyTechEmail { get { return ConfigurationManager.AppSettings["CompanyTechEmail"]; } }
		public string CompanySalesEmail { get { return ConfigurationManager.AppSettings["CompanySalesEmail"]; } }
		public string CompanyUrl { get { return ConfigurationManager.AppSettings["CompanyUrl"]; } }
	}
}
