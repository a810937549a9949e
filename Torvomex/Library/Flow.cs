using System;
using System.Collections.Generic;

namespace Torvomex.Library {
  /// <summary>
  /// A structure to encompass flow values in litres per minute.
  /// Internally, Flow stores the flow value, units and speed (rpm) over which it is defined.
  /// Typically the speed is known from a model or measurement and is used to interconvert ccper10s (which is 
  /// scaled with the speed) and other units.
  /// Rounding decimal places for display are handled in GUI.xml rather than here.
  /// 
  /// Dependencies - assumes that the flow is linearly proportional to speed when converting units.
  /// This may be idealised, as flow is also affected by network pressure, but the units 
  /// that scale by engine speed (e.g. ccper10s) always reflect the nozzle flow rate, which is linear.
  /// Users should provide a rough speed in each Flow structure, either from the model for the 
  /// expected rate or to the last measured value, so that conversion can still be fairly accurate
  /// when the scaling factor is not used.
  /// </summary>
  /// <remarks>
  /// Conversions:
  /// See Excel sheet in \code_design\DataCi\SytaZaLib\GeneralStatics.xls
  /// coefficients denoting relationship are (italic Linear correlation from regression analysis of above tabled values):
  /// ccper10s = 0.16660 * ccperMin = 1666.0 * 1/1000 LperMin = 2.777 * 1/60 LperHr = 6.007 * @1000 * @ccper1000 =
  /// 0.1666 * @ccper1000 = 0.0101333 * @mm3perS = 0.1666 * @mLperMin = 0.0000167 * @mm3perMin. In other words, ccper1000 is the same as ccperMin.
  /// </remarks>  
  /// 
  public struct Flow
  {

    /// <summary>
    /// The magnitude of the Flow in units as given by m_units
    /// </summary>
    private double m_value;

    /// <summary>
    /// The Units enumeration defines the measurable quantities that count as Flows. Not the same as the linguistic terms
    /// used for rendering Flows in text in the UI.
    /// </summary>
    public enum Units
    {
      /// <summary>
      /// Ordinals index m_Title, m_RawNames, slope rows and columns, byTurns and m_DefaultDP, and
      /// UnitFor(int) assumes they run from 0 without gaps. A default-constructed Flow is 0
      /// ccper10s with speed 0 and turns 0, since no constructor runs.
      /// </summary>
      ccper10s=0,
      ccperMin,
      LperMin,
      LperHr,
      ccper1000,
      mm3perS,
      mLperMin,
      mm3perMin
    };

    /// <summary>
    /// An enumeration of the Flow units.
    /// </summary>
    private Units m_units;

    /// <summary>
    /// The engine speed in revs per minute (floating point as speed is variable), used to scale the Flow value when converting units.
    /// </summary>
    private double m_speed;

    /// <summary>
    /// Worked out when the structure is initialised: this is the number of turns 
    /// required to generate the quantity (e.g. 2 revs for 6 x crankcase volume in cc)
    /// and is used to scale variables in a scaled unit that is dependent on the turn rate.
    /// I.e. in a situation where the engine deceleration during measurement is considerable, it will 
    /// scale the flow to the last known engine speed consistently.
    /// </summary>
    private int m_turns;

    /// <summary>
    /// Routine applied after initialisation to fill in missing values for the programmer
    /// </summary>
    private void SharedInit()
    {
      // if speed is not given, assume 1 to avoid spoiling the value calculations
      if ((int)m_speed == 0) { m_speed = 1.0; }
    }

    // Constructors -
    public Flow(double t, double s, Units u = Units.LperHr)
    {
      m_units = u;
      m_value = t;
      m_speed = s;
      // byTurns is 1000 only for ccper1000 and 0 for every other unit; an undefined unit value
      // throws IndexOutOfRangeException here, before SharedInit.
      m_turns = byTurns[(int)m_units];
      // SharedInit truncates speed before testing for zero, so any speed strictly between -1 and 1
      // becomes 1.0; 0.4 rpm is stored as 1.0.
      SharedInit();
    }
    public Flow(double t, double s, string un)
    {
      m_units = UnitFor ( un );
      m_value = t;
      m_speed = s;
      m_turns = byTurns[(int)m_units];
      SharedInit();
    }

