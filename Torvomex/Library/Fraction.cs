using System;
using System.Collections.Generic;

namespace Torvomex.Library {
  /// <summary>
  /// A structure to encompass real valued fractions in relative units.
	/// Internally, Fraction stores value and units and converts to other units on request.
	/// Rounding decimal places and Unit selection are handled in GUI.xml rather than here.
  /// </summary>
  /// <remarks>
  /// Semantic rules for units:
  ///  Fraction should always be a dimensionless ratio in the real number range (0-1).
  ///  Typically percentages and scalars are interconvertable at present, but other relative units may be defined -
  ///  -particularly a unity exponent power law, which is why we use a struct wrapper for a double.
  ///  A simple Fraction or Fraction[] should usually be accompanied by another entity of some class that specifies how to map the Fractions
  ///  onto a physical property (e.g. maximal pressure). This should provide means of storing and updating all of them in common units.
  /// 
  /// See also: Pressure, which converts between similar relative coordinates but with a measurement power.
  /// As Pressure does not allow multiplication and division, it is a convenient alternative when different units
  /// are not required
  /// </remarks>
  public struct Fraction {

    /// <summary>
    /// A scalar value of the Fraction quantity in units as given by m_units
    /// </summary>
    private double m_value;

		/// <summary>
		/// The Units enumeration defines the measurable quantities that count as Fractions. Not the same as the linguistic terms
		/// used for rendering Fractions in text in the UI.
		/// </summary>
    public enum Units {
      /// <summary>
      /// Unit ordinals index m_Title, m_RawNames, slope and m_DefaultDP, and UnitFor(int) assumes
      /// they run from 0 without gaps, so a new unit must be appended here and given an entry in
      /// each table. A default-constructed Fraction is 0 scalar.
      /// </summary>
      scalar = 0,
		  percentage
    };

    /// <summary>
    /// An enumeration of the fraction units.
    /// </summary>
    private Units m_units;


    // Constructors -
	  public Fraction ( double t, Units u ) {
      m_value = t;
      m_units = u;
	  }
		public Fraction ( double t, string un )
    {
      m_value = t;
      m_units = UnitFor(un);
    }

		// Non-operator methods to get properties
		public void SetValueTo(double t, Units u) { m_value = t; m_units = u; }
		public void SetValueTo(double t, string un) { m_value = t; m_units = UnitFor(un); }
		/// <summary>
		/// Rounds in the current unit with Math.Round's default to-even rule for midpoints, so 2.5
		/// at zero places gives 2 and 3.5 gives 4.
		/// </summary>
		public Fraction RoundedTo(int DecPlaces) { return new Fraction(Math.Round(m_value, DecPlaces), m_units); }

		public double GetValueAs(Units u, int DecPlaces ) {
			// Converts first and rounds after, so the places count in the target unit: 0.12346
			// scalar asked for as percentage at 2 places gives 12.35.
			return Math.Round( GetValueAs( u ), DecPlaces );
		}
		public double GetValueAs(Units u)
    {
      int i = (int)m_units;
			int j = (int)u;
			double result;
			if (j != i) {
        // slope is indexed [from, to]: scalar to percentage multiplies by 100, so 0.25 becomes 25,
        // and percentage to scalar multiplies by 0.01.
        double k = slope[i, j];
				result = k * m_value;
			} else {
        result = m_value;
      }

      return result;
    }

		public void NormaliseTo(Units u)
    {
      if (m_units == u) { return; }

			// Changes this value in place; called on a copy, such as one returned by a property,
			// the change is lost.
			m_value = GetValueAs(u);
      m_units = u;
    }

		// Standard conversion of structure to serialisation
		public override string ToString()
    {
      // Display form: default places of the current unit and the translated title.
      return m_value.ToString( Render.ToDecPlaces( m_DefaultDP[(int)m_units]) ) + " " + Localise.Translate ( m_Title[(int)m_units] );
    }
    public string ToStringRaw()
    {
      // Full precision with the untranslated raw name, the form that the raw-name pass of UnitFor
      // reads back.
      return m_value.ToString() + " " + UnitRawName ( m_units );
    }

