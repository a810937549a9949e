/*
 * Holds an inclusive upper and lower limit of one type T, tests values against them, and combines
 * two such pairs into their span or their overlap. Every method chooses its code by comparing
 * typeof(T) against a list of types that differs a little per method. The built-in integer,
 * floating-point and char types are unboxed through object and compared directly, while the
 * library's unit types are compared through their own operators. InRange(V) compares directly, and
 * InRange(V, dp) first rounds the value and both limits to dp decimal places, working in the
 * value's own unit for unit types; the PassEqualLimits overloads return true at once when both
 * limits are equal. Widest and Narrowest return a new pair and leave their inputs untouched, and
 * failures inside the type dispatch reach callers as a NotSupportedException wrapping the cause.
 */
using System;

namespace Torvomex.Library
{
 /// <summary>
 /// Generic over T with no constraint, so any T compiles; support is decided only at run time by
 /// the typeof checks inside each method. A pair's limits are set once by the constructor and
 /// exposed read-only, and nothing checks that Upper is not below Lower.
 /// </summary>
 public class SIBounds<T>
 {
  /// <summary>
  /// Inclusive upper limit. It is private, yet the Delivery, Flow and RotationalDelta branches of
  /// InRange(V, dp) reach it directly on a copied instance so they can normalise it there.
  /// </summary>
  private T Max;
  /// <summary>
  /// Inclusive lower limit, handled the same way as Max.
  /// </summary>
  private T Min;

