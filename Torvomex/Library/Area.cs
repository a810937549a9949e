using System;

namespace Torvomex.Library
{
   /// <summary>
   /// Area class
   ///  for the DRANEREL Client Server classes for managing property data
   /// </summary>
   public struct Area
   {
      //  limits on the rendering precision
      private static int m_minPrecision = Torvomex.Library.Render.MinDecPlaces;
      /// <summary>
      /// Both limits are read once when the type is initialised and bound every precision passed to
      /// SetUnitDefaultDP and SetAllDefaultDP.
      /// </summary>
      private static int m_maxPrecision = Torvomex.Library.Render.MaxDecPlaces;

      #region Constants and Data

      //  slope matrix for transform
      //  from.to
      private static double[,] slope = {	{1.0,      0.01,        1.0E-06},
                                                {100.0,    1.00,        1.0E-04},
                                                {1.0E+06,  1.0E+04,     1.0}};

      /// <summary>
      /// Possible area units
      /// </summary>
      [Serializable]
      public enum Units
      {
         /// <summary>
         /// The order of these members indexes the rows and columns of slope and the entries of
         /// m_DefaultDP, m_Title and m_RawNames, so a unit can only be added or reordered by
         /// changing all of them together.
         /// </summary>
         mm2,
         cm2,
         m2
      }

      //  Render precision
      private static int[] m_DefaultDP = { 2,
                                           2,
                                           2
                                         };
      //  Unit titles, localised for display
      private static string[] m_Title = { "@millimetreSq",
                                          "@centimetreSq",
                                          "@metreSq" };
      //  These are the raw units used internally for persistence in formatted strings, and must not be changed 
      private static string[] m_RawNames = { "mm2",
                                             "cm2",
                                             "m2" };

      #endregion

      #region Internal Data
      /// <summary>
      /// Values are stored exactly as given in m_units; conversion happens on read, and only
      /// NormaliseTo rewrites the stored value.
      /// </summary>
      private double m_value;
      /// <summary>
      /// default(Area) holds 0 in mm2, because mm2 is the zero member of Units.
      /// </summary>
      private Units m_units;
      #endregion

      /// <summary>
      /// Creation from a value in area units
      /// </summary>
      /// <param name="t">Value</param>
      /// <param name="u">Area units</param>
      public Area( double t, Units u)
      {
         // u is stored without a range check; a value outside Units throws
         // IndexOutOfRangeException when it is later used to index the tables.
         m_value = t;
         m_units = u;
      }

      /// <summary>
      /// Creation from a value in area units using a unit name
      /// </summary>
      /// <param name="t">Value</param>
      /// <param name="un">Name of the units</param>
      public Area(double t, string un)
      {
         m_value = t;
         // UnitFor throws ArgumentOutOfRangeException for an unknown name, so construction fails
         // instead of picking a default unit.
         m_units = UnitFor( un);
      }

      /// <summary>
      /// Change the value to the new value in specified units
      /// </summary>
      /// <param name="t">Value</param>
      /// <param name="u">Units</param>
      public void SetValueTo( double t, Units u)
      {
         // Both parts are replaced; the previous value is not converted into the new unit.
         m_value = t;
         m_units = u;
      }

      /// <summary>
      /// Change the value to the new value in specified units
      /// </summary>
      /// <param name="t">Value</param>
      /// <param name="un">Name of the units</param>
      public void SetValueTo( double t, string un)
      {
         m_value = t;
         m_units = UnitFor( un);
      }

      /// <summary>
      /// Return the result of rounding the current value to the passed number of decimal places
      /// as a new item
      /// </summary>
      /// <param name="DecPlaces">Number of decimal places</param>
      /// <returns>The new area value</returns>
      public Area RoundedTo( int DecPlaces)
      {
         // Math.Round rounds halves to even, so with 0 places 2.5 becomes 2; places outside 0 to
         // 15 throw ArgumentOutOfRangeException.
         return new Area( System.Math.Round( m_value, DecPlaces), m_units);
      }

