namespace Torvomex.Library
{
	/// <summary>
	/// Decimal-place rendering shared by the SI quantity types.
	/// </summary>
	public static class Render
	{
		/// <summary> The fewest decimal places a quantity may be shown with </summary>
		public static int MinDecPlaces
		{
			get { return 0; }
		}

		/// <summary> The most decimal places a quantity may be shown with </summary>
		public static int MaxDecPlaces
		{
			get { return 6; }
		}

		/// <summary>
		/// Numeric format string for the given decimal places, e.g. 2 gives "F2" (12.50).
		/// </summary>
		public static string ToDecPlaces(int decPlaces)
		{
			return "F" + decPlaces.ToString();
		}
	}
}
