/*
 * Provides the shared state and arithmetic for averaging filters over a type T, which may be
 * double, uint, Int64, Int32 or one of the SI quantity types listed in the branches. Subclasses
 * store samples, call Add repeatedly to fold them into a sum seeded from m_Zero, then call
 * AverageFor to divide that sum by the sample count, and store the outcome in m_Result for Value
 * to report. A generic T has no arithmetic operators, so both helpers choose a branch by comparing
 * typeof(T) with each supported type and cast through object to reach that type's own operator.
 * Clear resets the buffer, index, count and result so one instance can start over.
 */
using Torvomex.SIDataTypes;
using System;

namespace Torvomex.Library
{
    ///<summary>Basic support for use in generic templates - operating on SI data types.</summary>
    /// <remarks>
    /// The change to generic templates also allows rolling sample counts to be keep an enquirable record of the number of points used
    /// in calculation of the average - useful for giving a "weighting" to the data.
    /// </remarks>
    public class BaseAvg<T>
    {
        /// <summary>
        /// Ring buffer of the most recent samples; its length is fixed at construction and Clear
        /// keeps the same length.
        /// </summary>
        protected T[] m_DataSet;
        protected T m_Result;
        /// <summary>
        /// Slot the next Insert writes in the ring-buffer subclasses; it wraps back to 0 after the
        /// last slot.
        /// </summary>
        protected int m_Idx;
        /// <summary>
        /// Number of samples currently held, which the ring-buffer subclasses cap at
        /// m_DataSet.Length; the SI branches of AverageFor divide by this field directly.
        /// </summary>
        protected int m_Nval;
        /// <summary>
        /// False when there is only one slot, in which case the ring-buffer subclasses copy the
        /// input straight to m_Result without summing.
        /// </summary>
        protected bool m_MultiSample;
        /// <summary>
        /// Seed for each running sum and the initial value of the locals in Add and AverageFor; as
        /// a field it starts as default(T).
        /// </summary>
        protected T m_Zero;

        public BaseAvg(int Samples)
        {
            // A request of zero or less becomes one slot, so the array is never empty and the
            // modulo on its length in subclasses never divides by zero; BulkAvg passes 0 and gets
            // one slot.
            Samples = Math.Max(1, Samples);
            m_MultiSample = Samples > 1;
            m_DataSet = new T[Samples];
            m_Idx = 0;
            m_Nval = 0;
        }

        /// <summary>
        /// Reads default(T) until the first Insert or Clear assigns m_Result.
        /// </summary>
        public T    Value => m_Result;
        public int  Count => m_Nval;

        public virtual void Insert(T value)
        {
        }

        public virtual void Clear()
        {
            // A new array of the same length replaces the old one, so every slot returns to
            // default(T) and capacity is unchanged.
            m_DataSet = new T[m_DataSet.Length];
            m_Idx = 0;
            m_Nval = 0;
            m_Result = SIDataFactory.Create<T>();
        }

        /// <summary>Add an instance of type T to a running sum.</summary>
        protected T Add(T value, T sum)
        {
            // Every path below either assigns temp or throws, so this starting value only
            // satisfies definite assignment.
            T  temp = m_Zero;

            try
            {
                Type    foo = sum.GetType();

                // Each branch unboxes sum and value to the exact type T is known to be, applies
                // that type's + operator and boxes the result back to T; the unboxing casts
                // succeed because the typeof test has already matched. With T = double, a sum of
                // 2.5 and a value of 1.0 give 3.5.
                if (typeof(T) == typeof(Double))
                    temp = (T)(object)((double)(object)sum + (double)(object)value);

                else if (typeof(T) == typeof(uint))
                    temp = (T)(object)((uint)(object)sum + (uint)(object)value);

                else if (typeof(T) == typeof(Int64))
                    temp = (T)(object)((Int64)(object)sum + (Int64)(object)value);

                else if (typeof(T) == typeof(Int32))
                    temp = (T)(object)((Int32)(object)sum + (Int32)(object)value);

                else if (typeof(T) == typeof(Advance))
                    temp = (T)(object)((Advance)(object)sum + (Advance)(object)value);

                else if (typeof(T) == typeof(Angle))
                    temp = (T)(object)((Angle)(object)sum + (Angle)(object)value);

                else if (typeof(T) == typeof(Area))
                    temp = (T)(object)((Area)(object)sum + (Area)(object)value);

                else if (typeof(T) == typeof(Capacitance))
                    temp = (T)(object)((Capacitance)(object)sum + (Capacitance)(object)value);

                else if (typeof(T) == typeof(Current))
                    temp = (T)(object)((Current)(object)sum + (Current)(object)value);

                else if (typeof(T) == typeof(Delivery))
                    temp = (T)(object)((Delivery)(object)sum + (Delivery)(object)value);

                else if (typeof(T) == typeof(Distance))
                    temp = (T)(object)((Distance)(object)sum + (Distance)(object)value);

                else if (typeof(T) == typeof(EventRate))
                    temp = (T)(object)((EventRate)(object)sum + (EventRate)(object)value);

                else if (typeof(T) == typeof(Flow))
                    temp = (T)(object)((Flow)(object)sum + (Flow)(object)value);

                else if (typeof(T) == typeof(Fraction))
                    temp = (T)(object)((Fraction)(object)sum + (Fraction)(object)value);

                else if (typeof(T) == typeof(Frequency))
                    temp = (T)(object)((Frequency)(object)sum + (Frequency)(object)value);

                else if (typeof(T) == typeof(Inductance))
                    temp = (T)(object)((Inductance)(object)sum + (Inductance)(object)value);

                else if (typeof(T) == typeof(Natural))
                    temp = (T)(object)((Natural)(object)sum + (Natural)(object)value);

                else if (typeof(T) == typeof(Power))
                    temp = (T)(object)((Power)(object)sum + (Power)(object)value);

                else if (typeof(T) == typeof(Pressure))
                    temp = (T)(object)((Pressure)(object)sum + (Pressure)(object)value);

                else if (typeof(T) == typeof(Ramp))
                    temp = (T)(object)((Ramp)(object)sum + (Ramp)(object)value);

                else if (typeof(T) == typeof(Resistance))
                    temp = (T)(object)((Resistance)(object)sum + (Resistance)(object)value);

                else if (typeof(T) == typeof(RotationalDelta))
                    temp = (T)(object)((RotationalDelta)(object)sum + (RotationalDelta)(object)value);

                else if (typeof(T) == typeof(Speed))
                    temp = (T)(object)((Speed)(object)sum + (Speed)(object)value);

                else if (typeof(T) == typeof(Temperature))
                    temp = (T)(object)((Temperature)(object)sum + (Temperature)(object)value);

                else if (typeof(T) == typeof(Time))
                    temp = (T)(object)((Time)(object)sum + (Time)(object)value);

                else if (typeof(T) == typeof(Velocity))
                    temp = (T)(object)((Velocity)(object)sum + (Velocity)(object)value);

                else if (typeof(T) == typeof(Voltage))
                    temp = (T)(object)((Voltage)(object)sum + (Voltage)(object)value);

                else if (typeof(T) == typeof(Volume))
                    temp = (T)(object)((Volume)(object)sum + (Volume)(object)value);

                else
                    throw new InvalidOperationException($"RollingAvgSI: AddIn() unsupported data type, {typeof(T)}");
            }
            catch (Exception e)
            {
                // Every failure, including the unsupported-type InvalidOperationException above,
                // leaves as a plain Exception that carries the original error as its
                // InnerException.
                throw new Exception($"RollingAvgSI: AddIn() - \n", e);
            }

            return temp;
        }

