using System;
using System.IO;
using System.Windows.Forms;

using Branevik.Cydemex.Shared;

using Branevik.Lib.Gui;
using Branevik.Lib.Util;

namespace Branevik.Cydemex.WincompEncryptor
{
	/// <summary>
	/// Provides a class for helping in the encryption and decryption.
	/// </summary>
	public class EncryptHelper : IDisposable
	{
		/// <summary>
		/// The number of bytes in one kilobyte.
		/// </summary>
		private const double BYTES_IN_A_KILOBYTE = 1024d;

		private readonly CancelableProgressDialog progressMonitor;

		private readonly Stream[] inputStreams;
		private readonly Stream[] outputStreams;
		private readonly string[] inputFiles;
		private readonly string[] outputFiles;

		private long inputSizeBytes;

		private DateTime startTime;

		private int currentIndex;
		private long previousFileByteTotal;

		public void Encrypt()
		{
			EncryptOrDecrypt(true);
		}

		public void Decrypt()
		{
			EncryptOrDecrypt(false);
		}

		/// <summary>
		/// Encrypts or decrypts the data in the input streams and outputs it to the output streams.
		/// </summary>
		/// <param name="encrypt">If set to <see langword="true"/>, it encrypts the data.  Otherwise, it decrypts it.</param>
		public void EncryptOrDecrypt(bool encrypt)
		{
			// Speed and remaining time are measured from here, including the key lookup.
			startTime = DateTime.UtcNow;
			progressMonitor.Show();

			byte[] iv = GetInitializationVector();

			// The key comes from the drive holding the first encrypted file in both directions, so
			// decrypting reads the same drive that encrypting wrote to.
			string wincompDriveFile = encrypt
				? outputFiles[0]
				: inputFiles[0];

			byte[] key = GetKey(wincompDriveFile);

			RC2EncryptedStreamCopier streamCopier = InitStreamCopier();

			for (currentIndex = 0; currentIndex < inputStreams.Length; currentIndex++)
			{
				Stream inputStream = inputStreams[currentIndex];
				Stream outputStream = outputStreams[currentIndex];

				long fileSize = GetStreamLength(inputStream);

				if (encrypt)
				{
					progressMonitor.Text = "Saving.  Please wait.";
					streamCopier.RC2EncryptStream(inputStream, outputStream, iv, key);
				}
				else
				{
					progressMonitor.Text = "Loading.  Please wait.";
					streamCopier.RC2DecryptStream(inputStream, outputStream, iv, key);
				}

				// Running total of bytes from finished files; the progress handlers add the
				// current file's read count to it.
				previousFileByteTotal += fileSize;
			}

			progressMonitor.Hide();
		}

		/// <summary>
		/// Handles the OnCancel event of the progressMonitor control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void progressMonitor_OnCancel(object sender, EventArgs e)
		{
			// Cancel only hides the dialog; the copy keeps running.
			progressMonitor.Hide();
		}

		/// <summary>
		/// Initializes the stream copier for RC2 encryption.
		/// </summary>
		/// <returns>A <see cref="RC2EncryptedStreamCopier"/> for encrypting streams.</returns>
		private RC2EncryptedStreamCopier InitStreamCopier()
		{
			RC2EncryptedStreamCopier streamCopier = new RC2EncryptedStreamCopier();

			streamCopier.UpdateStreamProgress += new CopyProgressEventHandler(streamCopier_UpdateStreamProgress);

			return streamCopier;
		}

		/// <summary>
		/// Handles the UpdateStreamProgress event for stream copier, updating the progress bar and text.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="Branevik.Lib.Util.CopyProgressEventArgs"/> instance containing the event data.</param>
		private void streamCopier_UpdateStreamProgress(object sender, CopyProgressEventArgs e)
		{
			// Treated as the bytes read of the current file only.
			long readBytes = e.Val;

			UpdateProgressBar(readBytes);

			UpdateProgressText(readBytes);

			UpdateSpeedText(readBytes);
		}

		private void UpdateProgressBar(long readBytes)
		{
			// Example: 3000 bytes finished plus 500 read of a 7000-byte total gives 50 percent.
			long bytesDone = previousFileByteTotal + readBytes;

			int percent;

			// A total of -1 means some stream had no length, so the bar simply shows full.
			if (inputSizeBytes <= 0)
			{
				percent = 100;
			}
			else
			{
				double percentDone = (double) bytesDone/inputSizeBytes*100d;

				// Clamped to 0..100 because read counts can overshoot or undershoot the measured
				// total.
				if (percentDone <= 0)
				{
					percent = 0;
				}
				else if (percentDone > 100)
				{
					percent = 100;
				}
				else
				{
					percent = (int) Math.Floor(percentDone);
				}
			}

			progressMonitor.Progress = percent;
		}

