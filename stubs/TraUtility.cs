// Stand-in for the maker's Branevik.Lib.Tra.TraUtility, which can't be had.
using System.Configuration;

namespace Branevik.Lib.Tra
{
	public static class TraUtility
	{
		/// <summary>
		/// Gets the appraise directory, from the appSetting AppraiseDir.
		/// </summary>
		public static string GetAppraiseDir()
		{
			return ConfigurationManager.AppSettings["AppraiseDir"];
		}
	}
}
