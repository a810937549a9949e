namespace Torvomex.Library
{
	/// <summary>
	/// State of a monitored device as shown by a state LED.
	/// </summary>
	public enum ActivityState
	{
		NotValid,
		Active,
		Okay,
		Fault
	}
}
