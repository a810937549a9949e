using System;

using Torvomex.QuaneRel.ClsGenFn;

namespace Torvomex.Library
{
	/// <summary>Base class for all of the parameter limits which form a part 
	/// of the ACB1 board definitions.</summary>
	public abstract class ACB1_Parameters
	{
		/// <summary>Board specific default parameter values.</summary>
		protected ACB1_Defaults	_Defaults;
		/// <summary>Board specific operating limits.</summary>
		protected ACB1_Limits	_Limits;

		/// <summary>Read only property to access defaults.</summary>
		public ACB1_Defaults DefaultSet { get { return _Defaults; } }

		/// <summary>Read only property to access limits.</summary>
		public ACB1_Limits LimitsSet { get { return _Limits; } }
	}

	/// <summary>Board defaults and limit values specific to firmware revision 1.03.</summary>
	public class ACB1_Parameters_103 : ACB1_Parameters
	{
		/// <summary>Construction. Provides device specific non-volatile default 
		/// values.</summary>
		public ACB1_Parameters_103()
		{
			// Defaults and limits come from the same revision, so each default is checked against
			// the bounds written for that firmware. Mixing a 1.01 set with a 1.03 set would change
			// the resistance ceiling.
			_Defaults = new ACB1_Defaults_103();
			_Limits = new ACB1_Limits_103();
		}
	}