        /// <summary>Divide a provided value by an average count</summary>
        /// <remarks>
        /// Note how this is implemented. The value is divided by a double to retain any remainder value in the result, avoiding rounding
        /// issues
        /// </remarks>
        protected T AverageFor(T sum, int qty)
        {
            // As in Add, each path assigns result or throws, so this value is never returned as
            // is.
            T   result = m_Zero;

            try
            {
                Type foo = sum.GetType();

                // The plain numeric branches divide by qty: double keeps the fraction, while uint,
                // Int64 and Int32 use integer division that truncates, so an Int32 sum of 7 over a
                // qty of 2 gives 3. The SI branches divide by m_Nval converted to double instead
                // of by qty. Insert in BulkAvg and in RollingAvg passes m_Nval as qty, so both
                // divisors agree for those callers.
                if (typeof(T) == typeof(Double))
                    result = (T)(object)((double)(object)sum / qty);

                else if (typeof(T) == typeof(uint))
                    result = (T)(object)((uint)(object)sum / (uint)qty);

                else if (typeof(T) == typeof(Int64))
                    result = (T)(object)((Int64)(object)sum / qty);

                else if (typeof(T) == typeof(Int32))
                    result = (T)(object)((Int32)(object)sum / qty);

                else if (typeof(T) == typeof(Advance))
                    result = (T)(object)((Advance)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Angle))
                    result = (T)(object)((Angle)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Area))
                    result = (T)(object)((Area)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Capacitance))
                    result = (T)(object)((Capacitance)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Current))
                    result = (T)(object)((Current)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Delivery))
                    result = (T)(object)((Delivery)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Distance))
                    result = (T)(object)((Distance)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(EventRate))
                    result = (T)(object)((EventRate)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Flow))
                    result = (T)(object)((Flow)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Fraction))
                    result = (T)(object)((Fraction)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Frequency))
                    result = (T)(object)((Frequency)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Inductance))
                    result = (T)(object)((Inductance)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Natural))
                    result = (T)(object)((Natural)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Power))
                    result = (T)(object)((Power)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Pressure))
                    result = (T)(object)((Pressure)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Ramp))
                    result = (T)(object)((Ramp)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Resistance))
                    result = (T)(object)((Resistance)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(RotationalDelta))
                    result = (T)(object)((RotationalDelta)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Speed))
                    result = (T)(object)((Speed)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Temperature))
                    result = (T)(object)((Temperature)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Time))
                    result = (T)(object)((Time)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Velocity))
                    result = (T)(object)((Velocity)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Voltage))
                    result = (T)(object)((Voltage)(object)sum / (double)m_Nval);

                else if (typeof(T) == typeof(Volume))
                    result = (T)(object)((Volume)(object)sum / (double)m_Nval);

                else
                    throw new InvalidOperationException($"RollingAvgSI: AddIn() unknown data type.");
            }
            catch (Exception e)
            {
                // Wraps the same way as Add, so an integer DivideByZeroException or the
                // unknown-type error reaches the caller as the InnerException of a plain
                // Exception.
                throw new Exception($"RollingAvgSI: AddIn() - \n", e);
            }
            

            return result;
        }
    }
}
namespace Torvomex.SIDataTypes { }         // For documentation