    // Non-operator methods to get properties
    public void SetValueTo(double t, double s, Units u = Units.LperHr)
    {
      m_units = u;
      m_value = t;
      m_speed = s;
      // m_turns must be refreshed with every unit change, or conversions would apply the previous
      // unit's turn scaling.
      m_turns = byTurns[(int)m_units];
      SharedInit();
    }
    public void SetValueTo(double t, double s, string un) {
      m_units = UnitFor ( un );
      m_value = t;
      m_speed = s;
      m_turns = byTurns[(int)m_units];
      SharedInit();
    }
    public Flow RoundedTo(int DecPlaces) { return new Flow(Math.Round(m_value, DecPlaces), m_speed, m_units); }

    /// <summary>
    /// Get the Flow (magnitude) as a different unit at a known engine speed.
    /// </summary>
    /// <param name="u">Units to convert the flow value to</param>
    /// <param name="DecPlaces">How many decimal places for the returned value</param>
    /// <param name="speed">Speed to scale by (in rpm)</param>
    /// <returns>Flow as (double).</returns>
    public double GetValueAs(Units u, double speed, int DecPlaces)
    {
      // Converts at the given speed first and rounds after, in the target unit.
      return Math.Round(GetValueAs(u, speed), DecPlaces);
    }
    /// <summary>
    /// Get the Flow (magnitude) as a different unit at its own engine speed.
    /// </summary>
    public double GetValueAs(Units u)
    {
      return GetValueAs(u, m_speed);
    }
    /// <summary>
    /// Get the Flow (magnitude) as a different unit at a known engine speed.
    /// </summary>
    /// <param name="u">Units to convert the flow value to</param>
    /// <param name="speed">Speed to scale by (in rpm)</param>
    /// <returns>Flow as (double).</returns>
    public double GetValueAs(Units u, double speed)
    {
      int i = (int)m_units;
      int j = (int)u;
      double result;
      if (j != i)
      { // not the same unit. Use slope string as M. x = (1/M. M. x ) to convert & rescale 
        // slope is indexed [from, to]: ccper10s to ccperMin multiplies by 6, as 1 cc in 10 s is 6
        // cc per minute. The rows for ccperMin, ccper1000 and mLperMin are identical; ccper1000
        // differs only through the turn scaling below.
        double c = slope[i, j];
        // Uses the speed argument, not the stored speed; one that truncates to 0 becomes 1.0.
        if ((int)speed == 0) { speed = 1.0; } // protect against errors
        // A per-turn source is first turned into a per-minute rate: 50 ccper1000 at 2000 rpm gives
        // 50 * 2000 / 1000 = 100, which slope then treats as ccperMin, so asking for LperMin gives
        // 0.1.
        double u0 = m_value;
        // undo scaling
        if (m_turns > 0) { u0 = m_value * speed / m_turns; }
        result = c * u0;
        // and reapply it
        int t1 = byTurns[j];
        if (t1 > 0)
        {
          result = result * t1 / speed;
        }
      }
      else
      { // already rquired units
        // The same unit comes back unchanged whatever the speed, so a ccper1000 value is not
        // rescaled to a new speed by this call.
        result = m_value;
      }
      return result;
    }

    public void NormaliseTo(Units u)
    {
      if (m_units == u) { return; } // Already in correct units.

      // Converts at the stored speed and keeps it; m_turns follows the new unit.
      m_value = GetValueAs(u, m_speed);
      m_units = u;
      m_turns = byTurns[(int)u];
    }

    // Standard conversion of structure to serialisation
    // Assume that ToString will only be called for displayed values - and hence is Localised - and that it implies
    // OK to miss out the speed.
    public override string ToString()
    {
      // Speed is left out here and in ToStringRaw, so text read back through UnitFor needs the
      // speed supplied separately.
      return m_value.ToString( Render.ToDecPlaces( m_DefaultDP[(int)m_units]) ) + " " + Localise.Translate ( m_Title[(int)m_units] );
    }
    public string ToStringRaw()
    {
      // Full precision with the untranslated raw name, the form the raw-name pass of UnitFor reads
      // back.
      return m_value.ToString() + " " + UnitRawName ( m_units );
    }


