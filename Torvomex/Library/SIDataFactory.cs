using Torvomex.Library;

namespace Torvomex.Library
{
	/// <summary>
	/// SIDataFactory 
	/// </summary>
	public class SIDataFactory
	{
		/// <summary>
		/// Test generic - create OK.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public static T Create<T>()		
		{
		    // For these structs default(T) is the value 0 in the enum's zero unit, e.g. 0 ipm.
		    return default(T);
		}

		/// <summary>
		/// Create bounds for a specific type.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns>the bounds of the specified type e.g. SIBounds(DegreesCelsius)</returns>
		public static SIBounds<T> Bounds<T>()		
		{
			T min = default(T) ;
			T max = default(T) ;
		    // Both bounds are default(T), so min equals max.
		    return new SIBounds<T>(min, max);
		}
	}
}