		public string ToString(string format)
		{
			return m_value.ToString( format ) + " " + Localise.Translate( m_Title[ (int)m_units ] );
		}

		public string ToString( int DecPlaces)
    {
      return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + Localise.Translate( m_Title[ (int)m_units ] );
    }
		public string ToStringAs(Units u)
		{
			Fraction f = new Fraction ( GetValueAs(u), u );
			// Formats with the default places of the target unit, not of the current one.
			return f.ToString ( m_DefaultDP[(int)u]);
		}
		public string ToStringAs(Units u, int DecPlaces )
		{
			Fraction f = new Fraction(GetValueAs(u),u );
			return f.ToString(DecPlaces);
		}
		public string ToStringTagId() {
			// Uses the "@" title untranslated, which UnitFor matches in its second check.
			return m_value.ToString() + " " + m_Title[(int)m_units];
	  }
		public string ToStringTagId(int DecPlaces) {
      return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + m_Title[(int)m_units];
		}
		public string ToStringTagIdAs(Units u) {
			Fraction f = new Fraction(GetValueAs(u), u);
			return f.ToStringTagId( m_DefaultDP[(int)u] );
		}
		public string ToStringTagIdAs(Units u, int DecPlaces) {
			Fraction f = new Fraction(GetValueAs(u), u);
			return f.ToStringTagId(DecPlaces);
		}

		// Accessors for properties
		public Units Unit { get { return m_units; } }

		// Operators to allow manipulation as with a value type.
		public static Fraction operator +(Fraction lhs, Fraction rhs)
    {
      // The result keeps the lhs unit and rhs is converted into it, so 0.5 scalar + 10 percentage
      // gives 0.6 scalar while the reverse order gives 60 percentage.
      Units units = lhs.m_units;
			return new Fraction( lhs.m_value + rhs.GetValueAs( units ), units );
    }
		public static Fraction operator -(Fraction lhs, Fraction rhs)
		{
			Units units = lhs.m_units;
			return new Fraction(lhs.m_value - rhs.GetValueAs(units), units);
		}
		public static Fraction operator *( Fraction lhs, double rhs ) {
      Units units = lhs.m_units;
			return new Fraction (lhs.m_value * rhs, units);
    }
		public static Fraction operator *( double lhs, Fraction rhs ) {
			return rhs * lhs;
    }
		public static Fraction operator /( Fraction lhs, double rhs )
    {
      Units units = lhs.m_units;
			return new Fraction(lhs.m_value / rhs, units);
    }
		public static double operator /( Fraction lhs, Fraction rhs )
    {
      Units units = lhs.m_units;
			// Dividing two Fractions gives a plain ratio after conversion: 0.5 scalar / 25
			// percentage is 2.
			return lhs.m_value / rhs.GetValueAs(units);
    }

		// Comparisons - converting rhs and rounding to lhs. Floating point comparison issues.
		// Must define these in groups because of reflection:
		public static bool operator > (Fraction lhs, Fraction rhs)
    {
      Units units = lhs.m_units;
			// Each comparison converts rhs into the lhs unit and compares without rounding, so a
			// == b and b == a may disagree when the conversion leaves a floating point residue.
			return (lhs.m_value > rhs.GetValueAs ( units ) );
    }
		public static bool operator < (Fraction lhs, Fraction rhs)
    {
      Units units = lhs.m_units;
			return( lhs.m_value < rhs.GetValueAs ( units ) );
    }
		public static bool operator >=(Fraction lhs, Fraction rhs)
    {
      Units units = lhs.m_units;
			return (lhs.m_value >= rhs.GetValueAs ( units ) );
    }
		public static bool operator <=(Fraction lhs, Fraction rhs)
    {
      Units units = lhs.m_units;
			return( lhs.m_value <= rhs.GetValueAs ( units ) );
    }
		public static bool operator ==(Fraction lhs, Fraction rhs)
    {
      Units units = lhs.m_units;
			return( lhs.m_value == rhs.GetValueAs ( units ) );
    }
		public static bool operator !=(Fraction lhs, Fraction rhs)
    {
      Units units = lhs.m_units;
			return !( lhs.m_value == rhs.GetValueAs ( units ) );
    }
		// overrides of object functions for value types
		public override bool Equals( object obj ) {
			// Compares stored value and unit without conversion, so 0.5 scalar and 50 percentage
			// are equal under == but not under Equals. An argument that is not a Fraction is never
			// equal.
			if (!(obj is Fraction)) { return false; }

			return (m_value == ((Fraction)obj).m_value) && (m_units == ((Fraction)obj).m_units);
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}