		private void UpdateProgressText(long readBytes)
		{
			long bytesDone = previousFileByteTotal + readBytes;

			double kiloDone = bytesDone / BYTES_IN_A_KILOBYTE;
			double kiloTotal = inputSizeBytes / BYTES_IN_A_KILOBYTE;

			string unit;

			double processedAmount, totalAmount;

			// Switches to MB at 1000 KB and divides by 1000, not 1024; 2,048,000 bytes shows as 2
			// MB.
			if (kiloTotal >= 1000)
			{
				unit = "MB";
				processedAmount = Math.Round(kiloDone / 1000, 2);
				totalAmount = Math.Round(kiloTotal / 1000, 2);
			}
			else
			{
				unit = "KB";
				processedAmount = Math.Round(kiloDone, 2);
				totalAmount = Math.Round(kiloTotal, 2);
			}

			string totalText;

			if (inputSizeBytes <= 0)
			{
				totalText = "Unknown";
			}
			else
			{
				totalText = totalAmount.ToString();
			}

			string s = String.Format("Progress:  {1} {0} of {2} {0}", unit, processedAmount, totalText);

			progressMonitor.Text1 = s;
		}

		private void UpdateSpeedText(long readBytes)
		{
			long bytesDone = previousFileByteTotal + readBytes;

			double kiloDone = bytesDone / BYTES_IN_A_KILOBYTE;
			double kiloTotal = inputSizeBytes / BYTES_IN_A_KILOBYTE;

			double kiloToGo = kiloTotal - kiloDone;

			TimeSpan processDuration = DateTime.UtcNow.Subtract(startTime);
			double processDurationSeconds = processDuration.TotalSeconds;

			double kiloPerSecond;
			
			// At the very start no time has elapsed, so this avoids a division by zero.
			if( processDurationSeconds > 0 )
			{
				kiloPerSecond = kiloDone/processDurationSeconds;
			}
			else
			{
				kiloPerSecond = 0;
			}

			#region Speed Text

			string unit;

			double amountPerSecond;

			if (kiloPerSecond >= 1000)
			{
				unit = "MB";
				amountPerSecond = Math.Round(kiloPerSecond / 1000, 2);
			}
			else
			{
				unit = "KB";
				amountPerSecond = Math.Round(kiloPerSecond, 2);
			}

			string s = String.Format("Speed:  {0} {1}/s", amountPerSecond, unit);
			
			progressMonitor.Text2 = s;

			#endregion

			#region Time Text

			// Zero speed would divide by zero below, so the remaining time is reported as unknown.
			if(kiloPerSecond == 0)
			{
				progressMonitor.Text3 = "Time Remaining:  Unknown";
				return;
			}

			// have to round up first, so you don't have 0 seconds remaining, when it's not exactly finished
			double totalSecondsLeft = Math.Ceiling(kiloToGo / kiloPerSecond);

			// Example: 125 seconds left gives 5 seconds and 2 minutes.
			double secondsLeft = totalSecondsLeft % 60;
			long secondsLeftLong = (long) secondsLeft;

			double minutesLeft = totalSecondsLeft / 60;
			// have to round down, other wise you have too many seconds left, giving the
			// time in an illegal manner, like 2 minutes and 60 seconds, instead of 3 minutes and 0 seconds
			long minutesLeftLong = (long) Math.Floor(minutesLeft);

			string minuteUnit = minutesLeftLong == 1 ? "minute" : "minutes";
			string secondUnit = secondsLeftLong == 1 ? "second" : "seconds";

			string timeFormat;

			if (minutesLeftLong > 0)
			{
				timeFormat = "Time Remaining:  {0} {1}, {2} {3}";
			}
			else if (secondsLeftLong > 0)
			{
				timeFormat = "Time Remaining:  {2} {3}";
			}
			else
			{
				timeFormat = "Time Remaining:  Finished";
			}

			// String.Format ignores arguments a format does not reference, so every format gets
			// all four.
			string s3 = String.Format(timeFormat, minutesLeftLong, minuteUnit, secondsLeftLong, secondUnit);

			progressMonitor.Text3 = s3;

			#endregion
		}

