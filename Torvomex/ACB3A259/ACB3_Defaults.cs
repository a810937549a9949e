/*
 * Stores one fixed set of default settings for a board: firmware and PCB reference strings,
 * timing, cable, VCV and PCV control, injection and pressure values, each held as a protected
 * field with a matching get-only property. The class is abstract and declares no constructor and
 * no setters, so only a derived class can assign the fields, and callers outside the hierarchy can
 * only read them. Nothing here validates, derives or cross-checks a value; a property returns
 * exactly what the derived class stored, or the type's default if it stored nothing. Many fields
 * share a name and value type with a bounds member of ACB3_Limits, and ACB3_Parameters holds one
 * instance of each side by side.
 */
using Torvomex.Library;

namespace Torvomex.ACB3A259
{
    public abstract class ACB3_Defaults
    {
        /// <summary>
        /// These strings are returned unchanged and are null unless a derived class assigns them.
        /// </summary>
        protected string _FirmwareRef;
        protected string _FirmwareVersion;
        protected string _PCBAssemblyRef;
        protected string _PCBIssueModRef;
        protected string _PCBSerialRef;

        /// <summary>
        /// Physical quantities use the Torvomex.Library unit types, while the other settings are
        /// bare double, uint or bool, so those properties carry no unit in their type and a caller
        /// must know the unit the derived class used.
        /// </summary>
        protected Torvomex.Library.Time _CommsTimeOut;
        protected uint _PumpCableID;
        protected uint _InjCableID;
        protected Torvomex.Library.Voltage _PumpCableVolts;
        protected Torvomex.Library.Voltage _InjCableVolts;
        /// <summary>
        /// _Dig2_PWM is a bare double and _Dig2_PWMFreq further down is a Frequency; the two are
        /// set independently of each other.
        /// </summary>
        protected double _Dig2_PWM;
        protected uint _VCVPressLockedTo;
        protected uint _PCVPressLockedTo;
        /// <summary>
        /// _VCVMinCurrent/_VCVMaxCurrent and _VCVCurrentMin/_VCVCurrentMax further down are four
        /// separate fields with four separate properties, so assigning one pair leaves the other
        /// pair as it was.
        /// </summary>
        protected Torvomex.Library.Current _VCVMinCurrent;
        protected Torvomex.Library.Current _VCVMaxCurrent;
        protected Torvomex.Library.Frequency _VCVFrequency;
        protected Frequency _PCVFrequency;
        protected double _VCVOnPercent;
        protected double _PCVOnPercent;
        protected double _PCVOnPercentPreload;
        protected Current _VCVCurrentDemand;
        protected Current _PCVCurrentDemand;
        protected Torvomex.Library.Current _VCVCurrent;
        protected Current _PCVCurrent;
        protected double _VCVPTerm;
        protected double _VCVITerm;
        protected double _VCVDTerm;
        protected Fraction _VCVMotorMax;
        protected Fraction _VCVMotorMin;
        protected Torvomex.Library.Current _VCVCurrentMax;
        protected Torvomex.Library.Current _VCVCurrentMin;
        protected Torvomex.Library.Current _VCVCUpperStep;
        protected Torvomex.Library.Current _VCVCLowerStep;
        /// <summary>
        /// False unless a derived class sets it, since bool fields start false.
        /// </summary>
        protected bool _VCVInverseCurrentToFlow;
        protected double _PCVPTerm;
        protected double _PCVITerm;
        protected double _PCVDTerm;
        protected Resistance _VCVResistance;
        protected Resistance _PCVResistance;
        protected double _Load;
        protected Torvomex.Library.Speed _SpeedFeedBack;
        protected Torvomex.Library.Current _MaxMotorCurrent;
        protected Fraction _MotorCurrentControl;
        protected Torvomex.Library.Voltage _PiezoMaxChargeVolts;
        protected Torvomex.Library.Time _PiezoChargeTout;
        protected Torvomex.Library.Voltage _InjPowerSupply;
        protected Torvomex.Library.Time _InjDelay;
        protected Torvomex.Library.Time _InjWidth;
        /// <summary>
        /// Array whose length is chosen by the derived class that allocates it; it is null if none
        /// is assigned, so callers indexing DigitalOut should check for that.
        /// </summary>
        protected uint[] _DigitalOut;
        /// <summary>
        /// Period and frequency are held as two separate fields and nothing here converts one into
        /// the other, so setting only one leaves the other as it was; a 20 ms period corresponds to
        /// 50 Hz.
        /// </summary>
        protected Torvomex.Library.Time _InjCyclePeriod;
        protected Torvomex.Library.Frequency _InjCycleFreq;
        protected Torvomex.Library.EventRate _InjSpeed;
        protected Torvomex.Library.Time _InjTriggerDelay;
        protected uint _CycleCount;
        protected uint _InjSelect;
        protected bool _InjEnable;
        protected uint _TriggerSource;
        protected double _InjCurrentGainDemand;
        /// <summary>
        /// Slope is a bare double and offset a Pressure; this class only stores them and applies
        /// neither.
        /// </summary>
        protected double _RailPressSlope;
        protected Torvomex.Library.Pressure _RailPressOffset;
        protected Torvomex.Library.Pressure _Pressure;
        protected uint _Mode;
        protected Torvomex.Library.Pressure _Demand;
        protected Torvomex.Library.Pressure _MinimumNOP;
        protected Torvomex.Library.Voltage _PumpSupply;
        protected Torvomex.Library.Pressure _TripThreshold;
        protected Torvomex.Library.Voltage _ResponseThreshold;
        protected Time _SPMMinDrainTime;
        protected Torvomex.Library.Frequency _Dig2_PWMFreq;
        protected Torvomex.Library.Time _CommsWatchDogTmOut;

