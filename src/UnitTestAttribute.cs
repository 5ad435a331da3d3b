using System;

namespace President
{
	/// <summary>
	/// Marks a static method without parameters that checks its class's calculations against
	/// known values (a self test).
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class UnitTestAttribute : Attribute
	{
	}
}