      /// <summary>
      /// Get the value in the given units
      /// </summary>
      /// <param name="u">Units required</param>
      /// <param name="DecPlaces">Rounded to this</param>
      /// <returns>The value</returns>
      public double GetValueAs( Units u, int DecPlaces)
      {

         // The value is converted first, so the places apply in the requested unit.
         return System.Math.Round( GetValueAs( u), DecPlaces);
      }

      /// <summary>
      /// Get the value in the given units
      /// </summary>
      /// <param name="u">Units required</param>
      /// <returns>The value</returns>
      public double GetValueAs(Units u)
      {
         //  get the value from units
         int from = (int) m_units;
         int to = (int) u;

         double res;
         if( to != from)
            {   //  different units
            // slope[from, to] is the factor from the stored unit to the requested one, e.g. 250
            // mm2 to cm2 is 250 * 0.01 = 2.5 and 3 m2 to cm2 is 3 * 1.0E+04 = 30000.
            double t = slope[from, to];
            res = t * m_value;
            }
         else
            {
            res = m_value;
            }

         return res;
      }

      /// <summary>
      /// Normalise to the specified units
      /// </summary>
      /// <param name="u">Units</param>
      public void NormaliseTo( Units u)
      {
         if( m_units == u)
            return;    // already there

         // The value must be converted before m_units is overwritten, since GetValueAs reads
         // m_units as the source unit.
         m_value = GetValueAs( u);
         m_units = u;
      }

      /// <summary>
      /// string representation of the item
      /// </summary>
      /// <returns>the output string</returns>
      public override string ToString()
      {
         // Uses the shared per-unit default places, so SetUnitDefaultDP changes the output of
         // every Area in the process.
         return m_value.ToString( Torvomex.Library.Render.ToDecPlaces( m_DefaultDP[ (int)m_units])) + " " + Localise.Translate( m_Title[ (int)m_units]);

      }

      /// <summary>
      /// Raw string suitable for parsing from file
      /// </summary>
      /// <returns>the output string</returns>
      public string ToStringRaw()
      {
         // The number is written unrounded with the fixed raw unit name, so the unit part reads
         // back through UnitFor in any language.
         return m_value.ToString() + " " + Torvomex.Library.Area.UnitRawName(m_units);

      }

       /// <summary>
      /// string representation of the item
      /// </summary>
      /// <param name="format">The format to apply</param>
      /// <returns>The resulting string</returns>
      public string ToString( string format)
      {
         // format goes straight to double.ToString; an invalid format string throws
         // FormatException.
         return m_value.ToString( format) + " " + Localise.Translate( m_Title[ (int)m_units]);
      }

      /// <summary>
      /// string representation of the item
      /// </summary>
      /// <param name="DecPlaces">To the number of decimal places</param>
      /// <returns>The resulting string</returns>
      public string ToString(int DecPlaces)
      {
         return m_value.ToString(Torvomex.Library.Render.ToDecPlaces(DecPlaces)) + " " + Localise.Translate(m_Title[(int)m_units]);

      }



      /// <summary>
      /// string representation of the converted item
      /// </summary>
      /// <param name="u">Units to convert to</param>
      /// <returns>the output string</returns>
      public string ToStringAs( Units u)
      {
         // Takes the default places of the target unit u, not of the current unit.
         Area converted = new Area( GetValueAs( u), u);
         return converted.ToString( m_DefaultDP[ (int) u]);
      }

      /// <summary>
      /// string representation of the converted item
      /// </summary>
      /// <param name="u"></param>
      /// <param name="DecPlaces">To the number of decimal places</param>
      /// <returns>The resulting string</returns>
      public string ToStringAs(Units u, int DecPlaces)
      {
         Area converted = new Area(GetValueAs(u), u);
         return converted.ToString(DecPlaces);
      }
      /// <summary>
      /// string representation of the item usind the tagid
      /// </summary>
      /// <returns>the output string</returns>
      public string ToStringTagId()
      {
         // Writes the untranslated title key, which UnitFor also accepts on the way back.
         return m_value.ToString() + " " + m_Title[ (int)m_units];
      }

      /// <summary>
      /// string representation of the item usind the tagid
      /// </summary>
      /// <param name="DecPlaces">To the number of decimal places</param>
      /// <returns>The resulting string</returns>
      public string ToStringTagId(int DecPlaces)
      {
         return m_value.ToString(Torvomex.Library.Render.ToDecPlaces(DecPlaces)) + " " + m_Title[(int)m_units];
      }