    public string ToString( string format)
    {
      return m_value.ToString( format ) + " " + Localise.Translate ( m_Title [ (int)m_units ] );
    }
    public string ToString( int DecPlaces)
    {
      return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + Localise.Translate ( m_Title [ (int)m_units ] );
    }


    public string ToStringAs(Units u, double speed)
    {
      Flow f;
      // The copy carries the speed passed in, and is formatted with the target unit's default
      // places.
      f = new Flow ( GetValueAs(u,speed), speed, u );
      return f.ToString ( m_DefaultDP[ (int)u ] );
    }
    public string ToStringAs(Units u, double speed, int DecPlaces )
    {
      Flow f;
			f = new Flow(GetValueAs(u, speed), speed, u);
      return f.ToString( DecPlaces );
    }

    public string ToStringTagId()
    {
            // Uses the "@" title untranslated, which UnitFor matches in its second check.
            return m_value.ToString() + " " + m_Title[(int)m_units];
    }
    public string ToStringTagId( int DecPlaces)
    {
      return m_value.ToString( Render.ToDecPlaces( DecPlaces) ) + " " + m_Title[(int)m_units];
    }

    public string ToStringTagIdAs( Units u, double speed)
    {
            Flow f = new Flow(GetValueAs(u, speed), speed, u);
            return f.ToStringTagId(m_DefaultDP[(int)u]);
        }
        public string ToStringTagIdAs(Units u, double speed, int DecPlaces)
    {
            Flow f = new Flow(GetValueAs(u, speed), speed, u);
            return f.ToStringTagId(DecPlaces);
        }

    // Accessors for properties
    public Units Unit { get { return m_units; } }

    // Operators to allow manipulation as with a value type.

    public static Flow operator +( Flow lhs, Flow rhs )
    {
      // The result keeps the lhs unit and speed; rhs is converted at the lhs speed and its own
      // speed is ignored. 50 ccper1000 at 2000 rpm plus 0.1 LperMin gives 100 ccper1000 at 2000
      // rpm.
      Units units = lhs.m_units;
      double s = lhs.m_speed;
			return new Flow( lhs.m_value + rhs.GetValueAs( units, s), s, units );
    }
    public static Flow operator -( Flow lhs, Flow rhs )
    {
      Units units = lhs.m_units;
      double s = lhs.m_speed;
			return new Flow(lhs.m_value - rhs.GetValueAs(units, s), s, units);
    }
    public static Flow operator *( Flow lhs, double rhs )
    {
      Units units = lhs.m_units;
			double s = lhs.m_speed;
			// Scaling keeps unit and speed; only the magnitude changes.
			return new Flow(lhs.m_value * rhs, s, units);
    }
    public static Flow operator *(double lhs, Flow rhs)
    {
      return rhs * lhs;
    }
    public static Flow operator /( Flow lhs, double rhs )
    {
      Units units = lhs.m_units;
      double s = lhs.m_speed;
			return new Flow(lhs.m_value / rhs, s, units);
    }
    public static double operator /( Flow lhs, Flow rhs )
    {
      Units units = lhs.m_units;
      double s = lhs.m_speed;
			// A plain ratio after converting rhs at the lhs speed.
			return lhs.m_value / rhs.GetValueAs(units, s);
    }

