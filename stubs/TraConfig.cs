// Stand-in for the maker's Branevik.Lib.Tra.TraConfig, which can't be had.
using System.Configuration;

namespace Branevik.Lib.Tra
{
	public class TraConfig
	{
		/// <summary>
		/// The data directory, from the appSetting DataDir.
		/// </summary>
		public string DataDir { get { return ConfigurationManager.AppSettings["DataDir"]; } }
	}
}
