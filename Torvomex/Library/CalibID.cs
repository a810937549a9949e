/*
 * Holds a 64-bit identifier constant for each calibration data type. It also tells whether a
 * file's stored identifier matches any of them. CalibData picks one of these constants by its type
 * parameter when it is built. IsCalibFile compares the identifier that BinLoad.ReadID reads from a
 * file against the full set.
 */
using System;

namespace Torvomex.Library
{

    public static class CalibID
    {
        public const UInt64 Advance = 18406333089735525;
        public const UInt64 Angle = 281025145957;
        public const UInt64 Area = 1098016097;
        public const UInt64 Capacitance = 4855285436864099425;
        public const UInt64 Current = 18987957845585524;
        public const UInt64 Delivery = 4928464567440601721;
        public const UInt64 Distance = 4929598210821743461;
        public const UInt64 EventRate = 5005299560941248884;
        public const UInt64 Flow = 1181511543;
        public const UInt64 Fraction = 5076226809782693742;
        public const UInt64 Frequency = 1181902193;
        public const UInt64 Inductance = 5291277067549434222;
        public const UInt64 Natural = 22062200997962092;
        public const UInt64 Power = 345467479410;
        public const UInt64 Pressure = 5796807216911970917;
        public const UInt64 Ramp = 1382116720;
        public const UInt64 Resistance = 5937278580503634286;
        public const UInt64 RotationalDelta = 5940094394633120884;
        public const UInt64 Speed = 358367978852;
        public const UInt64 Temperature = 1415933296;
        public const UInt64 Time = 1416195429;
        public const UInt64 Velocity = 6225501285574603897;
        public const UInt64 Voltage = 24329359596808037;
        public const UInt64 Volume = 95036560993637;

        /// <summary>
        /// IsCalibFile searches this array, not the constants themselves. A new constant must also
        /// be added here, or files carrying it are reported as not being calibration files.
        /// </summary>
        private static readonly UInt64[] _CalibIdSet = { Advance, Angle, Area, Capacitance, Current, Delivery, Distance, EventRate, Flow, Fraction, Frequency, Inductance, Natural, Power, Pressure, Ramp, Resistance, RotationalDelta, Speed, Temperature, Time, Velocity, Voltage, Volume };
        /// <summary>
        /// Queries a filename does it look like a calibration file
        /// </summary>
        /// <param name="fullFileName"></param>
        /// <returns></returns>
        public static Boolean IsCalibFile(String fullFileName)
        {
            Boolean result = false;
            for (Int32 i = 0; i < _CalibIdSet.Length; i++)
            {
                // The identifier is read from the file on each pass and compared with the current
                // entry. The first match sets the result and ends the loop.
                UInt64 possibilityID = BinLoad.ReadID(fullFileName);
                if (_CalibIdSet[i] == possibilityID)
                {
                    result = true;
                    break;
                }
            }
            // Stays false when no entry in the set matches the file's identifier.
            return result;
        }
    }
}
