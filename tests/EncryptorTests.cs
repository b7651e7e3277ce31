/*
 * Tests the encryptor's command-line entry points and its window. The command-line tests give
 * sources or destinations with the wrong extension, expect a WincompEncryptorException naming the
 * expected extension, and then check the files left behind. The window test opens the form and
 * reads its private controls by reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Branevik.Cydemex.Shared;
using Xunit;

namespace Branevik.Cydemex.WincompEncryptor.Tests
{
	public class EncryptorTests
	{
		/// <summary>
		/// Returns a new empty folder under the temp path, named at random so that no other test
		/// shares it.
		/// </summary>
		private static string NewFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			return folder;
		}

		[Fact]
		public void EncryptRejectsSourceThatIsNotUnsecuredAndRecordsFailure()
		{
			// The relative path is under the working directory; EncryptSuccess=1 is seeded so the
			// test can see the failure overwrite it.
			Directory.CreateDirectory("TestAppraise");
			string ini = Path.Combine("TestAppraise", "wincomp.ini");
			File.WriteAllText(ini, "[Temp]\r\nEncryptSuccess=1\r\n");

			WincompEncryptorException ex = Assert.Throws<WincompEncryptorException>(
				() => EncryptorCommandLine.EncryptWincompDatabase("X.TXT", "Y.DAS"));

			Assert.Contains(".DAT or .DTA", ex.Message);
			// Exactly these two lines means the existing key was replaced where it stood, not
			// added a second time.
			Assert.Equal(new string[] { "[Temp]", "EncryptSuccess=0" }, File.ReadAllLines(ini));
		}

		[Fact]
		public void DecryptRejectsSourceThatIsNotSecured()
		{
			WincompEncryptorException ex = Assert.Throws<WincompEncryptorException>(
				() => EncryptorCommandLine.DecryptWincompDatabase("X.DAT", "Y.DAT"));

			Assert.Contains(".DAS", ex.Message);
		}

		[Fact]
		public void EncryptWithSecondaryRejectsDestinationThatIsNotSecuredBeforeWriting()
		{
			string folder = NewFolder();
			File.WriteAllText(Path.Combine(folder, "SALES.DAT"), "primary");
			// SALES.CP2 beside the source makes this the case with a secondary file; OUT.DAT has
			// the unsecured extension.
			File.WriteAllText(Path.Combine(folder, "SALES.CP2"), "secondary");
			string destination = Path.Combine(folder, "OUT.DAT");

			WincompEncryptorException ex = Assert.Throws<WincompEncryptorException>(
				() => EncryptorCommandLine.EncryptWincompDatabase(Path.Combine(folder, "SALES.DAT"), destination));

			Assert.Contains(".DAS", ex.Message);
			// Neither output may exist, so the check must come before anything is written.
			Assert.False(File.Exists(destination));
			Assert.False(File.Exists(Path.Combine(folder, "OUT.CPS")));
		}

		[Fact]
		public void WindowOpensWithNoteTitleAndConvertDisabled()
		{
			using (EncryptorForm form = new EncryptorForm()) {
				Label note = (Label) Field(form, "label1");
				Button convert = (Button) Field(form, "secureDatabaseButton");

				Assert.Contains("drive", note.Text);
				Assert.False(convert.Enabled);
				Assert.Equal("Encryptor Under Test", form.Text);
			}
		}

		/// <summary>
		/// If the private field name is wrong, GetField returns null and GetValue throws
		/// NullReferenceException.
		/// </summary>
		private static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}
	}
}
