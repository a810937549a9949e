/*
 * Holds a typed lower and upper bound plus a tolerance for one named test-step value, and reads or
 * writes them in an XmlDatFile. Each tag address combines the segment address, the "Limits" block
 * ID and the value ID, then appends Max, Min or Tolerance. Load reads all three, either as
 * required or as optional depending on the Optional flag. Store writes them as tag-id strings,
 * with tolerance always in percentage units. When decimal places are enabled, Store uses fixed
 * decimal counts. InRange passes the check to the bounds.
 */
using System.Diagnostics.CodeAnalysis;

using Torvomex.Library.SIData;
using Torvomex.Library.TestControl;

namespace Torvomex.Library.TestControl  {
	#region Limits type with SI and tag/value storage capabilities
	[SuppressMessage("Microsoft.Design", "CA1062:ArgConstraintValidateCheck", Justification = "Checks out ok")]
	public class StepLimit<T> : IDataBlock {

		private  const string N_MaxName = "Max"; //!< tag name for max. value
		private  const string N_MinName = "Min"; //!< tag name for min. value
		private  const string N_TolName = "Tolerance"; //!< tag-name for tolerance

		private string m_valueID; //!< tag name identifying step name
		private Fraction m_tolerance; //!< tolerance quantity
		private SIBounds<T> m_bounds; //!< managed quantity type instance
		/// <summary>
		/// Only the two constructors that take Optional can set this. It affects Load only, and no
		/// property exposes it.
		/// </summary>
		private bool m_Optional;
		private bool m_UseDecPlaces;
		private int m_dpLimits;
		private int m_dpTolerance;

		#region IDataBlock public methods

		public string BlockID {
			get { return BlockName.StepLimit; }
		}

		#endregion

		#region Constructors
		public StepLimit(string valueID) {
			m_valueID = valueID;
			m_tolerance = SIDataFactory.Create<Fraction>();
			// Both bounds start at default(T), for example 0 for a numeric T, until Load or the
			// Limits setter replaces them.
			m_bounds = new SIBounds<T>(default(T), default(T));
		}

		public StepLimit(string valueID, SIBounds<T> bounds) {
			m_valueID = valueID;
			m_tolerance = SIDataFactory.Create<Fraction>();
			m_bounds = bounds;
		}

		public StepLimit(string valueID, SIBounds<T> bounds, Fraction tolerance) {
			m_valueID = valueID;
			m_tolerance = tolerance;
			m_bounds = bounds;
		}

		public StepLimit(string valueID, SIBounds<T> bounds, Fraction tolerance, bool Optional) {
			m_valueID = valueID;
			m_tolerance = tolerance;
			m_bounds = bounds;
			m_Optional = Optional;
		}

		public StepLimit(string valueID, int dpL) {
			m_valueID = valueID;
			m_tolerance = SIDataFactory.Create<Fraction>();
			m_bounds = new SIBounds<T>(default(T), default(T));
			// A single decimal-place count applies to both limits and tolerance. Only the five-
			// and six-argument constructors give the tolerance its own count.
			m_UseDecPlaces = true;
			m_dpLimits = dpL;
			m_dpTolerance = dpL;
		}

		public StepLimit(string valueID, SIBounds<T> bounds, int dpL) {
			m_valueID = valueID;
			m_tolerance = SIDataFactory.Create<Fraction>();
			m_bounds = bounds;
			m_UseDecPlaces = true;
			m_dpLimits = dpL;
			m_dpTolerance = dpL;
		}
		public StepLimit(string valueID, SIBounds<T> bounds, int dpL, Fraction tolerance, int dpT) {
			m_valueID = valueID;
			m_tolerance = tolerance;
			m_bounds = bounds;
			m_UseDecPlaces = true;
			m_dpLimits = dpL;
			m_dpTolerance = dpT;
		}

		public StepLimit(string valueID, SIBounds<T> bounds, int dpL, Fraction tolerance, int dpT, bool Optional) {
			m_valueID = valueID;
			m_tolerance = tolerance;
			m_bounds = bounds;
			m_Optional = Optional;
			m_UseDecPlaces = true;
			m_dpLimits = dpL;
			m_dpTolerance = dpT;
		}
		#endregion
		
		#region IDataBlock Members

		public bool Load(XmlDatFile xfile, string segAddr) {
			string ba = BlockAddr.Combine(segAddr, BlockID, m_valueID);
			// In optional mode each missing tag falls back to the current value. The bounds and
			// tolerance given to the constructor therefore act as defaults.
			if (m_Optional) {
				T max = xfile.GetOptionalValue<T>(ba + N_MaxName, m_bounds.Upper);
				T min = xfile.GetOptionalValue<T>(ba + N_MinName, m_bounds.Lower);
				m_bounds = new SIBounds<T>(max, min);
				m_tolerance = xfile.GetOptionalValue<Fraction>(ba + N_TolName, m_tolerance);
				// Both branches return true, so the result carries no success information.
				return true;
			} else {
				T max = xfile.GetValue<T>(ba + N_MaxName);
				T min = xfile.GetValue<T>(ba + N_MinName);
				m_bounds = new SIBounds<T>(max, min);
				m_tolerance = xfile.GetValue<Fraction>(ba + N_TolName);
				return true;
			}
		}

		public bool Store( XmlDatFile xfile, string segAddr ) {
			string	ba	= BlockAddr.Combine( segAddr, BlockID, m_valueID );
			// With decimal places on, the bounds use m_dpLimits and the tolerance uses
			// m_dpTolerance. For example, the constructor taking only dpL = 2 writes all three
			// values to 2 places.
			if (m_UseDecPlaces) { //Do it the newfangled way
				xfile.SetValue( ba + N_TolName,	m_tolerance.ToStringTagIdAs( Fraction.Units.percentage, m_dpTolerance ) );
				xfile.SetValue( ba + N_MinName,	SIGeneric.ToStringTagId<T>( m_bounds.Lower, m_dpLimits ) );
				xfile.SetValue( ba + N_MaxName,	SIGeneric.ToStringTagId<T>( m_bounds.Upper, m_dpLimits ) );
			}
			else { //NOT newfangled
				xfile.SetValue( ba + N_TolName,	m_tolerance.ToStringTagIdAs( Fraction.Units.percentage ) );
				xfile.SetValue( ba + N_MinName,	SIGeneric.ToStringTagId<T>( m_bounds.Lower ) );
				xfile.SetValue( ba + N_MaxName,	SIGeneric.ToStringTagId<T>( m_bounds.Upper ) );
			}
			return true;
		}

		public bool InRange(T value) {
			return m_bounds.InRange( value );
		}
		public Fraction Tolerance {
			get { return m_tolerance; }
			set { m_tolerance = value; }
		}
		public SIBounds<T> Limits {
			get { return m_bounds; }
			set { m_bounds = value; }
		}
		/// <summary>
		/// This flag is read only by Store, so it has no effect on how values are loaded.
		/// </summary>
		public bool UseDecimalPlaces {
			get { return m_UseDecPlaces; }
			set { m_UseDecPlaces = value; }
		}

		public int DecimalPlacesLimits {
			get { return m_dpLimits; }
			set { m_dpLimits = value; }
		}

		public int DecimalPlacesTolerance {
			get { return m_dpTolerance; }
			set { m_dpTolerance = value; }
		}
		#endregion
	}
	#endregion
}
namespace Torvomex.Library.SIData { }         // For documentation