        /// <summary>
        /// Every property from here down returns its field directly with no computation, and
        /// nothing here clamps a value against ACB3_Limits, so a derived class must store values
        /// already in range.
        /// </summary>
        public string FirmwareRef { get { return _FirmwareRef; } }
        public string FirmwareVersion { get { return _FirmwareVersion; } }
        public string PCBAssemblyRef { get { return _PCBAssemblyRef; } }
        public string PCBIssueModRef { get { return _PCBIssueModRef; } }
        public string PCBSerialRef { get { return _PCBSerialRef; } }
        public Torvomex.Library.Time CommsTimeOut { get { return _CommsTimeOut; } }
        public uint PumpCableID { get { return _PumpCableID; } }
        public uint InjCableID { get { return _InjCableID; } }
        public Torvomex.Library.Voltage PumpCableVolts { get { return _PumpCableVolts; } }
        public Torvomex.Library.Voltage InjCableVolts { get { return _InjCableVolts; } }
        public double Dig2_PWM { get { return _Dig2_PWM; } }
        public uint VCVPressLockedTo { get { return _VCVPressLockedTo; } }
        public uint PCVPressLockedTo { get { return _PCVPressLockedTo; } }
        public Torvomex.Library.Current VCVMinCurrent { get { return _VCVMinCurrent; } }
        public Torvomex.Library.Current VCVMaxCurrent { get { return _VCVMaxCurrent; } }
        public Torvomex.Library.Frequency VCVFrequency { get { return _VCVFrequency; } }
        public Frequency PCVFrequency { get { return _PCVFrequency; } }
        public double VCVPTerm { get { return _VCVPTerm; } }
        public double VCVITerm { get { return _VCVITerm; } }
        public double VCVDTerm { get { return _VCVDTerm; } }
        public Fraction VCVMotorMax { get { return _VCVMotorMax; } }
        public Fraction VCVMotorMin { get { return _VCVMotorMin; } }
        public Torvomex.Library.Current VCVCurrentMax { get { return _VCVCurrentMax; } }
        public Torvomex.Library.Current VCVCurrentMin { get { return _VCVCurrentMin; } }
        public Torvomex.Library.Current VCVCUpperStep { get { return _VCVCUpperStep; } }
        public Torvomex.Library.Current VCVCLowerStep { get { return _VCVCLowerStep; } }
        public bool VCVInverseCurrentToFlow { get { return _VCVInverseCurrentToFlow; } }
        public double PCVPTerm { get { return _PCVPTerm; } }
        public double PCVITerm { get { return _PCVITerm; } }
        public double PCVDTerm { get { return _PCVDTerm; } }
        public double VCVOnPercent { get { return _VCVOnPercent; } }
        public double PCVOnPercent { get { return _PCVOnPercent; } }
        public double PCVOnPercentPreload { get { return _PCVOnPercentPreload; } }
        public Current VCVCurrentDemand { get { return _VCVCurrentDemand; } }
        public Current PCVCurrentDemand { get { return _PCVCurrentDemand; } }
        public Current VCVCurrent { get { return _VCVCurrent; } }
        public Current PCVCurrent { get { return _PCVCurrent; } }
        public Torvomex.Library.Resistance VCVResistance { get { return _VCVResistance; } }
        public Torvomex.Library.Resistance PCVResistance { get { return _PCVResistance; } }
        public double Load { get { return _Load; } }
        public Torvomex.Library.Speed SpeedFeedBack { get { return _SpeedFeedBack; } }
        public Torvomex.Library.Current MaxMotorCurrent { get { return _MaxMotorCurrent; } }
        public Torvomex.Library.Voltage PiezoMaxChargeVolts { get { return _PiezoMaxChargeVolts; } }
        public Torvomex.Library.Time PiezoChargeTout { get { return _PiezoChargeTout; } }
        public Torvomex.Library.Voltage InjPowerSupply { get { return _InjPowerSupply; } }
        public Torvomex.Library.Time InjDelay { get { return _InjDelay; } }
        public Torvomex.Library.Time InjWidth { get { return _InjWidth; } }
        /// <summary>
        /// Returns the stored array itself, so a caller that writes an element changes the default
        /// seen by every later reader.
        /// </summary>
        public uint[] DigitalOut { get { return _DigitalOut; } }
        public Torvomex.Library.Time InjCyclePeriod { get { return _InjCyclePeriod; } }
        public Torvomex.Library.Frequency InjCycleFreq { get { return _InjCycleFreq; } }
        public Torvomex.Library.EventRate InjSpeed { get { return _InjSpeed; } }
        public uint CycleCount { get { return _CycleCount; } }
        public uint InjSelect { get { return _InjSelect; } }
        public bool InjEnable { get { return _InjEnable; } }
        public uint TriggerSource { get { return _TriggerSource; } }
        public double InjCurrentGainDemand { get { return _InjCurrentGainDemand; } }
        public double RailPressSlope { get { return _RailPressSlope; } }
        public Torvomex.Library.Pressure RailPressOffset { get { return _RailPressOffset; } }
        public Torvomex.Library.Pressure Pressure { get { return _Pressure; } }
        public uint Mode { get { return _Mode; } }
        public Torvomex.Library.Pressure Demand { get { return _Demand; } }
        public Torvomex.Library.Voltage PumpSupply { get { return _PumpSupply; } }
        public Torvomex.Library.Pressure TripThreshold { get { return _TripThreshold; } }
        public Torvomex.Library.Voltage ResponseThreshold { get { return _ResponseThreshold; } }
        public Torvomex.Library.Pressure MinimumNOP { get { return _MinimumNOP; } }
        public Torvomex.Library.Frequency Dig2_PWMFreq { get { return _Dig2_PWMFreq; } }
        /// <summary>
        /// Named CommswatchDogTmout, spelled differently from its field and from the
        /// ComsWatchDogTmOut bounds property in ACB3_Limits, so code that pairs defaults with
        /// bounds by name must match this pair by hand.
        /// </summary>
        public Torvomex.Library.Time CommswatchDogTmout { get { return _CommsWatchDogTmOut; } }

        public Time SPMMinDrainTime { get { return _SPMMinDrainTime; } }
    }
}