	/// <summary>Abstract base class for all of the parameter limits which form a 
	/// part of the ACB1 board definitions.</summary>
	public abstract class ACB1_Limits
	{
		/// <summary>Board specific communications timeout limits.
		/// Default:	1e-3 &lt;= 2e-3 &lt;= 255e-3 sec.</summary>
		protected SIBounds<Time>	_CommsTimeOut;
		/// <summary>Board specific Digital output 2 in PWN mode limits.
		/// Default:	0 &lt;= 0.0 &lt;= 1.0.</summary>
		protected SIBounds<double>	_Dig2_PWM;
		/// <summary>Board specific VCV pressure following limits.
		/// Default: 0 &lt;= 8 &lt;= 10.</summary>
		protected SIBounds<uint>	_VCVPressLockedTo;
		/// <summary>Board specific PCV pressure following limits.
		/// Default: 0 &lt;= 8 &lt;= 10.</summary>
		protected SIBounds<uint>	_PCVPressLockedTo;
		/// <summary>Board specific VCV current offset limits.
		/// Default: 0 &lt;= 0.3 &lt;= 3 A.</summary>
		protected SIBounds<Current>	_VCVMinCurrent;
		/// <summary>Board specific Latch mode DO limits.
		/// Default: 0 &lt;= 0 &lt;= 3.</summary>
		protected SIBounds<uint>	_DigitalInLatchMode;
		/// <summary>Board specific Feedback pump control limits.
		/// Default:	0 &lt;= 0 &lt;= 6.</summary>
		protected SIBounds<uint>	_CRPumpControlMode;
		/// <summary>Board specific VCV frequency limits.
		/// Default:	50 &lt;= 1000 &lt;= 2000 Hertz.</summary>
		protected SIBounds<Frequency>	_VCVFrequency;
		/// <summary>Board specific PCV frequency limits.
		/// Default:	50 &lt;= 1000 &lt;= 2000 Hertz.</summary>
		protected SIBounds<Frequency>	_PCVFrequency;
		/// <summary>Board specific VCV on percentage limits.
		/// Default:	0 &lt;= 95 &lt;= 95.</summary>
		protected SIBounds<double>	_VCVOnPercent;
		/// <summary>Board specific PCV on percentage limits.
		/// Default:	0 &lt;= 95 &lt;= 95.</summary>
		protected SIBounds<double>	_PCVOnPercent;
		/// <summary>Board specific VCV current demand limits.
		/// Default:	0 &lt;= 3 &lt;= 3 A.</summary>
		protected SIBounds<Current>	_VCVCurrentDemand;
		/// <summary>Board specific PCV current demand limits.
		/// Default:	0 &lt;= 3 &lt;= 3 A.</summary>
		protected SIBounds<Current>	_PCVCurrentDemand;
		/// <summary>Board specific Rail pressure demand limits.
		/// Default:	0 &lt;= 2200 &lt;= 2200 Bar.</summary>
		protected SIBounds<Pressure>	_RailPressDemand;
		/// <summary>Board specific VCV Proportional term limits.
		/// Default:	0 &lt;= 0.1 &lt;= 100 X.</summary>
		protected SIBounds<double>	_VCVPTerm;
		/// <summary>Board specific VCV Integral term limits.
		/// Default:	0 &lt;= 0.4 &lt;= 100 X.</summary>
		protected SIBounds<double>	_VCVITerm;
		/// <summary>Board specific VCV Differential term limits.
		/// Default:	0 &lt;= 0 &lt;= 100 X.</summary>
		protected SIBounds<double>	_VCVDTerm;
		/// <summary>Board specific PCV Proportional term limits.
		/// Default:	0 &lt;= 0.2 &lt;= 100 X.</summary>
		protected SIBounds<double>	_PCVPTerm;
		/// <summary>Board specific PCV Integral term limits.
		/// Default:	0 &lt;= 0.15 &lt;= 100 X.</summary>
		protected SIBounds<double>	_PCVITerm;
		/// <summary>Board specific PCV Differential term limits.
		/// Default:	0 &lt;= 0 &lt;= 100 X.</summary>
		protected SIBounds<double>	_PCVDTerm;
		/// <summary>Board specific Maximum motor current limits.
		/// Default:	0 &lt;= 12.5 &lt;= 15 A.</summary>
		protected SIBounds<Current>	_MaxMotorCurrent;
		/// <summary>Board specific number of Injection cycles limits.
		/// Default:	0 &lt;= 0 &lt;= 65535.</summary>
		protected SIBounds<uint>	_InjCycles;
		/// <summary>Board specific Piezo driver maximum charge voltage limits.
		/// Default:	0 &lt;= 160 &lt;= 192 V.</summary>
		protected SIBounds<Voltage>	_PiezoMaxChargeVolts;
		/// <summary>Board specific Piezo driver external capacitor charge current limits.
		/// Default:	0 &lt;= 25 &lt;= 25 A.</summary>
		protected SIBounds<Current>	_PiezoChargeCurrent;
		/// <summary>Board specific time out for Piezo driver to charge limits.
		/// Default:	40e-3 &lt;= 500e-3 &lt;= 500e-3 secs.</summary>
		protected SIBounds<Time>	_PiezoChargeTout;
		/// <summary>Board specific Coil driver peak limits.
		/// Default:	0 &lt;= 25 &lt;= 25 A.</summary>
		protected SIBounds<Current>	_CoilPeakCurrent;
		/// <summary>Board specific Coil driver hold current limits.
		/// Default:	0 &lt;= 25 &lt;= 25 A.</summary>
		protected SIBounds<Current>	_CoilHoldCurrent;
		/// <summary>Board specific Coil drive peak duration limits.
		/// Default:	100e-5 &lt;= 1000e-5 &lt;= 1000e-5 secs.</summary>
		protected SIBounds<Time>	_CoilPeakDuration;
		/// <summary>Board specific Cam gapping delay opening limits.
		/// Default:	100e-5 &lt;= 0 &lt;= 65535e-5 secs.</summary>
		protected SIBounds<Time>	_InjDelay;
		/// <summary>Board specific Injection pulse width limits.
		/// Default:	150e-5 &lt;= 1000e-5 &lt;= 4000e-5 secs.</summary>
		protected SIBounds<Time>	_InjWidth;
		/// <summary>Board specific Injection cycle period limits.
		/// Default:	200000e-5 &lt;= 500000e-5 &lt;= 500000e-5 secs.</summary>
		protected SIBounds<Time>	_InjCyclePeriod;
		/// <summary>Board specific Injection cycle frequency limits.
		/// Default:	2 &lt;= 2 &lt;= 50 Hertz.</summary>
		protected SIBounds<Frequency>	_InjCycleFreq;
		/// <summary>Board specific Injection speed limits.
		/// Default:	120 &lt;= 180 &lt;= 3000 RPM.</summary>
		protected SIBounds<Speed>	_InjSpeed;
		/// <summary>Board specific Injection select limits.
		/// Default:	0 &lt;= 4 &lt;= 4.</summary>
		protected SIBounds<uint>	_InjSelect;
		/// <summary>Board specific Injection enable events limits.
		/// Default:	0 &lt;= 1 &lt;= 1.</summary>
		protected SIBounds<uint>	_InjEnableEvents;
		/// <summary>Board specific Injection current gain demand limits.
		/// Default:	0.8 &lt;= 1.0 &lt;= 1.2.</summary>
		protected SIBounds<double>	_InjCurrentGainDemand;
		/// <summary>Board specific Analogue feedback selection limits.
		/// Default:	0 &lt;= 0 &lt;= 1.</summary>
		protected SIBounds<uint>	_AnalogueInFeedback;
		/// <summary>Board specific Injector drive ratio limits.
		/// Default:	0 &lt;= 192 &lt;= 192.</summary>
		protected SIBounds<uint>	_InjPSUType;
		/// <summary>Board specific PSU slope limits.
		/// Default:	0.8 &lt;= 1.0 &lt;= 1.2.</summary>
		protected SIBounds<double>	_RailPressSlope;
		/// <summary>Board specific PSU offset limits.
		/// Default:	-100 &lt;= 0 &lt;= 100.</summary>
		protected SIBounds<Pressure>	_RailPressOffset;
		/// <summary>Board specific Digital output 2 in PWN mode frequency limits.
		/// Default:	1 &lt;= 1000 &lt;= 20000 Hertz.</summary>
		protected SIBounds<Frequency>	_Dig2_PWMFreq;
		/// <summary>Board specific Fuel temperature limits.
		/// Default:	0 &lt;= 0 &lt;= 100 celsius.</summary>
		protected SIBounds<Temperature>	_FuelTemperature;
		/// <summary>Board specific Injector coil resitance value limits.
		/// Default details:	0 &lt;= 0 &lt;= 100.</summary>
		protected SIBounds<Resistance>	_InjResistance;
		
