/*
 * Holds one calibration, either an offset/slope pair or a table of raw-versus-calibrated points,
 * and turns raw readings into calibrated values. It reads the calibration from a binary file named
 * by m_CalFileName and keyed by m_BinFileID, and writes it back to that file; both fields must be
 * set before any load or store. Every store writes fields in the order LoadCalFile reads them:
 * version, method, point count, units, date, application, data entity, then either offset and
 * slope or interleaved raw/cal pairs. GetValue uses whichever method the last load or SetCalibTo
 * call left in m_Method.
 */
using System;
using System.IO;

namespace Torvomex.Library
{
	/// <summary>
	/// CalibBase. The base class for calibration classes.
	/// </summary>
	public abstract class CalibBase
	{
		// File "layout" version number -
		// This class only supports version number _LAYOUT. If the layout
		// changes, CalibBase must be modifed and a new version returned
		private const int _LAYOUT = 2;

		protected string m_DataTypeName;
        protected string m_UnitsName;		// Calib stores this as a single sting per record
        protected ulong m_BinFileID;
        protected string m_CalFileName;
        private short m_VersionNumber;
        private CalibMethod m_Method;
		/// <summary>
		/// Number of raw/cal pairs in the table; only meaningful for the raw-versus-calibrated
		/// method, since two-point stores write 1 here.
		/// </summary>
		private int m_NumCalibrationPoints;
		/// <summary>
		/// Parallel arrays: index i pairs a raw reading with its calibrated value. Both are null
		/// for an offset/slope calibration.
		/// </summary>
		private double[] m_RawValue,m_CalibValue;

		private DateTime m_CalDate;
		private double m_Slope;
		private double m_Offset;
        /// <summary>
        /// These start as "?" and are written on every store. Loading a version 1 file leaves them
        /// as they were.
        /// </summary>
        private string m_Application = "?", m_DataEntity = "?";

		/// <summary>
		/// Returns the internal array itself, so a caller that changes its elements changes this
		/// calibration.
		/// </summary>
		public double[] RawValue {get{return m_RawValue;}}
		public double[] CalibValue {get{return m_CalibValue;}}
		public double Slope			//Slope for 2-point calibrations
		{
			get{return m_Slope;}
		}

		public double Offset		//Offset for 2-point calibrations.
		{
			get{return m_Offset;}
		}
		
		public DateTime CalDate
		{
			get{return m_CalDate;}
		}
		public string CalFile
		{
			get{return m_CalFileName;}
		}
		public string Application
		{
            get { return m_Application; }
            set { m_Application = value; }
		}
		public string DataEntity
		{
            get { return m_DataEntity; }
            set { m_DataEntity = value; }
		}
        public CalibMethod Method
        {
            get { return m_Method; }
        }
		public string UnitsName
		{
			get { return m_UnitsName; }
		}
		public short VersionNo
		{
			get{ return m_VersionNumber;}
		}
		public string DataName
		{
			get { return m_DataTypeName; }
		}


