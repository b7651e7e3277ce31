/*
 * Encrypts or decrypts a Wincomp database from the command line, without the form. Both public
 * entry points run one routine. That routine pairs the primary file with its secondary file when
 * that file exists, hands the pairs to EncryptHelper, and records the outcome in wincomp.ini. The
 * ini flag is set to 0 before any work and to 1 only after the helper returns, so any exception
 * along the way leaves it at 0.
 */
using System;
using System.IO;

using Branevik.Cydemex.Shared;

using Branevik.Lib.Util;
using Branevik.Lib.Tra;


namespace Branevik.Cydemex.WincompEncryptor
{
	public static class EncryptorCommandLine
	{
		public static void EncryptWincompDatabase(string inputDbFile, string outputDbFile)
        {
            EncryptOrDecryptWincompDatabase(inputDbFile, outputDbFile, true);
        }

        public static void DecryptWincompDatabase(string inputDbFile, string outputDbFile)
        {
            EncryptOrDecryptWincompDatabase(inputDbFile, outputDbFile, false);
        }

        
        /// <summary>
        /// Sources and destinations are index-matched arrays: element 0 is the primary file and
        /// element 1, when present, is its secondary file.
        /// </summary>
        private static void EncryptOrDecryptWincompDatabase(string inputDbFile, string outputDbFile, bool encrypt)
        {
            SetEncryptSuccess(false);
            // The input's expected extension depends on its state. When encrypting it is plain
            // (.DAT/.DTA, companion CP2); when decrypting it is encrypted (.DAS, companion CPS). A
            // wrong extension throws here, before anything is written.
            string inSecondaryFile = GetSecondaryFile(inputDbFile, !encrypt);
            string outSecondaryFile = null;
            bool hasSecondaryFile = File.Exists(inSecondaryFile);

            string[] sources, destinations;

            if (hasSecondaryFile) {
                // The output is in the opposite state from the input, so `encrypt` is passed
                // unchanged. The output's extension is only checked here, so it is validated only
                // when an input secondary file exists.
                outSecondaryFile = GetSecondaryFile(outputDbFile, encrypt);
                sources = new string[] { inputDbFile, inSecondaryFile };
                destinations = new string[] { outputDbFile, outSecondaryFile };
            }
            else {
                sources = new string[] { inputDbFile };
                destinations = new string[] { outputDbFile };
            }

            using (EncryptHelper helper = new EncryptHelper(sources, destinations)) {
                helper.EncryptOrDecrypt(encrypt);
            }

            SetEncryptSuccess(true);
        }

		/// <summary>
		/// Replaces the primary file's three-letter extension and keeps the dot. For example,
		/// C:\W\FOO.DAS becomes C:\W\FOO.CPS and C:\W\FOO.DAT becomes C:\W\FOO.CP2. The extension
		/// test ignores case, but the new suffix is always upper case.
		/// </summary>
		private static string GetSecondaryFile(string primaryFile, bool fileIsEncrypted)
		{
            string primarySuffix = ".DAS";
            string secondarySuffix = "CPS";

            if (fileIsEncrypted) {
                if (primaryFile.EndsWith(".DAS", true, null)) {
                    string primaryPath = primaryFile.Substring(0, primaryFile.Length - 3);
                    string secondaryFile = primaryPath + secondarySuffix;
                    return secondaryFile;
                }
                else {
                    string msg = string.Format(
                        "Could not determine secondary file.  The primary file, {0}{1},{0}" +
                        "does not end with the {2} extension.",
                        Environment.NewLine,
                        primaryFile,
                        primarySuffix
                    );

                    throw new WincompEncryptorException(msg);
                }
            }
            else {
                // Reused here only as the text of the error message below.
                primarySuffix = ".DAT or .DTA";
                secondarySuffix = "CP2";

                if (primaryFile.EndsWith(".DAT", true, null) || primaryFile.EndsWith(".DTA", true, null)) {
                    string primaryPath = primaryFile.Substring(0, primaryFile.Length - 3);
                    string secondaryFile = primaryPath + secondarySuffix;
                    return secondaryFile;
                }
                else {
                    string msg = string.Format(
                        "Could not determine secondary file.  The primary file, {0}{1},{0}" +
                        "does not end with the {2} extension.",
                        Environment.NewLine,
                        primaryFile,
                        primarySuffix
                    );

                    throw new WincompEncryptorException(msg);
                }
            }
		}

        /// <summary>
        /// Writes EncryptSuccess=1 or 0 under the [Temp] section of wincomp.ini in the appraise
        /// directory.
        /// </summary>
        private static void SetEncryptSuccess(bool success)
        {
            //  Set the status in wincomp.ini
            string appraiseDir = TraUtility.GetAppraiseDir();
            string wincompIni = appraiseDir + @"\wincomp.ini";
            IniConfigManager iniConfig = new IniConfigManager(wincompIni);

            string val = success ? "1" : "0";
            iniConfig.WritePrivateProfileString("Temp", "EncryptSuccess", val);
        }
	}
}
