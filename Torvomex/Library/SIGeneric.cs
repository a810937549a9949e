/*
 * Converts values to and from text by matching the exact type argument T against a fixed list.
 * Plain numbers, char, bool and string are handled directly, and each supported physical quantity
 * type hands off to its own ToStringTagId method or constructor. The two ToStringTagId overloads
 * produce text, and the second passes a decimal-place count to the floating-point formats and to
 * the unit types. ParseType goes the other way: for unit types it builds an SIparts from the text
 * and feeds its Number and UnitName to the matching constructor. The methods share no state, and
 * each one reports any failure as a NotSupportedException. Supporting a new quantity type means
 * adding a branch to all three chains.
 */
using System;

namespace Torvomex.Library
{
	/// <summary>
	/// This class provides static methods that work with all valid SI units defined in the class library.
	/// </summary>
    public static class SIGeneric
    {
		/* Methods
		 * 
		 * 	This class provides static methods that work with all valid SI units defined in the class library.
		 * 
		 * 	Miscellaneous handlers include:
		 * 
		 * 	string ToStringTagId<T>(T dataItem)		- Generic Tag ID string value, T = valid units data type
		 * 	string ToStringTagId<T>(T dataItem, dp)	- Generic Tag ID string value to dp decimal places, T = valid units data type
		 * 
		 * 	T ParseType<T>(string DataText, T Default) - Generic text to unit parser, T = valid units data type
		 */