    #region Units handling
    private static int m_minPrecision = Render.MinDecPlaces;
    private static int m_maxPrecision = Render.MaxDecPlaces;
    /// <summary>
    /// Display names of the units for rendering and translation
    /// </summary>
    private static string[] m_Title = { "@scalar", "@percentage" };

    /// <summary>
    /// Serialisable names of the Units
    /// </summary>
    private static string[] m_RawNames = { "scalar", "percentage" };

    /// <summary>
    /// Conversion factors between pairs of units. Simple like pressure but without the exponent.
    /// </summary>
    private static double[,] slope = { { 1, 100 }, { 1 / 100.0, 1 } };

    /// <summary>
    /// The display precision in each unit for use when none is supplied.
    /// </summary>
    private static int[] m_DefaultDP = { 3, 3 };

    /// <summary>
    /// A list of the names of the Units, for display
    /// </summary>
    public static string[] UnitNames {
      get {
        int n = m_Title.Length;
        string[] names = new string[n];
        for ( int i = 0; i < n; i++ ) {
          names[i] = Localise.Translate ( m_Title[i] );
        }
        return names;
      }
    }
    /// <summary>
    /// A single, translated name for the named unit
    /// </summary>
    /// <param name="pu">The unit to get the display name for</param>
    /// <returns>a string, the display name</returns>
    public static string UnitName ( Units u ) { return Localise.Translate ( m_Title [ (int)u ] ); }

    /// <summary>
    /// A single, simple name for the named unit, UNLOCALISED.
    /// </summary>
    public static string UnitRawName ( Units u ) { return m_RawNames [ (int)u ]; }
    /// <summary>
    /// A list of the names of the Units, for serialisation
    /// </summary>
    public static string[] UnitRawNames {
      get {
        // Length comes from m_Title, so m_RawNames must hold at least as many entries.
        int n = m_Title.Length;
        string[] names = new string[n];
        for ( int i = 0; i < n; i++ ) {
          names [ i ] = m_RawNames[i];
        }
        return names;
      }
    }

    /// <summary>
    /// Convert a string name to an equivalent unit.
    /// Case sensitivity may need revisiting later, for now we translate to the
		/// displayed units in GUI.xml 
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Units UnitFor ( string name )
    {
      int n = m_RawNames.Length;
      int fix = -1;
      bool found = false;
      // Checks run per unit in enum order, translated title, raw "@" title, default-language
      // title, and the first unit that matches wins. The break skips the increment, so fix holds
      // the matched index.
      for ( fix = 0; fix < n; fix++ ) {
        if ( name == Localise.Translate ( m_Title [ fix ] ) ) { found = true; break; }
        if ( name == m_Title[fix] ) { found = true; break; }
        if ( name == Localise.TranslateToDefault ( m_Title [ fix ] ) ) { found = true; break; }
      }
      if ( !found ) {
        for ( fix = 0; fix < n; fix++ )  {
          if ( name == m_RawNames [ fix ] ) { found = true; break; }
        }
      }
      // A null or unknown name ends here; there is no fallback unit.
      if ( !found ) { throw new ArgumentOutOfRangeException ( "Fraction", "Name " + name + " is not a known Fraction unit." ); }
      return (Units)fix;
    }

