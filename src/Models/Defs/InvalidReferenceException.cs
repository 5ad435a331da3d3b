using System;

namespace President.Models.Defs
{
	/// <summary>
	/// A def was asked for something by a reference of the wrong form.
	/// </summary>
	public class InvalidReferenceException : Exception
	{
		public InvalidReferenceException(string message)
			: base(message)
		{
		}
	}
}
