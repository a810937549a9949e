/*
 * Reads decimal-point counts for each physical quantity from an XML config file, as one int array
 * per quantity in the order of that quantity's UnitRawNames. SIdpDefault hands each array to the
 * quantity's SetAllDefaultDP, both when it is constructed and on Reload. SIdpSet keeps its own
 * arrays instead and answers ForUnitsOf queries from them. When an entry is -1, ForUnitsOf asks
 * the quantity for its default through GetUnitDefaultDP and stores that answer in place of the -1.
 */
using System;

namespace Torvomex.Library
{
	// Decimal point defaults for each type of physical unit.
	// The values are read from an XML config file and set for system-wide use with the SetAllDefaultDP method.
	public class SIdpDefault
	{
		// Easy reload all from file:
		private string m_DPfileName;
		/// <summary>
		/// The file is read and applied right away. The name is stored only after a successful
		/// transfer, so Reload can read the same file again.
		/// </summary>
		public SIdpDefault(string FileName)
		{
			DPConfig dpc = new DPConfig(FileName);
			TransferDPvalues(dpc);
			m_DPfileName = FileName;
		}

		/// <summary>
		/// Builds a fresh DPConfig so that edits made to the file since construction are picked up.
		/// Each quantity's defaults are passed in whole again through SetAllDefaultDP.
		/// </summary>
		public void Reload()
		{
			DPConfig dpc = new DPConfig(m_DPfileName);
			TransferDPvalues(dpc);
		}

		/// <summary>
		/// Each string is the XML element name for the section, so renaming a quantity here without
		/// changing the file makes every lookup in that section fall back to -1. Each array has one
		/// entry per UnitRawNames entry, in the same order.
		/// </summary>
		private void TransferDPvalues(DPConfig DPC)
		{
			Advance.SetAllDefaultDP(DPC.ValuesFor("Advance",Advance.UnitRawNames));
			Angle.SetAllDefaultDP(DPC.ValuesFor("Angle",Angle.UnitRawNames));
			Area.SetAllDefaultDP(DPC.ValuesFor("Area",Area.UnitRawNames));
			Capacitance.SetAllDefaultDP(DPC.ValuesFor("Capacitance",Capacitance.UnitRawNames));
			Current.SetAllDefaultDP(DPC.ValuesFor("Current",Current.UnitRawNames));
			Delivery.SetAllDefaultDP(DPC.ValuesFor("Delivery",Delivery.UnitRawNames));
			Distance.SetAllDefaultDP(DPC.ValuesFor("Distance",Distance.UnitRawNames));
			EventRate.SetAllDefaultDP(DPC.ValuesFor("EventRate",EventRate.UnitRawNames));
			Flow.SetAllDefaultDP(DPC.ValuesFor("Flow",Flow.UnitRawNames));
			Fraction.SetAllDefaultDP(DPC.ValuesFor("Fraction",Fraction.UnitRawNames));
			Frequency.SetAllDefaultDP(DPC.ValuesFor("Frequency",Frequency.UnitRawNames));
			Inductance.SetAllDefaultDP(DPC.ValuesFor("Inductance",Inductance.UnitRawNames));
			Natural.SetAllDefaultDP(DPC.ValuesFor("Natural",Natural.UnitRawNames));
			Power.SetAllDefaultDP(DPC.ValuesFor("Power",Power.UnitRawNames));
			Pressure.SetAllDefaultDP(DPC.ValuesFor("Pressure",Pressure.UnitRawNames));
			Ramp.SetAllDefaultDP(DPC.ValuesFor("Ramp",Ramp.UnitRawNames));
			Resistance.SetAllDefaultDP(DPC.ValuesFor("Resistance",Resistance.UnitRawNames));
			RotationalDelta.SetAllDefaultDP(DPC.ValuesFor("RotationalDelta",RotationalDelta.UnitRawNames));
			Speed.SetAllDefaultDP(DPC.ValuesFor("Speed",Speed.UnitRawNames));
			Temperature.SetAllDefaultDP(DPC.ValuesFor("Temperature",Temperature.UnitRawNames));
			Time.SetAllDefaultDP(DPC.ValuesFor("Time",Time.UnitRawNames));
			Velocity.SetAllDefaultDP(DPC.ValuesFor("Velocity",Velocity.UnitRawNames));
			Voltage.SetAllDefaultDP(DPC.ValuesFor("Voltage",Voltage.UnitRawNames));
			Volume.SetAllDefaultDP(DPC.ValuesFor("Volume",Volume.UnitRawNames));
		}
	}
	// To hold sets of DP's:
	public class SIdpSet
	{
		/// <summary>
		/// Each array holds one decimal-point count per unit and is indexed by (int) of the
		/// quantity's Units enum. For the lookups to match, entry i of UnitRawNames must name the
		/// unit whose enum value is i.
		/// </summary>
		private int[] m_Advance;
		private int[] m_Angle;
		private int[] m_Area;
		private int[] m_Capacitance;
		private int[] m_Current;
		private int[] m_Delivery;
		private int[] m_Distance;
		private int[] m_EventRate;
		private int[] m_Flow;
		private int[] m_Fraction;
		private int[] m_Frequency;
		private int[] m_Inductance;
		private int[] m_Natural;
		private int[] m_Power;
		private int[] m_Pressure;
		private int[] m_Ramp;
		private int[] m_Resistance;
		private int[] m_RotationalDelta;
		private int[] m_Speed;
		private int[] m_Temperature;
		private int[] m_Time;
		private int[] m_Velocity;
		private int[] m_Voltage;
		private int[] m_Volume;
		// Support for simple loading from config files(XmlCfgFile):
		// If a particular unit value has not been set ... get the default. 
		public SIdpSet(string FileName)
		{
			// The DPConfig is used only inside this constructor and the file name is not kept, so
			// a set cannot be reloaded. A new SIdpSet has to be built to reread the file.
			DPConfig dpc = new DPConfig(FileName);
			// Transfer the DP's into location:
			m_Advance = dpc.ValuesFor("Advance",Advance.UnitRawNames);
			m_Angle = dpc.ValuesFor("Angle",Angle.UnitRawNames);
			m_Area = dpc.ValuesFor("Area",Area.UnitRawNames);
			m_Capacitance = dpc.ValuesFor("Capacitance",Capacitance.UnitRawNames);
			m_Current = dpc.ValuesFor("Current",Current.UnitRawNames);
			m_Delivery = dpc.ValuesFor("Delivery",Delivery.UnitRawNames);
			m_Distance = dpc.ValuesFor("Distance",Distance.UnitRawNames);
			m_EventRate = dpc.ValuesFor("EventRate",EventRate.UnitRawNames);
			m_Flow = dpc.ValuesFor("Flow",Flow.UnitRawNames);
			m_Fraction = dpc.ValuesFor("Fraction",Fraction.UnitRawNames);
			m_Frequency = dpc.ValuesFor("Frequency",Frequency.UnitRawNames);
			m_Inductance = dpc.ValuesFor("Inductance",Inductance.UnitRawNames);
			m_Natural = dpc.ValuesFor("Natural",Natural.UnitRawNames);
			m_Power = dpc.ValuesFor("Power",Power.UnitRawNames);
			m_Pressure = dpc.ValuesFor("Pressure",Pressure.UnitRawNames);
			m_Ramp = dpc.ValuesFor("Ramp",Ramp.UnitRawNames);
			m_Resistance = dpc.ValuesFor("Resistance",Resistance.UnitRawNames);
			m_RotationalDelta = dpc.ValuesFor("RotationalDelta",RotationalDelta.UnitRawNames);
			m_Speed = dpc.ValuesFor("Speed",Speed.UnitRawNames);
			m_Temperature = dpc.ValuesFor("Temperature",Temperature.UnitRawNames);
			m_Time = dpc.ValuesFor("Time",Time.UnitRawNames);
			m_Velocity = dpc.ValuesFor("Velocity",Velocity.UnitRawNames);
			m_Voltage = dpc.ValuesFor("Voltage",Voltage.UnitRawNames);
			m_Volume = dpc.ValuesFor("Volume",Volume.UnitRawNames);
		}