  /// <summary>
  /// Argument order is upper first, lower second, and the values are stored as given without
  /// reordering. With the arguments swapped, as in new SIBounds&lt;int&gt;(2, 9), InRange needs 9
  /// &lt;= V &lt;= 2, so every value tests false.
  /// </summary>
  public SIBounds(T Upper, T Lower)
  {
   Max = Upper;
   Min = Lower;
  }
  /// <summary>
  /// Upper and Lower expose the stored limits with no setter, so a pair cannot be pointed at new
  /// limits after construction.
  /// </summary>
  public T Upper { get { return Max; } }
  public T Lower { get { return Min; } }
  /// <summary>
  /// Builds a second pair from the same limit values. For value types T the new pair holds
  /// independent copies; for reference types both pairs refer to the same limit objects.
  /// </summary>
  public SIBounds<T> Copy() { return new SIBounds<T>(Upper, Lower); }
  /// <summary>
  /// Lets a pair whose limits are equal act as a pass-all. With PassEqualLimits true and limits (5,
  /// 5), any V returns true, even 100. With the flag false, or with unequal limits, the call falls
  /// through to the plain inclusive test, so (5, 5) then accepts only 5.
  /// </summary>
  public bool InRange(T V, bool PassEqualLimits)
  {
   // Equals runs outside the try block of InRange(V), so for a reference type T a null Min raises
   // NullReferenceException directly rather than the wrapped NotSupportedException.
   if (Min.Equals(Max) && PassEqualLimits)
    return true;
   else
    return InRange(V);
  }
  /// <summary>
  /// Uses the same equal-limits short-circuit as the overload above, but falls through to the
  /// rounded comparison. When the limits differ, the narrower type support of InRange(V, dp)
  /// therefore applies.
  /// </summary>
  public bool InRange(T V, int dp, bool PassEqualLimits)
  {
   if (Min.Equals(Max) && PassEqualLimits)
    return true;
   else
    return InRange(V, dp);
  }
  /// <summary>
  /// Inclusive test Min &lt;= V &lt;= Max. Each branch unboxes Max, Min and V through object to the
  /// concrete type T was found to be, which is how a generic T reaches that type's own comparison
  /// operators. NaN for double or float fails both comparisons and so returns false.
  /// </summary>
  public bool InRange(T V)
  {
   // S is returned only when the dispatch finishes without throwing.
   bool S = false;
   try
   {
    // For a reference type T, a null V throws NullReferenceException here, and the catch below
    // turns it into a NotSupportedException with the original as its inner exception. For value
    // types the call boxes V and cannot fail.
    V.GetType();
    // Example for int with limits (10, 2): V = 2 gives 10 >= 2 and 2 <= 2, so true; V = 11 fails
    // the first comparison, so false. The unit-type branches below follow the same pattern through
    // each type's >= and <= operators.
    if (typeof(T) == typeof(int)) { S = ((int)(object)Max >= (int)(object)V) && ((int)(object)Min <= (int)(object)V); }
    else if (typeof(T) == typeof(uint)) { S = ((uint)(object)Max >= (uint)(object)V) && ((uint)(object)Min <= (uint)(object)V); }
    else if (typeof(T) == typeof(long)) { S = ((long)(object)Max >= (long)(object)V) && ((long)(object)Min <= (long)(object)V); }
    else if (typeof(T) == typeof(ulong)) { S = ((ulong)(object)Max >= (ulong)(object)V) && ((ulong)(object)Min <= (ulong)(object)V); }
    else if (typeof(T) == typeof(double)) { S = ((double)(object)Max >= (double)(object)V) && ((double)(object)Min <= (double)(object)V); }
    else if (typeof(T) == typeof(float)) { S = ((float)(object)Max >= (float)(object)V) && ((float)(object)Min <= (float)(object)V); }
    else if (typeof(T) == typeof(char)) { S = ((char)(object)Max >= (char)(object)V) && ((char)(object)Min <= (char)(object)V); }
    else if (typeof(T) == typeof(string)) { S = false; }
    else if (typeof(T) == typeof(bool)) { S = false; }
    else if (typeof(T) == typeof(Torvomex.Library.Advance)) { S = ((Torvomex.Library.Advance)(object)Max >= (Torvomex.Library.Advance)(object)V) && ((Torvomex.Library.Advance)(object)Min <= (Torvomex.Library.Advance)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Angle)) { S = ((Torvomex.Library.Angle)(object)Max >= (Torvomex.Library.Angle)(object)V) && ((Torvomex.Library.Angle)(object)Min <= (Torvomex.Library.Angle)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Area)) { S = ((Torvomex.Library.Area)(object)Max >= (Torvomex.Library.Area)(object)V) && ((Torvomex.Library.Area)(object)Min <= (Torvomex.Library.Area)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Capacitance)) { S = ((Torvomex.Library.Capacitance)(object)Max >= (Torvomex.Library.Capacitance)(object)V) && ((Torvomex.Library.Capacitance)(object)Min <= (Torvomex.Library.Capacitance)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Current)) { S = ((Torvomex.Library.Current)(object)Max >= (Torvomex.Library.Current)(object)V) && ((Torvomex.Library.Current)(object)Min <= (Torvomex.Library.Current)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Delivery)) { S = ((Torvomex.Library.Delivery)(object)Max >= (Torvomex.Library.Delivery)(object)V) && ((Torvomex.Library.Delivery)(object)Min <= (Torvomex.Library.Delivery)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Distance)) { S = ((Torvomex.Library.Distance)(object)Max >= (Torvomex.Library.Distance)(object)V) && ((Torvomex.Library.Distance)(object)Min <= (Torvomex.Library.Distance)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.EventRate)) { S = ((Torvomex.Library.EventRate)(object)Max >= (Torvomex.Library.EventRate)(object)V) && ((Torvomex.Library.EventRate)(object)Min <= (Torvomex.Library.EventRate)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Flow)) { S = ((Torvomex.Library.Flow)(object)Max >= (Torvomex.Library.Flow)(object)V) && ((Torvomex.Library.Flow)(object)Min <= (Torvomex.Library.Flow)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Fraction)) { S = ((Torvomex.Library.Fraction)(object)Max >= (Torvomex.Library.Fraction)(object)V) && ((Torvomex.Library.Fraction)(object)Min <= (Torvomex.Library.Fraction)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Frequency)) { S = ((Torvomex.Library.Frequency)(object)Max >= (Torvomex.Library.Frequency)(object)V) && ((Torvomex.Library.Frequency)(object)Min <= (Torvomex.Library.Frequency)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Inductance)) { S = ((Torvomex.Library.Inductance)(object)Max >= (Torvomex.Library.Inductance)(object)V) && ((Torvomex.Library.Inductance)(object)Min <= (Torvomex.Library.Inductance)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Natural)) { S = ((Torvomex.Library.Natural)(object)Max >= (Torvomex.Library.Natural)(object)V) && ((Torvomex.Library.Natural)(object)Min <= (Torvomex.Library.Natural)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Power)) { S = ((Torvomex.Library.Power)(object)Max >= (Torvomex.Library.Power)(object)V) && ((Torvomex.Library.Power)(object)Min <= (Torvomex.Library.Power)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Pressure)) { S = ((Torvomex.Library.Pressure)(object)Max >= (Torvomex.Library.Pressure)(object)V) && ((Torvomex.Library.Pressure)(object)Min <= (Torvomex.Library.Pressure)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Ramp)) { S = ((Torvomex.Library.Ramp)(object)Max >= (Torvomex.Library.Ramp)(object)V) && ((Torvomex.Library.Ramp)(object)Min <= (Torvomex.Library.Ramp)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Resistance)) { S = ((Torvomex.Library.Resistance)(object)Max >= (Torvomex.Library.Resistance)(object)V) && ((Torvomex.Library.Resistance)(object)Min <= (Torvomex.Library.Resistance)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.RotationalDelta)) { S = ((Torvomex.Library.RotationalDelta)(object)Max >= (Torvomex.Library.RotationalDelta)(object)V) && ((Torvomex.Library.RotationalDelta)(object)Min <= (Torvomex.Library.RotationalDelta)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Speed)) { S = ((Torvomex.Library.Speed)(object)Max >= (Torvomex.Library.Speed)(object)V) && ((Torvomex.Library.Speed)(object)Min <= (Torvomex.Library.Speed)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Temperature)) { S = ((Torvomex.Library.Temperature)(object)Max >= (Torvomex.Library.Temperature)(object)V) && ((Torvomex.Library.Temperature)(object)Min <= (Torvomex.Library.Temperature)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Time)) { S = ((Torvomex.Library.Time)(object)Max >= (Torvomex.Library.Time)(object)V) && ((Torvomex.Library.Time)(object)Min <= (Torvomex.Library.Time)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Velocity)) { S = ((Torvomex.Library.Velocity)(object)Max >= (Torvomex.Library.Velocity)(object)V) && ((Torvomex.Library.Velocity)(object)Min <= (Torvomex.Library.Velocity)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Voltage)) { S = ((Torvomex.Library.Voltage)(object)Max >= (Torvomex.Library.Voltage)(object)V) && ((Torvomex.Library.Voltage)(object)Min <= (Torvomex.Library.Voltage)(object)V); }
    else if (typeof(T) == typeof(Torvomex.Library.Volume)) { S = ((Torvomex.Library.Volume)(object)Max >= (Torvomex.Library.Volume)(object)V) && ((Torvomex.Library.Volume)(object)Min <= (Torvomex.Library.Volume)(object)V); }
    else
    {
     // Reached for any T not listed, such as decimal, short or byte. string and bool do not land
     // here: their branches above return false for every value without throwing.
     S = false;
     // This exception is itself caught by the catch below and wrapped again. Callers therefore see
     // an outer NotSupportedException whose inner exception carries the unsupported-type message.
     throw new System.NotSupportedException("HSIBounds: InRange() - Unsupported data type");
    }
   }
   catch (Exception Ex) { S = false; throw new System.NotSupportedException("HSIBounds: InRange() - ", Ex); }
   // Returns the result of the one branch that ran; any failure has already left the method by
   // exception.
   return S;
  }
  /// <summary>
  /// Rounded inclusive test: V and both limits are rounded to dp decimal places before comparing,
  /// so a value that differs from a limit only past dp counts as equal to it. Only double, float
  /// and the library's unit types are supported here. int, long, char, string, bool and the rest
  /// throw, unlike InRange(V), which answers for them.
  /// </summary>
  public bool InRange(T V, int dp)
  {
   // Set only by the branch that runs.
   bool S = false;
   try
   {
    // Same null handling as in InRange(V): a null V becomes a wrapped NotSupportedException.
    V.GetType();
    // Example with limits (1.0, 0.5) and dp = 1: V = 1.04 rounds to 1.0, Max rounds to 1.0, and
    // 1.0 >= 1.0 passes, so the result is true, whereas InRange(1.04) returns false.
    // Math.Round(double, int) rounds midpoints to even by default and throws
    // ArgumentOutOfRangeException for dp outside 0 to 15; the catch wraps that exception too.
    if (typeof(T) == typeof(double))
    {
     // V is rounded once into Vt, which is reused for both comparisons.
     double Vt = Math.Round((double)(object)V, dp);
     S = (Math.Round((double)(object)Max, dp) >= Vt) && (Math.Round((double)(object)Min, dp) <= Vt);
    }
    else if (typeof(T) == typeof(float))
    {
     // Each float is widened to double for Math.Round(double, int), rounded, and cast back to
     // float. The float result can still differ slightly from the exact decimal it was rounded to,
     // and both sides go through the same steps.
     float Vt = (float)Math.Round((float)(object)V, dp);
     S =
      ((float)Math.Round((float)(object)Max, dp) >= Vt) &&
      ((float)Math.Round((float)(object)Min, dp) <= Vt);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Advance))
    {
     // This is the pattern most unit types below repeat. V is rounded with its own RoundedTo(dp),
     // and its unit U becomes the unit the whole comparison runs in.
     Torvomex.Library.Advance Vt = ((Torvomex.Library.Advance)(object)V).RoundedTo(dp);
     Torvomex.Library.Advance.Units U = ((Torvomex.Library.Advance)(object)V).Unit;
     // Each limit is read out as a number in V's unit through GetValueAs(U, dp) and rebuilt as a
     // new value in U. The comparison therefore uses fresh objects, and Max and Min are left as
     // they are.
     Torvomex.Library.Advance mx = new Advance(((Torvomex.Library.Advance)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Advance mn = new Advance(((Torvomex.Library.Advance)(object)Min).GetValueAs(U, dp), U);
     // Vt <= mx && Vt >= mn is the same inclusive test as Min <= V <= Max, written in the other
     // order.
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Angle))
    {
     Torvomex.Library.Angle Vt = ((Torvomex.Library.Angle)(object)V).RoundedTo(dp);
     Torvomex.Library.Angle.Units U = ((Torvomex.Library.Angle)(object)V).Unit;
     Torvomex.Library.Angle mx = new Angle(((Torvomex.Library.Angle)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Angle mn = new Angle(((Torvomex.Library.Angle)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Area))
    {
     Torvomex.Library.Area Vt = ((Torvomex.Library.Area)(object)V).RoundedTo(dp);
     Torvomex.Library.Area.Units U = ((Torvomex.Library.Area)(object)V).Unit;
     Torvomex.Library.Area mx = new Area(((Torvomex.Library.Area)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Area mn = new Area(((Torvomex.Library.Area)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Capacitance))
    {
     Torvomex.Library.Capacitance Vt = ((Torvomex.Library.Capacitance)(object)V).RoundedTo(dp);
     Torvomex.Library.Capacitance.Units U = ((Torvomex.Library.Capacitance)(object)V).Unit;
     Torvomex.Library.Capacitance mx = new Capacitance(((Torvomex.Library.Capacitance)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Capacitance mn = new Capacitance(((Torvomex.Library.Capacitance)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Current))
    {
     Torvomex.Library.Current Vt = ((Torvomex.Library.Current)(object)V).RoundedTo(dp);
     Torvomex.Library.Current.Units U = ((Torvomex.Library.Current)(object)V).Unit;
     Torvomex.Library.Current mx = new Current(((Torvomex.Library.Current)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Current mn = new Current(((Torvomex.Library.Current)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Delivery))
    {
     // Delivery, Flow and RotationalDelta take a different route from the other unit types. Their
     // limits are copied, normalised to U with NormaliseTo, and then rounded with RoundedTo(dp).
     Torvomex.Library.Delivery Vt = ((Torvomex.Library.Delivery)(object)V).RoundedTo(dp);
     Torvomex.Library.Delivery.Units U = ((Torvomex.Library.Delivery)(object)V).Unit;
     // The cast through object turns the generic Copy() result into the concrete SIBounds type, so
     // its private Max and Min fields can be reached and normalised in place. Copy duplicates the
     // limits only when Delivery is a value type. If it is a reference type, the copy shares the
     // limit objects with this pair, and NormaliseTo acts on those shared objects.
     SIBounds<Torvomex.Library.Delivery> M = (SIBounds<Torvomex.Library.Delivery>)(object)Copy(); M.Max.NormaliseTo(U); M.Min.NormaliseTo(U);
     // Both limits are rounded after normalising, so the rounding happens in V's unit, matching
     // how Vt was produced.
     S = (Vt <= M.Max.RoundedTo(dp)) && (Vt >= M.Min.RoundedTo(dp));
    }
    else if (typeof(T) == typeof(Torvomex.Library.Distance))
    {
     Torvomex.Library.Distance Vt = ((Torvomex.Library.Distance)(object)V).RoundedTo(dp);
     Torvomex.Library.Distance.Units U = ((Torvomex.Library.Distance)(object)V).Unit;
     Torvomex.Library.Distance mx = new Distance(((Torvomex.Library.Distance)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Distance mn = new Distance(((Torvomex.Library.Distance)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.EventRate))
    {
     Torvomex.Library.EventRate Vt = ((Torvomex.Library.EventRate)(object)V).RoundedTo(dp);
     Torvomex.Library.EventRate.Units U = ((Torvomex.Library.EventRate)(object)V).Unit;
     Torvomex.Library.EventRate mx = new EventRate(((Torvomex.Library.EventRate)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.EventRate mn = new EventRate(((Torvomex.Library.EventRate)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Flow))
    {
     Torvomex.Library.Flow Vt = ((Torvomex.Library.Flow)(object)V).RoundedTo(dp);
     Torvomex.Library.Flow.Units U = ((Torvomex.Library.Flow)(object)V).Unit;
     // Same copy, normalise and round steps as the Delivery branch, applied to Flow.
     SIBounds<Torvomex.Library.Flow> M = (SIBounds<Torvomex.Library.Flow>)(object)Copy(); M.Max.NormaliseTo(U); M.Min.NormaliseTo(U);
     S = (Vt <= M.Max.RoundedTo(dp)) && (Vt >= M.Min.RoundedTo(dp));
    }
    else if (typeof(T) == typeof(Torvomex.Library.Fraction))
    {
     Torvomex.Library.Fraction Vt = ((Torvomex.Library.Fraction)(object)V).RoundedTo(dp);
     Torvomex.Library.Fraction.Units U = ((Torvomex.Library.Fraction)(object)V).Unit;
     Torvomex.Library.Fraction mx = new Fraction(((Torvomex.Library.Fraction)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Fraction mn = new Fraction(((Torvomex.Library.Fraction)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Frequency))
    {
     Torvomex.Library.Frequency Vt = ((Torvomex.Library.Frequency)(object)V).RoundedTo(dp);
     Torvomex.Library.Frequency.Units U = ((Torvomex.Library.Frequency)(object)V).Unit;
     Torvomex.Library.Frequency mx = new Frequency(((Torvomex.Library.Frequency)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Frequency mn = new Frequency(((Torvomex.Library.Frequency)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Inductance))
    {
     Torvomex.Library.Inductance Vt = ((Torvomex.Library.Inductance)(object)V).RoundedTo(dp);
     Torvomex.Library.Inductance.Units U = ((Torvomex.Library.Inductance)(object)V).Unit;
     Torvomex.Library.Inductance mx = new Inductance(((Torvomex.Library.Inductance)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Inductance mn = new Inductance(((Torvomex.Library.Inductance)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Natural))
    {
     Torvomex.Library.Natural Vt = ((Torvomex.Library.Natural)(object)V).RoundedTo(dp);
     Torvomex.Library.Natural.Units U = ((Torvomex.Library.Natural)(object)V).Unit;
     Torvomex.Library.Natural mx = new Natural(((Torvomex.Library.Natural)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Natural mn = new Natural(((Torvomex.Library.Natural)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Power))
    {
     Torvomex.Library.Power Vt = ((Torvomex.Library.Power)(object)V).RoundedTo(dp);
     Torvomex.Library.Power.Units U = ((Torvomex.Library.Power)(object)V).Unit;
     Torvomex.Library.Power mx = new Power(((Torvomex.Library.Power)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Power mn = new Power(((Torvomex.Library.Power)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Pressure))
    {
     Torvomex.Library.Pressure Vt = ((Torvomex.Library.Pressure)(object)V).RoundedTo(dp);
     Torvomex.Library.Pressure.Units U = ((Torvomex.Library.Pressure)(object)V).Unit;
     Torvomex.Library.Pressure mx = new Pressure(((Torvomex.Library.Pressure)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Pressure mn = new Pressure(((Torvomex.Library.Pressure)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Ramp))
    {
     Torvomex.Library.Ramp Vt = ((Torvomex.Library.Ramp)(object)V).RoundedTo(dp);
     Torvomex.Library.Ramp.Units U = ((Torvomex.Library.Ramp)(object)V).Unit;
     Torvomex.Library.Ramp mx = new Ramp(((Torvomex.Library.Ramp)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Ramp mn = new Ramp(((Torvomex.Library.Ramp)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Resistance))
    {
     Torvomex.Library.Resistance Vt = ((Torvomex.Library.Resistance)(object)V).RoundedTo(dp);
     Torvomex.Library.Resistance.Units U = ((Torvomex.Library.Resistance)(object)V).Unit;
     Torvomex.Library.Resistance mx = new Resistance(((Torvomex.Library.Resistance)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Resistance mn = new Resistance(((Torvomex.Library.Resistance)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.RotationalDelta))
    {
     Torvomex.Library.RotationalDelta Vt = ((Torvomex.Library.RotationalDelta)(object)V).RoundedTo(dp);
     Torvomex.Library.RotationalDelta.Units U = ((Torvomex.Library.RotationalDelta)(object)V).Unit;
     // Same copy, normalise and round steps as the Delivery branch, applied to RotationalDelta.
     SIBounds<Torvomex.Library.RotationalDelta> M = (SIBounds<Torvomex.Library.RotationalDelta>)(object)Copy(); M.Max.NormaliseTo(U); M.Min.NormaliseTo(U);
     S = (Vt <= M.Max.RoundedTo(dp)) && (Vt >= M.Min.RoundedTo(dp));
    }
    else if (typeof(T) == typeof(Torvomex.Library.Speed))
    {
     Torvomex.Library.Speed Vt = ((Torvomex.Library.Speed)(object)V).RoundedTo(dp);
     Torvomex.Library.Speed.Units U = ((Torvomex.Library.Speed)(object)V).Unit;
     Torvomex.Library.Speed mx = new Speed(((Torvomex.Library.Speed)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Speed mn = new Speed(((Torvomex.Library.Speed)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Temperature))
    {
     Torvomex.Library.Temperature Vt = ((Torvomex.Library.Temperature)(object)V).RoundedTo(dp);
     Torvomex.Library.Temperature.Units U = ((Torvomex.Library.Temperature)(object)V).Unit;
     Torvomex.Library.Temperature mx = new Temperature(((Torvomex.Library.Temperature)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Temperature mn = new Temperature(((Torvomex.Library.Temperature)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Time))
    {
     Torvomex.Library.Time Vt = ((Torvomex.Library.Time)(object)V).RoundedTo(dp);
     Torvomex.Library.Time.Units U = ((Torvomex.Library.Time)(object)V).Unit;
     Torvomex.Library.Time mx = new Time(((Torvomex.Library.Time)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Time mn = new Time(((Torvomex.Library.Time)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Velocity))
    {
     Torvomex.Library.Velocity Vt = ((Torvomex.Library.Velocity)(object)V).RoundedTo(dp);
     Torvomex.Library.Velocity.Units U = ((Torvomex.Library.Velocity)(object)V).Unit;
     Torvomex.Library.Velocity mx = new Velocity(((Torvomex.Library.Velocity)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Velocity mn = new Velocity(((Torvomex.Library.Velocity)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Voltage))
    {
     Torvomex.Library.Voltage Vt = ((Torvomex.Library.Voltage)(object)V).RoundedTo(dp);
     Torvomex.Library.Voltage.Units U = ((Torvomex.Library.Voltage)(object)V).Unit;
     Torvomex.Library.Voltage mx = new Voltage(((Torvomex.Library.Voltage)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Voltage mn = new Voltage(((Torvomex.Library.Voltage)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else if (typeof(T) == typeof(Torvomex.Library.Volume))
    {
     Torvomex.Library.Volume Vt = ((Torvomex.Library.Volume)(object)V).RoundedTo(dp);
     Torvomex.Library.Volume.Units U = ((Torvomex.Library.Volume)(object)V).Unit;
     Torvomex.Library.Volume mx = new Volume(((Torvomex.Library.Volume)(object)Max).GetValueAs(U, dp), U);
     Torvomex.Library.Volume mn = new Volume(((Torvomex.Library.Volume)(object)Min).GetValueAs(U, dp), U);
     S = (Vt <= mx) && (Vt >= mn);
    }
    else
    {
     // Reached for every T outside double, float and the listed unit types. This includes the
     // integer types, char, string and bool, which InRange(V) does accept.
     S = false;
     // Wrapped again by the catch below, like the matching throw in InRange(V).
     throw new System.NotSupportedException("HSIBounds: InRange(dp) - Unsupported data type");
    }
   }
   catch (Exception Ex) { S = false; throw new System.NotSupportedException("HSIBounds: InRange(dp) - ", Ex); }
   // Returns the branch result; errors never reach this line.
   return S;
  }
  /// <summary>
  /// Returns a new pair spanning both inputs: the higher of the two uppers and the lower of the two
  /// lowers. Example for int with A = (10, 2) and B = (8, -1): U stays 10 and L becomes -1, giving
  /// (10, -1). Ties keep A's limit because the comparisons are strict, and neither input is
  /// changed.
  /// </summary>
  public static SIBounds<T> Widest(SIBounds<T> A, SIBounds<T> B)
  {
   // These defaults are overwritten from A at once. They are never returned, since every failure
   // path throws.
   T U = default(T); // Upper
   T L = default(T); // Lower
   try
   {
    // Starting from A's limits means B replaces a limit only when it lies strictly beyond it. A
    // null A throws here, inside the try, and is rethrown as a wrapped NotSupportedException, as
    // is a null B once a branch reads B.Upper.
    U = A.Upper;
    L = A.Lower;
    A.GetType();
    // For unit types the comparison goes through each type's own > and < operators, and the chosen
    // limit is taken as it stands. U and L can therefore come from different inputs and carry
    // different units. string and bool have no branch here and throw, even though InRange(V)
    // accepts them.
    if (typeof(T) == typeof(int)) { if ((int)(object)B.Upper > (int)(object)A.Upper) U = B.Upper; if ((int)(object)B.Lower < (int)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(uint)) { if ((uint)(object)B.Upper > (uint)(object)A.Upper) U = B.Upper; if ((uint)(object)B.Lower < (uint)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(long)) { if ((long)(object)B.Upper > (long)(object)A.Upper) U = B.Upper; if ((long)(object)B.Lower < (long)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(ulong)) { if ((ulong)(object)B.Upper > (ulong)(object)A.Upper) U = B.Upper; if ((ulong)(object)B.Lower < (ulong)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(double)) { if ((double)(object)B.Upper > (double)(object)A.Upper) U = B.Upper; if ((double)(object)B.Lower < (double)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(float)) { if ((float)(object)B.Upper > (float)(object)A.Upper) U = B.Upper; if ((float)(object)B.Lower < (float)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(char)) { if ((char)(object)B.Upper > (char)(object)A.Upper) U = B.Upper; if ((char)(object)B.Lower < (char)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Advance)) { if ((Torvomex.Library.Advance)(object)B.Upper > (Torvomex.Library.Advance)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Advance)(object)B.Lower < (Torvomex.Library.Advance)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Angle)) { if ((Torvomex.Library.Angle)(object)B.Upper > (Torvomex.Library.Angle)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Angle)(object)B.Lower < (Torvomex.Library.Angle)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Area)) { if ((Torvomex.Library.Area)(object)B.Upper > (Torvomex.Library.Area)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Area)(object)B.Lower < (Torvomex.Library.Area)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Capacitance)) { if ((Torvomex.Library.Capacitance)(object)B.Upper > (Torvomex.Library.Capacitance)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Capacitance)(object)B.Lower < (Torvomex.Library.Capacitance)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Current)) { if ((Torvomex.Library.Current)(object)B.Upper > (Torvomex.Library.Current)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Current)(object)B.Lower < (Torvomex.Library.Current)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Delivery)) { if ((Torvomex.Library.Delivery)(object)B.Upper > (Torvomex.Library.Delivery)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Delivery)(object)B.Lower < (Torvomex.Library.Delivery)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Distance)) { if ((Torvomex.Library.Distance)(object)B.Upper > (Torvomex.Library.Distance)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Distance)(object)B.Lower < (Torvomex.Library.Distance)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.EventRate)) { if ((Torvomex.Library.EventRate)(object)B.Upper > (Torvomex.Library.EventRate)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.EventRate)(object)B.Lower < (Torvomex.Library.EventRate)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Flow)) { if ((Torvomex.Library.Flow)(object)B.Upper > (Torvomex.Library.Flow)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Flow)(object)B.Lower < (Torvomex.Library.Flow)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Fraction)) { if ((Torvomex.Library.Fraction)(object)B.Upper > (Torvomex.Library.Fraction)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Fraction)(object)B.Lower < (Torvomex.Library.Fraction)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Frequency)) { if ((Torvomex.Library.Frequency)(object)B.Upper > (Torvomex.Library.Frequency)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Frequency)(object)B.Lower < (Torvomex.Library.Frequency)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Inductance)) { if ((Torvomex.Library.Inductance)(object)B.Upper > (Torvomex.Library.Inductance)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Inductance)(object)B.Lower < (Torvomex.Library.Inductance)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Natural)) { if ((Torvomex.Library.Natural)(object)B.Upper > (Torvomex.Library.Natural)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Natural)(object)B.Lower < (Torvomex.Library.Natural)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Power)) { if ((Torvomex.Library.Power)(object)B.Upper > (Torvomex.Library.Power)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Power)(object)B.Lower < (Torvomex.Library.Power)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Pressure)) { if ((Torvomex.Library.Pressure)(object)B.Upper > (Torvomex.Library.Pressure)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Pressure)(object)B.Lower < (Torvomex.Library.Pressure)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Ramp)) { if ((Torvomex.Library.Ramp)(object)B.Upper > (Torvomex.Library.Ramp)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Ramp)(object)B.Lower < (Torvomex.Library.Ramp)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Resistance)) { if ((Torvomex.Library.Resistance)(object)B.Upper > (Torvomex.Library.Resistance)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Resistance)(object)B.Lower < (Torvomex.Library.Resistance)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.RotationalDelta)) { if ((Torvomex.Library.RotationalDelta)(object)B.Upper > (Torvomex.Library.RotationalDelta)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.RotationalDelta)(object)B.Lower < (Torvomex.Library.RotationalDelta)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Speed)) { if ((Torvomex.Library.Speed)(object)B.Upper > (Torvomex.Library.Speed)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Speed)(object)B.Lower < (Torvomex.Library.Speed)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Temperature)) { if ((Torvomex.Library.Temperature)(object)B.Upper > (Torvomex.Library.Temperature)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Temperature)(object)B.Lower < (Torvomex.Library.Temperature)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Time)) { if ((Torvomex.Library.Time)(object)B.Upper > (Torvomex.Library.Time)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Time)(object)B.Lower < (Torvomex.Library.Time)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Velocity)) { if ((Torvomex.Library.Velocity)(object)B.Upper > (Torvomex.Library.Velocity)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Velocity)(object)B.Lower < (Torvomex.Library.Velocity)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Voltage)) { if ((Torvomex.Library.Voltage)(object)B.Upper > (Torvomex.Library.Voltage)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Voltage)(object)B.Lower < (Torvomex.Library.Voltage)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Volume)) { if ((Torvomex.Library.Volume)(object)B.Upper > (Torvomex.Library.Volume)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Volume)(object)B.Lower < (Torvomex.Library.Volume)(object)A.Lower) L = B.Lower; }
    else
    {
     // Reached for any T outside the listed types. Like every other failure here, it is caught
     // below and rethrown inside a second NotSupportedException.
     throw new System.NotSupportedException("SIBounds: Widest() - Unsupported data type");
    }
   }
   catch (Exception Ex) { throw new System.NotSupportedException("SIBounds: Widest() - ", Ex); }
   // The result is a new pair, but for reference types T its limits are the same objects held by A
   // or B.
   return new SIBounds<T>(U, L);
  }
  /// <summary>
  /// Returns the overlap of two pairs: the lower of the two uppers and the higher of the two
  /// lowers. With A = (10, 2) and B = (8, -1) the result is (8, 2). If the inputs do not overlap,
  /// as with A = (3, 1) and B = (9, 5), the result is (3, 5). Its lower exceeds its upper, so
  /// InRange on it returns false for every value.
  /// </summary>
  public static SIBounds<T> Narrowest(SIBounds<T> A, SIBounds<T> B)
  {
   // As in Widest, these defaults are replaced from A before any use.
   T U = default(T); // Upper
   T L = default(T); // Lower
   try
   {
    // A's limits are the starting point, and B replaces each only when strictly tighter, so ties
    // keep A's value. Null inputs end up wrapped the same way as in Widest.
    U = A.Upper;
    L = A.Lower;
    A.GetType();
    // The comparison directions are the reverse of Widest: B's upper wins if smaller, and B's
    // lower wins if larger. The supported types match Widest exactly, with string and bool again
    // unsupported.
    if (typeof(T) == typeof(int)) { if ((int)(object)B.Upper < (int)(object)A.Upper) U = B.Upper; if ((int)(object)B.Lower > (int)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(uint)) { if ((uint)(object)B.Upper < (uint)(object)A.Upper) U = B.Upper; if ((uint)(object)B.Lower > (uint)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(long)) { if ((long)(object)B.Upper < (long)(object)A.Upper) U = B.Upper; if ((long)(object)B.Lower > (long)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(ulong)) { if ((ulong)(object)B.Upper < (ulong)(object)A.Upper) U = B.Upper; if ((ulong)(object)B.Lower > (ulong)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(double)) { if ((double)(object)B.Upper < (double)(object)A.Upper) U = B.Upper; if ((double)(object)B.Lower > (double)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(float)) { if ((float)(object)B.Upper < (float)(object)A.Upper) U = B.Upper; if ((float)(object)B.Lower > (float)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(char)) { if ((char)(object)B.Upper < (char)(object)A.Upper) U = B.Upper; if ((char)(object)B.Lower > (char)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Advance)) { if ((Torvomex.Library.Advance)(object)B.Upper < (Torvomex.Library.Advance)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Advance)(object)B.Lower > (Torvomex.Library.Advance)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Angle)) { if ((Torvomex.Library.Angle)(object)B.Upper < (Torvomex.Library.Angle)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Angle)(object)B.Lower > (Torvomex.Library.Angle)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Area)) { if ((Torvomex.Library.Area)(object)B.Upper < (Torvomex.Library.Area)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Area)(object)B.Lower > (Torvomex.Library.Area)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Capacitance)) { if ((Torvomex.Library.Capacitance)(object)B.Upper < (Torvomex.Library.Capacitance)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Capacitance)(object)B.Lower > (Torvomex.Library.Capacitance)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Current)) { if ((Torvomex.Library.Current)(object)B.Upper < (Torvomex.Library.Current)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Current)(object)B.Lower > (Torvomex.Library.Current)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Delivery)) { if ((Torvomex.Library.Delivery)(object)B.Upper < (Torvomex.Library.Delivery)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Delivery)(object)B.Lower > (Torvomex.Library.Delivery)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Distance)) { if ((Torvomex.Library.Distance)(object)B.Upper < (Torvomex.Library.Distance)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Distance)(object)B.Lower > (Torvomex.Library.Distance)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.EventRate)) { if ((Torvomex.Library.EventRate)(object)B.Upper < (Torvomex.Library.EventRate)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.EventRate)(object)B.Lower > (Torvomex.Library.EventRate)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Flow)) { if ((Torvomex.Library.Flow)(object)B.Upper < (Torvomex.Library.Flow)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Flow)(object)B.Lower > (Torvomex.Library.Flow)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Fraction)) { if ((Torvomex.Library.Fraction)(object)B.Upper < (Torvomex.Library.Fraction)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Fraction)(object)B.Lower > (Torvomex.Library.Fraction)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Frequency)) { if ((Torvomex.Library.Frequency)(object)B.Upper < (Torvomex.Library.Frequency)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Frequency)(object)B.Lower > (Torvomex.Library.Frequency)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Inductance)) { if ((Torvomex.Library.Inductance)(object)B.Upper < (Torvomex.Library.Inductance)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Inductance)(object)B.Lower > (Torvomex.Library.Inductance)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Natural)) { if ((Torvomex.Library.Natural)(object)B.Upper < (Torvomex.Library.Natural)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Natural)(object)B.Lower > (Torvomex.Library.Natural)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Power)) { if ((Torvomex.Library.Power)(object)B.Upper < (Torvomex.Library.Power)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Power)(object)B.Lower > (Torvomex.Library.Power)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Pressure)) { if ((Torvomex.Library.Pressure)(object)B.Upper < (Torvomex.Library.Pressure)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Pressure)(object)B.Lower > (Torvomex.Library.Pressure)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Ramp)) { if ((Torvomex.Library.Ramp)(object)B.Upper < (Torvomex.Library.Ramp)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Ramp)(object)B.Lower > (Torvomex.Library.Ramp)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Resistance)) { if ((Torvomex.Library.Resistance)(object)B.Upper < (Torvomex.Library.Resistance)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Resistance)(object)B.Lower > (Torvomex.Library.Resistance)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.RotationalDelta)) { if ((Torvomex.Library.RotationalDelta)(object)B.Upper < (Torvomex.Library.RotationalDelta)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.RotationalDelta)(object)B.Lower > (Torvomex.Library.RotationalDelta)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Speed)) { if ((Torvomex.Library.Speed)(object)B.Upper < (Torvomex.Library.Speed)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Speed)(object)B.Lower > (Torvomex.Library.Speed)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Temperature)) { if ((Torvomex.Library.Temperature)(object)B.Upper < (Torvomex.Library.Temperature)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Temperature)(object)B.Lower > (Torvomex.Library.Temperature)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Time)) { if ((Torvomex.Library.Time)(object)B.Upper < (Torvomex.Library.Time)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Time)(object)B.Lower > (Torvomex.Library.Time)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Velocity)) { if ((Torvomex.Library.Velocity)(object)B.Upper < (Torvomex.Library.Velocity)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Velocity)(object)B.Lower > (Torvomex.Library.Velocity)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Voltage)) { if ((Torvomex.Library.Voltage)(object)B.Upper < (Torvomex.Library.Voltage)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Voltage)(object)B.Lower > (Torvomex.Library.Voltage)(object)A.Lower) L = B.Lower; }
    else if (typeof(T) == typeof(Torvomex.Library.Volume)) { if ((Torvomex.Library.Volume)(object)B.Upper < (Torvomex.Library.Volume)(object)A.Upper) U = B.Upper; if ((Torvomex.Library.Volume)(object)B.Lower > (Torvomex.Library.Volume)(object)A.Lower) L = B.Lower; }
    else
    {
     // Unsupported T, caught below and rethrown wrapped, as in Widest.
     throw new System.NotSupportedException("SIBounds: Narrowest() - Unsupported data type");
    }
   }
   catch (Exception Ex) { throw new System.NotSupportedException("SIBounds: Narrowest() - ", Ex); }
   // A new pair whose limits may come from either input, and for unit types may be in either
   // input's unit.
   return new SIBounds<T>(U, L);
  }
 }
}
