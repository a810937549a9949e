/*
 * Builds the version 1.0.1 range for each adjustable value of the board, one SIBounds per value,
 * with the upper bound passed first and the lower bound second (as in 1.2 then 0.8, or 24 V then
 * 12 V). Each bound carries its unit, so quantities given in different units are held with those
 * units. The defaults of version 1.0.1 lie inside these ranges; for example, the 2000 ms comms
 * timeout sits within 1..10000 ms and the rail slope of 133 within 50..200.
 */
using Torvomex.Library;

namespace Torvomex.ACB3A259
{
    /// <summary>
    /// Version 1.0.1 limits of the A259 controller board. Every bound that a driver setter checks
    /// is assigned here, so none of them is null.
    /// </summary>
    public class ACB3_Limits_101 : ACB3_Limits
    {
        /// <summary>
        /// Constructor:
        /// </summary>
        public ACB3_Limits_101() : base()
        {
            // The comms timeout cannot go below 1 ms, while the watchdog timeout on the next line
            // may be set to 0 ms.
            this._CommsTimeOut = new SIBounds<Time>(new Time(10000.0, Time.Units.Milliseconds), new Time(1.0, Time.Units.Milliseconds));
            this._CommsWatchDogTmOut = new SIBounds<Time>(new Time(10000.0, Time.Units.Milliseconds), new Time(0.0, Time.Units.Milliseconds));
            this._Dig2_PWM = new SIBounds<double>(100.0, 0.0);
            // Pressure lock selections for VCV and PCV share the range 0..10.
            this._VCVPressLockedTo = new SIBounds<uint>(10, 0);
            this._PCVPressLockedTo = new SIBounds<uint>(10, 0);
            this._DigitalInLatchMode = new SIBounds<uint>(3, 0);
            // Pump control mode index: 0..6 (PCV, VCV or both, open or closed loop).
            this._CRPumpControlMode = new SIBounds<uint>(6, 0);
            // Both valve PWM frequencies run from 50 Hz to 2 kHz; the 1000 Hz defaults lie inside.
            this._VCVFrequency = new SIBounds<Frequency>(new Frequency(2000.0, Frequency.Units.hertz), new Frequency(50.0, Frequency.Units.hertz));
            this._PCVFrequency = new SIBounds<Frequency>(new Frequency(2000.0, Frequency.Units.hertz), new Frequency(50.0, Frequency.Units.hertz));
            this._VCVOnPercent = new SIBounds<double>(100.0, 0.0);
            this._PCVOnPercent = new SIBounds<double>(100.0, 0.0);
            this._PCVOnPercentPreload = new SIBounds<double>(100.0, 0.0);
            // Valve currents, demands and the VCV current window below all share the 0..3 A range;
            // the VCV window defaults of 0.55 A and 0.8 A fall within it.
            this._VCVMinCurrent = new SIBounds<Current>(new Current(3.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            this._VCVMaxCurrent = new SIBounds<Current>(new Current(3.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            this._VCVCurrentDemand = new SIBounds<Current>(new Current(3.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            this._PCVCurrentDemand = new SIBounds<Current>(new Current(3.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            // HEUI oil rail: 0..300 bar.
            this._RailPressDemand = new SIBounds<Pressure>(new Pressure(300.0, Pressure.Units.bar), new Pressure(0.0, Pressure.Units.bar));
            // The minimum NOP uses the same 0..300 bar span as the rail demand.
            this._MinimumNOP = new SIBounds<Pressure>(new Pressure(300.0, Pressure.Units.bar), new Pressure(0.0, Pressure.Units.bar));
            // Every PID gain of both valves is held to 0..100; the defaults are P 1, I 0.01 and D
            // 0.
            this._VCVPTerm = new SIBounds<double>(100.0, 0.0);
            this._VCVITerm = new SIBounds<double>(100.0, 0.0);
            this._VCVDTerm = new SIBounds<double>(100.0, 0.0);
            this._PCVPTerm = new SIBounds<double>(100.0, 0.0);
            this._PCVITerm = new SIBounds<double>(100.0, 0.0);
            this._PCVDTerm = new SIBounds<double>(100.0, 0.0);
            // Fraction values are set through SetValueTo in percent, so the bounds are prepared
            // first, and the same two objects bound both the motor maximum and the motor minimum.
            Fraction none = new Fraction(), full = new Fraction();
            none.SetValueTo(0.0, Fraction.Units.percentage);
            full.SetValueTo(100.0, Fraction.Units.percentage);
            this._VCVMotorMax = new SIBounds<Fraction>(full, none);
            this._VCVMotorMin = new SIBounds<Fraction>(full, none);
            this._VCVCurrentMax = new SIBounds<Current>(new Current(3.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            this._VCVCurrentMin = new SIBounds<Current>(new Current(3.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            // Step sizes may reach 0.5 A, far above the defaults of 0.002 A and 0.003 A.
            this._VCVCUpperStep = new SIBounds<Current>(new Current(0.5, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            this._VCVCLowerStep = new SIBounds<Current>(new Current(0.5, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            this._Load = new SIBounds<double>(100.0, 0.0);
            // The default motor current limit of 7.1 A is about half this 15 A ceiling.
            this._MaxMotorCurrent = new SIBounds<Current>(new Current(15.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            // 0 = continuous, up to the largest 16-bit count.
            this._InjCycles = new SIBounds<uint>(65535, 0);
            this._PiezoMaxChargeVolts = new SIBounds<Voltage>(new Voltage(170.0, Voltage.Units.Volts), new Voltage(0.0, Voltage.Units.Volts));
            this._PiezoChargeCurrent = new SIBounds<Current>(new Current(0.42, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            // Up to 500 µs; the default piezo charge timeout is 100 µs.
            this._PiezoChargeTout = new SIBounds<Time>(new Time(500.0, Time.Units.MicroSeconds), new Time(0.0, Time.Units.MicroSeconds));
            this._CoilPeakCurrent = new SIBounds<Current>(new Current(30.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            this._CoilHoldCurrent = new SIBounds<Current>(new Current(30.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            // A coil peak phase can last at most 5000 µs, that is 5 ms.
            this._CoilPeakDuration = new SIBounds<Time>(new Time(5000.0, Time.Units.MicroSeconds), new Time(0.0, Time.Units.MicroSeconds));
            this._InjNumEvents = new SIBounds<uint>(65535, 0);
            // Up to 1000000 µs, so an injection may be delayed by as much as one second.
            this._InjDelay = new SIBounds<Time>(new Time(1000000.0, Time.Units.MicroSeconds), new Time(0.0, Time.Units.MicroSeconds));
            // Zero is in range for width and period: DAQ sends zero to stop a driver.
            this._InjWidth = new SIBounds<Time>(new Time(22000.0, Time.Units.MicroSeconds), new Time(0.0, Time.Units.MicroSeconds));
            this._InjCyclePeriod = new SIBounds<Time>(new Time(1000000.0, Time.Units.MicroSeconds), new Time(0.0, Time.Units.MicroSeconds));
            // The default cycle of 20 ms at 50 Hz falls inside both this frequency range and the
            // period range above.
            this._InjCycleFreq = new SIBounds<Frequency>(new Frequency(100.0, Frequency.Units.hertz), new Frequency(0.0, Frequency.Units.hertz));
            // Up to the 2000 per second that CoilStep demands for its electrical measurement.
            this._InjSpeed = new SIBounds<EventRate>(new EventRate(2000.0, EventRate.Units.ips), new EventRate(0.0, EventRate.Units.ipm));
            // Driver 1 or 2 on the first selection, 3 or 4 on the second, 0 for none.
            this._SelectLimits = new SIBounds<uint>(4, 0);
            this._InjEnableEvents = new SIBounds<uint>(1, 0);
            this._ResponseStartLimits = new SIBounds<uint>(100, 0);
            this._ResponseThreshold = new SIBounds<Voltage>(new Voltage(100.0, Voltage.Units.Volts), new Voltage(0.0, Voltage.Units.Volts));
            // The only bound here that stays near 1: the gain may vary by 20 percent either way.
            this._InjCurrentGainDemand = new SIBounds<double>(1.2, 0.8);
            this._AnalogueInFeedback = new SIBounds<uint>(31, 0);
            this._InjPSUVoltage = new SIBounds<Voltage>(new Voltage(200.0, Voltage.Units.Volts), new Voltage(0.0, Voltage.Units.Volts));
            // The pump supply must be between 12 V and 24 V, so zero is outside this range.
            this._PumpSupplyVoltage = new SIBounds<Voltage>(new Voltage(24.0, Voltage.Units.Volts), new Voltage(12.0, Voltage.Units.Volts));
            // Rail sensor: bar per volt, and the zero offset in bar.
            this._RailPressSlope = new SIBounds<double>(200.0, 50.0);
            // With the defaults bar = 133 × volts − 1, a 2 V reading gives 265 bar; an offset of
            // −10 bar instead adds 10 bar to every reading.
            this._RailPressOffset = new SIBounds<Pressure>(new Pressure(10.0, Pressure.Units.bar), new Pressure(-10.0, Pressure.Units.bar));
            this._Dig2_PWMFreq = new SIBounds<Frequency>(new Frequency(20000.0, Frequency.Units.hertz), new Frequency(1.0, Frequency.Units.hertz));
            // The cycle count shares the 65535 ceiling of InjCycles.
            this._CycleCount = new SIBounds<uint>(65535, 0);
            // Same 0..4 span as SelectLimits.
            this._InjSelect = new SIBounds<uint>(4, 0);
            // 0 = external trigger, 1 = internal clock.
            this._TriggerSource = new SIBounds<uint>(1, 0);
            // 0 = no action, 1 = remove the plunger drive at the VCV current limit.
            this._RamCtrlMode = new SIBounds<uint>(1, 0);
            this._InjDefaultSettings = new SIBounds<uint>(255, 0);
            this._DefaultCharecteristics = new SIBounds<uint>(255, 0);
            this._ProcessorBootMode = new SIBounds<uint>(1, 0);
            // The drain time may be set up to 60 s; the default is 5 s.
            this._SPMMinDrainTime = new SIBounds<Time>(new Time(60.0, Time.Units.Seconds), new Time(0.0, Time.Units.Seconds));
        }
    }
}
