namespace Torvomex.Library
{
	/// <summary>
	/// Key category of a file encrypted by SecureXmlData.
	/// </summary>
	public enum CategoryID
	{
		TIMESTORE
	}
}
