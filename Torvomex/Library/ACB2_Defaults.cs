using System;

namespace Torvomex.Library
{
    /// <summary>
    /// Class defines the default values expected to be uedfor initialising the LabVIEW
    /// ACB object fromits default location (Assumed to be the LabVIEW Kerne Ldefault and never written). 
    /// Usually used for setup without any input data to determine what to transmit / record. 
    /// Essentially constant, as the LabVIEW code reads these once, at the beginning / end of 
    /// any test sequence.
    /// 
    /// </summary>
    public abstract class ACB2_Defaults
    {

        /// <summary>
        /// Firmware identifier.
        /// </summary>
        protected string _FirmwareID;

        /// <summary>
        /// Firmware version.
        /// </summary>
        protected string _FirmwareVersion;

        /// <summary>
        /// The communications timeout as a time value. Its limits are 1..255 ms.
        /// </summary>
        protected Time _CommsTimeOut;

        /// <summary>
        /// Cable ID allows direct linkage of FW to HW at any point.
        /// </summary>
        protected uint _CableID;

        /// <summary>
        /// Digital Output 2 Controls PWM to serial CR pump. Write Only
        /// </summary>
        protected double _Dig2_PWM;

        /// <summary>
        /// Lock selections. The limits allow 0..10.
        /// </summary>
        protected uint _VCVPressLockedTo;

        protected uint _PCVPressLockedTo;

        /// <summary>
        /// The minimum valve current. The limits allow 0..3 A.
        /// </summary>
        protected Current _VCVMinCurrent;

        protected Frequency _VCVFrequency;

        protected Frequency _PCVFrequency;

        /// <summary>
        /// Control loop gains. Each is limited to 0..100.
        /// </summary>
        protected double _VCVPTerm;

        protected double _VCVITerm;

        protected double _VCVDTerm;

        protected double _PCVPTerm;

        protected double _PCVITerm;

        protected double _PCVDTerm;

        /// <summary>
        /// VCV HardCoded Resistance
        /// </summary>
        protected Resistance _VCVResistance;

        /// <summary>
        /// PCV HardCoded Resistance
        /// </summary>
        protected Resistance _PCVResistance;

        /// <summary>
        /// ACB Load. Typical 100% Load == Full Throttle
        /// </summary>
        protected double _Load;

        /// <summary>
        /// Speed feedback is a measured value, held here only as a starting value.
        /// </summary>
        protected Speed _SpeedFeedBack;

        protected Current _MaxMotorCurrent;

        protected Voltage _PiezoMaxChargeVolts;

        /// <summary>
        /// The injector drive supply. It is compared against the InjPSUVoltage limits of 0..185 V.
        /// </summary>
        protected Voltage _InjPowerSupply;

        protected Time _InjDelay;

        protected Time _InjWidth;

        /// <summary>
        /// The cycle period, cycle frequency and speed describe one event rate in three units.
        /// </summary>
        protected Time _InjCyclePeriod;

        protected Frequency _InjCycleFreq;

        protected EventRate _InjSpeed;

        /// <summary>
        /// Time from rail present to first cycle.
        /// </summary>
        protected Time _InjTriggerDelay;

        /// <summary>
        /// The number of events to send.
        /// </summary>
        protected uint _CycleCount;

        protected uint _InjSelect;

        protected bool _InjEnable;

        protected bool _InternalTrigger;

        /// <summary>
        /// Gain demand factor for current limit demand
        /// </summary>
        protected double _InjCurrentGainDemand;

        /// <summary>
        /// Rail pressure scaling, where pressure is slope times reading plus offset, within the
        /// slope and offset limits.
        /// </summary>
        protected double _RailPressSlope;

        protected Pressure _RailPressOffset;

        protected Frequency _Dig2_PWMFreq;

        /// <summary>
        /// Specifies the ACB Comms Watchdog timer in order to 
        /// avoid a runaway '0% Demand'.
        /// </summary>
        protected Time _CommsWatchDogTmOut;

        /// <summary>
        /// Property: String, "Firmware ID".
        /// </summary>
        public string FirmwareID
        {
            get { return _FirmwareID; }
        }

        /// <summary>
        /// Property: String, "Firmware Version" (normally '1.0' or such.
        /// </summary>
        public string FirmwareVersion
        {
            get { return _FirmwareVersion; }
        }

        /// <summary>
        /// Property: Get the 'Comms Timeout' value.
        /// </summary>
        public Time CommsTimeOut
        {
            get { return _CommsTimeOut; }
        }

        /// <summary>
        /// Property: Get the 'CableID' value.
        /// </summary>
        public uint CableID
        {
            get { return _CableID; }
        }

        /// <summary>
        /// Property: Get the 'DIG2 PWM' value.
        /// </summary>
        public double Dig2_PWM
        {
            get { return _Dig2_PWM; }
        }