		// Comparisons - converting rhs and rounding to lhs. Floating point comparison issues.
		// Must define these in groups because of reflection:
		public static bool operator > (Flow lhs, Flow rhs)
    {
      Units units = lhs.m_units;
      double s = lhs.m_speed;
      // Comparisons convert rhs at the lhs unit and speed without rounding, so a == b and b == a
      // may disagree when the two speeds differ or a conversion leaves a residue.
      return (lhs.m_value > rhs.GetValueAs ( units, s) );
    }
		public static bool operator < (Flow lhs, Flow rhs)
    {
      Units units = lhs.m_units;
      double s = lhs.m_speed;
      return( lhs.m_value < rhs.GetValueAs ( units, s) );
    }
		public static bool operator >=(Flow lhs, Flow rhs)
    {
      Units units = lhs.m_units;
      double s = lhs.m_speed;
      return (lhs.m_value >= rhs.GetValueAs ( units, s) );
    }
		public static bool operator <=(Flow lhs, Flow rhs)
    {
      Units units = lhs.m_units;
      double s = lhs.m_speed;
      return( lhs.m_value <= rhs.GetValueAs ( units, s) );
    }
		public static bool operator ==(Flow lhs, Flow rhs)
    {
      Units units = lhs.m_units;
      double s = lhs.m_speed;
      return( lhs.m_value == rhs.GetValueAs ( units, s) );
    }
		public static bool operator !=(Flow lhs, Flow rhs)
    {
      Units units = lhs.m_units;
      double s = lhs.m_speed;
      return !( lhs.m_value == rhs.GetValueAs ( units, s) );
    }
		// overrides of object functions for value types
		public override bool Equals( object obj ) {
			if (!(obj is Flow)) { return false; }

			// Compares stored value and unit only, ignoring speed and doing no conversion; an
			// argument that is not a Flow is never equal.
			return (m_value == ((Flow)obj).m_value) && (m_units == ((Flow)obj).m_units);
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
    private static string[] m_Title = { "@ccper10s", "@ccperMin", "@LperMin", "@LperHr", "@ccper1000", "@mm3perS", "@mLperMin", "@mm3perMin"};

    /// <summary>
    /// Serialisable names of the Units
    /// </summary>
    private static string[] m_RawNames = { "ccper10s", "ccperMin", "LperMin", "LperHr", "ccper1000", "mm3perS", "mLperMin", "mm3perMin" };

    /// <summary>
    /// Conversion factors between pairs of units
    /// </summary>
    private static double[,] slope = {{1,6,0.006,0.36,6,100,6,6000},
      {0.166666666666667,1,0.001,0.06,1,16.6666666666667,1,1000},
      {166.666666666667,1000,1,60,1000,16666.6666666667,1000,1000000},
      {2.77777777777778,16.6666666666667,0.0166666666666667,1,16.6666666666667,277.777777777778,16.6666666666667,16666.6666666667},
      {0.166666666666667,1,0.001,0.06,1,16.6666666666667,1,1000},
      {0.01,0.06,0.00006,0.0036,0.06,1,0.06,60},
      {0.166666666666667,1,0.001,0.06,1,16.6666666666667,1,1000},
      {0.000166666666666667,0.001,0.000001,0.00006,0.001,0.01666666666667,0.001,1}};
    /// <summary>
    /// Conversion factor between unit i and turns for computing ccper10s
		/// Also used to scale back united like ccper1000
    /// </summary>
    private static int[] byTurns = {0,0,0,0,1000,0,0,0};

    /// <summary>
    /// Default places in enum order: ccper10s 1, ccperMin 0, LperMin 2, LperHr 1, ccper1000 0,
    /// mm3perS 1, mLperMin 0, mm3perMin 2.
    /// </summary>
    private static int[] m_DefaultDP = {1,0,2,1,0,1,0,2};

    /// <summary>
    /// A list of the names of the Units, for display
    /// </summary>
    public static string[] UnitNames
    {
      get
      {
        int n = m_Title.Length;
        string[] names = new string[n];
        for (int i = 0; i < n; i++)
        {
          names[i] = Localise.Translate(m_Title[i]);
        }
        return names;
      }
    }
    /// <summary>
    /// A single, translated name for the named unit
    /// </summary>
    /// <param name="pu">The unit to get the display name for</param>
    /// <returns>a string, the display name</returns>
    public static string UnitName(Units u) { return Localise.Translate(m_Title[(int)u]); }

    /// <summary>
    /// A single, simple name for the named unit, UNLOCALISED.
    /// </summary>
    public static string UnitRawName(Units u) { return m_RawNames[(int)u]; }

    /// <summary>
    /// A list of the names of the Units, for serialisation
    /// </summary>
    public static string[] UnitRawNames
    {
      get
      {
        int n = m_Title.Length;
        string[] names = new string[n];
        for (int i = 0; i < n; i++)
        {
          names[i] = m_RawNames[i];
        }
        return names;
      }
    }

    /// <summary>
    /// Convert a string name to an equivalent unit
    /// This parser is tidgy. Strings that begin with @ are titles, and so can appeal on the GUI.xml/localisation route.
    /// otherwise it is a raw name. If all fails, check the word without an @ against the serialisable names, for
    /// cases when the last run of the GUI language was missing that word altogether.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Units UnitFor(string name)
    {
      int n = m_RawNames.Length;
      int fix = -1;
      bool found = false;
      // Checks run per unit in enum order, translated title, raw "@" title, default-language
      // title, before any raw name is tried; the first match wins and break leaves fix at its
      // index.
      for (fix = 0; fix < n; fix++)
      {
        if (name == Localise.Translate(m_Title[fix])) { found = true; break; }
        if (name == m_Title[fix]) { found = true; break; }
        if (name == Localise.TranslateToDefault(m_Title[fix])) { found = true; break; }
      }
      if (!found)
      {
        for (fix = 0; fix < n; fix++)
        {
          if (name == m_RawNames[fix]) { found = true; break; }
        }
      }
      // A null or unknown name ends here; there is no fallback unit.
      if (!found) { throw new ArgumentOutOfRangeException("Flow", "Name " + name + " is not a known flow unit."); }
      return (Units)fix;
    }

    /// <summary>
    /// Convert a number corresponding to a Units item back into the item
    /// </summary>
    /// <param name="ix">Index for the flow Units set.</param>
    /// <returns>a Units enumeration item</returns>
    public static Units UnitFor(int ix)
    {
      Array a = Enum.GetValues(typeof(Units));
      if (ix >= 0 && ix < a.Length) { return (Units)ix; }
      else { throw new ArgumentOutOfRangeException("Flow", "Unit index " + ix.ToString() + " is outside the set of flow units."); }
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
        throw new ArgumentOutOfRangeException("Flow", "Unit " + u.ToString() + " is outside the set of Flow units.");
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
          throw new ArgumentOutOfRangeException ( "Flow", "Unit " + u.ToString() + " is outside the set of Flow units." );
        }
      } else {
        throw new ArgumentOutOfRangeException ( "Flow", NumDPs.ToString() + " is an inappropriate precision for Unit " + u.ToString() );
      }
    }