    /// <summary>
    /// Convert a number corresponding to a Units item back into the item
    /// </summary>
    /// <param name="ix">Index for the Units set.</param>
    /// <returns>a Units enumeration item</returns>
    public static Units UnitFor ( int ix )
    {
      Array a = Enum.GetValues ( typeof ( Units ) );
      // Valid only while enum ordinals are contiguous from 0.
      if ( ix >= 0 && ix < a.Length ) { return (Units)ix; }
      else { throw new ArgumentOutOfRangeException ( "Fraction", "Unit index " + ix.ToString() + " is outside the set of Fraction units." ); }
    }

    /// <summary>
    /// Get the default display decimal places for a given unit
    /// </summary>
    /// <param name="u">The unit</param>
    /// <returns>an integer, the number of decimal places</returns>
		public static int GetUnitDefaultDP ( Units u )
    {
			int ix = (int)u;
      int n = m_DefaultDP.Length;
      int dp = -1; // failure state
      if (0 <= ix && ix < n)		{
        dp = m_DefaultDP[ix];
      } else { // array range exceeded
        throw new ArgumentOutOfRangeException("Fraction", "Unit " + u.ToString() + " is outside the set of Fraction units.");
      }
      return dp;
    }
    /// <summary>
    /// Set the display precision of a unit
    /// </summary>
    /// <param name="u">The unit</param>
    /// <param name="NumDPs">the number of decimal places to display</param>
    public static void SetUnitDefaultDP ( Units u, int NumDPs )
    {
			int ix = (int)u;
      int n = m_DefaultDP.Length;
      if ( NumDPs >= m_minPrecision && NumDPs <= m_maxPrecision ) {
        if ( 0 <= ix && ix < n )	{
          m_DefaultDP [ ix ] = NumDPs;
        } else { // array range exceeded
          throw new ArgumentOutOfRangeException ( "Fraction", "Unit " + u.ToString() + " is outside the set of Fraction units." );
        }
      } else {
        throw new ArgumentOutOfRangeException ( "Fraction", NumDPs.ToString() + " is an inappropriate precision for Unit " + u.ToString() );
      }
    }

    /// <summary>
    /// Get a list of default display precision for all available Units.
    /// </summary>
    /// <returns>List of ints.</returns>
    public static int[] GetAllDefaultDP()
    {
      int[] values = new int [ m_DefaultDP.Length ];
      // Returns a copy; changing it does not affect the defaults.
      Array.Copy ( m_DefaultDP, values, m_DefaultDP.Length );
      return values;
    }

    /// <summary>
    /// Set the default precision for all available Units. Should only be used for initialisation.
    /// </summary>
    /// <param name="NumDPs">The set of Unit Default DPs corresponding to the list returned by UnitNames.
		/// Using value -1 lets you skip specifying this unit, using values outside limits gives an exception.</param>
    public static void SetAllDefaultDP ( int[] NumDPs )
    {
      // The length check runs before any write, but an out-of-range entry throws after earlier
      // entries are already stored, leaving the table partly updated. A null array throws
      // NullReferenceException.
      if ( m_DefaultDP.Length == NumDPs.Length ) {
        for ( int i = 0; i < NumDPs.Length; i++ ) {
          if ( NumDPs[i] != -1 ) {
            if ( NumDPs[i] >= m_minPrecision && NumDPs[i] <= m_maxPrecision ) {
              m_DefaultDP[i] = NumDPs[i];
            } else {
              throw new ArgumentOutOfRangeException ( "Fraction", "Decimal places " + NumDPs[i].ToString() + " is inappropriate for Unit index " + i.ToString() );
            }
          }
        }
      } else {
        throw new ArgumentOutOfRangeException ( "Fraction", " Incorrect number of values " + NumDPs.Length.ToString() + " for Unit set " );
      }
    }

    #endregion
  } // end Fraction
}