		/// <summary>Read only property to access.</summary>
		public SIBounds<Time>	CommsTimeOut { get {return _CommsTimeOut;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<double> Dig2_PWM { get {return _Dig2_PWM;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<uint> VCVPressLockedTo { get {return _VCVPressLockedTo;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<uint> PCVPressLockedTo { get {return _VCVPressLockedTo;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Current> VCVMinCurrent { get {return _VCVMinCurrent;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<uint> DigitalInLatchMode { get {return _DigitalInLatchMode;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<uint> CRPumpControlMode { get {return _CRPumpControlMode;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Frequency> VCVFrequency { get {return _VCVFrequency;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Frequency> PCVFrequency { get {return _PCVFrequency;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<double> VCVOnPercent { get {return _VCVOnPercent;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<double> PCVOnPercent { get {return _PCVOnPercent;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Current> VCVCurrentDemand { get {return _VCVCurrentDemand;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Current> PCVCurrentDemand { get {return _PCVCurrentDemand;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Pressure> RailPressDemand { get {return _RailPressDemand;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<double> VCVPTerm { get {return _VCVPTerm;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<double> VCVITerm { get {return _VCVITerm;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<double> VCVDTerm { get {return _VCVDTerm;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<double> PCVPTerm { get {return _PCVPTerm;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<double> PCVITerm { get {return _PCVITerm;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<double> PCVDTerm { get {return _PCVDTerm;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Current> MaxMotorCurrent { get {return _MaxMotorCurrent;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<uint> InjCycles { get {return _InjCycles;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Voltage> PiezoMaxChargeVolts { get {return _PiezoMaxChargeVolts;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Current> PiezoChargeCurrent { get {return _PiezoChargeCurrent;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Time> PiezoChargeTout { get {return _PiezoChargeTout;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Current> CoilPeakCurrent { get {return _CoilPeakCurrent;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Current> CoilHoldCurrent { get {return _CoilHoldCurrent;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Time> CoilPeakDuration { get {return _CoilPeakDuration;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Time> InjDelay { get {return _InjDelay;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Time> InjWidth { get {return _InjWidth;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Time> InjCyclePeriod { get {return _InjCyclePeriod;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Frequency> InjCycleFreq { get {return _InjCycleFreq;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Speed> InjSpeed { get {return _InjSpeed;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<uint> InjSelect { get {return _InjSelect;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<uint> InjEnableEvents { get {return _InjEnableEvents;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<double> InjCurrentGainDemand { get {return _InjCurrentGainDemand;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<uint> AnalogueInFeedback { get {return _AnalogueInFeedback;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<uint> InjPSUType { get {return _InjPSUType;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<double> RailPressSlope { get {return _RailPressSlope;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Pressure> RailPressOffset { get {return _RailPressOffset;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Frequency> Dig2_PWMFreq { get {return _Dig2_PWMFreq;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Temperature> FuelTemperature { get {return _FuelTemperature;} }
		/// <summary>Read only property to access.</summary>
		public SIBounds<Resistance> InjResistance { get {return _InjResistance;} }
	}

	/// <summary>Class containing upper and lower bounds for ACB1 parameters. 
	/// Values specific to ACB1 firmware revision 1.03.</summary>
	public class ACB1_Limits_103 : ACB1_Limits
	{
		/// <summary>Construction. Provides device specific parameter limit values.</summary>
		public ACB1_Limits_103() : base()
		{
			// SIBounds takes the upper bound first and the lower bound second, as every line in
			// this constructor shows: 255 ms is the ceiling and 1 ms the floor. Swapping the
			// arguments gives a range whose lower end sits above its upper end.
			_CommsTimeOut			= new SIBounds<Time>(new Time(255, Time.Units.Milliseconds), new Time(  1, Time.Units.Milliseconds));
			// Digital output 2 PWM is held as a fraction from 0 to 1. The valve on-percent limits
			// below use 0 to 95, so a value must be scaled before it moves between the two.
			_Dig2_PWM				= new SIBounds<double>(  1.0, 0.0);
			// Convert.ToUInt16 parses the string to a 16-bit value, which then widens to uint. A
			// non-numeric string throws FormatException, and a value outside 0 to 65535 throws
			// OverflowException, at construction time.
			_VCVPressLockedTo		= new SIBounds<uint>(Convert.ToUInt16("10"), Convert.ToUInt16("0"));
			_PCVPressLockedTo		= new SIBounds<uint>(Convert.ToUInt16("10"), Convert.ToUInt16("0"));
			// The current offset floor is 0 A and the ceiling is 3 A, the same ceiling as the
			// valve current demand bounds.
			_VCVMinCurrent			= new SIBounds<Current>( new Current(  3.0, Current.Units.Amps),  new Current(0, Current.Units.Amps));
			_DigitalInLatchMode		= new SIBounds<uint>(Convert.ToUInt16("3"), Convert.ToUInt16("0"));
			_CRPumpControlMode		= new SIBounds<uint>(Convert.ToUInt16("6"), Convert.ToUInt16("0"));
			// Valve drive frequency spans 50 Hz to 2 kHz. The 1000 Hz default lies inside it.
			_VCVFrequency			= new SIBounds<Frequency>(new Frequency(2000, Frequency.Units.hertz), new Frequency(50,  Frequency.Units.hertz));
			_PCVFrequency			= new SIBounds<Frequency>(new Frequency(2000, Frequency.Units.hertz), new Frequency(50,  Frequency.Units.hertz));
			// On time is a percentage capped at 95, not 100. The default in the field comment sits
			// at that cap.
			_VCVOnPercent			= new SIBounds<double>( 95.0, 0.0);
			_PCVOnPercent			= new SIBounds<double>( 95.0, 0.0);
			_VCVCurrentDemand		= new SIBounds<Current>( new Current(  3.0, Current.Units.Amps),  new Current(0, Current.Units.Amps));
			_PCVCurrentDemand		= new SIBounds<Current>( new Current(  3.0, Current.Units.Amps),  new Current(0, Current.Units.Amps));
			// Rail pressure demand is capped at 2200 bar. The field comment gives that cap as the
			// default as well.
			_RailPressDemand		= new SIBounds<Pressure>(new Pressure(2200, Pressure.Units.bar), new Pressure(0 , Pressure.Units.bar));
			// The gain bounds are the same 0 to 100 for all six proportional, integral and
			// differential terms. The defaults stay well below 1.
			_VCVPTerm				= new SIBounds<double>(100.0, 0.0);
			_VCVITerm				= new SIBounds<double>(100.0, 0.0);
			_VCVDTerm				= new SIBounds<double>(100.0, 0.0);
			_PCVPTerm				= new SIBounds<double>(100.0, 0.0);
			_PCVITerm				= new SIBounds<double>(100.0, 0.0);
			_PCVDTerm				= new SIBounds<double>(100.0, 0.0);
			// Motor current may be set from 0 to 15 A. The 12.5 A default leaves 2.5 A of
			// headroom.
			_MaxMotorCurrent		= new SIBounds<Current>( new Current( 15.0, Current.Units.Amps),  new Current(0, Current.Units.Amps));
			_InjCycles				= new SIBounds<uint>(Convert.ToUInt16("65535"), Convert.ToUInt16("0"));
			// Piezo charge voltage may be set from 0 to 192 V. The 160 V default is 32 V below the
			// ceiling.
			_PiezoMaxChargeVolts	= new SIBounds<Voltage>(new Voltage(192, Voltage.Units.Volts), new Voltage(0 , Voltage.Units.Volts));
			_PiezoChargeCurrent		= new SIBounds<Current>( new Current( 25.0, Current.Units.Amps),  new Current(0, Current.Units.Amps));
			// Charge timeout spans 40 ms to 500 ms. Its upper bound is also the value given as the
			// default in the field comment.
			_PiezoChargeTout		= new SIBounds<Time>(new Time(500, Time.Units.Milliseconds), new Time( 40,  Time.Units.Milliseconds));
			_CoilPeakCurrent		= new SIBounds<Current>( new Current( 25.0, Current.Units.Amps),  new Current(0, Current.Units.Amps));
			_CoilHoldCurrent		= new SIBounds<Current>( new Current( 25.0, Current.Units.Amps),  new Current(0, Current.Units.Amps));
			// Units are ten microseconds, so 100 to 1000 gives 1 ms to 10 ms of peak drive.
			_CoilPeakDuration		= new SIBounds<Time>(new Time(1000 * 10, Time.Units.MicroSeconds), new Time(100 * 10,  Time.Units.MicroSeconds));
			// In ten-microsecond units, 100 is 1 ms and 65535 is 655.35 ms.
			_InjDelay				= new SIBounds<Time>(new Time(65535 * 10, Time.Units.MicroSeconds), new Time(100 * 10,  Time.Units.MicroSeconds));
			// In ten-microsecond units, 150 is 1.5 ms and 4000 is 40 ms. The 10 ms default width
			// of the first injection falls inside this range.
			_InjWidth				= new SIBounds<Time>(new Time(4000 * 10, Time.Units.MicroSeconds), new Time(150 * 10,  Time.Units.MicroSeconds));
			// In ten-microsecond units, 200000 is 2 s and 500000 is 5 s. The 5 s default period
			// sits at the upper bound.
			_InjCyclePeriod			= new SIBounds<Time>(new Time(500000 * 10, Time.Units.MicroSeconds), new Time(200000 * 10,  Time.Units.MicroSeconds));
			// 2 Hz is a 500 ms cycle and 50 Hz is a 20 ms cycle. These match the 120 to 3000 RPM
			// speed bounds once divided by 60.
			_InjCycleFreq			= new SIBounds<Frequency>(new Frequency(50, Frequency.Units.hertz),  new Frequency(2 , Frequency.Units.hertz));
			// In revolutions per second, 120 RPM / 60 = 2 and 3000 RPM / 60 = 50. This is the same
			// 2 to 50 span as the injection cycle frequency bounds.
			_InjSpeed				= new SIBounds<Speed>(new Speed(3000, Speed.Units.rpm), new Speed(120  , Speed.Units.rpm));
			// Selection runs 0 to 4, giving five values. This is the same count as the five-slot
			// injection delay and width arrays in the defaults.
			_InjSelect				= new SIBounds<uint>(Convert.ToUInt16("4"), Convert.ToUInt16("0"));
			_InjEnableEvents		= new SIBounds<uint>(Convert.ToUInt16("1"), Convert.ToUInt16("0"));
			// Gain is a multiplier allowed 20% either side of the 1.0 default.
			_InjCurrentGainDemand	= new SIBounds<double>(1.2, 0.8);
			_AnalogueInFeedback		= new SIBounds<uint>(Convert.ToUInt16("1"), Convert.ToUInt16("0"));
			_InjPSUType				= new SIBounds<uint>(Convert.ToUInt16("192"), Convert.ToUInt16("0"));
			// Slope is a multiplier allowed 20% either side of the 1.0 default.
			_RailPressSlope			= new SIBounds<double>( 1.2, 0.8);
			// The offset range is symmetric, from -100 to +100 bar, around a 0 bar default. This
			// is the only bound here with a negative floor.
			_RailPressOffset		= new SIBounds<Pressure>(new Pressure( 100.0, Pressure.Units.bar), new Pressure(-100  , Pressure.Units.bar));
			// PWM frequency spans 1 Hz to 20 kHz. The 1000 Hz default lies inside it.
			_Dig2_PWMFreq			= new SIBounds<Frequency>(new Frequency(20000, Frequency.Units.hertz), new Frequency(1,  Frequency.Units.hertz));
			_FuelTemperature		= new SIBounds<Temperature>(new Temperature(100, Temperature.Units.degC), new Temperature(0 , Temperature.Units.degC));
			// Injector resistance tops out at 200 ohms for revision 1.03, against 100 ohms for
			// 1.01. Every other bound in this constructor is the same for both revisions.
			_InjResistance			= new SIBounds<Resistance>(new Resistance(200, Resistance.Units.ohms), new Resistance(0 , Resistance.Units.ohms));
		}
	}

	/// <summary>Base class for all of the default parameter values which form a 
	/// part of the ACB1 board definitions.</summary>
	public abstract class ACB1_Defaults
	{
		/// <summary>FirmwareID value read from unit e.g. "ACB1".</summary>			
		protected string		_FirmwareID;
		/// <summary>Board FirmwareVersion value read from unit. E.g. "1.00".</summary>			
		protected string		_FirmwareVersion;
		/// <summary>Board defined default communications timeout limits.
		/// Default details:	2e-3 secs.</summary>
		protected Time			_CommsTimeOut;
		/// <summary>Cable ID of the last connected cable.
		/// Default details:	1.</summary>
		protected uint			_CableID;
		/// <summary>Board defined default Digital output 2 in PWN mode value.
		/// Default:	0.0.</summary>
		protected double		_Dig2_PWM;
		/// <summary>Board defined default VCV pressure following value.
		/// Default:	8.</summary>
		protected uint			_VCVPressLockedTo;
		/// <summary>Board defined default PCV pressure following value.
		/// Default:	8.</summary>
		protected uint			_PCVPressLockedTo;
		/// <summary>Board defined default VCV current offset values.
		/// Default:	0.3 A.</summary>
		protected Current		_VCVMinCurrent;
		/// <summary>Board defined default VCV frequency value.
		/// Default:	1000 Hertz.</summary>
		protected Frequency		_VCVFrequency;
		/// <summary>Board defined default PCV frequency values.
		/// Default:	1000 Hertz.</summary>
		protected Frequency		_PCVFrequency;
		/// <summary>Board defined default VCV Proportional term values.
		/// Default:	0.1 X.</summary>
		protected double		_VCVPTerm;
		/// <summary>Board defined default VCV Integral term values.
		/// Default:	0.4 X.</summary>
		protected double		_VCVITerm;
		/// <summary>Board defined default VCV Differential term values.
		/// Default:	0.0 X.</summary>
		protected double		_VCVDTerm;
		/// <summary>Board defined default PCV Proportional term values.
		/// Default:	0.2 X.</summary>
		protected double		_PCVPTerm;
		/// <summary>Board defined default PCV Integral term values.
		/// Default:	0.15 X.</summary>
		protected double		_PCVITerm;
		/// <summary>Board defined default PCV Differential term values.
		/// Default:	0.0 X.</summary>
		protected double		_PCVDTerm;
		/// <summary>Board defined default current demands.
		/// Default:	12.5 Amps.</summary>
		protected Current		_MaxMotorCurrent;
		/// <summary>Board defined default Piezo driver maximum charge voltage value.
		/// Default:	160 Volts.</summary>
		protected Voltage		_PiezoMaxChargeVolts;
		/// <summary>Board defined default Injection delay values.
		/// Default:	0 secs.</summary>
		protected Time[]		_InjDelay;
		/// <summary>Board defined default injection period values.
		/// Default details:	1000e-5 secs for the first injection, 0 secs for the others.</summary>
		protected Time[]		_InjWidth;
		/// <summary>Board defined default Cycle period value.
		/// Default:	500000e-5 secs.</summary>
		protected Time			_InjCyclePeriod;
		/// <summary>Board defined default Cycle frequency values.
		/// Default:	2 Hertz.</summary>
		protected Frequency		_InjCycleFreq;
		/// <summary>Board defined default Injection speed values.
		/// Default:	180 RPM.</summary>
		protected Speed			_InjSpeed;
		/// <summary>Board defined default Current gain demands.
		/// Default:	1.0 X.</summary>
		protected double		_InjCurrentGainDemand;
		/// <summary>Board defined default PSU slope values.
		/// Default:	1.0 X.</summary>
		protected double		_RailPressSlope;
		/// <summary>Board defined default PSU offset values.
		/// Default:	0 Bars.</summary>
		protected Pressure		_RailPressOffset;
		/// <summary>Board defined default digital output PWM frequency value.
		/// Default:	1000 Hertz.</summary>
		protected Frequency		_Dig2_PWMFreq;

		/// <summary>Read only property to access.</summary>
		public string		FirmwareID { get {return _FirmwareID;} }
		/// <summary>Read only property to access.</summary>
		public string		FirmwareVersion { get {return _FirmwareVersion;} }
		/// <summary>Read only property to access.</summary>
		public Time			CommsTimeOut { get {return _CommsTimeOut;} }
		/// <summary>Read only property to access.</summary>
		public uint			CableID { get {return _CableID;} }
		/// <summary>Read only property to access.</summary>
		public double		Dig2_PWM { get {return _Dig2_PWM;} }
		/// <summary>Read only property to access.</summary>
		public uint			VCVPressLockedTo { get {return _VCVPressLockedTo;} }
		/// <summary>Read only property to access.</summary>
		public uint			PCVPressLockedTo { get {return _PCVPressLockedTo;} }
		/// <summary>Read only property to access.</summary>
		public Current		VCVMinCurrent { get {return _VCVMinCurrent;} }
		/// <summary>Read only property to access.</summary>
		public Frequency	VCVFrequency { get {return _VCVFrequency;} }
		/// <summary>Read only property to access.</summary>
		public Frequency	PCVFrequency { get {return _PCVFrequency;} }
		/// <summary>Read only property to access.</summary>
		public double		VCVPTerm { get {return _VCVPTerm;} }
		/// <summary>Read only property to access.</summary>
		public double		VCVITerm { get {return _VCVITerm;} }
		/// <summary>Read only property to access.</summary>
		public double		VCVDTerm { get {return _VCVDTerm;} }
		/// <summary>Read only property to access.</summary>
		public double		PCVPTerm { get {return _PCVPTerm;} }
		/// <summary>Read only property to access.</summary>
		public double		PCVITerm { get {return _PCVITerm;} }
		/// <summary>Read only property to access.</summary>
		public double		PCVDTerm { get {return _PCVDTerm;} }
		/// <summary>Read only property to access.</summary>
		public Current		MaxMotorCurrent { get {return _MaxMotorCurrent;} }
		/// <summary>Read only property to access.</summary>
		public Voltage		PiezoMaxChargeVolts { get {return _PiezoMaxChargeVolts;} }
		/// <summary>Read only property to access.</summary>
		public Time[]		InjDelay { get {return _InjDelay;} }
		/// <summary>Read only property to access.</summary>
		public Time[]		InjWidth { get {return _InjWidth;} }
		/// <summary>Read only property to access.</summary>
		public Time			InjCyclePeriod { get {return _InjCyclePeriod;} }
		/// <summary>Read only property to access.</summary>
		public Frequency	InjCycleFreq { get {return _InjCycleFreq;} }
		/// <summary>Read only property to access.</summary>
		public Speed		InjSpeed { get {return _InjSpeed;} }
		/// <summary>Read only property to access.</summary>
		public double		InjCurrentGainDemand { get {return _InjCurrentGainDemand;} }
		/// <summary>Read only property to access.</summary>
		public double		RailPressSlope { get {return _RailPressSlope;} }
		/// <summary>Read only property to access.</summary>
		public Pressure		RailPressOffset { get {return _RailPressOffset;} }
		/// <summary>Read only property to access.</summary>
		public Frequency	Dig2_PWMFreq { get {return _Dig2_PWMFreq;} }
	}

	/// <summary>Class containing default values for ACB1 parameters. 
	/// Values specific to ACB1 firmware revision 1.03.</summary>
	public class ACB1_Defaults_103 : ACB1_Defaults
	{
		/// <summary>Construction. Provides device specific non-volatile default 
		/// values.</summary>
		public ACB1_Defaults_103() : base()
		{
			_FirmwareID				= "?ACB1";
			// Version string for this default set. It is the only default that differs from
			// ACB1_Defaults_101.
			_FirmwareVersion		= "1.03";
			// 2 ms sits near the bottom of the 1 ms to 255 ms timeout range.
			_CommsTimeOut			= new Time(  2, Time.Units.Milliseconds);
			// Parsed as a 16-bit value and widened to uint, as in the limit tables.
			_CableID				= Convert.ToUInt16("1");
			_Dig2_PWM				= 0.0;
			// 8 lies within the 0 to 10 bounds set for both valves.
			_VCVPressLockedTo		= Convert.ToUInt16("8");
			_PCVPressLockedTo		= Convert.ToUInt16("8");
			_VCVMinCurrent			= new Current(0.3, Current.Units.Amps);
			_VCVFrequency			= new Frequency(1000, Frequency.Units.hertz);
			_PCVFrequency			= new Frequency(1000, Frequency.Units.hertz);
			_VCVPTerm				= 0.1;
			_VCVITerm				= 0.4;
			_VCVDTerm				= 0.0;
			_PCVPTerm				= 0.2;
			_PCVITerm				= 0.15;
			_PCVDTerm				= 0.0;
			// 12.5 A, below the 15 A motor current ceiling.
			_MaxMotorCurrent		= new Current( 12.5, Current.Units.Amps);
			// 160 V, below the 192 V charge voltage ceiling.
			_PiezoMaxChargeVolts	= new Voltage(160, Voltage.Units.Volts);
			// Zero in ten-microsecond units. It fills every delay slot and the four unused width
			// slots.
			Time min				= new Time(    0, Time.Units.MicroSeconds);
			// 1000 × 10 µs = 10 ms. Only the first injection gets this width.
			Time max				= new Time( 1000 * 10, Time.Units.MicroSeconds);
			// Five delay slots, indexed 0 to 4, all starting at zero.
			_InjDelay				= new Time[] {min, min, min, min, min};
			// Only slot 0 is given a non-zero width, so by default the first injection alone has a
			// pulse.
			_InjWidth				= new Time[] {max, min, min, min, min};
			// 500000 × 10 µs = 5 s, the upper bound of the cycle period limits.
			_InjCyclePeriod			= new Time(  500000 * 10, Time.Units.MicroSeconds);
			_InjCycleFreq			= new Frequency(  2, Frequency.Units.hertz);
			// 180 RPM is 3 revolutions per second.
			_InjSpeed				= new Speed( 180, Speed.Units.rpm);
			_InjCurrentGainDemand	= 1.0;
			_RailPressSlope			= 1.0;
			_Dig2_PWMFreq			= new Frequency( 1000, Frequency.Units.hertz);
		}
	}
	/// <summary>Board defaults and limit values specific to firmware revision 1.01.</summary>
	public class ACB1_Parameters_101 : ACB1_Parameters
	{
		/// <summary>Construction. Provides device specific non-volatile 
		/// default values.</summary>
		public ACB1_Parameters_101()
		{
			// Pairs the 1.01 defaults with the 1.01 limits. The two objects are built
			// independently, so the order of these assignments does not matter.
			_Defaults = new ACB1_Defaults_101();
			_Limits = new ACB1_Limits_101();
		}
	}

	/// <summary>Class containing upper and lower bounds for ACB1 parameters. 
	/// Values specific to ACB1 firmware revision 1.01.</summary>
	public class ACB1_Limits_101 : ACB1_Limits
	{
		/// <summary>Construction. Provides device specific parameter limit values.</summary>
		public ACB1_Limits_101() : base()
		{
			// Same layout as the 1.03 table: upper bound first, then lower bound. This constructor
			// matches ACB1_Limits_103 line for line except the injector resistance ceiling.
			_CommsTimeOut			= new SIBounds<Time>(new Time(255, Time.Units.Milliseconds), new Time(  1, Time.Units.Milliseconds));
			_Dig2_PWM				= new SIBounds<double>(  1.0, 0.0);
			_VCVPressLockedTo		= new SIBounds<uint>(Convert.ToUInt16("10"), Convert.ToUInt16("0"));
			_PCVPressLockedTo		= new SIBounds<uint>(Convert.ToUInt16("10"), Convert.ToUInt16("0"));
			_VCVMinCurrent			= new SIBounds<Current>( new Current(  3.0, Current.Units.Amps),  new Current(0, Current.Units.Amps));
			_DigitalInLatchMode		= new SIBounds<uint>(Convert.ToUInt16("3"), Convert.ToUInt16("0"));
			_CRPumpControlMode		= new SIBounds<uint>(Convert.ToUInt16("6"), Convert.ToUInt16("0"));
			_VCVFrequency			= new SIBounds<Frequency>(new Frequency(2000, Frequency.Units.hertz), new Frequency(50,  Frequency.Units.hertz));
			_PCVFrequency			= new SIBounds<Frequency>(new Frequency(2000, Frequency.Units.hertz), new Frequency(50,  Frequency.Units.hertz));
			_VCVOnPercent			= new SIBounds<double>( 95.0, 0.0);
			_PCVOnPercent			= new SIBounds<double>( 95.0, 0.0);
			_VCVCurrentDemand		= new SIBounds<Current>( new Current(  3.0, Current.Units.Amps),  new Current(0, Current.Units.Amps));
			_PCVCurrentDemand		= new SIBounds<Current>( new Current(  3.0, Current.Units.Amps),  new Current(0, Current.Units.Amps));
			_RailPressDemand		= new SIBounds<Pressure>(new Pressure(2200, Pressure.Units.bar), new Pressure(0 , Pressure.Units.bar));
			_VCVPTerm				= new SIBounds<double>(100.0, 0.0);
			_VCVITerm				= new SIBounds<double>(100.0, 0.0);
			_VCVDTerm				= new SIBounds<double>(100.0, 0.0);
			_PCVPTerm				= new SIBounds<double>(100.0, 0.0);
			_PCVITerm				= new SIBounds<double>(100.0, 0.0);
			_PCVDTerm				= new SIBounds<double>(100.0, 0.0);
			_MaxMotorCurrent		= new SIBounds<Current>( new Current( 15.0, Current.Units.Amps),  new Current(0, Current.Units.Amps));
			_InjCycles				= new SIBounds<uint>(Convert.ToUInt16("65535"), Convert.ToUInt16("0"));
			_PiezoMaxChargeVolts	= new SIBounds<Voltage>(new Voltage(192, Voltage.Units.Volts), new Voltage(0 , Voltage.Units.Volts));
			_PiezoChargeCurrent		= new SIBounds<Current>( new Current( 25.0, Current.Units.Amps),  new Current(0, Current.Units.Amps));
			_PiezoChargeTout		= new SIBounds<Time>(new Time(500, Time.Units.Milliseconds), new Time( 40,  Time.Units.Milliseconds));
			_CoilPeakCurrent		= new SIBounds<Current>( new Current( 25.0, Current.Units.Amps),  new Current(0, Current.Units.Amps));
			_CoilHoldCurrent		= new SIBounds<Current>( new Current( 25.0, Current.Units.Amps),  new Current(0, Current.Units.Amps));
			_CoilPeakDuration		= new SIBounds<Time>(new Time(1000 * 10, Time.Units.MicroSeconds), new Time(100 * 10,  Time.Units.MicroSeconds));
			_InjDelay				= new SIBounds<Time>(new Time(65535 * 10, Time.Units.MicroSeconds), new Time(100 * 10,  Time.Units.MicroSeconds));
			_InjWidth				= new SIBounds<Time>(new Time(4000 * 10, Time.Units.MicroSeconds), new Time(150 * 10,  Time.Units.MicroSeconds));
			_InjCyclePeriod			= new SIBounds<Time>(new Time(500000 * 10, Time.Units.MicroSeconds), new Time(200000 * 10,  Time.Units.MicroSeconds));
			_InjCycleFreq			= new SIBounds<Frequency>(new Frequency(50, Frequency.Units.hertz),  new Frequency(2 , Frequency.Units.hertz));
			_InjSpeed				= new SIBounds<Speed>(new Speed(3000, Speed.Units.rpm), new Speed(120  , Speed.Units.rpm));
			_InjSelect				= new SIBounds<uint>(Convert.ToUInt16("4"), Convert.ToUInt16("0"));
			_InjEnableEvents		= new SIBounds<uint>(Convert.ToUInt16("1"), Convert.ToUInt16("0"));
			_InjCurrentGainDemand	= new SIBounds<double>(1.2, 0.8);
			_AnalogueInFeedback		= new SIBounds<uint>(Convert.ToUInt16("1"), Convert.ToUInt16("0"));
			_InjPSUType				= new SIBounds<uint>(Convert.ToUInt16("192"), Convert.ToUInt16("0"));
			_RailPressSlope			= new SIBounds<double>( 1.2, 0.8);
			_RailPressOffset		= new SIBounds<Pressure>(new Pressure( 100.0, Pressure.Units.bar), new Pressure(-100  , Pressure.Units.bar));
			_Dig2_PWMFreq			= new SIBounds<Frequency>(new Frequency(20000, Frequency.Units.hertz), new Frequency(1,  Frequency.Units.hertz));
			_FuelTemperature		= new SIBounds<Temperature>(new Temperature(100, Temperature.Units.degC), new Temperature(0 , Temperature.Units.degC));
			// Injector resistance tops out at 100 ohms for revision 1.01, against 200 ohms for
			// 1.03. This is the only value that differs between the two limit tables.
			_InjResistance			= new SIBounds<Resistance>(new Resistance(100, Resistance.Units.ohms), new Resistance(0 , Resistance.Units.ohms));
		}
	}

	/// <summary>Class containing default values for ACB1 parameters. 
	/// Values specific to ACB1 firmware revision 1.01.</summary>
	public class ACB1_Defaults_101 : ACB1_Defaults
	{
		/// <summary>Construction. Provides device specific non-volatile 
		/// default values.</summary>
		public ACB1_Defaults_101() : base()
		{
			_FirmwareID				= "?ACB1";
			// Version string for this default set. Every other default here is the same as in
			// ACB1_Defaults_103.
			_FirmwareVersion		= "1.01";
			_CommsTimeOut			= new Time(  2, Time.Units.Milliseconds);
			_CableID				= Convert.ToUInt16("1");
			_Dig2_PWM				= 0.0;
			_VCVPressLockedTo		= Convert.ToUInt16("8");
			_PCVPressLockedTo		= Convert.ToUInt16("8");
			_VCVMinCurrent			= new Current(0.3, Current.Units.Amps);
			_VCVFrequency			= new Frequency(1000, Frequency.Units.hertz);
			_PCVFrequency			= new Frequency(1000, Frequency.Units.hertz);
			_VCVPTerm				= 0.1;
			_VCVITerm				= 0.4;
			_VCVDTerm				= 0.0;
			_PCVPTerm				= 0.2;
			_PCVITerm				= 0.15;
			_PCVDTerm				= 0.0;
			_MaxMotorCurrent		= new Current( 12.5, Current.Units.Amps);
			_PiezoMaxChargeVolts	= new Voltage(160, Voltage.Units.Volts);
			// Zero in ten-microsecond units. It fills every delay slot and the four unused width
			// slots.
			Time min				= new Time(    0, Time.Units.MicroSeconds);
			// 1000 × 10 µs = 10 ms. Only the first injection gets this width.
			Time max				= new Time( 1000 * 10, Time.Units.MicroSeconds);
			_InjDelay				= new Time[] {min, min, min, min, min};
			// Only slot 0 is given a non-zero width. The array keeps five entries to match
			// selection values 0 to 4.
			_InjWidth				= new Time[] {max, min, min, min, min};
			// 500000 × 10 µs = 5 s.
			_InjCyclePeriod			= new Time(  500000 * 10, Time.Units.MicroSeconds);
			_InjCycleFreq			= new Frequency(  2, Frequency.Units.hertz);
			_InjSpeed				= new Speed( 180, Speed.Units.rpm);
			_InjCurrentGainDemand	= 1.0;
			_RailPressSlope			= 1.0;
			_Dig2_PWMFreq			= new Frequency( 1000, Frequency.Units.hertz);
		}
	}
}
namespace Torvomex.QuaneRel.ClsGenFn { }         // For documentation