      /// <summary>
      /// string representation of the converted item using the tagid
      /// </summary>
      /// <param name="u">Units to convert to</param>
      /// <returns>the output string</returns>
      public string ToStringTagIdAs( Units u)
      {
         Area converted = new Area( GetValueAs( u), u);
         return converted.ToStringTagId( m_DefaultDP[ (int)u]);
      }

      /// <summary>
      /// string representation of the converted item using the tagid
      /// </summary>
      /// <param name="u">Units to convert to</param>
      /// <param name="DecPlaces">To the number of decimal places</param>
      /// <returns>The resulting string</returns>
      public string ToStringTagIdAs(Units u, int DecPlaces)
      {
         Area converted = new Area(GetValueAs(u), u);
         return converted.ToStringTagId(DecPlaces);
      }

      /// <summary>
      /// Get the current units
      /// </summary>
      public Units Unit
      {
         get
         {
            return m_units;
         }
      }

      /// <summary>
      /// Addition
      ///  perform an addition of two values, converts to lhs units
      /// </summary>
      /// <param name="lhs">lhs</param>
      /// <param name="rhs">rhs</param>
      /// <returns>result as lhs units</returns>
      static public Area operator +( Area lhs, Area rhs)
      {
         Units u = lhs.m_units;
         // The result takes the lhs unit, so operand order decides it: 1 m2 + 5000 cm2 gives 1 +
         // 5000 * 1.0E-04 = 1.5 m2, while 5000 cm2 + 1 m2 gives 15000 cm2.
         return new Area( lhs.m_value + rhs.GetValueAs( u), u);
      }


      /// <summary>
      /// Subtraction
      ///  perform an subtraction of two values, converts to lhs units
      /// </summary>
      /// <param name="lhs">lhs</param>
      /// <param name="rhs">rhs</param>
      /// <returns>result as lhs units</returns>
      static public Area operator -( Area lhs, Area rhs)
      {
         Units u = lhs.m_units;
         return new Area( lhs.m_value - rhs.GetValueAs( u), u);
      }

      /// <summary>
      /// Multiplication lhs is an area, the operator returns the result in the area units
      ///  does not work for like quantities, as this structure has no knowledge of dimensionality
      /// </summary>
      /// <param name="lhs">lhs</param>
      /// <param name="rhs">rhs</param>
      /// <returns>area in the specified units, scaled</returns>
      static public Area operator *( Area lhs, double rhs)
      {
         Units u = lhs.m_units;
         return new Area( lhs.m_value * rhs, u);
      }

      /// <summary>
      /// Multiplication of a double by an area, the operator returns the result in the area units
      ///  does not work for like quantities, as this structure has no knowledge of dimensionality
      /// </summary>
      /// <param name="lhs">lhs</param>
      /// <param name="rhs">rhs</param>
      /// <returns>area in the specified units, scaled</returns>
      static public Area operator *( double lhs, Area rhs)
      {
         // Delegates so that both operand orders give the same result.
         return rhs * lhs;
      }


      /// <summary>
      /// Division by a plain value, the result is in the lhs units
      /// </summary>
      /// <param name="lhs">lhs</param>
      /// <param name="rhs"></param>
      /// <returns></returns>
      public static Area operator /(Area lhs, double rhs)
      {
         Units u = lhs.m_units;
         // A zero divisor yields infinity or NaN under double rules rather than an exception.
         return new Area(lhs.m_value / rhs, u);
      }


      /// <summary>
      /// Division, divisor is always in Areas 
      /// </summary>
      /// <param name="lhs">lhs</param>
      /// <param name="rhs"></param>
      /// <returns></returns>
      public static double operator /(Area lhs, Area rhs)
      {
         Units u = lhs.m_units;
         // Gives a unit-free ratio, e.g. 2 m2 / 5000 cm2 = 2 / (5000 * 1.0E-04) = 4.
         return lhs.m_value / rhs.GetValueAs(u);
      }

