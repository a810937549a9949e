namespace Torvomex.Library
{
    /// <summary>
    /// Class defines the valid externa limits that can be input to what 
    /// in LabVIEW are "Valid" numerics. Only the externally writeable 
    /// parameters need limits.
    /// 
    /// Measured / Read parameters are assumed to be valid if transmitted 
    /// correctly and without error from the LabVIEW side of the software 
    /// to the microcontroller side. On that basis are Legal.
    /// 
    /// Limits have to be seen as 'in range, hit all limits and select best'
    /// numbers.
    /// 
    /// </summary>
    public abstract class ACB2_Limits
    {
        /// <summary>
        /// Holds the comms timeout limit.
        /// </summary>
        protected SIBounds<Time> _CommsTimeOut;

        /// <summary>
        /// Digital output 2 PWM.
        /// </summary>
        protected SIBounds<double> _Dig2_PWM;

        /// <summary>
        /// Clock speed for Dig2_PWM.
        /// </summary>
        protected SIBounds<Frequency> _Dig2_PWMFreq;

        /// <summary>
        /// Valve Control - Lock to Pressure.
        /// </summary>
        protected SIBounds<uint> _VCVPressLockedTo;

        /// <summary>
        /// Pressure Control - Lock to Pressure.
        /// </summary>
        protected SIBounds<uint> _PCVPressLockedTo;

        /// <summary>
        /// Valve Control minimum current.
        /// </summary>
        protected SIBounds<Current> _VCVMinCurrent;

        /// <summary>
        /// Digital input latch mode.
        /// </summary>
        protected SIBounds<uint> _DigitalInLatchMode;

        /// <summary>
        /// Common rail pump control mode.
        /// </summary>
        protected SIBounds<uint> _CRPumpControlMode;

        /// <summary>
        /// PWM frequency bounds for valve control.
        /// </summary>
        protected SIBounds<Frequency> _VCVFrequency;

        /// <summary>
        /// PWM frequency bounds for pressure control.
        /// </summary>
        protected SIBounds<Frequency> _PCVFrequency;

        /// <summary>
        /// On-time bounds in percent, on a 0..100 scale.
        /// </summary>
        protected SIBounds<double> _VCVOnPercent;

        protected SIBounds<double> _PCVOnPercent;

        protected SIBounds<Current> _VCVCurrentDemand;

        protected SIBounds<Current> _PCVCurrentDemand;

        /// <summary>
        /// Bounds on the demanded rail pressure.
        /// </summary>
        protected SIBounds<Pressure> _RailPressDemand;

        /// <summary>
        /// Gain bounds for the valve control loop terms.
        /// </summary>
        protected SIBounds<double> _VCVPTerm;

        protected SIBounds<double> _VCVITerm;

        protected SIBounds<double> _VCVDTerm;

        /// <summary>
        /// Gain bounds for the pressure control loop terms.
        /// </summary>
        protected SIBounds<double> _PCVPTerm;

        protected SIBounds<double> _PCVITerm;

        protected SIBounds<double> _PCVDTerm;

        /// <summary>
        /// Load, Percentage of "Full Throttle". Typical 100%
        /// </summary>
        protected SIBounds<double> _Load;

        /// <summary>
        /// Simulated motor speed in RPM. All fuelling parameters can
        /// be driven from this parameter.
        /// </summary>
        protected SIBounds<Speed> _SpeedFeedBack;

        /// <summary>
        /// Max Motor Current
        /// </summary>
        protected SIBounds<Current> _MaxMotorCurrent;

        /// <summary>
        /// Bounds on the injection cycle count, held as an unsigned integer.
        /// </summary>
        protected SIBounds<uint> _InjCycles;

        /// <summary>
        /// Bounds on the piezo charge voltage.
        /// </summary>
        protected SIBounds<Voltage> _PiezoMaxChargeVolts;

        protected SIBounds<Current> _PiezoChargeCurrent;

        /// <summary>
        /// Bounds on the piezo charge timeout.
        /// </summary>
        protected SIBounds<Time> _PiezoChargeTout;

        /// <summary>
        /// Bounds on the peak and hold drive currents of a coil injector.
        /// </summary>
        protected SIBounds<Current> _CoilPeakCurrent;

        protected SIBounds<Current> _CoilHoldCurrent;

        protected SIBounds<Time> _CoilPeakDuration;
        
        /// <summary>
        /// Select specified FPGA PSU events, separately or together. Code will enable
        /// up to and includubng the Max Injector Number.
        /// </summary>
        protected SIBounds<uint> _InjNumEvents;

        /// <summary>
        /// Bounds on the delay, pulse width and cycle period of injection, as time values.
        /// </summary>
        protected SIBounds<Time> _InjDelay;

        protected SIBounds<Time> _InjWidth;

        protected SIBounds<Time> _InjCyclePeriod;

        /// <summary>
        /// The cycle frequency and injection speed bound the same event rate, one in Hz and one in
        /// rpm.
        /// </summary>
        protected SIBounds<Frequency> _InjCycleFreq;

        protected SIBounds<EventRate> _InjSpeed;
        
        /// <summary>
        /// Injector selection limits.
        /// </summary>
        protected SIBounds<uint> _SelectLimits;

        /// <summary>
        /// Select which Enable event to return, enable 1 OR enable 2.
        /// Used in ACB_GetInjectionControl()
        /// </summary>
        protected SIBounds<uint> _InjEnableEvents;

        /// <summary>
        /// Select which Response Pulse to send or receive from. Returns
        /// in ACB_GetInjectionControl() and returned for ACB_GetInjectionRate()
        /// </summary>
        protected SIBounds<uint> _ResponseStartLimits;

        /// <summary>
        /// Gain demand factor for current limit demand
        /// </summary>
        protected SIBounds<double> _InjCurrentGainDemand;

        /// <summary>
        /// Injecctor Trigger Delay
        /// </summary>
        protected SIBounds<Time> _InjTriggerDelay;

        /// <summary>
        /// Pulse width of waveform.
        /// </summary>
        protected SIBounds<Time> _InjPulseWidth;

        /// <summary>
        /// How many cycles to run, if in LabVIEW mode.
        /// </summary>
        protected SIBounds<uint> _CycleCount;

        /// <summary>
        /// Select Which event to send. Sets the Max Injector Number in LabVIEW API_TriggerSelect.vi
        /// </summary>
        protected SIBounds<uint> _InjSelect;

        /// <summary>
        /// Bounds for a two-state trigger selection.
        /// </summary>
        protected SIBounds<bool> _InternalTrigger;

        /// <summary>
        /// MuiltiECU Injector. Select, which Analogue input to use
        /// for Current Gain Percentage. This limit sets the Max Injector Number
        /// limit in LabVIEW API_AnalogueIn.vi
        /// </summary>
        protected SIBounds<uint> _AnalogueInFeedback;
        
        /// <summary>
        /// Bounds on the injector drive supply voltage.
        /// </summary>
        protected SIBounds<Voltage> _InjPSUVoltage;

        /// <summary>
        /// Bounds on the pump supply voltage.
        /// </summary>
        protected SIBounds<Voltage> _PumpSupplyVoltage;

        /// <summary>
        /// The slope and offset bounds apply to the rail pressure scaling.
        /// </summary>
        protected SIBounds<double> _RailPressSlope;

        protected SIBounds<Pressure> _RailPressOffset;

        /// <summary>
        /// Specifies the ACB Comms Watchdog timer in order to 
        /// avoid a runaway '0% Demand'.
        /// </summary>
        protected SIBounds<Time> _CommsWatchDogTmOut;


        /// <summary>
        /// Property: Gets the minimum and maximum values for 'Timeout'.
        /// </summary>
        public SIBounds<Time> CommsTimeOut
        {
            // The limits object is built once in the derived constructor, and each property
            // returns the stored bounds instance.
            get { return _CommsTimeOut; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'Dig2PWM'.
        /// </summary>
        public SIBounds<double> Dig2_PWM
        {
            get { return _Dig2_PWM; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'VCVPressLockedTo'.
        /// </summary>
        public SIBounds<uint> VCVPressLockedTo
        {
            get { return _VCVPressLockedTo; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'PCVPressLockedTo'.
        /// </summary>
        public SIBounds<uint> PCVPressLockedTo
        {
            get { return _PCVPressLockedTo; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'VCVMinCurrent'.
        /// </summary>
        public SIBounds<Current> VCVMinCurrent
        {
            get { return _VCVMinCurrent; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'DigitalInLatchMode'.
        /// </summary>
        public SIBounds<uint> DigitalInLatchMode
        {
            get { return _DigitalInLatchMode; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'CRPumpControlMode'.
        /// </summary>
        public SIBounds<uint> CRPumpControlMode
        {
            get { return _CRPumpControlMode; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'VCVFrequency'.
        /// </summary>
        public SIBounds<Frequency> VCVFrequency
        {
            get { return _VCVFrequency; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'PCVFrequency'.
        /// </summary>
        public SIBounds<Frequency> PCVFrequency
        {
            get { return _PCVFrequency; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'VCVOnPercent'.
        /// </summary>
        public SIBounds<double> VCVOnPercent
        {
            get { return _VCVOnPercent; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'PCVOnPercent'.
        /// </summary>
        public SIBounds<double> PCVOnPercent
        {
            get { return _PCVOnPercent; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'VCVCurrentDemand'.
        /// </summary>
        public SIBounds<Current> VCVCurrentDemand
        {
            get { return _VCVCurrentDemand; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'PCVCurrentDemand'.
        /// </summary>
        public SIBounds<Current> PCVCurrentDemand
        {
            get { return _PCVCurrentDemand; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'RailPressDemand'.
        /// </summary>
        public SIBounds<Pressure> RailPressDemand
        {
            get { return _RailPressDemand; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'VCVPTerm'.
        /// </summary>
        public SIBounds<double> VCVPTerm
        {
            get { return _VCVPTerm; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'VCVITerm'.
        /// </summary>
        public SIBounds<double> VCVITerm
        {
            get { return _VCVITerm; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'VCVDTerm'.
        /// </summary>
        public SIBounds<double> VCVDTerm
        {
            get { return _VCVDTerm; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'PCVPTerm'.
        /// </summary>
        public SIBounds<double> PCVPTerm
        {
            get { return _PCVPTerm; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'PCVITerm'.
        /// </summary>
        public SIBounds<double> PCVITerm
        {
            get { return _PCVITerm; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'PCVDTerm'.
        /// </summary>
        public SIBounds<double> PCVDTerm
        {
            get { return _PCVDTerm; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'Load'.
        /// </summary>
        public SIBounds<double> Load
        {
            get { return _Load; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'SpeedFeedback'.
        /// </summary>
        public SIBounds<Speed> SpeedFeedBack
        {
            get { return _SpeedFeedBack; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'MaxMotorCurrent'.
        /// </summary>
        public SIBounds<Current> MaxMotorCurrent
        {
            get { return _MaxMotorCurrent; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'InjCycles'.
        /// </summary>
        public SIBounds<uint> InjCycles
        {
            get { return _InjCycles; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'PiezoMaxChargeVolts'.
        /// </summary>
        public SIBounds<Voltage> PiezoMaxChargeVolts
        {
            get { return _PiezoMaxChargeVolts; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'PiezoChargeCurrent'.
        /// </summary>
        public SIBounds<Current> PiezoChargeCurrent
        {
            get { return _PiezoChargeCurrent; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'PiezoChargeTout'.
        /// </summary>
        public SIBounds<Time> PiezoChargeTout
        {
            get { return _PiezoChargeTout; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'CoilPeakCurrent'.
        /// </summary>
        public SIBounds<Current> CoilPeakCurrent
        {
            get { return _CoilPeakCurrent; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'CoilHoldCurrent'.
        /// </summary>
        public SIBounds<Current> CoilHoldCurrent
        {
            get { return _CoilHoldCurrent; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'CoilPeakDuration'.
        /// </summary>
        public SIBounds<Time> CoilPeakDuration
        {
            get { return _CoilPeakDuration; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'InjNumEvents'.
        /// </summary>
        public SIBounds<uint> InjNumEvents
        {
            get { return _InjNumEvents; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'InjDelay'.
        /// </summary>
        public SIBounds<Time> InjDelay
        {
            get { return _InjDelay; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'InjWidth'.
        /// </summary>
        public SIBounds<Time> InjWidth
        {
            get { return _InjWidth; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'InjCyclePeriod'.
        /// </summary>
        public SIBounds<Time> InjCyclePeriod
        {
            get { return _InjCyclePeriod; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'InjCycleFreq'.
        /// </summary>
        public SIBounds<Frequency> InjCycleFreq
        {
            get { return _InjCycleFreq; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'InjSpeed'.
        /// </summary>
        public SIBounds<EventRate> InjSpeed
        {
            get { return _InjSpeed; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'SelectLimits'.
        /// </summary>
        public SIBounds<uint> SelectLimits
        {
            get { return _SelectLimits; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'InjEnableEvents'.
        /// </summary>
        public SIBounds<uint> InjEnableEvents
        {
            get { return _InjEnableEvents; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'ResponseStartLimits'.
        /// </summary>
        public SIBounds<uint> ResponseStartLimits
        {
            get { return _ResponseStartLimits; }
        }
        
        /// <summary>
        /// Property: Gets the minimum and maximum values for 'InjCurrentGainDemand'.
        /// </summary>
        public SIBounds<double> InjCurrentGainDemand
        {
            get { return _InjCurrentGainDemand; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'InjTriggerDelay'.
        /// </summary>
        public SIBounds<Time> InjTriggerDelay
        {
            get { return _InjTriggerDelay; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'InjPulseWidth'.
        /// </summary>
        public SIBounds<Time> InjPulseWidth
        {
            get { return _InjPulseWidth; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'AnalogueinFeedback'.
        /// </summary>
        public SIBounds<uint> AnalogueInFeedback
        {
            get { return _AnalogueInFeedback; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'InjPSUVoltage'.
        /// </summary>
        public SIBounds<Voltage> InjPSUVoltage
        {
            get { return _InjPSUVoltage; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'RailPressSlope'.
        /// </summary>
        public SIBounds<double> RailPressSlope
        {
            get { return _RailPressSlope; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'RailPressOffset'.
        /// </summary>
        public SIBounds<Pressure> RailPressOffset
        {
            get { return _RailPressOffset; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'PumpSupplyvoltage'.
        /// </summary>
        public SIBounds<Voltage> PumpSupplyVoltage
        {
            get { return _PumpSupplyVoltage; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'Dig2PWMFreq'.
        /// </summary>
        public SIBounds<Frequency> Dig2_PWMFreq
        {
            get { return _Dig2_PWMFreq; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'CycleCount'.
        /// </summary>
        public SIBounds<uint> CycleCount
        {
            get { return _CycleCount; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'InjSelect'.
        /// </summary>
        public SIBounds<uint> InjSelect
        {
            get { return _InjSelect; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'InternalTrigger'.
        /// </summary>
        public SIBounds<bool> InternalTrigger
        {
            get { return _InternalTrigger; }
        }

        /// <summary>
        /// Property: Gets the minimum and maximum values for 'CommswatchDogTmout'.
        /// </summary>
        public SIBounds<Time> ComsWatchDogTmOut
        {
            get { return _CommsWatchDogTmOut; }
        }

    }

    /// <summary>
    /// Default limits. Expand as new functions become available in LabVIEW.
    /// </summary>
    public class ACB2_Limits_101 : ACB2_Limits
    {
        /// <summary>
        /// Constructor: 
        /// </summary>
        public ACB2_Limits_101() : base()
        {
            // Bounds of 1..255 ms. The upper value is the largest that fits in one unsigned byte.
            this._CommsTimeOut = new SIBounds<Time>(new Time(255.0, Time.Units.Milliseconds), new Time(1.0, Time.Units.Milliseconds));
            // Duty bounds in percent, on a 0..100 scale. They are not a 0.0..1.0 fraction.
            this._Dig2_PWM = new SIBounds<double>(100.0, 0.0);
            // Valve and pressure lock selections share the range 0..10. The shipped default of 8
            // lies inside it.
            this._VCVPressLockedTo = new SIBounds<uint>(10, 0);
            this._PCVPressLockedTo = new SIBounds<uint>(10, 0);
            this._VCVMinCurrent = new SIBounds<Current>(new Current(3.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            // This is an enumerated mode index with values 0..3. It is not a measured quantity.
            this._DigitalInLatchMode = new SIBounds<uint>(3, 0);
            // This is an enumerated pump control mode index with values 0..6.
            this._CRPumpControlMode = new SIBounds<uint>(6, 0);
            // Both valve PWM frequencies are bounded to 50..2000 Hz. The defaults of 1000 Hz sit
            // inside.
            this._VCVFrequency = new SIBounds<Frequency>(new Frequency(2000.0, Frequency.Units.hertz), new Frequency(50.0, Frequency.Units.hertz));
            this._PCVFrequency = new SIBounds<Frequency>(new Frequency(2000.0, Frequency.Units.hertz), new Frequency(50.0, Frequency.Units.hertz));
            // On-time is capped at 95%, so a demand can never set the output fully on at 100%.
            this._VCVOnPercent = new SIBounds<double>(95.0, 0.0);
            this._PCVOnPercent = new SIBounds<double>(95.0, 0.0);
            // Current demands are bounded to 0..3 A, the same as the minimum current bound.
            this._VCVCurrentDemand = new SIBounds<Current>(new Current(3.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            this._PCVCurrentDemand = new SIBounds<Current>(new Current(3.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            // Pressure bounds in bar, from 0 to 2200.
            this._RailPressDemand = new SIBounds<Pressure>(new Pressure(2200.0, Pressure.Units.bar), new Pressure(0.0, Pressure.Units.bar));
            // All six control loop gains share 0..100. The defaults, such as 0.1 and 0.4, lie near
            // the bottom of that range.
            this._VCVPTerm = new SIBounds<double>(100.0, 0.0);
            this._VCVITerm = new SIBounds<double>(100.0, 0.0);
            this._VCVDTerm = new SIBounds<double>(100.0, 0.0);
            this._PCVPTerm = new SIBounds<double>(100.0, 0.0);
            this._PCVITerm = new SIBounds<double>(100.0, 0.0);
            this._PCVDTerm = new SIBounds<double>(100.0, 0.0);
            // Load is limited to 40 here, while the field comment calls 100% typical. The default
            // of 0 lies inside the range.
            this._Load = new SIBounds<double>(40.0, 0.0);
            // Speed bounds of 0..4000 rpm.
            this._SpeedFeedBack = new SIBounds<Speed>(new Speed(4000, Speed.Units.rpm), new Speed(0, Speed.Units.rpm));
            // Motor current bounds of 0..15 A. The default of 12.5 A lies below the upper bound.
            this._MaxMotorCurrent = new SIBounds<Current>(new Current(15.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            // The upper bound of 65535 is the largest 16-bit unsigned value. It matches the 0xFFFF
            // cycle count noted in the defaults.
            this._InjCycles = new SIBounds<uint>(65535, 0);
            this._CycleCount = new SIBounds<uint>(65535, 0);
            // Piezo charge bounds of 0..192 V. The default of 160 V lies inside.
            this._PiezoMaxChargeVolts = new SIBounds<Voltage>(new Voltage(192.0, Voltage.Units.Volts), new Voltage(0.0, Voltage.Units.Volts));
            this._PiezoChargeCurrent = new SIBounds<Current>(new Current(25.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            // A charge timeout of 40..500 microseconds. Zero is not allowed.
            this._PiezoChargeTout = new SIBounds<Time>(new Time(500.0, Time.Units.MicroSeconds), new Time(40.0, Time.Units.MicroSeconds));
            this._CoilPeakCurrent = new SIBounds<Current>(new Current(25.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            this._CoilHoldCurrent = new SIBounds<Current>(new Current(25.0, Current.Units.Amps), new Current(0.0, Current.Units.Amps));
            // Peak duration bounds of 0..2000 microseconds, which is up to 2 ms.
            this._CoilPeakDuration = new SIBounds<Time>(new Time(2000.0, Time.Units.MicroSeconds), new Time(0.0, Time.Units.MicroSeconds));
            // At least one event must be selected, and at most five. Zero is not allowed.
            this._InjNumEvents = new SIBounds<uint>(5, 1);
            // The delay upper bound of 1000000 microseconds equals one second.
            this._InjDelay = new SIBounds<Time>(new Time(1000000.0, Time.Units.MicroSeconds), new Time(0.0, Time.Units.MicroSeconds));
            // Width bounds of 100 microseconds to 22 ms.
            this._InjWidth = new SIBounds<Time>(new Time(22000.0, Time.Units.MicroSeconds), new Time(100.0, Time.Units.MicroSeconds));
            // 20..500 ms is the period of the 50..2 Hz frequency bounds below.
            this._InjCyclePeriod = new SIBounds<Time>(new Time(500000.0, Time.Units.MicroSeconds), new Time(20000.0, Time.Units.MicroSeconds));
            // 2..50 Hz is the same rate range as the 120..3000 rpm speed bounds below. For
            // example, 2 Hz × 60 = 120 per minute and 50 Hz × 60 = 3000 per minute.
            this._InjCycleFreq = new SIBounds<Frequency>(new Frequency(50.0, Frequency.Units.hertz), new Frequency(2.0, Frequency.Units.hertz));
            // Event rate bounds in rpm, matching the 2..50 Hz frequency bounds above.
            this._InjSpeed = new SIBounds<EventRate>(new EventRate(3000.0, EventRate.Units.ipm), new EventRate(120.0, EventRate.Units.ipm));
            // The selection and response-start indices both range 0..4.
            this._SelectLimits = new SIBounds<uint>(4, 0);
            // Enable event index 0 or 1 chooses between the two enable events.
            this._InjEnableEvents = new SIBounds<uint>(1, 0);
            this._ResponseStartLimits = new SIBounds<uint>(4, 0);
            // A gain of 0.80..1.20 allows up to ±20% around the default of 1.00.
            this._InjCurrentGainDemand = new SIBounds<double>(1.20, 0.80);
            // The trigger delay and pulse width take the delay and width bounds above, the
            // injector selection the selection bounds, and the trigger is internal or not.
            this._InjTriggerDelay = this._InjDelay;
            this._InjPulseWidth = this._InjWidth;
            this._InjSelect = this._SelectLimits;
            this._InternalTrigger = new SIBounds<bool>(true, false);
            // Analogue input index 0 or 1.
            this._AnalogueInFeedback = new SIBounds<uint>(1, 0);
            // Injector drive supply bounds of 0..185 V.
            this._InjPSUVoltage = new SIBounds<Voltage>(new Voltage(185.0, Voltage.Units.Volts), new Voltage(0.0, Voltage.Units.Volts));
            // Pump supply bounds of 12..24 V. Zero lies outside this range.
            this._PumpSupplyVoltage = new SIBounds<Voltage>(new Voltage(24.0, Voltage.Units.Volts), new Voltage(12.0, Voltage.Units.Volts));
            // A slope of 0.8..1.2 allows ±20% around the default of 1.0.
            this._RailPressSlope = new SIBounds<double>(1.2, 0.8);
            // The offset may be negative, with bounds of -100..+100 bar.
            this._RailPressOffset = new SIBounds<Pressure>(new Pressure(100.0, Pressure.Units.bar), new Pressure(-100.0, Pressure.Units.bar));
            // PWM clock bounds of 1 Hz to 20 kHz. The default of 1000 Hz lies inside.
            this._Dig2_PWMFreq = new SIBounds<Frequency>(new Frequency(20000, Frequency.Units.hertz), new Frequency(1, Frequency.Units.hertz));
            // Watchdog bounds of 0..3600 ms. The default of 0 lies at the lower bound.
            this._CommsWatchDogTmOut = new SIBounds<Time>(new Time(3600.0, Time.Units.Milliseconds), new Time(0.0, Time.Units.Milliseconds));
        }
    }
}
