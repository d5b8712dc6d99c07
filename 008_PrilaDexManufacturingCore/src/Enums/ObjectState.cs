namespace PrilaDex.Manufacturing.Core.Enums
{
	/// <summary>
	/// Lifecycle state of an edited object; values are implicit.
	/// </summary>
	public enum ObjectState
	{
		Normal,
		Editing,
		Created,
		// The name the front end (020) gives a newly added object.
		New = Created,
	}
}
