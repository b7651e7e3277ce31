using System;

namespace Branevik.Cydemex.WincompEncryptor
{
	/// <summary>
	/// Exception handling for the application.
	/// </summary>
	public class WincompEncryptorException : ApplicationException
	{
		public WincompEncryptorException() : base()
		{
		}

		public WincompEncryptorException(string message) : base(message)
		{
		}
	}
}