		protected void LoadCalFile()
		{
			BinLoad bCalLoad = null;
            try
            {
                if (CalibID.IsCalibFile(m_CalFileName))
                {
                    bCalLoad = new BinLoad(m_CalFileName, m_BinFileID);
                    m_VersionNumber = bCalLoad.ReadInt16();
                    m_Method = (CalibMethod)bCalLoad.ReadInt16();
                    m_NumCalibrationPoints = bCalLoad.ReadInt32();
                    m_UnitsName = bCalLoad.ReadString();
                    m_CalDate = bCalLoad.ReadDateTime();
                    // Version 1 records have no application or data entity fields, so reading them
                    // would shift every later field.
                    if (m_VersionNumber > 1)
                    {
                        m_Application = bCalLoad.ReadString();
                        m_DataEntity = bCalLoad.ReadString();
                    }

                    switch (m_Method)
                    {
                        case CalibMethod.CalibOffsetSlope:
                            m_Offset = bCalLoad.ReadDouble();
                            m_Slope = bCalLoad.ReadDouble();
                            // Cleared so that a table from an earlier load cannot be reached
                            // through RawValueAt or CalibValueAt.
                            m_RawValue = null;
                            m_CalibValue = null;
                            break;

                        case CalibMethod.CalibRawVsCal:
                            m_RawValue = new double[m_NumCalibrationPoints];
                            m_CalibValue = new double[m_NumCalibrationPoints];
                            for (int i = 0; i < m_NumCalibrationPoints; i++)
                            {
                                m_RawValue[i] = bCalLoad.ReadDouble();
                                m_CalibValue[i] = bCalLoad.ReadDouble();
                            }
                            break;

                        default:
                            // This exception and the "Not a calibration file" one are caught by
                            // the IOException handler below, which zeroes offset, slope and point
                            // count and replaces the message.
                            throw new IOException("Unknown calibration method in file :" + m_CalFileName + "\nSlope and offset set to 0");
                    }
                }
                else
                    throw new IOException("Not a calibration file;\n" + m_CalFileName);
            }
            catch (System.IO.InvalidDataException idex)
            {

                throw new IOException("Incorrect calibration content;\n" + idex.Message + "\n slope and offset set to 0");
            }
            catch (IOException)
            {
                m_Offset = 0.0;
                m_Slope = 0.0;
                m_NumCalibrationPoints = 0;

                throw new IOException("Failed to read from calibration file :" + m_CalFileName + "\n slope and offset set to 0");
            }
            finally
            {               
                // Null when the file check failed or the BinLoad constructor threw, so there is
                // nothing to close.
                if(bCalLoad!=null)
                    bCalLoad.Close();
            }
 
		}
		/// <summary>
		/// For a table, finds the segment around Raw and interpolates linearly; readings outside
		/// the table extrapolate along the first or last segment. Example: raw {0,10,20}, cal
		/// {0,100,400}, Raw 15 picks segment 1 to 2, giving slope 30, offset 100, basis 5 and
		/// result 250. It overwrites m_Slope and m_Offset, so Slope and Offset then report the last
		/// segment used.
		/// </summary>
		protected double GetValue(double Raw)
		{
			switch(m_Method)
			{
				case CalibMethod.CalibNone:
				default:
					// Slope and offset are zeroed before throwing, so the properties read 0
					// afterwards.
					m_Slope = 0.0; m_Offset= 0.0;
					throw new ArgumentOutOfRangeException("The calibration has not been set, points= "+m_NumCalibrationPoints.ToString());
				case CalibMethod.CalibRawVsCal:
					// The direction comes from the first two points only, and the table needs at
					// least two entries.
					bool bIncreasingValues = (m_RawValue[0] < m_RawValue[1]);
					int iPoint=1;
					for(; iPoint<m_NumCalibrationPoints; iPoint++)
					{
						if(bIncreasingValues)
						{
							// A reading below the first point keeps segment 0 to 1. The last-index
							// test stops at the final segment, so readings above the table
							// extrapolate along it.
							if(((Raw < m_RawValue[iPoint-1]) && (iPoint == 1)) || ((Raw >= m_RawValue[iPoint-1]) && (Raw < m_RawValue[iPoint])))
								break;
							if(iPoint==(m_NumCalibrationPoints-1))
								break;
						}
						else
						{
							// Mirror of the increasing case for a descending table.
							if(((Raw > m_RawValue[iPoint-1]) && (iPoint == 1)) || ((Raw <= m_RawValue[iPoint-1]) && (Raw > m_RawValue[iPoint]))
								|| (iPoint==(m_NumCalibrationPoints-1)))
							break;
						}
					}
					m_Slope = (m_CalibValue[iPoint] - m_CalibValue[iPoint-1])/(m_RawValue[iPoint]-m_RawValue[iPoint-1]);
					m_Offset = m_CalibValue[iPoint-1];
					// Measured from the segment's lower raw point, so the offset is the calibrated
					// value at that point.
					Raw -= m_RawValue[iPoint-1];	// change the basis
					break;

				case CalibMethod.CalibOffsetSlope: break;
			}
			return m_Slope*Raw + m_Offset;
		}
		/// <summary>
		/// The index is not range-checked, and the array is null after an offset/slope calibration.
		/// </summary>
		public double RawValueAt(long AtIndex)
		{
			return m_RawValue[AtIndex];
		}
		public double CalibValueAt(long AtIndex)
		{
			return m_CalibValue[AtIndex];
		}

