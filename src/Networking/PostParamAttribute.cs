namespace President.Networking
{
	/// <summary>
	/// Marks a field of a request as a posted parameter under <c>name</c>: the request object is
	/// serialized as a whole, so a post parameter is a serialized field.
	/// </summary>
	public class PostParamAttribute : SerializableFieldAttribute
	{
		public PostParamAttribute(string name) : base(name)
		{
		}

		public PostParamAttribute(string name, string description) : base(name, description)
		{
		}
	}
}
