// Replacement for the SmartFox 2X client: the errors the client raises.
using System;
using System.Collections.Generic;

namespace Sfs2X.Exceptions
{
	public class SFSError : Exception
	{
		public SFSError(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Raised by a request found invalid for the client's state; SmartFox.Send logs it and drops
	/// the request.
	/// </summary>
	public class SFSValidationError : SFSError
	{
		public SFSValidationError(string message, ICollection<string> errors) : base(message + ": " + string.Join(", ", errors))
		{
			Errors = new List<string>(errors);
		}

		public List<string> Errors { get; private set; }
	}
}