      /// <summary>
      /// >
      /// </summary>
      /// <param name="lhs"></param>
      /// <param name="rhs"></param>
      /// <returns></returns>
      public static bool operator >(Area lhs, Area rhs)
      {
         Units u = lhs.m_units;
         // All relational operators convert rhs into the lhs unit before comparing.
         return lhs.m_value > rhs.GetValueAs(u);
      }


      /// <summary>
      ///  relational
      /// </summary>
      /// <param name="lhs"></param>
      /// <param name="rhs"></param>
      /// <returns></returns>
      public static bool operator <(Area lhs, Area rhs)
      {
         Units u = lhs.m_units;
         return lhs.m_value < rhs.GetValueAs(u);
      }

      /// <summary>
      ///  relational
      /// </summary>
      /// <param name="lhs"></param>
      /// <param name="rhs"></param>
      /// <returns></returns>
      public static bool operator >=(Area lhs, Area rhs)
      {
         Units u = lhs.m_units;
         return lhs.m_value >= rhs.GetValueAs(u);
      }

      /// <summary>
      ///  relational
      /// </summary>
      /// <param name="lhs"></param>
      /// <param name="rhs"></param>
      /// <returns></returns>
      public static bool operator <=(Area lhs, Area rhs)
      {
         Units u = lhs.m_units;
         return lhs.m_value <= rhs.GetValueAs(u);
      }

      /// <summary>
      ///  equals
      /// </summary>
      /// <param name="lhs"></param>
      /// <param name="rhs"></param>
      /// <returns></returns>
      public static bool operator ==(Area lhs, Area rhs)
      {
         Units u = lhs.m_units;
         // Exact double equality after conversion; any rounding in the converted rhs makes
         // matching areas compare unequal.
         return lhs.m_value == rhs.GetValueAs(u);
      }

      /// <summary>
      ///  not equals
      /// </summary>
      /// <param name="lhs"></param>
      /// <param name="rhs"></param>
      /// <returns></returns>
      public static bool operator !=(Area lhs, Area rhs)
      {
         Units u = lhs.m_units;
         // Defined as the negation of == so the two operators always disagree, NaN included.
         return !(lhs.m_value == rhs.GetValueAs(u));
      }

