// Stand-in for the maker's Branevik.Lib.Util.RC2EncryptedStreamCopier, which can't be had.
using System.IO;
using System.Security.Cryptography;

namespace Branevik.Lib.Util
{
	/// <summary>
	/// Copies a stream into another through RC2 (CBC, PKCS7), in blocks, reporting the bytes read.
	/// </summary>
	public class RC2EncryptedStreamCopier
	{
		private const int BLOCK_SIZE = 64 * 1024;

		/// <summary>
		/// Raised after each block with the bytes of input read so far in this stream.
		/// </summary>
		public event CopyProgressEventHandler UpdateStreamProgress;

		public void RC2EncryptStream(Stream input, Stream output, byte[] iv, byte[] key)
		{
			using (RC2 rc2 = RC2.Create()) {
				Copy(input, output, rc2.CreateEncryptor(key, iv));
			}
		}

		public void RC2DecryptStream(Stream input, Stream output, byte[] iv, byte[] key)
		{
			using (RC2 rc2 = RC2.Create()) {
				Copy(input, output, rc2.CreateDecryptor(key, iv));
			}
		}

		private void Copy(Stream input, Stream output, ICryptoTransform transform)
		{
			CryptoStream cryptoStream = new CryptoStream(output, transform, CryptoStreamMode.Write);
			byte[] buffer = new byte[BLOCK_SIZE];
			long readTotal = 0;
			int read;

			while ((read = input.Read(buffer, 0, buffer.Length)) > 0) {
				cryptoStream.Write(buffer, 0, read);
				readTotal += read;

				if (UpdateStreamProgress != null) {
					UpdateStreamProgress(this, new CopyProgressEventArgs(readTotal));
				}
			}

			cryptoStream.FlushFinalBlock();
			output.Flush();
			transform.Dispose();
		}
	}
}
