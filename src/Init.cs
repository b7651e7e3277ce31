/*
 * Program entry point. With no arguments it opens the form; with exactly three arguments it runs
 * the command-line conversion; anything else is rejected. Every failure is shown in an error
 * dialog, and cryptographic failures get an extra lead-in line.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;

using Branevik.Lib.Util;
using Branevik.Cydemex.Shared;

namespace Branevik.Cydemex.WincompEncryptor
{
	public static class Init
	{
		[STAThread]
		public static void Main(string[] args)
		{
			try {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
				ParseArgs(args);
			}
			catch (CryptographicException cryEx) {
				string msg = string.Format(
					"The data could not be encrypted or decrypted.{0}Message:  {1}",
					Environment.NewLine,
					cryEx.Message
				);

				GuiUtility.ShowErrorDialog(null, msg);
			}
			catch (Exception ex) {
				GuiUtility.ShowErrorDialog(null, ex.Message);
			}
		}

		
		/// <summary>
		/// A null or empty argument list opens the form. Otherwise the expected form is /encrypt or
		/// /decrypt, then an input path, then an output path.
		/// </summary>
		private static void ParseArgs(string[] args)
		{
			if (args == null || args.Length == 0) {
                Application.Run(new EncryptorForm());
                return;
			}
			else if (args.Length == 3) {
				// The flag must match exactly, including case, so /ENCRYPT falls through to the
				// error.
				if (args[0].Equals("/encrypt")) {
					EncryptorCommandLine.EncryptWincompDatabase(args[1], args[2]);
					return;
				}
				else if (args[0].Equals("/decrypt")) {
					EncryptorCommandLine.DecryptWincompDatabase(args[1], args[2]);
					return;
				}
			}

			throw new WincompEncryptorException("Invalid command line.");
		}
   }
}