		/// <summary>
		/// Gets the length of the specified stream.  If <see cref="Stream.Length"/> caused
		/// an exception, it returns -1.  This can be used for streams, like those for Web servers,
		/// for which the length of the stream is not known until the stream is finished.
		/// </summary>
		/// <param name="strm">The stream for which the length is being retrieved.</param>
		/// <returns>-1, if the stream has no set length; otherwise, the length of the specified stream.</returns>
		private long GetStreamLength(Stream strm)
		{
			try
			{
				return strm.Length;
			}
			catch (NotSupportedException)
			{
				return -1;
			}
		}

		/// <summary>
		/// Gets the combined length of the specified streams.  If <see cref="Stream.Length"/> caused
		/// an exception, it returns -1.  This can be used for streams, like those for Web servers,
		/// for which the length of the stream is not known until the stream is finished.
		/// </summary>
		/// <param name="streams">The streams containing the data from which the combined length is being derived.</param>
		/// <returns>-1, if the stream has no set length; otherwise, the combined length of the specified streams.</returns>
		private long GetStreamsLength(Stream[] streams)
		{
			try
			{
				long total = 0;

				foreach (Stream strm in streams)
				{
					// One stream without a length makes the whole total -1, not a partial sum.
					total += strm.Length;
				}

				return total;
			}
			catch (NotSupportedException)
			{
				return -1;
			}
		}

		/// <summary>
		/// Gets the key from the encrypted drive.
		/// </summary>
		/// <param name="encryptedFile">The encrypted file path, which is used to determine the drive the encrypted drive resides on.</param>
		/// <returns>The key of the encrypted drive.</returns>
		private byte[] GetKey(string encryptedFile)
		{
			string root = Directory.GetDirectoryRoot(encryptedFile);

			// Only roots shaped like "C:\" pass; any other root form, such as a network share, is
			// rejected.
			if (root.Length != 3 || !root.EndsWith(@":\"))
			{
				string s = String.Format("\"{0}\" is not a valid drive letter.", root);

				throw new WincompEncryptorException(s);
			}

			char driveLetter = root[0];

			long volumeSerialNumber = IOUtility.GetVolumeSerialNumber(driveLetter);

			// A long always yields eight bytes, in the order given by BitConverter.IsLittleEndian.
			byte[] key = BitConverter.GetBytes(volumeSerialNumber);

			return key;
		}

		/// <summary>
		/// Gets the initialization vector.
		/// </summary>
		/// <returns>The initialization vector.</returns>
		private byte[] GetInitializationVector()
		{
			// Decryption must use the same bytes as encryption, so changing these leaves
			// previously written files unreadable.
			byte[] iv = {
							0x99,
							0x39,
							0xbb,
							0xe3,
							0xda,
							0x6f,
							0x18,
							0xee
						};

			return iv;
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A failed constructor calls this with partly filled arrays, so entries may be
				// null.
				if (progressMonitor != null)
				{
					progressMonitor.Dispose();
				}

				if (outputStreams != null)
				{
					foreach (Stream s in outputStreams)
					{
						if (s != null)
						{
							s.Dispose();
						}
					}
				}

				if (inputStreams != null)
				{
					foreach (Stream s in inputStreams)
					{
						if (s != null)
						{
							s.Dispose();
						}
					}
				}

				GC.SuppressFinalize(this);
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}

		public EncryptHelper(string[] inputFiles, string[] outputFiles)
		{
			this.inputFiles = inputFiles;
			this.outputFiles = outputFiles;

			progressMonitor = new CancelableProgressDialog();
			progressMonitor.ShowInTaskbar = false;

			progressMonitor.CancelButtonText = "&Hide";
			progressMonitor.Text1 = "Progress:";
			progressMonitor.Text2 = "Speed:";
			progressMonitor.Text3 = "Time Remaining:";

			progressMonitor.OnCancel += new EventHandler(progressMonitor_OnCancel);

			// Both loops index the output by the input position, so outputFiles must be at least
			// as long as inputFiles.
			inputStreams = new Stream[inputFiles.Length];
			outputStreams = new Stream[outputFiles.Length];

			try
			{
				for (int i = 0; i < inputFiles.Length; i++)
				{
					inputStreams[i] = File.OpenRead(inputFiles[i]);
					// File.Create truncates any existing output file.
					outputStreams[i] = File.Create(outputFiles[i]);
				}
			}
			catch
			{
				// the caller's using statement never gets the helper, so the streams already opened are closed here
				Dispose();
				throw;
			}

			// Becomes -1 if any stream cannot report its length.
			inputSizeBytes = GetStreamsLength(inputStreams);

			currentIndex = 0;
			previousFileByteTotal = 0;
		}

		~EncryptHelper()
		{
			// Passing false disposes nothing here.
			Dispose(false);
		}
	}
}