		/// <summary>
		/// Creates the programmatic data initialisation string for the generic SI class instance.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="dataItem"></param>
		/// <returns></returns>
		public static string ToStringTagId<T>(T dataItem)
        {
            // Ser is returned only after one branch has assigned it; every other path throws
            // before reaching the return.
            string Ser = String.Empty;
            // typeof(T) is the static type argument, not the runtime type of dataItem, and each
            // comparison is exact. A quantity passed with T = object, or a value typed as int?,
            // therefore matches nothing and reaches the unsupported branch.
            Type T_SIunit = typeof(T);

            // Everything inside this try is caught below and rethrown as a new
            // NotSupportedException, including the deliberate throw for an unsupported type.
            try
            {
                // Handle pure string and numeric types
                if (T_SIunit == typeof(int) ||
                    T_SIunit == typeof(uint) ||
                    T_SIunit == typeof(long) ||
                    T_SIunit == typeof(ulong) ||
                    T_SIunit == typeof(double) ||
                    T_SIunit == typeof(float) ||
                    T_SIunit == typeof(char)
                    )
                {
                    // This uses the current culture's default format, so a double of 1.5 can come
                    // out as 1,5 under a culture whose decimal separator is a comma.
                    Ser = dataItem.ToString();
                }
                else if (T_SIunit == typeof(bool))
                {
                    // bool.ToString gives True or False, and lowering it yields true or false.
                    // bool.Parse in ParseType reads either form, because it ignores case.
                    Ser = dataItem.ToString().ToLower();
                }
                else if (T_SIunit == typeof(String))
                {
                    // The cast goes through object because C# will not convert an unconstrained T
                    // straight to a concrete type; the typeof check above guarantees it succeeds.
                    // A null string is returned as null rather than throwing.
                    Ser = (String)(object)dataItem;
                }
                // Handle unit physical quantities
                else if (T_SIunit == typeof(Advance))
                {
                    // Each quantity branch casts dataItem to the matched type and lets that type
                    // produce its own tag text, so the format of the result is decided inside each
                    // quantity type, not here.
                    Ser = ((Advance)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Angle))
                {
                    Ser = ((Angle)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Area))
                {
                    Ser = ((Area)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Capacitance))
                {
                    Ser = ((Capacitance)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Current))
                {
                    Ser = ((Current)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Delivery))
                {
                    Ser = ((Delivery)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Distance))
                {
                    Ser = ((Distance)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(EventRate))
                {
                    Ser = ((EventRate)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Flow))
                {
                    Ser = ((Flow)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Fraction))
                {
                    Ser = ((Fraction)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Frequency))
                {
                    Ser = ((Frequency)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Inductance))
                {
                    Ser = ((Inductance)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Natural))
                {
                    Ser = ((Natural)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Power))
                {
                    Ser = ((Power)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Pressure))
                {
                    Ser = ((Pressure)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Ramp))
                {
                    Ser = ((Ramp)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Resistance))
                {
                    Ser = ((Resistance)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(RotationalDelta))
                {
                    Ser = ((RotationalDelta)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Speed))
                {
                    Ser = ((Speed)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Temperature))
                {
                    Ser = ((Temperature)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Time))
                {
                    Ser = ((Time)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Velocity))
                {
                    Ser = ((Velocity)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Voltage))
                {
                    Ser = ((Voltage)(object)dataItem).ToStringTagId();
                }
                else if (T_SIunit == typeof(Volume))
                {
                    Ser = ((Volume)(object)dataItem).ToStringTagId();
                }
                else
                {
                    Ser = String.Empty;
                    // Any T missing from the list above reaches this branch, for example decimal
                    // or short.
                    string errorMessage = "No ToStringTagId support for : " + T_SIunit.ToString() + "\n";
                    throw new NotSupportedException(errorMessage);
                }
            }
            catch (Exception ex)
            {
                // This catches failures raised inside a branch, such as a NullReferenceException
                // from calling a method on a null dataItem, and also the exception thrown by the
                // unsupported branch. In that second case the type line therefore appears twice in
                // the message. The caught exception survives only as message text and is not kept
                // as the inner exception.
                string errorMessage = "No ToStringTagId support for : " + T_SIunit.ToString() + "\n" + ex.Message;
                throw new NotSupportedException(errorMessage);
            }
            return Ser;
        }

		/// <summary>
		/// Creates the programmatic data initialisation string for the generic SI class instance eg: Time t = new Time(15, "s");
		/// </summary>
		/// <typeparam name="T">Any valid SI type</typeparam>
		/// <param name="dataItem">Numeric value</param>
		/// <param name="dp">Number of decimal places</param>
		/// <returns>Data initialisation string</returns>
		public static string ToStringTagId<T> (T dataItem, int dp)
		{
			string Ser = String.Empty;
			// The branch order differs from the overload above. Double and float are taken out of
			// the plain group so that dp can shape them, while int, uint, long, ulong and char
			// still ignore dp entirely.
			Type T_SIunit = typeof(T);

			try
			{
				// Handle pure string and numeric types
				if (T_SIunit == typeof(int) ||
					T_SIunit == typeof(uint) ||
					T_SIunit == typeof(long) ||
					T_SIunit == typeof(ulong) ||
					T_SIunit == typeof(char)
					)
				{
					// Integral and char values have no fractional part to round, so they are
					// written exactly as the one-argument overload writes them.
					Ser = dataItem.ToString ();
				}
				else if (T_SIunit == typeof(bool))
				{
					Ser = dataItem.ToString ().ToLower ();
				}
				else if (T_SIunit == typeof(String))
				{
					Ser = (String)(object)dataItem;
				}
				else if (T_SIunit == typeof(Double))
				{
					// The result of Render.ToDecPlaces(dp) is used as the format string for
					// double.ToString, which still applies the current culture's separators. dp is
					// not range-checked in this method; any exception the formatting raises is
					// rewrapped by the catch.
					Ser = ((Double)(object)dataItem).ToString (Render.ToDecPlaces(dp));
				}
				else if (T_SIunit == typeof(float))
				{
					// The value is unboxed as float, not double, so it is formatted at float
					// precision with the same dp-derived format.
					Ser = ((float)(object)dataItem).ToString (Render.ToDecPlaces (dp));
				}
				// Handle unit physical quantities
				else if (T_SIunit == typeof(Advance))
				{
					// Each quantity type receives dp unchanged through its own ToStringTagId(int)
					// overload.
					Ser = ((Advance)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Angle))
				{
					Ser = ((Angle)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Area))
				{
					Ser = ((Area)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Capacitance))
				{
					Ser = ((Capacitance)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Current))
				{
					Ser = ((Current)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Delivery))
				{
					Ser = ((Delivery)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Distance))
				{
					Ser = ((Distance)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(EventRate))
				{
					Ser = ((EventRate)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Flow))
				{
					Ser = ((Flow)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Fraction))
				{
					Ser = ((Fraction)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Frequency))
				{
					Ser = ((Frequency)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Inductance))
				{
					Ser = ((Inductance)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Natural))
				{
					Ser = ((Natural)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Power))
				{
					Ser = ((Power)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Pressure))
				{
					Ser = ((Pressure)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Ramp))
				{
					Ser = ((Ramp)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Resistance))
				{
					Ser = ((Resistance)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(RotationalDelta))
				{
					Ser = ((RotationalDelta)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Speed))
				{
					Ser = ((Speed)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Temperature))
				{
					Ser = ((Temperature)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Time))
				{
					Ser = ((Time)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Velocity))
				{
					Ser = ((Velocity)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Voltage))
				{
					Ser = ((Voltage)(object)dataItem).ToStringTagId (dp);
				}
				else if (T_SIunit == typeof(Volume))
				{
					Ser = ((Volume)(object)dataItem).ToStringTagId (dp);
				}
				else
				{
					Ser = String.Empty;
					// The message names the dp overload, so a caller reading it can tell which of
					// the two methods rejected the type.
					string errorMessage = "No ToStringTagId(dp) support for : " + T_SIunit.ToString () + "\n";
					throw new NotSupportedException (errorMessage);
				}
			}
			catch (Exception ex)
			{
				// This rewraps exactly as the one-argument overload does: the original message is
				// appended to the text, and no inner exception is kept.
				string errorMessage = "No ToStringTagId(dp) support for : " + T_SIunit.ToString() + "\n" + ex.Message;
				throw new NotSupportedException(errorMessage);
			}
			return Ser;
		}

		/// <summary>
		/// Parses the SI unit data text to create a typed version
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="DataText">SI Unit data text to parse</param>
		/// <param name="Default">Default SI unit to return in the event of a faulting parase</param>
		/// <returns></returns>
		public static T ParseType<T>(String DataText, T Default)
        {
			T DataItem = Default;
            // Every exception raised inside this try is rethrown as a NotSupportedException,
            // whether it comes from a number parse, from SIparts, from a quantity constructor or
            // from the unsupported-type throw. The new exception's message is Value fault:
            // followed by the text, and the original is kept as InnerException. Callers therefore
            // see one exception type for every failure but can still inspect the cause.
            try
            {
                // Handle pure string and numeric types
                if (typeof(T) == typeof(int))
                {
                    // The integral parses use the current culture and the default integer style,
                    // which allows surrounding white space and a leading sign but no decimals.
                    // Text such as 2.5 throws FormatException, and uint.Parse or ulong.Parse throw
                    // OverflowException for -1.
                    DataItem = (T)(object)int.Parse(DataText);
                }
                else if (typeof(T) == typeof(uint))
                {
                    DataItem = (T)(object)uint.Parse(DataText);
                }
                else if (typeof(T) == typeof(long))
                {
                    DataItem = (T)(object)long.Parse(DataText);
                }
                else if (typeof(T) == typeof(ulong))
                {
                    DataItem = (T)(object)ulong.Parse(DataText);
                }
                else if (typeof(T) == typeof(double))
                {
                    // double.Parse reads with the current culture, so text written by
                    // ToStringTagId under one culture may fail or change value when parsed under a
                    // culture with different separators.
                    DataItem = (T)(object)double.Parse(DataText);
                }
                else if (typeof(T) == typeof(float))
                {
                    DataItem = (T)(object)float.Parse(DataText);
                }
                else if (typeof(T) == typeof(char))
                {
                    // char.Parse needs exactly one character, so text such as ab throws
                    // FormatException, which is then wrapped by the catch.
                    DataItem = (T)(object)char.Parse(DataText);
                }
                else if (typeof(T) == typeof(bool))
                {
                    // Case is ignored, so True and true both parse; any word other than true or
                    // false throws FormatException.
                    DataItem = (T)(object)bool.Parse(DataText);
                }
                else if (typeof(T) == typeof(String))
                {
                    // The text is returned as given and is not trimmed, unlike the unit branch
                    // below; a null DataText is returned as null.
                    DataItem = (T)(object)DataText;
                }
                else
                {
                    SIparts sp;

                    // Only this branch trims its input, and DataText.Trim() throws on a null
                    // DataText. SIparts is built before the type is checked. For an unsupported T,
                    // text that SIparts cannot handle therefore fails here first, and the
                    // unsupported-type exception is never reached.
                    sp = new SIparts(DataText.Trim());

                    if (typeof(T) == typeof(Advance))
                    {
                        // The parsed unit name goes to the constructor unchecked. Whether it is
                        // valid for the quantity is decided inside each constructor, and any
                        // exception it throws is wrapped by the catch.
                        Advance item = new Advance(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Angle))
                    {
                        Angle item = new Angle(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Area))
                    {
                        Area item = new Area(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Capacitance))
                    {
                        Capacitance item = new Capacitance(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Current))
                    {
                        Current item = new Current(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Delivery))
                    {
                        // Delivery, Flow and RotationalDelta are built with a three-argument
                        // constructor whose middle argument is fixed at 0, because the parsed text
                        // supplies only one number and one unit name.
                        Delivery item = new Delivery(sp.Number, 0, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Distance))
                    {
                        Distance item = new Distance(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(EventRate))
                    {
                        EventRate item = new EventRate(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Flow))
                    {
                        Flow item = new Flow(sp.Number, 0, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Fraction))
                    {
                        Fraction item = new Fraction(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Frequency))
                    {
                        Frequency item = new Frequency(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Inductance))
                    {
                        Inductance item = new Inductance(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Natural))
                    {
                        Natural item = new Natural(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Power))
                    {
                        Power item = new Power(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Pressure))
                    {
                        Pressure item = new Pressure(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Ramp))
                    {
                        Ramp item = new Ramp(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Resistance))
                    {
                        Resistance item = new Resistance(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(RotationalDelta))
                    {
                        // As with Delivery and Flow, the second number is always 0 here, so
                        // anything in the text beyond SIparts' Number and UnitName cannot reach
                        // this value.
                        RotationalDelta item = new RotationalDelta(sp.Number, 0, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Speed))
                    {
                        Speed item = new Speed(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Temperature))
                    {
                        Temperature item = new Temperature(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Time))
                    {
                        Time item = new Time(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Velocity))
                    {
                        Velocity item = new Velocity(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Voltage))
                    {
                        Voltage item = new Voltage(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else if (typeof(T) == typeof(Volume))
                    {
                        Volume item = new Volume(sp.Number, sp.UnitName);
                        DataItem = (T)(object)item;
                    }
                    else
                    {
                        DataItem = Default;
                        // The message carries the data text, not the type name. The catch then
                        // wraps this exception so that Value fault: plus the same text becomes the
                        // outer message.
                        throw new NotSupportedException("Unsupported type: " + DataText);
                    }
                }
            }
            catch (Exception ex)
            {
                // Wrap into a new exception and throw
                throw new NotSupportedException("Value fault: " + DataText, ex);
            }
            // The value leaves as T through the same object cast used in each branch. For example,
            // ParseType<int>("42", 0) returns 42, and ParseType<Time> returns a Time built from
            // the parsed number and unit name.
            return DataItem;
        }
    }
}