        /// <summary>
        /// Property: Get the 'Valve Control - Lock to Pressure' value.
        /// </summary>
        public uint VCVPressLockedTo
        {
            get { return _VCVPressLockedTo; }
        }

        /// <summary>
        /// Property: Get the 'Pressure Control - Lock to Pressure' value.
        /// </summary>
        public uint PCVPressLockedTo
        {
            get { return _PCVPressLockedTo; }
        }
        
        /// <summary>
        /// Property: Get the 'VCV Minimum Current' value.
        /// </summary>
        public Current VCVMinCurrent
        {
            get { return _VCVMinCurrent; }
        }

        /// <summary>
        /// Property: PWM Frequency for Value Control in Hz.
        /// </summary>
        public Frequency VCVFrequency
        {
            get { return _VCVFrequency; }
        }

        /// <summary>
        /// Property: PWM Frequency for Pressure Control in Hz.
        /// </summary>
        public Frequency PCVFrequency
        {
            get { return _PCVFrequency; }
        }

        /// <summary>
        /// Property: Get Value Control, Proportional gain.
        /// </summary>
        public double VCVPTerm
        {
            get { return _VCVPTerm; }
        }

        /// <summary>
        /// Property: Get Value Control, Integral gain.
        /// </summary>
        public double VCVITerm
        {
            get { return _VCVITerm; }
        }

        /// <summary>
        /// Property: Get Value Control, Derivling gain.
        /// </summary>
        public double VCVDTerm
        {
            get { return _VCVDTerm; }
        }

        /// <summary>
        /// Property: Get Pressure Control, Proportional gain.
        /// </summary>
        public double PCVPTerm
        {
            get { return _PCVPTerm; }
        }

        /// <summary>
        /// Property: Get Pressure Control, Integral gain.
        /// </summary>
        public double PCVITerm
        {
            get { return _PCVITerm; }
        }

        /// <summary>
        /// Property: Get Pressure Control, Derivling gain.
        /// </summary>
        public double PCVDTerm
        {
            get { return _PCVDTerm; }
        }
        
        /// <summary>
        /// Property: Get Value Control, Resistance value.
        /// </summary>
        public Resistance VCVResistance
        {
            get { return _VCVResistance; }
        }

        /// <summary>
        /// Property: Get Pressure Control, Resistance value.
        /// </summary>
        public Resistance PCVResistance
        {
            get { return _PCVResistance; }
        }

        /// <summary>
        /// Property: Load % Demand. (% is in units 0..100 not 0.0..1.0).
        /// </summary>
        public double Load
        {
            get { return _Load; }
        }

        /// <summary>
        /// Property: Measured InjectorSpeedRPM. *NOT* user settable, but assumed valid at all times. 
        /// </summary>
        public Speed SpeedFeedBack
        {
            get { return _SpeedFeedBack; }
        }

        /// <summary>
        /// Property: Get Max Current Allowed at Main Drive Coil.
        /// </summary>
        public Current MaxMotorCurrent
        {
            get { return _MaxMotorCurrent; }
        }

        /// <summary>
        /// Property: Get The Piezo Max Charge Volts for this Rig.
        /// </summary>
        public Voltage PiezoMaxChargeVolts
        {
            get { return _PiezoMaxChargeVolts; }
        }

        /// <summary>
        ///  Property: Get The Injector Drive PSU (in Volts) for this Rig.
        /// </summary>
        public Voltage InjPowerSupply
        {
            get { return _InjPowerSupply; }
        }

        /// <summary>
        /// Property: Get The Delay between receiving Start Trigger, and Ejection of Charge pulse.
        /// </summary>
        public Time InjDelay
        {
            get { return _InjDelay; }
        }

        /// <summary>
        /// Property: Get The Piezo On-Time for Ejection of Charge pulse.
        /// </summary>
        public Time InjWidth
        {
            get { return _InjWidth; }
        }

        /// <summary>
        /// Property: Get The Time Interval between Injection N OFF and Injection N+1 ON.
        /// </summary>
        public Time InjCyclePeriod
        {
            get { return _InjCyclePeriod; }
        }

        /// <summary>
        /// Property: Get The Controlled Event Frequency (in Hz). PRIMARY OPERATING MODE
        /// </summary>
        public Frequency InjCycleFreq
        {
            get { return _InjCycleFreq; }
        }

        /// <summary>
        /// Property: Get The Controlled Event Rate (in rpm or so). PRIMARY OPERATING MODE.
        /// </summary>
        public EventRate InjSpeed
        {
            get { return _InjSpeed; }
        }

        /// <summary>
        /// Property: Get The Number of Events to send (but see 0xFFFF = run indefinately)
        /// </summary>
        public uint CycleCount
        {
            get { return _CycleCount; }
        }

        /// <summary>
        /// Property: Get The Injector Select Demand - Not used 
        /// </summary>
        public uint InjSelect
        {
            get { return _InjSelect; }
        }

