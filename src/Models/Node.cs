namespace President.Models
{
	/// <summary>
	/// A node of a graph whose nodes are all of the type T.
	/// </summary>
	public abstract class Node<T> where T : Node<T>
	{
	}
}