		/// <summary>
		/// Resolves lazily and caches the result. Worked example: if m_Advance is {2, -1}, a call
		/// with the unit whose value is 1 fetches Advance.GetUnitDefaultDP, say 3, and writes it
		/// into slot 1. Later calls return 3 without asking again, even if the system-wide defaults
		/// change afterwards. An enum value outside the array length throws
		/// IndexOutOfRangeException.
		/// </summary>
		public int ForUnitsOf(Advance.Units u)
		{
			// -1 is the value that marks a unit as not set, whether it came from the file or from
			// the fallback in DPConfig. If the default is also -1, the lookup is simply repeated
			// on the next call.
			if(m_Advance[(int)u] == -1)
			{
				m_Advance[(int)u] = Advance.GetUnitDefaultDP(u);
			}
			return m_Advance[(int)u];
		}
		public int ForUnitsOf(Angle.Units u)
		{
			if(m_Angle[(int)u] == -1)
			{
				m_Angle[(int)u] = Angle.GetUnitDefaultDP(u);
			}
			return m_Angle[(int)u];
		}
		public int ForUnitsOf(Area.Units u)
		{
			if(m_Area[(int)u] == -1)
			{
				m_Area[(int)u] = Area.GetUnitDefaultDP(u);
			}
			return m_Area[(int)u];
		}
		public int ForUnitsOf(Capacitance.Units u)
		{
			if(m_Capacitance[(int)u] == -1)
			{
				m_Capacitance[(int)u] = Capacitance.GetUnitDefaultDP(u);
			}
			return m_Capacitance[(int)u];
		}
		public int ForUnitsOf(Current.Units u)
		{
			if(m_Current[(int)u] == -1)
			{
				m_Current[(int)u] = Current.GetUnitDefaultDP(u);
			}
			return m_Current[(int)u];
		}
		public int ForUnitsOf(Delivery.Units u)
		{
			if(m_Delivery[(int)u] == -1)
			{
				m_Delivery[(int)u] = Delivery.GetUnitDefaultDP(u);
			}
			return m_Delivery[(int)u];
		}
		public int ForUnitsOf(Distance.Units u)
		{
			if(m_Distance[(int)u] == -1)
			{
				m_Distance[(int)u] = Distance.GetUnitDefaultDP(u);
			}
			return m_Distance[(int)u];
		}
		public int ForUnitsOf(EventRate.Units u)
		{
			if(m_EventRate[(int)u] == -1)
			{
				m_EventRate[(int)u] = EventRate.GetUnitDefaultDP(u);
			}
			return m_EventRate[(int)u];
		}
		public int ForUnitsOf(Flow.Units u)
		{
			if(m_Flow[(int)u] == -1)
			{
				m_Flow[(int)u] = Flow.GetUnitDefaultDP(u);
			}
			return m_Flow[(int)u];
		}
		public int ForUnitsOf(Fraction.Units u)
		{
			if(m_Fraction[(int)u] == -1)
			{
				m_Fraction[(int)u] = Fraction.GetUnitDefaultDP(u);
			}
			return m_Fraction[(int)u];
		}
		public int ForUnitsOf(Frequency.Units u)
		{
			if(m_Frequency[(int)u] == -1)
			{
				m_Frequency[(int)u] = Frequency.GetUnitDefaultDP(u);
			}
			return m_Frequency[(int)u];
		}
		public int ForUnitsOf(Inductance.Units u)
		{
			if(m_Inductance[(int)u] == -1)
			{
				m_Inductance[(int)u] = Inductance.GetUnitDefaultDP(u);
			}
			return m_Inductance[(int)u];
		}
		public int ForUnitsOf(Natural.Units u)
		{
			if(m_Natural[(int)u] == -1)
			{
				m_Natural[(int)u] = Natural.GetUnitDefaultDP(u);
			}
			return m_Natural[(int)u];
		}
		public int ForUnitsOf(Power.Units u)
		{
			if(m_Power[(int)u] == -1)
			{
				m_Power[(int)u] = Power.GetUnitDefaultDP(u);
			}
			return m_Power[(int)u];
		}
		public int ForUnitsOf(Pressure.Units u)
		{
			if(m_Pressure[(int)u] == -1)
			{
				m_Pressure[(int)u] = Pressure.GetUnitDefaultDP(u);
			}
			return m_Pressure[(int)u];
		}
		public int ForUnitsOf(Ramp.Units u)
		{
			if(m_Ramp[(int)u] == -1)
			{
				m_Ramp[(int)u] = Ramp.GetUnitDefaultDP(u);
			}
			return m_Ramp[(int)u];
		}
		public int ForUnitsOf(Resistance.Units u)
		{
			if(m_Resistance[(int)u] == -1)
			{
				m_Resistance[(int)u] = Resistance.GetUnitDefaultDP(u);
			}
			return m_Resistance[(int)u];
		}
		public int ForUnitsOf(RotationalDelta.Units u)
		{
			if(m_RotationalDelta[(int)u] == -1)
			{
				m_RotationalDelta[(int)u] = RotationalDelta.GetUnitDefaultDP(u);
			}
			return m_RotationalDelta[(int)u];
		}
		public int ForUnitsOf(Speed.Units u)
		{
			if(m_Speed[(int)u] == -1)
			{
				m_Speed[(int)u] = Speed.GetUnitDefaultDP(u);
			}
			return m_Speed[(int)u];
		}
		public int ForUnitsOf(Temperature.Units u)
		{
			if(m_Temperature[(int)u] == -1)
			{
				m_Temperature[(int)u] = Temperature.GetUnitDefaultDP(u);
			}
			return m_Temperature[(int)u];
		}
		public int ForUnitsOf(Time.Units u)
		{
			if(m_Time[(int)u] == -1)
			{
				m_Time[(int)u] = Time.GetUnitDefaultDP(u);
			}
			return m_Time[(int)u];
		}
		public int ForUnitsOf(Velocity.Units u)
		{
			if(m_Velocity[(int)u] == -1)
			{
				m_Velocity[(int)u] = Velocity.GetUnitDefaultDP(u);
			}
			return m_Velocity[(int)u];
		}
		public int ForUnitsOf(Voltage.Units u)
		{
			if(m_Voltage[(int)u] == -1)
			{
				m_Voltage[(int)u] = Voltage.GetUnitDefaultDP(u);
			}
			return m_Voltage[(int)u];
		}
		/// <summary>
		/// Every overload follows the same pattern as the Advance one: check for -1, fill the slot
		/// from the quantity's default, then return the stored value. A new quantity needs a field,
		/// a line in the constructor and an overload like this one.
		/// </summary>
		public int ForUnitsOf(Volume.Units u)
		{
			if(m_Volume[(int)u] == -1)
			{
				m_Volume[(int)u] = Volume.GetUnitDefaultDP(u);
			}
			return m_Volume[(int)u];
		}
	}
}