      public override bool Equals(object obj)
      {
         if (!(obj is Area))
            return false;

         // Compares stored value and unit without conversion, so Equals is false for any pair held
         // in different units even where == is true.
         return ((m_value == ((Area)obj).m_value)) &&
         ((m_units == ((Area)obj).m_units));
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      /// <summary>
      /// Array of legal UI friendly unit strings
      /// </summary>
      public static string[] UnitNames
      {
         get
         {
            // Builds a new array on each call and translates at call time; index i matches the
            // Units value i.
            int n =  m_Title.Length;
            string[] result = new string[n];
            //  put into result array
            for (int i = 0; i < n; i++)
               result[i] = Localise.Translate( m_Title[i]);

            return result;
         }
      }

      /// <summary>
      /// Get a UI friendly unit string for a unit
      /// </summary>
      /// <param name="u">The unit</param>
      /// <returns>The name</returns>
      public static string UnitName( Units u)
      {
         return Localise.Translate( m_Title[ (int) u]);
      }

      /// <summary>
      /// Get an unlocalised unit string for a unit
      /// </summary>
      /// <param name="u">The unit</param>
      /// <returns>The name</returns>
      public static string UnitRawName(Units u)
      {
         return m_RawNames[(int)u];
      }

      /// <summary>
      /// Array of legal unlocalised unit strings
      /// </summary>
      public static string[] UnitRawNames
      {
         get
         {
            // Sized from m_Title, which requires m_Title and m_RawNames to have the same length.
            int n =  m_Title.Length;
            string[] result = new string[n];
            //  put into result array
            for (int i = 0; i < n; i++)
               result[i] = m_RawNames[i];

            return result;
         }
      }

      /// <summary>
      /// Get the unit for a name
      /// Looks for either localised or unlocalised names
      /// </summary>
      /// <param name="name">Either a short or long name</param>
      /// <returns>The unit, throws an exception if the name is not recognised</returns>
      public static Units UnitFor( string name)
      {
         // Matching is exact and case-sensitive. Per unit, the translated title is tried, then the
         // title key, then the default-language title; raw names are tried only when no title
         // matched, so a title match always wins.
         int c =  m_RawNames.Length;
         int ix = -1;
         bool found = false;
         //  look for localised unit string
         for( ix = 0; ix < c; ix++)
            {
            if( name == Localise.Translate( m_Title[ ix]))
               {
               found = true;
               break;
               }
            if( name == m_Title[ ix])
               {
               found = true;
               break;
               }
            if( name == Localise.TranslateToDefault( m_Title[ ix]))
               {
               found = true;
               break;
               }
            }

         if( !found)
            {   //  try a raw string
            for( ix = 0; ix < c; ix++)
               {
               if( name == m_RawNames[ ix])
                  {
                  found = true;
                  break;
                  }
               }
            }

         // A loop that ends without a break leaves ix equal to c, so found is what prevents
         // returning an out-of-range unit.
         if( !found)
            throw new System.ArgumentOutOfRangeException( "Area", "Name " + name + " is not a known Area unit.");

         return (Units) ix;

      }

      /// <summary>
      /// Get the unit for an index
      /// </summary>
      /// <param name="ix">The index</param>
      /// <returns>The unit, throws an exception if the index is not appropriate</returns>
      public static Units UnitFor( int ix)
      {
         // The bound check assumes the Units values run from 0 without gaps.
         Array values = System.Enum.GetValues( Units.mm2.GetType());
         if( ix >= 0 && ix < values.Length)
            return (Units) ix;

         throw new System.ArgumentOutOfRangeException( "Area", "Unit index " + ix.ToString() + " is outside the set of Area units.");
      }

      static public int GetUnitDefaultDP( Units u)
      {
         int ix = (int) u;
         int c =  m_DefaultDP.Length;
         // The -1 is never returned; every path either assigns or throws.
         int dp = -1;
         if( 0 <= ix && ix < c)
            dp = m_DefaultDP[ ix];
         else
            throw new System.ArgumentOutOfRangeException( "Area", "Unit " + u.ToString() + " is outside the set of Area units.");

         return dp;
      }

      static public void SetUnitDefaultDP( Units u, int NumDPs)
      {
         int ix = (int) u;
         int c =  m_DefaultDP.Length;

         // Precision is checked before the unit, so when both are out of range the precision error
         // is reported.
         if( NumDPs >= m_minPrecision  && NumDPs <= m_maxPrecision)
            if( 0 <= ix && ix < c)
               m_DefaultDP[ ix] = NumDPs;
            else
               throw new System.ArgumentOutOfRangeException( "Area", "Unit " + u.ToString() + " is outside the set of Area units.");
         else
            throw new System.ArgumentOutOfRangeException( "Area", (NumDPs).ToString() + " is an inappropriate precision for Unit " + u.ToString());
      }

      static public int[] GetAllDefaultDP()
      {
         int[] result = new int[ m_DefaultDP.Length];
         // Returns a copy, so changing it does not touch the live table; it can be passed back to
         // SetAllDefaultDP.
         Array.Copy( m_DefaultDP, result, m_DefaultDP.Length);
         return result;
      }

      static public void SetAllDefaultDP( int[] NumDPs)
      {
         // A null array throws NullReferenceException here. The length must equal the number of
         // units, and -1 keeps the current value for that unit. Entries are stored in order, so a
         // later invalid entry throws after the earlier ones have already been applied.
         if( m_DefaultDP.Length == NumDPs.Length)
            {
            for( int ix = 0; ix < NumDPs.Length; ix++)
               if( NumDPs[ ix] != -1)
                  if( NumDPs[ ix] >= m_minPrecision  && NumDPs[ ix] <= m_maxPrecision)
                     m_DefaultDP[ ix] = NumDPs[ ix];
                     else
                     throw new System.ArgumentOutOfRangeException( "Area", "Decimal places " + NumDPs[ ix].ToString() + " is inappropriate for Unit index " + ix.ToString());
            }
         else
            throw new System.ArgumentOutOfRangeException( "Area", " Incorrect number of values " + NumDPs.Length.ToString() + " for Unit set ");
      }

   }
}
