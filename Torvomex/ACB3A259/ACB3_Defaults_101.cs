using Torvomex.Library;

namespace Torvomex.ACB3A259
{
    /// <summary>
    /// Version 1.0.1 defaults: the values the driver shows for the board until it is read or written.
    /// The identity strings stay null until the first feedback image brings them.
    /// </summary>
    public class ACB3_Defaults_101 : ACB3_Defaults
    {
        /// <summary>
        /// Constructor: every value lies inside ACB3_Limits_101.
        /// </summary>
        public ACB3_Defaults_101() : base()
        {
            _CommsTimeOut = new Time(2000.0, Time.Units.Milliseconds);
            _CommsWatchDogTmOut = new Time(3000.0, Time.Units.Milliseconds);
            _InjCableID = 0;
            _PumpCableID = 0;
            _VCVPressLockedTo = 0;
            _PCVPressLockedTo = 0;
            _VCVFrequency = new Frequency(1000.0, Frequency.Units.hertz);
            _PCVFrequency = new Frequency(1000.0, Frequency.Units.hertz);
            _VCVCurrentDemand = new Current(0.0, Current.Units.Amps);
            _PCVCurrentDemand = new Current(0.0, Current.Units.Amps);
            _VCVCurrent = new Current(0.0, Current.Units.Amps);
            _PCVCurrent = new Current(0.0, Current.Units.Amps);
            _VCVOnPercent = 0.0;
            _PCVOnPercent = 0.0;
            _VCVPTerm = 1.0;
            _VCVITerm = 0.01;
            _VCVDTerm = 0.0;
            _PCVPTerm = 1.0;
            _PCVITerm = 0.01;
            _PCVDTerm = 0.0;
            _VCVMotorMax.SetValueTo(100.0, Fraction.Units.percentage);
            _VCVMotorMin.SetValueTo(90.0, Fraction.Units.percentage);
            _VCVCurrentMax = new Current(0.8, Current.Units.Amps);
            _VCVCurrentMin = new Current(0.55, Current.Units.Amps);
            _VCVCUpperStep = new Current(0.002, Current.Units.Amps);
            _VCVCLowerStep = new Current(0.003, Current.Units.Amps);
            _MaxMotorCurrent = new Current(7.1, Current.Units.Amps);
            _PiezoMaxChargeVolts = new Voltage(0.0, Voltage.Units.Volts);
            _PiezoChargeTout = new Time(100.0, Time.Units.MicroSeconds);
            // The injector supply, selection, enable and trigger start off, so nothing is driven.
            _InjPowerSupply = new Voltage(0.0, Voltage.Units.Volts);
            _InjDelay = new Time(0.0, Time.Units.MicroSeconds);
            _InjWidth = new Time(0.0, Time.Units.MicroSeconds);
            // A period of 20 ms with a frequency of 50 Hz, as the base class asks.
            _InjCyclePeriod = new Time(20000.0, Time.Units.MicroSeconds);
            _InjCycleFreq = new Frequency(50.0, Frequency.Units.hertz);
            _InjSpeed = new EventRate(130.0, EventRate.Units.ipm);
            _CycleCount = 0;
            _InjSelect = 0;
            _InjEnable = false;
            _TriggerSource = 1;
            _ResponseThreshold = new Voltage(0.0, Voltage.Units.Volts);
            // Rail sensor calibration of the board as delivered: bar = Slope x volts - Offset.
            _RailPressSlope = 133.0;
            _RailPressOffset = new Pressure(1.0, Pressure.Units.bar);
            _Pressure = new Pressure(0.0, Pressure.Units.bar);
            _Mode = 0;
            _Demand = new Pressure(0.0, Pressure.Units.bar);
            _TripThreshold = new Pressure(300.0, Pressure.Units.bar);
            _MinimumNOP = new Pressure(0.0, Pressure.Units.bar);
            _SPMMinDrainTime = new Time(5.0, Time.Units.Seconds);
        }
    }
}
