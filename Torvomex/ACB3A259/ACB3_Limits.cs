/*
 * Holds one set of bounds for board settings, one SIBounds<T> per setting, where T is the unit
 * type or primitive the setting's value uses. As with the defaults, the class is abstract and has
 * no constructor or setters: a derived class fills the protected fields and callers read them
 * through get-only properties. Many members share a name and value type with ACB3_Defaults, so a
 * default and its bounds can often be looked up by the same name, though several bounds have no
 * same-named default and a few names differ between the two classes. This class only stores the
 * bounds; no value is checked against them here.
 */
using Torvomex.Library;

namespace Torvomex.ACB3A259
{
    public abstract class ACB3_Limits
    {
        /// <summary>
        /// An unassigned field makes its property return the default value of SIBounds&lt;T&gt;.
        /// </summary>
        protected SIBounds<Time> _CommsTimeOut;
        /// <summary>
        /// Bounds over bare double or uint carry no unit, so they hold plain numbers in whatever
        /// unit the derived class chose.
        /// </summary>
        protected SIBounds<double> _Dig2_PWM;
        protected SIBounds<Frequency> _Dig2_PWMFreq;
        protected SIBounds<uint> _VCVPressLockedTo;
        /// <summary>
        /// _PCVPressLockedTo can be assigned by a derived class, but the PCVPressLockedTo property
        /// below does not read it.
        /// </summary>
        protected SIBounds<uint> _PCVPressLockedTo;
        protected SIBounds<Current> _VCVMinCurrent;
        protected SIBounds<Current> _VCVMaxCurrent;
        /// <summary>
        /// _DigitalInLatchMode and _CRPumpControlMode have no same-named field in ACB3_Defaults, so
        /// their default values are not stored there.
        /// </summary>
        protected SIBounds<uint> _DigitalInLatchMode;
        protected SIBounds<uint> _CRPumpControlMode;
        protected SIBounds<Frequency> _VCVFrequency;
        protected SIBounds<Frequency> _PCVFrequency;
        protected SIBounds<double> _VCVOnPercent;
        protected SIBounds<double> _PCVOnPercent;
        protected SIBounds<double> _PCVOnPercentPreload;
        protected SIBounds<Current> _VCVCurrentDemand;
        protected SIBounds<Current> _PCVCurrentDemand;
        /// <summary>
        /// RailPressDemand has no same-named default field.
        /// </summary>
        protected SIBounds<Pressure> _RailPressDemand;
        protected SIBounds<double> _VCVPTerm;
        protected SIBounds<double> _VCVITerm;
        protected SIBounds<double> _VCVDTerm;
        protected SIBounds<Fraction> _VCVMotorMax;
        protected SIBounds<Fraction> _VCVMotorMin;
        protected SIBounds<Current> _VCVCurrentMax;
        protected SIBounds<Current> _VCVCurrentMin;
        protected SIBounds<Current> _VCVCUpperStep;
        protected SIBounds<Current> _VCVCLowerStep;
        /// <summary>
        /// T can be bool, so SIBounds&lt;T&gt; is used for a non-numeric setting too.
        /// </summary>
        protected SIBounds<bool> _VCVInverseCurrentToFlow;
        protected SIBounds<double> _PCVPTerm;
        protected SIBounds<double> _PCVITerm;
        protected SIBounds<double> _PCVDTerm;
        protected SIBounds<double> _Load;
        protected SIBounds<Speed> _SpeedFeedBack;
        protected SIBounds<Current> _MaxMotorCurrent;
        protected SIBounds<uint> _InjCycles;
        protected SIBounds<Voltage> _PiezoMaxChargeVolts;
        /// <summary>
        /// _PiezoChargeCurrent and the coil peak, hold and duration bounds below have no same-named
        /// default field, unlike _PiezoMaxChargeVolts and _PiezoChargeTout beside them.
        /// </summary>
        protected SIBounds<Current> _PiezoChargeCurrent;
        protected SIBounds<Time> _PiezoChargeTout;
        protected SIBounds<Current> _CoilPeakCurrent;
        protected SIBounds<Current> _CoilHoldCurrent;
        protected SIBounds<Time> _CoilPeakDuration;
        protected SIBounds<uint> _InjNumEvents;
        protected SIBounds<Time> _InjDelay;
        protected SIBounds<Time> _InjWidth;
        protected SIBounds<Time> _InjCyclePeriod;
        protected SIBounds<Frequency> _InjCycleFreq;
        protected SIBounds<EventRate> _InjSpeed;
        /// <summary>
        /// _SelectLimits, _InjEnableEvents and _ResponseStartLimits have no same-named default;
        /// _InjSelect further down is the field that shares its name and uint type with the
        /// InjSelect default.
        /// </summary>
        protected SIBounds<uint> _SelectLimits;
        protected SIBounds<uint> _InjEnableEvents;
        protected SIBounds<Voltage> _ResponseThreshold;
        protected SIBounds<Pressure> _MinimumNOP;
        protected SIBounds<uint> _ResponseStartLimits;
        protected SIBounds<double> _InjCurrentGainDemand;
        protected SIBounds<Time> _InjTriggerDelay;
        /// <summary>
        /// _InjPulseWidth is separate from _InjWidth above; both are Time bounds and a derived
        /// class sets each.
        /// </summary>
        protected SIBounds<Time> _InjPulseWidth;
        protected SIBounds<uint> _CycleCount;
        protected SIBounds<uint> _InjSelect;
        protected SIBounds<uint> _TriggerSource;
        protected SIBounds<uint> _DefaultCharecteristics;
        protected SIBounds<uint> _AnalogueInFeedback;
        /// <summary>
        /// _InjPSUVoltage and _PumpSupplyVoltage have no same-named default; the nearest Voltage
        /// defaults are named InjPowerSupply and PumpSupply.
        /// </summary>
        protected SIBounds<Voltage> _InjPSUVoltage;
        protected SIBounds<Voltage> _PumpSupplyVoltage;
        protected SIBounds<double> _RailPressSlope;
        protected SIBounds<Pressure> _RailPressOffset;
        protected SIBounds<uint> _RamCtrlMode;
        protected SIBounds<uint> _InjDefaultSettings;
        protected SIBounds<uint> _ProcessorBootMode;
        protected SIBounds<Time> _CommsWatchDogTmOut;
        protected SIBounds<Time> _SPMMinDrainTime;

