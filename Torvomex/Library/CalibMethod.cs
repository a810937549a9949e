namespace Torvomex.Library
{
	/// <summary>
	/// How a calibration applies to raw readings; stored as a short in the calibration file.
	/// </summary>
	public enum CalibMethod : short
	{
		CalibNone = 0,
		CalibOffsetSlope = 1,
		CalibRawVsCal = 2
	}
}
