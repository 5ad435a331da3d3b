using System;
using System.Linq;

namespace President
{
	public static class TypeExtensions
	{
		/// <summary>
		/// The type of that full name from any loaded assembly; null if none has it.
		/// </summary>
		public static Type GetType(string fullName)
		{
			var type = Type.GetType(fullName);
			if (type != null) return type;

			return AppDomain.CurrentDomain.GetAssemblies()
				.Select(x => x.GetType(fullName))
				.FirstOrDefault(x => x != null);
		}

		/// <summary>
		/// The attribute T of the type or of a base type; null if there is none.
		/// </summary>
		public static T GetAttribute<T>(this Type type) where T : Attribute
		{
			return (T)Attribute.GetCustomAttribute(type, typeof(T), true);
		}
	}
}
