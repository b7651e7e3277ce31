using System;

namespace Branevik.Cydemex.Shared
{
	/// <summary>
	/// Exception handling for the application.
	/// </summary>
	public class WincompEncryptorException : ApplicationException
	{
		public WincompEncryptorException() : base()
		{
		}

		/// <summary>
		/// Thrown when the encrypted file's root is not a drive letter.
		/// </summary>
		public WincompEncryptorException(string message) : base(message)
		{
		}
	}
}