        /// <summary>
        /// Property: Get Value to Enable or Disable a Trigger PEvent
        /// 
        /// </summary>
        public bool InjEnable
        {
            get { return _InjEnable; }
        }

        /// <summary>
        /// Property: Get Value to Enable or Disable the use of Internal Trigger Events.
        /// </summary>
        public bool InternalTrigger
        {
            get { return _InternalTrigger; }
        }

        /// <summary>
        /// Property: Get InjCurrentGainDemand Variable.
        /// </summary>
        public double InjCurrentGainDemand
        {
            get { return _InjCurrentGainDemand; }
        }

        /// <summary>
        /// Property: Get RailPressSlope Variable.
        /// </summary>
        public double RailPressSlope
        {
            get { return _RailPressSlope; }
        }

        /// <summary>
        /// Property: Get RailPressOffset Variable.
        /// </summary>
        public Pressure RailPressOffset
        {
            get { return _RailPressOffset; }
        }

        /// <summary>
        /// Property: Clock Speed for Dig2_PWM
        /// </summary>
        public Frequency Dig2_PWMFreq
        {
            get { return _Dig2_PWMFreq; }
        }

        /// <summary>
        /// Property: Communications watchdog code
        /// </summary>
        public Time CommswatchDogTmout
        {
            get { return _CommsWatchDogTmOut; }
        }

    }

    /// <summary>
    /// Version 1.0.1 Defaults, with items arranged to match LabVIEW
    /// set-up order.
    /// </summary>
    public class ACB2_Defaults_101 : ACB2_Defaults
    {
        /// <summary>
        /// Constructor: 
        /// </summary>
        public ACB2_Defaults_101() : base()
        {
            _FirmwareID = "?ACB2";
            _FirmwareVersion = "1.01";
            // 20 ms lies inside the 1..255 ms limits.
            _CommsTimeOut = new Time(20.0, Time.Units.Milliseconds);
            _CableID = 1;
            // A zero duty keeps the digital output 2 PWM off at startup.
            _Dig2_PWM = 0.0;
            // 8 lies inside the 0..10 lock limits.
            _VCVPressLockedTo = 8;
            _PCVPressLockedTo = 8;
            // 0.3 A lies inside the 0..3 A limits.
            _VCVMinCurrent = new Current(0.300, Current.Units.Amps);
            _VCVFrequency = new Frequency(1000, Frequency.Units.hertz);
            _PCVFrequency = new Frequency(1000, Frequency.Units.hertz);
            _VCVPTerm = 0.100;
            _VCVITerm = 0.400;
            _VCVDTerm = 0.0;
            _PCVPTerm = 0.200;
            _PCVITerm = 0.150;
            _PCVDTerm = 0.000;
            // Both resistances start at zero ohms.
            _VCVResistance = new Resistance(0.0, Resistance.Units.ohms);
            _PCVResistance = new Resistance(0.0, Resistance.Units.ohms);
            // The injector drive supply starts at 0 V, the lower limit.
            _InjPowerSupply = new Voltage(0.0, Voltage.Units.Volts);
            // Selection, enable and trigger all start at zero or off, so nothing is triggered from
            // the defaults.
            _CycleCount = 0;
            _InjSelect = 0;
            _InjEnable = false;
            _InternalTrigger = false;
            // A load of zero is the lower limit of the 0..40 range.
            _Load = 0.0;
            _SpeedFeedBack = new Speed(0.0, Speed.Units.rpm);
            // 12.5 A lies below the 15 A limit.
            _MaxMotorCurrent = new Current(12.5, Current.Units.Amps);
            // 160 V lies below the 192 V limit.
            _PiezoMaxChargeVolts = new Voltage(160.00, Voltage.Units.Volts);

            _InjTriggerDelay = new Time(0.0, Time.Units.MicroSeconds);
            // 500000 microseconds is 0.5 s, which is the period of the 2 Hz frequency on the next
            // line.
            _InjCyclePeriod = new Time(500000, Time.Units.MicroSeconds);
            // 2 Hz is the lowest frequency the limits allow.
            _InjCycleFreq = new Frequency(2, Frequency.Units.hertz);
            // 120 per minute is the 2 Hz frequency above, the lower end of the 120..3000 rpm limits.
            _InjSpeed = new EventRate(120, EventRate.Units.ipm);
            // A gain of 1.00 is the midpoint of the 0.80..1.20 limits.
            _InjCurrentGainDemand = 1.00;
            // A slope of 1.0 is the midpoint of the 0.8..1.2 limits.
            _RailPressSlope = 1.0;
            _Dig2_PWMFreq = new Frequency(1000, Frequency.Units.hertz);
            // A watchdog time of zero is the lower limit of the 0..3600 ms range.
            _CommsWatchDogTmOut = new Time(0.0, Time.Units.Milliseconds);
        }
    }
}