    /// <summary>
    /// Get a list of default display precision for all available Units.
    /// </summary>
    /// <returns>List of ints.</returns>
    public static int[] GetAllDefaultDP()
    {
      int[] values = new int [ m_DefaultDP.Length ];
      Array.Copy ( m_DefaultDP, values, m_DefaultDP.Length );
      return values;
    }

    /// <summary>
    /// Set the default precision for all available Units. Should only be used for initialisation.
    /// </summary>
    /// <param name="NumDPs">The set of flow Unit Default DPs corresponding to the list returned by UnitNames.
		/// Using value -1 lets you skip specifying this unit, using values outside limits gives an exception.</param>
    public static void SetAllDefaultDP ( int[] NumDPs )
    {
        // The length check precedes any write, but an out-of-range entry throws after earlier
        // entries are stored, leaving a partial update.
        if ( m_DefaultDP.Length == NumDPs.Length ) {
            for ( int i = 0; i < NumDPs.Length; i++ ) {
                if ( NumDPs[i] != -1 ) {
                    if ( NumDPs[i] >= m_minPrecision && NumDPs[i] <= m_maxPrecision ) {
                        m_DefaultDP[i] = NumDPs[i];
                    } else {
                        throw new ArgumentOutOfRangeException ( "Flow", "Decimal places " + NumDPs[i].ToString() + " is inappropriate for Unit index " + i.ToString() );
                    }
                }
            }
        } else {
            throw new ArgumentOutOfRangeException("Flow", " Incorrect number of values " + NumDPs.Length.ToString() + " for Unit set " );
        }
    }
    #endregion
  } // End of Flow Struct
}