		/// <summary>
		/// Example: points (4,0) and (20,100) give slope 100/16 = 6.25 and offset 0 - 4*6.25 = -25,
		/// so a raw reading of 12 maps to 50.
		/// </summary>
		protected void SetCalibTo(double LowRaw, double LowCalPoint, double HighRaw, double HighCalPoint, string CalUnits)
		{
			m_UnitsName = CalUnits;
			// Raw points closer than double.Epsilon count as equal. In that case the file is left
			// unwritten and slope and offset are zeroed.
			if(Math.Abs(HighRaw - LowRaw) > double.Epsilon)
			{				// Not Division by zero
				m_Slope = (HighCalPoint-LowCalPoint)/(HighRaw-LowRaw);
				m_Offset = LowCalPoint-LowRaw*Slope;
			}else
			{				// Division by zero
				m_Slope = 0.0;	
				m_Offset = 0.0;
				throw new DivideByZeroException("Calibration error! The upper and lower points are the same.\n Slope and offset are now zero.");
			}
			StoreTwoPointCalValues();
		}

		protected void SetCalibTo(double Slope, double Offset, string Units)
		{
			m_Slope = Slope;		// return now the real data, even if storage cannot take place
			m_Offset = Offset;
			m_UnitsName = Units;						// Store all the calibration data in the base class

			StoreTwoPointCalValues();
		}

		/// <summary>
		/// The in-memory method is switched before the file is opened, so the new offset and slope
		/// stay in use even if writing fails. The stored date is the current time, but m_CalDate is
		/// not updated.
		/// </summary>
		private void StoreTwoPointCalValues()
		{
			m_RawValue = null;
			m_CalibValue = null;
			m_Method = CalibMethod.CalibOffsetSlope;

			BinStore bCalStore = null;
			try			// Now store the two point calibration at this point - caters for polymorphism also
			{
				bCalStore= new BinStore(m_CalFileName, m_BinFileID);
				m_Method = CalibMethod.CalibOffsetSlope;
                m_VersionNumber = _LAYOUT;
                bCalStore.Write(m_VersionNumber);
				bCalStore.Write((short)m_Method); bCalStore.Write(1);  // 1= Calibrated with two points. 
				bCalStore.Write(m_UnitsName); bCalStore.Write(DateTime.Now);
                bCalStore.Write(m_Application); bCalStore.Write(m_DataEntity);
                bCalStore.Write(Offset); bCalStore.Write(Slope);	// Do this only for a 2 point calibration.
			}
			catch(IOException)
			{
			// The original exception is replaced, but the in-memory offset and slope keep the new
			// values.
			throw new IOException("Unable to write to calibration file : "+m_CalFileName);
			}
			finally
			{
				if(bCalStore!=null)
					bCalStore.Close();
			}
		}
		/// <summary>
		/// CalibValue must be at least as long as RawValue. Exactly two points are saved as an
		/// offset/slope pair rather than a table. Fewer than two throws after the units have
		/// already been changed.
		/// </summary>
		protected void SetCalibTo(double[] RawValue, double[] CalibValue, string Units)
		{
			m_UnitsName = Units;
			if(RawValue.Length<2)
				throw new ArgumentOutOfRangeException("Insufficient calibration points: "+RawValue.Length.ToString());
			else if(RawValue.Length == 2)
			{
				SetCalibTo(RawValue[0],CalibValue[0],RawValue[1],CalibValue[1],Units);
				return;
			}
			// For more than two points
			BinStore bCalStore = new BinStore(m_CalFileName, m_BinFileID);
			try
			{
				m_Method = CalibMethod.CalibRawVsCal;
                m_VersionNumber = _LAYOUT;
				m_NumCalibrationPoints = RawValue.Length;

                bCalStore.Write(m_VersionNumber);
                bCalStore.Write((short)m_Method); bCalStore.Write(RawValue.Length); 
				bCalStore.Write(m_UnitsName); bCalStore.Write(DateTime.Now);
                bCalStore.Write(m_Application); bCalStore.Write(m_DataEntity);

				// Copies are kept, so later edits to the caller's arrays do not alter the
				// calibration.
				m_RawValue = new double[m_NumCalibrationPoints];
                m_CalibValue = new double[m_NumCalibrationPoints];
				for(int i=0; i<RawValue.Length; i++)
				{
					bCalStore.Write(RawValue[i]); bCalStore.Write(CalibValue[i]);
					m_RawValue[i] = RawValue[i];
					m_CalibValue[i] = CalibValue[i];
				}
			}
			catch(IOException)
			{
			throw new IOException("Unable to write calibration to: "+m_CalFileName);
			}
			finally
			{
				bCalStore.Close();
			}

		}

	}
}