        /// <summary>
        /// Each property returns its field as stored, with one exception: PCVPressLockedTo.
        /// </summary>
        public SIBounds<Time> CommsTimeOut { get { return _CommsTimeOut; } }
        public SIBounds<double> Dig2_PWM { get { return _Dig2_PWM; } }
        public SIBounds<uint> VCVPressLockedTo { get { return _VCVPressLockedTo; } }
        /// <summary>
        /// Reads _VCVPressLockedTo rather than _PCVPressLockedTo, so callers get the VCV bounds for
        /// both valves and any value a derived class stores in _PCVPressLockedTo is never returned
        /// through this property.
        /// </summary>
        public SIBounds<uint> PCVPressLockedTo { get { return _VCVPressLockedTo; } }//These are the same so any test can be done
        public SIBounds<Current> VCVMinCurrent { get { return _VCVMinCurrent; } }
        public SIBounds<Current> VCVMaxCurrent { get { return _VCVMaxCurrent; } }
        public SIBounds<uint> DigitalInLatchMode { get { return _DigitalInLatchMode; } }
        public SIBounds<uint> CRPumpControlMode { get { return _CRPumpControlMode; } }
        public SIBounds<Frequency> VCVFrequency { get { return _VCVFrequency; } }
        public SIBounds<Frequency> PCVFrequency { get { return _PCVFrequency; } }
        public SIBounds<double> VCVOnPercent { get { return _VCVOnPercent; } }
        public SIBounds<double> PCVOnPercent { get { return _PCVOnPercent; } }
        public SIBounds<double> PCVOnPercentPreload { get { return _PCVOnPercentPreload; } }
        public SIBounds<Current> VCVCurrentDemand { get { return _VCVCurrentDemand; } }
        public SIBounds<Current> PCVCurrentDemand { get { return _PCVCurrentDemand; } }
        public SIBounds<Pressure> RailPressDemand { get { return _RailPressDemand; } }
        public SIBounds<Pressure> MinimumNOP { get { return _MinimumNOP; } }
        public SIBounds<double> VCVPTerm { get { return _VCVPTerm; } }
        public SIBounds<double> VCVITerm { get { return _VCVITerm; } }
        public SIBounds<double> VCVDTerm { get { return _VCVDTerm; } }
        public SIBounds<Fraction> VCVMotorMax { get { return _VCVMotorMax; } }
        public SIBounds<Fraction> VCVMotorMin { get { return _VCVMotorMin; } }
        public SIBounds<Current> VCVCurrentMax { get { return _VCVCurrentMax; } }
        public SIBounds<Current> VCVCurrentMin { get { return _VCVCurrentMin; } }
        public SIBounds<Current> VCVCUpperStep { get { return _VCVCUpperStep; } }
        public SIBounds<Current> VCVCLowerStep { get { return _VCVCLowerStep; } }
        public SIBounds<bool> VCVInverseCurrentToFlow { get { return _VCVInverseCurrentToFlow; } }
        public SIBounds<double> PCVPTerm { get { return _PCVPTerm; } }
        public SIBounds<double> PCVITerm { get { return _PCVITerm; } }
        public SIBounds<double> PCVDTerm { get { return _PCVDTerm; } }
        public SIBounds<double> Load { get { return _Load; } }
        public SIBounds<Speed> SpeedFeedBack { get { return _SpeedFeedBack; } }
        public SIBounds<Current> MaxMotorCurrent { get { return _MaxMotorCurrent; } }
        public SIBounds<uint> InjCycles { get { return _InjCycles; } }
        public SIBounds<Voltage> PiezoMaxChargeVolts { get { return _PiezoMaxChargeVolts; } }
        public SIBounds<Current> PiezoChargeCurrent { get { return _PiezoChargeCurrent; } }
        public SIBounds<Time> PiezoChargeTout { get { return _PiezoChargeTout; } }
        public SIBounds<Current> CoilPeakCurrent { get { return _CoilPeakCurrent; } }
        public SIBounds<Current> CoilHoldCurrent { get { return _CoilHoldCurrent; } }
        public SIBounds<Time> CoilPeakDuration { get { return _CoilPeakDuration; } }
        public SIBounds<uint> InjNumEvents { get { return _InjNumEvents; } }
        public SIBounds<Time> InjDelay { get { return _InjDelay; } }
        public SIBounds<Time> InjWidth { get { return _InjWidth; } }
        public SIBounds<Time> InjCyclePeriod { get { return _InjCyclePeriod; } }
        public SIBounds<Frequency> InjCycleFreq { get { return _InjCycleFreq; } }
        public SIBounds<EventRate> InjSpeed { get { return _InjSpeed; } }
        public SIBounds<uint> SelectLimits { get { return _SelectLimits; } }
        public SIBounds<uint> InjEnableEvents { get { return _InjEnableEvents; } }
        public SIBounds<uint> DefaultCharecteristics { get { return _DefaultCharecteristics; } }
        public SIBounds<uint> ResponseStartLimits { get { return _ResponseStartLimits; } }
        public SIBounds<double> InjCurrentGainDemand { get { return _InjCurrentGainDemand; } }
        public SIBounds<Time> InjTriggerDelay { get { return _InjTriggerDelay; } }
        public SIBounds<Time> InjPulseWidth { get { return _InjPulseWidth; } }
        public SIBounds<uint> AnalogueInFeedback { get { return _AnalogueInFeedback; } }
        public SIBounds<Voltage> InjPSUVoltage { get { return _InjPSUVoltage; } }
        public SIBounds<Voltage> ResponseThreshold { get { return _ResponseThreshold; } }
        public SIBounds<double> RailPressSlope { get { return _RailPressSlope; } }
        public SIBounds<Pressure> RailPressOffset { get { return _RailPressOffset; } }
        public SIBounds<Voltage> PumpSupplyVoltage { get { return _PumpSupplyVoltage; } }
        public SIBounds<Frequency> Dig2_PWMFreq { get { return _Dig2_PWMFreq; } }

        public SIBounds<uint> CycleCount { get { return _CycleCount; } }
        public SIBounds<uint> InjSelect { get { return _InjSelect; } }
        public SIBounds<uint> TriggerSource { get { return _TriggerSource; } }
        /// <summary>
        /// Spelled ComsWatchDogTmOut here while the field is _CommsWatchDogTmOut and the matching
        /// defaults property is CommswatchDogTmout, so name-based pairing must special-case it.
        /// </summary>
        public SIBounds<Time> ComsWatchDogTmOut { get { return _CommsWatchDogTmOut; } }
        public SIBounds<uint> RamCtrlMode { get { return _RamCtrlMode; } }
        public SIBounds<uint> InjDefaultSettings { get { return _InjDefaultSettings; } }
        public SIBounds<Time> SPMMinDrainTime { get { return _SPMMinDrainTime; } }

        /// <summary>
        /// ProcessorBootMode, like RamCtrlMode and InjDefaultSettings above, bounds a setting that
        /// has no same-named default field.
        /// </summary>
        public SIBounds<uint> ProcessorBootMode { get { return _ProcessorBootMode; } }
    }
}
