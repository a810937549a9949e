using System;
using System.IO;

namespace Torvomex.Library
{
    /// <summary>
    /// Typed front end over CalibBase: T fixes which binary file ID is expected and which quantity
    /// class FromRawValue normally builds. Only the 24 quantity types tested in the constructor are
    /// accepted; any other T is rejected when the instance is created, not when it is first used.
    /// </summary>
    public class CalibData<T> : CalibBase
    {
        /// <summary>
        /// The class supports working with one typed of data at a time, and the CalFile must hold that type of Data.
        /// The calibration structure within contains an identification that indicates the type of data it holds.
        /// If the file name suggests a calibration for  a different data type the use of this instance is undefined.
        /// </summary>
        /// <param name="CalFile">The full filename and path for the Calibration file. Loaded if currently present</param>
        public CalibData(string CalFile)
        {

            // The path is stored before the type checks so that LoadCalFile, which takes no
            // arguments, can find it. It is kept even when T is rejected, but the instance is
            // never returned in that case.
            m_CalFileName = CalFile;
            // Set by whichever branch below matches T. It stays false only when no branch matches,
            // and that false value is what leads to the NotSupportedException.
            bool typeRecognized = false;
            char[] wordBreak = { '.' };
            // Type.ToString gives the namespace-qualified name, so the text after the last dot is
            // the bare class name. For example, "Torvomex.Library.Pressure" gives "Pressure". If
            // the name has no dot, the whole name is used.
            string[] templateTypeWords = typeof(T).ToString().Split(wordBreak);
            string templateType = templateTypeWords[templateTypeWords.Length - 1];

            // These tests are independent ifs, not else-ifs, but at most one can match because
            // each compares T to a different concrete type. m_BinFileID must be set before
            // LoadCalFile runs, because it is the ID the file is expected to carry. Adding a
            // quantity means adding a branch here, a case in FromRawValue, the three SetCalibTo
            // overloads, and a constant in CalibID.
            if (typeof(T) == typeof(Advance))
            {
                m_BinFileID = CalibID.Advance;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Angle))
            {
                m_BinFileID = CalibID.Angle;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Area))
            {
                m_BinFileID = CalibID.Area;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Capacitance))
            {
                m_BinFileID = CalibID.Capacitance;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Current))
            {
                m_BinFileID = CalibID.Current;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Delivery))
            {
                m_BinFileID = CalibID.Delivery;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Distance))
            {
                m_BinFileID = CalibID.Distance;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(EventRate))
            {
                m_BinFileID = CalibID.EventRate;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Flow))
            {
                m_BinFileID = CalibID.Flow;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Fraction))
            {
                m_BinFileID = CalibID.Fraction;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Frequency))
            {
                m_BinFileID = CalibID.Frequency;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Inductance))
            {
                m_BinFileID = CalibID.Inductance;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Natural))
            {
                m_BinFileID = CalibID.Natural;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Power))
            {
                m_BinFileID = CalibID.Power;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Pressure))
            {
                m_BinFileID = CalibID.Pressure;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Ramp))
            {
                m_BinFileID = CalibID.Ramp;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Resistance))
            {
                m_BinFileID = CalibID.Resistance;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(RotationalDelta))
            {
                m_BinFileID = CalibID.RotationalDelta;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Speed))
            {
                m_BinFileID = CalibID.Speed;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Temperature))
            {
                m_BinFileID = CalibID.Temperature;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Time))
            {
                m_BinFileID = CalibID.Time;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Velocity))
            {
                m_BinFileID = CalibID.Velocity;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Voltage))
            {
                m_BinFileID = CalibID.Voltage;
                typeRecognized = true;
            }
            if (typeof(T) == typeof(Volume))
            {
                m_BinFileID = CalibID.Volume;
                typeRecognized = true;
            }

            // An unrecognised T falls through to the else branch and throws. No file is touched in
            // that case.
            if (typeRecognized)
            {
                // A missing file is not an error. The instance is created with whatever state
                // CalibBase starts with, and it can then be filled by one of the SetCalibTo
                // methods.
                if (File.Exists(m_CalFileName))
                {
                    // Only IOException is wrapped. Any other exception thrown by LoadCalFile
                    // escapes the constructor unchanged.
                    try
                    {
                        LoadCalFile();
                    }
                    catch (IOException ex)
                    {
                        // The new exception keeps only the message text of the original. The inner
                        // exception and its stack trace are lost, so the underlying cause is
                        // visible only through the message.
                        throw new IOException("Error loading calibration;\n" + ex.Message);
                    }
                }
                // The type name is assigned after a successful load or a skipped load. If
                // LoadCalFile throws, the constructor does not finish, so this field is never set
                // on that path.
                m_DataTypeName = templateType;

            }
            else
            {
                // The message uses the fully qualified type name, not the shortened templateType,
                // so it shows the namespace of the rejected type.
                string message = "Calibration of type : " + typeof(T).ToString() + " is not supported at present";
                throw new NotSupportedException(message);
            }
        }
        /// <summary>
        /// Converts this calibration object's class from its value type(generics based)  to the instance of another class
        /// </summary>
        /// <typeparam name="S">The typoe of the new requested class</typeparam>
        /// <param name="Raw">The raw argument to be converted</param>
        /// <returns></returns>
        public S FromRawValue<S>(double Raw)
        {
            // S is chosen by the caller independently of T. The value is always GetValue(Raw) from
            // this instance's calibration, and m_UnitsName is resolved through S's own UnitFor. S
            // is therefore expected to match T; nothing here checks that it does.
            if (typeof(S) == typeof(Advance))
            {

                // The same pattern is used in every branch: calibrate the raw value, resolve the
                // stored unit name for S, and build the quantity.
                Advance temp = new Advance(GetValue(Raw), Advance.UnitFor(m_UnitsName));

                // The cast through object is required. The compiler will not cast a concrete class
                // directly to the type parameter S, but a boxed or reference value can be unboxed
                // or cast to S once typeof(S) has been checked.
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Angle))
            {
                Angle temp = new Angle(GetValue(Raw), Angle.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Area))
            {
                Area temp = new Area(GetValue(Raw), Area.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Capacitance))
            {
                Capacitance temp = new Capacitance(GetValue(Raw), Capacitance.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Current))
            {
                Current temp = new Current(GetValue(Raw), Current.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Delivery))
            {
                // Delivery, Flow and RotationalDelta take an extra constructor argument, passed
                // here as 0. Only the calibrated value and the unit come from this calibration.
                Delivery temp = new Delivery(GetValue(Raw), 0, Delivery.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Distance))
            {
                Distance temp = new Distance(GetValue(Raw), Distance.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(EventRate))
            {
                EventRate temp = new EventRate(GetValue(Raw), EventRate.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Flow))
            {
                // As with Delivery, the middle argument is fixed at 0.
                Flow temp = new Flow(GetValue(Raw), 0, Flow.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Fraction))
            {
                Fraction temp = new Fraction(GetValue(Raw), Fraction.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Frequency))
            {
                Frequency temp = new Frequency(GetValue(Raw), Frequency.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Inductance))
            {
                Inductance temp = new Inductance(GetValue(Raw), Inductance.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Natural))
            {
                Natural temp = new Natural(GetValue(Raw), Natural.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Power))
            {
                Power temp = new Power(GetValue(Raw), Power.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Pressure))
            {
                Pressure temp = new Pressure(GetValue(Raw), Pressure.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Ramp))
            {
                Ramp temp = new Ramp(GetValue(Raw), Ramp.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Resistance))
            {
                Resistance temp = new Resistance(GetValue(Raw), Resistance.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(RotationalDelta))
            {
                // As with Delivery, the middle argument is fixed at 0.
                RotationalDelta temp = new RotationalDelta(GetValue(Raw), 0, RotationalDelta.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Speed))
            {
                Speed temp = new Speed(GetValue(Raw), Speed.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Temperature))
            {
                Temperature temp = new Temperature(GetValue(Raw), Temperature.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Time))
            {
                Time temp = new Time(GetValue(Raw), Time.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Velocity))
            {
                Velocity temp = new Velocity(GetValue(Raw), Velocity.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Voltage))
            {
                Voltage temp = new Voltage(GetValue(Raw), Voltage.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }
            if (typeof(S) == typeof(Volume))
            {
                Volume temp = new Volume(GetValue(Raw), Volume.UnitFor(m_UnitsName));
                return (S)((object)temp);
            }

            // This point is reached only when S matches none of the supported types. No conversion
            // is attempted in that case.
            string message = "Calibration of type : " + typeof(S).ToString() + " is not supported at present";
            throw new NotSupportedException(message);
        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Advance.Units Units)
        {

            // Advance.UnitRawName(Units) gives the unit-name string that is passed to the base
            // class.
            SetCalibTo(CalSlope, CalOffset, Advance.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Angle.Units Units)
        {

            SetCalibTo(CalSlope, CalOffset, Angle.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="U">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Area.Units U)
        {

            SetCalibTo(CalSlope, CalOffset, Area.UnitRawName(U));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="U">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Capacitance.Units U)
        {

            SetCalibTo(CalSlope, CalOffset, Capacitance.UnitRawName(U));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="U">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Current.Units U)
        {

            SetCalibTo(CalSlope, CalOffset, Current.UnitRawName(U));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Delivery.Units Units)
        {

            SetCalibTo(CalSlope, CalOffset, Delivery.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Distance.Units Units)
        {

            SetCalibTo(CalSlope, CalOffset, Distance.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="U">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, EventRate.Units U)
        {

            SetCalibTo(CalSlope, CalOffset, EventRate.UnitRawName(U));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Flow.Units Units)
        {

            SetCalibTo(CalSlope, CalOffset, Flow.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="U">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Fraction.Units U)
        {

            SetCalibTo(CalSlope, CalOffset, Fraction.UnitRawName(U));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Frequency.Units Units)
        {

            SetCalibTo(CalSlope, CalOffset, Frequency.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="U">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Inductance.Units U)
        {

            SetCalibTo(CalSlope, CalOffset, Inductance.UnitRawName(U));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="U">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Natural.Units U)
        {

            SetCalibTo(CalSlope, CalOffset, Natural.UnitRawName(U));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="U">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Power.Units U)
        {

            SetCalibTo(CalSlope, CalOffset, Power.UnitRawName(U));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Pressure.Units Units)
        {

            SetCalibTo(CalSlope, CalOffset, Pressure.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Ramp.Units Units)
        {

            SetCalibTo(CalSlope, CalOffset, Ramp.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="U">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Resistance.Units U)
        {

            SetCalibTo(CalSlope, CalOffset, Resistance.UnitRawName(U));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="U">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, RotationalDelta.Units U)
        {

            SetCalibTo(CalSlope, CalOffset, RotationalDelta.UnitRawName(U));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Speed.Units Units)
        {

            SetCalibTo(CalSlope, CalOffset, Speed.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Temperature.Units Units)
        {

            SetCalibTo(CalSlope, CalOffset, Temperature.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Time.Units Units)
        {

            SetCalibTo(CalSlope, CalOffset, Time.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="U">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Velocity.Units U)
        {

            SetCalibTo(CalSlope, CalOffset, Velocity.UnitRawName(U));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="U">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Voltage.Units U)
        {

            SetCalibTo(CalSlope, CalOffset, Voltage.UnitRawName(U));

        }
        /// <summary>
        /// Sets the calibration for a single point , data type converted to the appropriate raw units
        /// </summary>
        /// <param name="CalSlope">Slope of the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="CalOffset">Offset off the calibration, may me ether/or 1.0 and 0.0 if the calibration point is the raw value</param>
        /// <param name="U">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double CalSlope, double CalOffset, Volume.Units U)
        {

            SetCalibTo(CalSlope, CalOffset, Volume.UnitRawName(U));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Advance.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Advance.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Angle.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Angle.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Area.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Area.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Capacitance.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Capacitance.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Current.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Current.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Delivery.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Delivery.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Distance.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Distance.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, EventRate.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, EventRate.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Flow.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Flow.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Fraction.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Fraction.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Frequency.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Frequency.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Inductance.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Inductance.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Natural.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Natural.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Power.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Power.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Pressure.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Pressure.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Ramp.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Ramp.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Resistance.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Resistance.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, RotationalDelta.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, RotationalDelta.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Speed.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Speed.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Temperature.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Temperature.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Time.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Time.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Velocity.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Velocity.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Voltage.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Voltage.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for two points
        /// </summary>
        /// <param name="LowRaw">The raw value associated with the lowest calibration point</param>
        /// <param name="LowCalPoint">The calibrated value (in same units) associated with the lowest calibration point</param>
        /// <param name="HighRaw">The raw value associated with the highest calibration point</param>
        /// <param name="HighCalPoint">The calibrated value (in same units) associated with the highest calibration point</param>
        /// <param name="Units">The units of the calibration point, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, Volume.Units Units)
        {

            SetCalibTo(LowRaw, LowCalPoint, HighRaw, HighCalPoint, Volume.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Advance.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Advance.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Angle.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Angle.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Area.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Area.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Capacitance.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Capacitance.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Current.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Current.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Delivery.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Delivery.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Distance.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Distance.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, EventRate.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, EventRate.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Flow.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Flow.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Fraction.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Fraction.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Frequency.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Frequency.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Inductance.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Inductance.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Natural.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Natural.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Power.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Power.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Pressure.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Pressure.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Ramp.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Ramp.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Resistance.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Resistance.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, RotationalDelta.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, RotationalDelta.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Speed.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Speed.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Temperature.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Temperature.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Time.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Time.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Velocity.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Velocity.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Voltage.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Voltage.UnitRawName(Units));

        }
        /// <summary>
        /// Sets the calibration for multiple calibration points
        /// </summary>
        /// <param name="RawValue">Array of raw values</param>
        /// <param name="CalibValue">Array of calibrated values (data cast to specific data class, and then to raw units)</param>
        /// <param name="Units">Calibrated units, must be of the same type as the templated type of this instance</param>
        public void SetCalibTo(double[] RawValue, double[] CalibValue, Volume.Units Units)
        {

            SetCalibTo(RawValue, CalibValue, Volume.UnitRawName(Units));

        }

    }
}
