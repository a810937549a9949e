using System;
using System.Threading;
using System.Linq;
using System.Text.RegularExpressions;

namespace HEUI180
{
    /// <summary>
    /// Class supplying DAQ data.
    /// </summary>
    public class DAQ
    {
        private static volatile DAQ instance;
        private static object syncRoot = new Object();

        public delegate void DAQDataEventHandler();
        public delegate void QuantityUpdateEventHandler();
        public delegate void BKLeakUpdateEventHandler();
        public delegate void SystemErroreEventHandler();
        public delegate void SystemErrorBLCalEventHandler();
        public event DAQDataEventHandler OnDAQUpDated;
        public event QuantityUpdateEventHandler OnQuantityUpDated;
        public event BKLeakUpdateEventHandler OnBkLeakUpDated;
        public event SystemErroreEventHandler OnSystemError;
        public event SystemErrorBLCalEventHandler OnSystemBLCalError;
        public const string FirmwareID = "A259A902";
        /// <summary>Minimum firmware version required by HEUI180.</summary>
        public const double MinFirmwareVersion = 1.1;

        //*	HW Lines
        public enum DI
        {
            MainTank = 0,       // input 1 - delivery tank level sensor
            TankTemp,           // input 2 - delivery tank temperature sensor
            Guard,              // input 3 - guard switch
            MotorStart,         // input 4 - motor start
            MotorStop,          // input 5 - motor stop
            MotorRunning,       // input 6 - motor running
            PSU,                // input 7 - injection PSU
            CoolingRadOK,       // input 8 - cooling radiator safety thermostat
            CROverload,         // input 9 - canrac unit safety thermostat
            Flushing,           // input 10 - flushing
            LiftPumpPressure,   // input 11 - lift pump pressure
            /// <summary>
            /// This is the count of the inputs above, 11, not an input line.
            /// </summary>
            MaxDigitalInputs        // total inputs
        };

        private const double _commsDataTOut = 2.00;      //secs
        private const double _commsWatchDog = 3.00;      //secs
        /// <summary>
        /// This sizes the inductance and resistance arrays and the clamp loop in GetElectical.
        /// </summary>
        private const int _MaxActuators = 2;        //Maximum number of coils for converter

        private bool m_InitialiseComplete = false;

        private enum initStage
        {
            Idle = 0,
            StartReset,
            WaitForResetComplete,
            InitialiseBoard,
            ResetACB3Status,
            InitialiseDone
        }

        initStage initialiseStage;
        Torvomex.ACB3A259.ACB3_A259 m_acb = null;

        // DAQ data
        private int m_StdDevSamples = 5;
        private bool m_HydraulicSystemOK = false;
        private bool m_DoorClosed = false;
        private Torvomex.Library.Inductance[] m_Inductance = new Torvomex.Library.Inductance[_MaxActuators];
        private Torvomex.Library.Resistance[] m_Resistance = new Torvomex.Library.Resistance[_MaxActuators];
        private Torvomex.Library.Current m_PCVCurrent = new Torvomex.Library.Current(0);
        private Torvomex.Library.Current m_VCVCurrent = new Torvomex.Library.Current(0);
        private Torvomex.Library.Current m_MotorCurrent = new Torvomex.Library.Current(0);
        private Torvomex.Library.Pressure m_AvPressure = new Torvomex.Library.Pressure(0);
        private Torvomex.Library.Delivery m_Quantity = new Torvomex.Library.Delivery(0, 0);
        private Torvomex.Library.Delivery m_AvQuantity = new Torvomex.Library.Delivery(0, 0);
        public Torvomex.Library.Temperature m_MeterTemp;
        public Torvomex.Library.Temperature m_BkLeakTemp;
        private Torvomex.Library.Temperature m_TankTemp = new Torvomex.Library.Temperature(0);
        private Torvomex.Library.Time m_LastValidResponse = new Torvomex.Library.Time(0);
        private Torvomex.Library.Time m_AvResponse = new Torvomex.Library.Time(0);
        private Torvomex.Library.Time m_Response = new Torvomex.Library.Time(0);
        private Torvomex.Library.Time m_ResponseMin = new Torvomex.Library.Time(100, Torvomex.Library.Time.Units.MicroSeconds);
        private double m_ResponseSD = 20.0d;
        private Torvomex.Library.Pressure m_Pressure = new Torvomex.Library.Pressure(0);
        private Torvomex.Library.Flow m_BkLeakFlow = new Torvomex.Library.Flow(0, 0);
        private Torvomex.Library.Flow m_AvBkLeakFlow = new Torvomex.Library.Flow(0, 0);
        private Torvomex.Library.Flow m_SpillFlow = new Torvomex.Library.Flow(0, 0);
        private Torvomex.Library.Flow m_AvSpillFlow = new Torvomex.Library.Flow(0, 0);
        private int m_DeliveryDAQCount = 0;

        private StdDevAvg m_RespStdDev = null;

        // Rolling average buffers
        Torvomex.Library.RollingAvg<Torvomex.Library.Pressure> m_AvPressureStore = null;
        Torvomex.Library.RollingAvg<Torvomex.Library.Time> m_AvResponseStore = null;
        Torvomex.Library.RollingAvg<Torvomex.Library.Flow> m_AvBkLeakFlowStore = null;
        Torvomex.Library.RollingAvg<Torvomex.Library.Flow> m_AvSpillFlowStore = null;
        Torvomex.Library.RollingAvg<Torvomex.Library.Delivery> m_AvQuantityStore = null;
        
        /// <summary>
        /// Constuctor for Singleton
        /// </summary>
        private DAQ()
        {   //	Initialise DAQ variables first
            InitDAQ();
        }

        /// <summary>
        /// Provides a reference to the Singleton DAQ object.
        /// </summary>
        /// <returns></returns>
        public static DAQ Instance()
        {
            // This is double-checked locking. The volatile field keeps a second thread from seeing
            // a partly built instance.
            if (instance == null)
                lock (syncRoot)
                    if (instance == null)
                        instance = new DAQ();

            return instance;
        }

        /// <summary>
        /// Step through the initialising sequence after init is started until fully initialised.
        /// </summary>
        private void RunInitialiseSequence()
        {
            try
            {
                // Each call moves forward at most one stage. The run order is StartReset,
                // WaitForResetComplete, ResetACB3Status, InitialiseBoard, InitialiseDone and then
                // Idle. This is not the order the enum members are declared in, so follow the case
                // bodies, not the enum values.
                switch (initialiseStage)
                {
                    case initStage.StartReset:
                        // The stage advances only when both the status clear and the processor
                        // reset succeed. Otherwise the next call tries both again.
                        if (m_acb.Status.ClearAll() && m_acb.Board.ResetProcessor())
                        {
                            initialiseStage = initStage.WaitForResetComplete;
                        }
                        break;

                    case initStage.WaitForResetComplete:
                        // The 500 ms wait is repeated on every call while the board reports no
                        // reset complete. Each such call costs at least 600 ms of the retry loop
                        // in InitialiseACB3.
                        System.Threading.Thread.Sleep(500);
                        m_acb.Status.ReadStatus();
                        if (m_acb.Status.ResetComplete)
                        {
                            initialiseStage = initStage.ResetACB3Status;
                        }
                        break;

                    case initStage.ResetACB3Status:
                        ErrorHandler.Instance().ResetLatchedStatus();
                        m_acb.IO.ReadDigitalIn();
                        initialiseStage = initStage.InitialiseBoard;
                        break;

                    case initStage.InitialiseBoard:
                        bool ok = true;

                        //	Fetch the calibration offsets & gains from the device
                        m_acb.Rail.rdOffsetAndSlope();
                        m_acb.Tank.rdOffsetAndSlope();

                        //	Set the acquisition trigger source and number of injections to infinity
                        if (!SelectTriggerSource(1)) ok = false;        // using internal clock

                        //	Initialise the injection ncycles to 0 = continuous
                        if (!SetInjectionCycles(0)) ok = false;         //continous

                        if (!SetAllControlParameters()) ok = false;

                        //	The device will now continuously acquire and drive injectors
                        //	determined by the current settings.

                        m_acb.IO.DriveUnderFirmwareControl = true;      //	The plunger driver is now under firmware control
                        if (!m_acb.IO.DriveUnderFirmwareControl) ok = false;

                        // If any setting fails, the stage stays at InitialiseBoard and the whole
                        // block is sent again on the next call.
                        if (ok) initialiseStage = initStage.InitialiseDone;
                        break;

                    case initStage.InitialiseDone:
                        // The comms data timeout (2 s) and watchdog (3 s) are applied only here,
                        // after the board is fully set up. Until then the reset stages run under
                        // whatever timeouts the board already had.
                        m_InitialiseComplete = true;
                        initialiseStage = initStage.Idle;
                        Torvomex.Library.Time tOut = new Torvomex.Library.Time();
                        tOut.SetValueTo(_commsDataTOut, Torvomex.Library.Time.Units.Seconds);      //data timeout
                        m_acb.Board.CommsTimeOut = tOut;        //limit comms read timeout
                        tOut.SetValueTo(_commsWatchDog, Torvomex.Library.Time.Units.Seconds);      //watchdog timeout
                        m_acb.Board.CommsWatchDogTimeOut = tOut;
                        break;

                    case initStage.Idle:break;
                }

                // The feedback image is not read while the processor is resetting, only from the
                // status reset stage onward.
                if (initialiseStage != initStage.StartReset && initialiseStage != initStage.WaitForResetComplete)
                    m_acb.ReadFeedbackImage();

            }
            catch
            {
                // The stage is left unchanged, so the next call repeats the stage that threw.
                m_InitialiseComplete = false;   //	Error, run the initilize again
            }
        }

        /// <summary>
        /// Set all parameters that control the running of the machine.
        /// </summary>
        /// <returns>false if any elements of the setting failed.</returns>
        public bool SetAllControlParameters()
        {
            //	Set the Rail Control mode, PCV,VCV or both
            m_acb.Rail.PumpControlMode = PressureControlData.PumpControlMode;
            if (m_acb.Rail.PumpControlMode != PressureControlData.PumpControlMode)
                return false;

            //	Set Initial VCV demand to Zero, so that the software always sets the current
            Torvomex.Library.Current VCVDmnd = new Torvomex.Library.Current(0);
            m_acb.VCV.Demand = VCVDmnd;
            if (m_acb.VCV.Demand != VCVDmnd)
                return false;

            //	Set the maximum current on the VCV Motor
            m_acb.Motor.MaxCurrent = MachineLimits.MotorCurrentLimits.Upper;
            if (m_acb.Motor.MaxCurrent != MachineLimits.MotorCurrentLimits.Upper)
                return false;

            //	Set the initial Rail pressure threshold (if over this, do not attempt to drive injectors)
            Torvomex.Library.Pressure RailThreshold = new Torvomex.Library.Pressure(300);
            if (!SetRailThreshold(RailThreshold))
                return false;

            // Set the PCV P & I factors
            m_acb.PCV.PTerm = PressureControlData.PCVPTerm;
            if (m_acb.PCV.PTerm != PressureControlData.PCVPTerm)
                return false;
            m_acb.PCV.ITerm = PressureControlData.PCVITerm;
            if (m_acb.PCV.ITerm != PressureControlData.PCVITerm)
                return false;

            // Set the VCV Main PID P, I & D factors
            m_acb.VCV.PTerm = PressureControlData.VCVPTerm;
            if (m_acb.VCV.PTerm != PressureControlData.VCVPTerm)
                return false;
            m_acb.VCV.ITerm = PressureControlData.VCVITerm;
            if (m_acb.VCV.ITerm != PressureControlData.VCVITerm)
                return false;

            // Set the Min & Max motor value for the VCV Main PID  [DANGER]
            m_acb.VCV.MotorMax = PressureControlData.MotorCurrentMax;
            if (m_acb.VCV.MotorMax != PressureControlData.MotorCurrentMax)
                return false;
            m_acb.VCV.MotorMin = PressureControlData.MotorCurrentMin;
            if (m_acb.VCV.MotorMin != PressureControlData.MotorCurrentMin)
                return false;

            // Set the Minimum Control current for the VCV.
            m_acb.VCV.MinControlCurrent = PressureControlData.VCVCurrentMin;
            if (m_acb.VCV.MinControlCurrent != PressureControlData.VCVCurrentMin)
                return false;

            // Set the VCV control gain for starting to reduce the control current above 1000bar and at 0bar.
            m_acb.VCV.UpperPressureStep = PressureControlData.VCVCurrent2000BarStep;      //v1018y3i added
            if (m_acb.VCV.UpperPressureStep != PressureControlData.VCVCurrent2000BarStep)
                return false;
            m_acb.VCV.LowerPressureStep = PressureControlData.VCVCurrent0BarStep;   //v1018y3i added (retyped)
            if (m_acb.VCV.LowerPressureStep != PressureControlData.VCVCurrent0BarStep)
                return false;

            //	MU Spill Calibration (if supported)
            if (ValidFirmwareVersionOK(2.0))
            {
                if (!m_acb.Metering.wrtBkackLeakFlowCal(BKLeakCalibration.MaxSpillFlowValue))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Confirms that the rail pressure calibration values are within valid range.
        /// </summary>
        public bool PressureCalOK()
        {
            // An offset is accepted only if it is in range and not exactly at the midpoint of that
            // range. For a range of -10 to 30, a value of 10 fails even though it is in range. The
            // same rule applies to the slope and to the other calibration checks below.
            bool offsetRght = MachineLimits.PressureOffsetCal.InRange(m_acb.Rail.Offset) &&
                m_acb.Rail.Offset != MachineLimits.PressureOffsetCal.Lower + (MachineLimits.PressureOffsetCal.Upper - MachineLimits.PressureOffsetCal.Lower) / 2.0;
            bool slopeRght = MachineLimits.PressureGainCal.InRange(m_acb.Rail.Slope) &&
                m_acb.Rail.Slope != MachineLimits.PressureGainCal.Lower + (MachineLimits.PressureGainCal.Upper - MachineLimits.PressureGainCal.Lower) / 2.0;
            return offsetRght && slopeRght;
        }
        public bool TankCalOK()
        {
            bool offsetRght = MachineLimits.TankOffsetCal.InRange(m_acb.Tank.Offset) &&
                m_acb.Tank.Offset != MachineLimits.TankOffsetCal.Lower + (MachineLimits.TankOffsetCal.Upper - MachineLimits.TankOffsetCal.Lower) / 2.0;
            bool slopeRght = MachineLimits.TankGainCal.InRange(m_acb.Tank.Slope) &&
                m_acb.Tank.Slope != MachineLimits.TankGainCal.Lower + (MachineLimits.TankGainCal.Upper - MachineLimits.TankGainCal.Lower) / 2.0;
            return offsetRght && slopeRght;
        }
        public bool BKLeakCalOK()
        {
            // This check reads only BKLeakCalibration and MachineLimits, so it gives a result even
            // when no board is attached.
            return MachineLimits.PumpOutputFlowCal.InRange(BKLeakCalibration.MaxSpillFlowValue) &&
                BKLeakCalibration.MaxSpillFlowValue != MachineLimits.PumpOutputFlowCal.Lower + (MachineLimits.PumpOutputFlowCal.Upper - MachineLimits.PumpOutputFlowCal.Lower) / 2.0;
        }
        public bool CalValuesOK
        {
            // All three checks must pass. PressureCalOK and TankCalOK read the board without a
            // null check.
            get { return PressureCalOK() && TankCalOK() && BKLeakCalOK(); }
        }

        #region DAQ functions not empolyed by machine
        /// <summary>
        /// Selects which actuatrors are to be used when driving the injectors
        /// </summary>
        /// <param name="driver1">item index of driver1 (1-4 items), 0 selects none</param>
        /// <param name="driver2">item index of driver2 (1-4 items), 0 selects none</param>
        /// <returns>true on success</returns>
        private bool SelectAcuators(int driver1, int driver2)
        {
            if (m_acb == null)
                return false;

            bool success = false;
            int[] valid = { 0, 1, 2 };
            int[] valid2 = { 0, 3, 4 };
            // Both indices must come from their own set. For example, (1, 3) or (2, 0) is
            // accepted, and (3, 1) is rejected with nothing written.
            if (valid.Contains(driver1) && valid2.Contains(driver2))        //remove valid2 if single coil only
            {
                uint[] SELreg = { Convert.ToUInt32(driver1), Convert.ToUInt32(driver2) };
                m_acb.Injector.Select = SELreg;
                if (m_acb.Injector.Select == SELreg)
                    success = true;
            }
            return success;
        }

        /// <summary>
        /// Sets the response time minimum needed to start measuring cycle delivery.
        /// </summary>
        /// <param name="input">Threshold, 0.01% to 99.99% of Delivery Solenoid Trigger.</param>
        /// <param name="driver">Driver (1,2) number</param>
        /// <returns>true on success</returns>
        private bool SetResponse(int input, int driver)
        {
            if (m_acb != null)
                if (driver == 1 || driver == 2)     //remove 2 if single coil only
                {
                    // Driver numbers are 1-based, and Actuator is indexed from 0. Numbers other
                    // than 1 and 2 return false without writing.
                    m_acb.Actuator[driver - 1].ResponseTimeStart = (uint)input;
                    if (m_acb.Actuator[driver - 1].ResponseTimeStart == (uint)input)
                        return true;
                }
            return false;
        }

        /// <summary>
        /// Set the piezo charge voltage limit for driver chan (1-4).
        /// </summary>
        /// <param name="chan">Index of item to write (1-4)</param>
        /// <param name="volts">Voltage limit value.  Will be capped to (ACB3A259) 170v</param>
        /// <returns></returns>
        private bool SetPiezoMaxChargeVolts(int chan, Torvomex.Library.Voltage volts)
        {
            if (m_acb != null)
            {
                if (chan == 1 || chan == 2)     //remove 2 if single coil only
                {
                    m_acb.Actuator[chan - 1].MaxChargeVolts = volts;        //	Set piezo charge voltage
                    if (m_acb.Actuator[chan - 1].MaxChargeVolts == volts)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Set the piezo charge current limit for driver chan (1-4).
        /// </summary>
        /// <param name="chan">Index of item to write (1-4)</param>
        /// <param name="curr">Current to charge piezo.  Will be capped to (ACB3A259) 420mA</param>
        /// <returns></returns>
        private bool SetPiezoMaxChargeCurr(int chan, Torvomex.Library.Current curr)
        {
            if (m_acb != null)
            {
                if (chan == 1 || chan == 2)     //remove 2 if single coil only
                {
                    m_acb.Actuator[chan - 1].ChargeCurrent = curr;        //	Set piezo charge current
                    if (m_acb.Actuator[chan - 1].ChargeCurrent == curr)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Set the piezo charge time out duration for driver chan (1-4).
        /// </summary>
        /// <param name="chan">Index of item to write (1-4)</param>
        /// <param name="tm">Time length to charge the piezo (to HW limit)</param>
        /// <returns></returns>
        private bool SetPiezoChrgTimeout(int chan, Torvomex.Library.Time tm)
        {
            if (m_acb != null)
            {
                if (chan == 1 || chan == 2)     //remove 2 if single coil only
                {
                    m_acb.Actuator[chan - 1].ChargeTout = tm;        //	Set piezo charge timeout
                    if (m_acb.Actuator[chan - 1].ChargeTout == tm)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the Solenoids peak current to the selected value, note this will turn the injector control off.
        /// </summary>
        /// <param name="curr">Peak current to drive solenoid, (To HW limit).</param>
        /// <returns>true on success</returns>
        private bool SetCoilPeakCurr(Torvomex.Library.Current curr)
        {
            if (m_acb != null)
            {
                // The loop stops at the first coil whose read-back differs. Coils after it keep
                // their previous value.
                for (int n = 0; n < AppDat.NumOfCoils; n++)
                {
                    //single calls to device (last allowed)
                    m_acb.Actuator[n].PeakCurrent = curr;
                    if (m_acb.Actuator[n].PeakCurrent != curr)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the Solenoids Hold current to the selected value, note this will turn the injector control off.
        /// </summary>
        /// <param name="curr">Hold current to drive solenoid, (To HW limit).</param>
        /// <returns>true on success</returns>
        private bool SetCoilHoldCurr(Torvomex.Library.Current curr)
        {
            if (m_acb != null)
            {
                for (int n = 0; n < AppDat.NumOfCoils; n++)
                {
                    //single calls to device (last allowed)
                    m_acb.Actuator[n].HoldCurrent = curr;
                    if (m_acb.Actuator[n].HoldCurrent != curr)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the Solenoids peak time to the selected value, note this will turn the injector control off.
        /// </summary>
        /// <param name="tm">Time in Seconds to drive solenoid.</param>
        /// <returns>true on success</returns>
        private bool SetCoilPeakTime(Torvomex.Library.Time tm)
        {
            if (m_acb != null)
            {
                for (int n = 0; n < AppDat.NumOfCoils; n++)
                {
                    //single calls to device (last allowed)
                    m_acb.Actuator[n].PeakDuration = tm;
                    if (m_acb.Actuator[n].PeakDuration != tm)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the time in seconds to wait before the Solenoid drive is started.
        /// </summary>
        /// <param name="chan">Index of item to write (1-4)</param>
        /// <param name="tm">Time</param>
        /// <returns>true on success</returns>
        private bool SetActuatorTriggerDelay(int chan, Torvomex.Library.Time tm)
        {
            if (m_acb != null)
            {
                if (chan == 1 || chan == 2)     //remove @2 if single coil only
                {
                    m_acb.Actuator[chan - 1].Delay = tm;
                    if (m_acb.Actuator[chan - 1].Delay == tm)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the cycle width in seconds when driving the solenoids (Start to end).
        /// </summary>
        /// <param name="chan">Index of item to write (1-4)</param>
        /// <param name="tm">Width</param>
        /// <returns>true on success</returns>
        private bool SetActuatorPulseWidth(int chan, Torvomex.Library.Time tm)
        {
            if (m_acb != null)
            {
                if (chan == 1 || chan == 2)     //remove @2 if single coil only
                {
                    // A width outside WidthLimit is sent as zero, and the read-back is compared
                    // with that zero.
                    if (!m_acb.Actuator[chan - 1].WidthLimit.InRange(tm))
                        tm.SetValueTo(0, Torvomex.Library.Time.Units.MicroSeconds);
                    m_acb.Actuator[chan - 1].Width = tm;
                    if (m_acb.Actuator[chan - 1].Width == tm)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the cycle time in seconds when driving the solenoids.
        /// </summary>
        /// <param name="chan">Index of item to write (1-4)</param>
        /// <param name="tm">Time</param>
        /// <returns>true on success</returns>
        private bool SetActuatorCyclePeriod(int chan, Torvomex.Library.Time tm)
        {
            if (m_acb != null)
            {
                if (chan == 1 || chan == 2)     //remove @2 if single coil only
                {
                    // A period outside PeriodLimit is sent as zero, and the read-back is compared
                    // with that zero.
                    if (!m_acb.Actuator[chan - 1].PeriodLimit.InRange(tm))
                        tm.SetValueTo(0, Torvomex.Library.Time.Units.MicroSeconds);
                    m_acb.Actuator[chan - 1].Period = tm;
                    if (m_acb.Actuator[chan - 1].Period == tm)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the Injection Speed when driving the solenoids.
        /// </summary>
        /// <param name="NumCoils">Number of Coils, (Valve types)</param>
        /// <param name="spd">Event Speed in hertz (to HW limit).</param>
        /// <returns>true on success</returns>
        private bool SetInjSpeed(int NumCoils, Torvomex.Library.EventRate spd)
        {
            if (m_acb == null)
                return false;

            // NumCoils must not exceed the number of Actuator entries, or the index goes out of
            // range.
            for (int i = 0; i < NumCoils; i++)
            {   //single calls to device
                m_acb.Actuator[i].Speed = spd;
                if (m_acb.Actuator[i].Speed != spd)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Selects how many injections to perform in the next series to what current value is in ACB. WORKSAROUND.
        /// </summary>
        /// <param name="NumOfShotst">Number of injections whent to ACB.</param>
        /// <returns>true on success</returns>
        private bool CheckAndSetMUNumOfShotst(Torvomex.Library.Natural NumOfShotst)
        {
            if (m_acb != null)
            {
                if (m_acb.Metering.NumOfShotst == NumOfShotst)
                    return true;
                m_acb.Metering.NumOfShotst = NumOfShotst;
                if (m_acb.Metering.NumOfShotst == NumOfShotst)
                    return true;
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Selects how many injections to perform in the next series.
        /// </summary>
        /// <param name="NumOfShotst">Number of injections.</param>
        /// <returns>true on success</returns>
        public bool SetMUNumOfShotst(Torvomex.Library.Natural NumOfShotst)
        {
            if (m_acb != null)
            {
                m_acb.Metering.NumOfShotst = NumOfShotst;
                if (m_acb.Metering.NumOfShotst == NumOfShotst)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the VCV current limit to that requested.
        /// </summary>
        /// <param name="VCVCurrent">Current to set (VCV current limit value).</param>
        /// <returns>True on success.</returns>
        public bool SetVCVCurrent(Torvomex.Library.Current VCVCurrent)
        {
            if (m_acb == null)
                return false;

            bool Success = false;

            // A request outside the limit is turned into a zero demand. The method still returns
            // true if zero reads back, so a true result does not mean the requested current was
            // applied.
            if (!m_acb.VCV.CurrentDemandLimit.InRange(VCVCurrent))
                VCVCurrent.SetValueTo(0);

            m_acb.VCV.Demand = VCVCurrent;
            if (m_acb.VCV.Demand == VCVCurrent)
                Success = true;

            return Success;
        }

        /// <summary>
        /// Take the ID value from the MFC connector and check it matches expectations.  Calls Status.Clear().
        /// </summary>
        /// <param name="MD">MFC data for 'D' pin item.</param>
        /// <returns>True if the 'D' pin ID value matches the measured value from the cable.</returns>
        public bool CableIdOk(TestPlanA259.v2.ManufacturerData MD)
        {
            if (m_acb != null && MD != null)
            {
                // The injector type change flag is cleared, together with the status word, before
                // the ID comparison. A mismatch therefore does not leave the flag latched.
                if (m_acb.Status.InjTypeChanged)
                {
                    m_acb.Status.InjTypeChanged = false;        //	clear type changed status to make it valid again.
                    m_acb.Status.Clear(m_acb.Status.StatusWord);
                }
                // The test fails when there is no board or no data.
                return (MD.CableID == (int)(m_acb.Cable.InjID));
            }
            else
                return false;
        }

        /// <summary>
        /// DAQ object initialised in firmware object and valid comms.
        /// </summary>
        public bool InitialiseComplete
        {
            get { return m_InitialiseComplete; }
        }

        /// <summary>
        /// All status is OK.
        /// </summary>
        public bool SystemReady(bool CheckCal)
        {
            // The result is false whenever no board is attached, whatever CheckCal is.
            if (m_acb != null)
            {
                ErrorHandler errH = ErrorHandler.Instance();
                if (CheckCal)
                    return errH.StatusAndInputsOK() && CalValuesOK;
                else
                    return errH.StatusAndInputsOK();
            }
            return false;
        }

        /// <summary>
        /// Sets the rail demmand to that requested.
        /// </summary>
        /// <param name="PressureDmnd">The demmand to drive to.</param>
        /// <returns>True on succeess.</returns>
        public bool SetRailPressure(Torvomex.Library.Pressure PressureDmnd)
        {
            if (m_acb == null)
                return false;

            // A demand outside the board's limit becomes zero rather than failing. Zero then takes
            // the maximum VCV current branch below.
            if (!m_acb.Rail.DemandLimit.InRange(PressureDmnd))
                PressureDmnd.SetValueTo(0);

            //Very low pressure needs VCV to control if SPM not fitted, suggest low pressure 0 - 50bar
            if (PressureDmnd < PressureControlData.LowPressThreshold && PressureDmnd > new Torvomex.Library.Pressure(0))
            {
                // set VCV current to a value to give more control at low pressures
                if (!SetVCVCurrent(PressureControlData.VCVCurrentLowPress))
                    return false;
            }
            else
            {
                // return VCV current back to maximum control value
                if (!SetVCVCurrent(PressureControlData.VCVCurrentMax))
                    return false;
            }

            m_acb.Rail.Demand = PressureDmnd;
            if (m_acb.Rail.Demand == PressureDmnd)
                return true;
            return false;
        }

        /// <summary>
        /// for calibration writes, 0 = cal lower, 1 = cal upper.
        /// </summary>
        /// <param name="Chan"></param>
        /// <param name="Point"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        private bool SetCalChannel(uint Chan, uint Point, double Value)
        {
            if (m_acb == null)
                return false;

            //	Sets the Analogue input channel
            if (!m_acb.IO.AnalogueCalibation(Chan))
                return false;

            //	Sets the Analogue input calibration point
            if (!m_acb.IO.AnalogueCalibation(Point, Value))
                return false;

            return true;
        }

        /// <summary>
        /// Current value of Rail Pressure.
        /// </summary>
        public Torvomex.Library.Pressure RailPressureFeedBack
        {
            get { return m_acb.Rail.RailPress; }
        }

        /// <summary>
        /// Value of Rail Pressure offset.
        /// </summary>
        public Torvomex.Library.Pressure RailPressureOffset
        {
            get { return m_acb.Rail.Offset; }
        }
        /// <summary>
        /// Value of Rail Pressure gain.
        /// </summary>
        public double RailPressureSlope
        {
            get { return m_acb.Rail.Slope; }
        }

        /// <summary>
        /// Writes calibration offset and slope values to the EEProm on the ACB3_xxxx (calibration point identifier).
        /// </summary>
        /// <param name="Offset">Pressure value the ACB device sees when pressure is zero.</param>
        /// <param name="Slope">The gain from the ACB device on Pressure.</param>
        /// <returns>True on success.</returns>
        /// Note: it is the responsibility of the user that calibration point matches the pressure value in the ACB.
        public bool WrtRailPressureCal(Torvomex.Library.Pressure Offset, double Slope)
        {
            m_acb.Rail.Offset = Offset;
            m_acb.Rail.Slope = Slope;
            return m_acb.Rail.wrtOffsetAndSlope();
        }

        /// <summary>
        /// Current value of Offset from tank sensor.
        /// </summary>
        public Torvomex.Library.Volume TankLevelOffset
        {
            get { return m_acb.Tank.Offset; }
        }
        /// <summary>
        /// Current value of Slope from tank sensor.
        /// </summary>
        public double TankLevelSlope
        {
            get { return m_acb.Tank.Slope; }
        }

        /// <summary>
        /// Writes calibration offset and slope values to the EEProm on the ACB3_xxxx (calibration point identifier).
        /// </summary>
        /// <param name="Offset">Volume value the ACB device sees when tank level is level 0.</param>
        /// <param name="Slope">The gain from the ACB device on Tank Level sensor values.</param>
        /// <returns>True on success.</returns>
        /// Note: it is the responsibility of the user that calibration point matches the level value in the ACB.
        public bool WrtTankCal(Torvomex.Library.Volume Offset, double Slope)
        {
            m_acb.Tank.Offset = Offset;
            m_acb.Tank.Slope = Slope;
            return m_acb.Tank.wrtOffsetAndSlope();
        }

        /// <summary>
        /// Value of ACB3A259's offsets
        /// </summary>
        public Torvomex.Library.Pressure SPMOffset
        {
            get { return m_acb.Metering.SPMOffset; }
        }
        /// <summary>
        /// Value of ACB3A259's slope.
        /// </summary>
        public double SPMSlope
        {
            get { return m_acb.Metering.SPMSlope; }
        }

        public bool SPMDrain
        {
            get { return m_acb.IO.SPMDrain; }
            set { m_acb.IO.SPMDrain = value; }
        }
        public bool SPMDrainAutoControl
        {
            get { return m_acb.IO.SPMDrainAutoControl; }
            set { m_acb.IO.SPMDrainAutoControl = value; }
        }

        /// <summary>
        /// Is the Hydraulic System likely to be OK?
        /// </summary>
        public bool HydraulicSystemOK
        {
            get { return m_HydraulicSystemOK; }
        }

        /// <summary>
        /// Is the door closed?
        /// </summary>
        public bool DoorClosed
        {
            get { return m_DoorClosed; }
        }

        /// <summary>
        /// Gets Machine Temp Sensor 1
        /// </summary>
        public Torvomex.Library.Temperature MeterTemp
        {
            get { return m_MeterTemp; }
        }

        /// <summary>
        /// Gets Machine Temp Sensor 2
        /// </summary>
        public Torvomex.Library.Temperature BkLeakTemp
        {
            get { return m_BkLeakTemp; }
        }

        /// <summary>
        /// Gets the tank fuel temperature.
        /// </summary>
        public Torvomex.Library.Temperature TankTemp
        {
            get { return m_TankTemp; }
        }

        /// <summary>
        /// Gets the Inductance of an injector
        /// </summary>
        /// <param name="Index">Which injector reading to get 0,1.</param>
        public Torvomex.Library.Inductance InjInductance(int Index)
        {  //0=Injector A, 1=Injector B
            return m_Inductance[Index];
        }

        /// <summary>
        /// Gets the resistance in ohms of an injector.
        /// </summary>
        /// <param name="Index">Which injector reading to get 0,1.</param>
        public Torvomex.Library.Resistance InjResistance(int Index)
        {
            return m_Resistance[Index];
        }

        /// <summary>
        /// Gets the Rail pressure.
        /// </summary>
        public Torvomex.Library.Pressure AvRailPressure
        {
            get { return m_AvPressure; }
        }

        /// <summary>
        /// Gets the Rail pressure - unfiltered.
        /// </summary>
        public Torvomex.Library.Pressure RailPressure
        {
            get { return m_Pressure; }
        }

        /// <summary>
        /// Gets the PCV Current.
        /// </summary>
        public Torvomex.Library.Current PCVCurrent
        {
            get { return m_PCVCurrent; }
        }

        /// <summary>
        /// Gets the VCV Current.
        /// </summary>
        public Torvomex.Library.Current VCVCurrent
        {
            get { return m_VCVCurrent; }
        }

        /// <summary>
        /// Gets the Motor Current.
        /// </summary>
        public Torvomex.Library.Current MotorCurrent
        {
            get { return m_MotorCurrent; }
        }

        /// <summary>
        /// Gets the Instantaneous Quantity (latest injection).
        /// </summary>
        public Torvomex.Library.Delivery Quantity
        {
            get { return m_Quantity; }
        }

        /// <summary>
        /// Gets the Average Quantity (rollingAVerage).
        /// </summary>
        public Torvomex.Library.Delivery AvQuantity
        {
            get { return m_AvQuantity; }
        }

        /// <summary>
        /// Gets the Instantaneous BK Leak Flow.
        /// </summary>
        public Torvomex.Library.Flow BkLeakFlow
        {
            get { return m_BkLeakFlow; }
        }

        /// <summary>
        /// Gets the Average BK Leak Flow (rollinAv).
        /// </summary>
        public Torvomex.Library.Flow AvBkLeakFlow
        {
            get { return m_AvBkLeakFlow; }
        }

        /// <summary>
        /// Gets the InstantaneousSpill Flow.
        /// </summary>
        public Torvomex.Library.Flow SpillFlow
        {
            get { return m_SpillFlow; }
        }

        /// <summary>
        /// Gets the Average Spill Flow (rollingAv).
        /// </summary>
        public Torvomex.Library.Flow AvSpillFlow
        {
            get { return m_AvSpillFlow; }
        }

        /// <summary>
        /// Gets the Instantaneous Response.
        /// </summary>
        public Torvomex.Library.Time Response
        {
            get { return m_Response; }
        }

        /// <summary>
        /// Gets the Average Response (rollingAv)  - std dev filtered.
        /// </summary>
        public Torvomex.Library.Time AvResponse
        {
            get { return m_AvResponse; }
        }

        /// <summary>
        /// Sets the Minimum Response for acceptance in calc.
        /// </summary>
        public Torvomex.Library.Time ResponseMin
        {
            set { m_ResponseMin = value; }
        }

        /// <summary>
        /// Sets the minimum standard deviation on response as a filter.
        /// </summary>
        public double ResponseSD
        {
            set { m_ResponseSD = value; }
        }

        /// <summary>
        /// Controls the number of reads for Response before statistcs are in use.
        /// </summary>
        public int StdDevSamples
        {
            set { m_StdDevSamples = value; }
        }

        /// <summary>
        /// Gets the number of items in the DAQ system (for delivery)
        /// </summary>
        public int DeliveryDAQCount
        {
            get { return m_DeliveryDAQCount; }
        }

        /// <summary>
        /// This runs only from the constructor, so the rolling average sizes come from Machineinfo
        /// as it is at the first Instance() call.
        /// </summary>
        private void InitDAQ()
        {
            m_AvPressureStore = new Torvomex.Library.RollingAvg<Torvomex.Library.Pressure>(Machineinfo.RollingAvPressurePoints);
            m_AvResponseStore = new Torvomex.Library.RollingAvg<Torvomex.Library.Time>(Machineinfo.RollingAvResponsePoints);
            m_AvBkLeakFlowStore = new Torvomex.Library.RollingAvg<Torvomex.Library.Flow>(Machineinfo.RollingAvBKLeakPoints);
            // The spill flow buffer uses the back-leak point count.
            m_AvSpillFlowStore = new Torvomex.Library.RollingAvg<Torvomex.Library.Flow>(Machineinfo.RollingAvBKLeakPoints);
            m_AvQuantityStore = new Torvomex.Library.RollingAvg<Torvomex.Library.Delivery>(Machineinfo.RollingAvDeliveryPoints);
            m_AvPressure.SetValueTo(0);
            m_LastValidResponse.SetValueTo(0);
            m_AvResponse.SetValueTo(0);
            m_AvQuantity.SetValueTo(0, 0);
            m_AvBkLeakFlow.SetValueTo(0, 0);

            m_RespStdDev = new StdDevAvg(m_StdDevSamples);
            m_RespStdDev.Reset();

            m_DeliveryDAQCount = 0;
        }

        /// <summary>
        /// Resets all DAQ rolling Avs. Used when an error condition is encountered that would make DAQ statistics invalid.
        /// </summary>
        public void ResetDAQRollingAv()
        {
            m_AvPressureStore.Clear();
            m_AvResponseStore.Clear();
            m_RespStdDev.Reset();
            m_AvResponse.SetValueTo(0);
            m_AvBkLeakFlowStore.Clear();
            m_AvSpillFlowStore.Clear();
            m_AvQuantityStore.Clear();
            m_DeliveryDAQCount = 0;

            // After the buffers are cleared, each reader runs once, so the published averages hold
            // one fresh sample instead of old values. GetAvQuantity adds its sample only when a
            // valid result is flagged, so the quantity average can stay empty; the response
            // average stays 0 until enough steady samples have come in.
            this.AvPressure();
            this.FilterAvResponse();
            this.GetAvBkLeakFlow();
            this.GetAvSpillFlow();
            this.GetAvQuantity();
        }
        /// <summary>
        /// Resets the backleak flow rolling average.  Used when spill flow is being measured to prevent a massive delay on the controller attaining the new
        /// air bled spill flow value.
        /// </summary>
        public void ResetBkLeakRollingAv()
        {
            // Only the back-leak buffer is cleared. Spill, quantity, pressure and response keep
            // their history.
            m_AvBkLeakFlowStore.Clear();
            this.GetAvBkLeakFlow();
        }

        /// <summary>
        /// Resets the Delivery rolling AV. Used when you need the average delivery to respond much faster without constangly moving quantity.
        /// </summary>
        public void ResetDeliveryRollingAv()
        {
            m_AvQuantityStore.Clear();
            this.GetAvQuantity();
        }

        private bool GetAvQuantity()
        {
            bool MUCountReadOk = false;
            // A sample is added, and the count increased, only when the board flags a valid
            // injector result. Otherwise the average is recomputed from the existing samples.
            if (m_acb.Status.InjectorResultValid)
            {
                m_Quantity = m_acb.Injector.InjQuantity;//	Latest controller value is in delivery before protection ecc.
                m_AvQuantityStore.Insert(m_Quantity);
                m_DeliveryDAQCount++;
                MUCountReadOk = true;
            }

            // An average below 0.1 is reported as zero.
            if (m_AvQuantityStore.Value < new Torvomex.Library.Delivery(0.1))
                m_AvQuantity.SetValueTo(0, 0);
            else
                m_AvQuantity.SetValueTo(m_AvQuantityStore.Value.GetValueAs(Torvomex.Library.Delivery.Units.mm3perst), 0);
            
            return MUCountReadOk;
        }

        private bool GetAvBkLeakFlow()
        {
            m_BkLeakFlow = m_acb.Metering.BackLeakFlow;
            // Negative flow readings are stored as zero before averaging, so the average never
            // drops below zero.
            if (m_BkLeakFlow < new Torvomex.Library.Flow(0, 0))
                m_BkLeakFlow = new Torvomex.Library.Flow(0, 0);
            m_AvBkLeakFlowStore.Insert(m_BkLeakFlow);
            m_AvBkLeakFlow.SetValueTo(m_AvBkLeakFlowStore.Value.GetValueAs(Torvomex.Library.Flow.Units.LperHr), 0, Torvomex.Library.Flow.Units.LperHr);
            return true;
        }

        private bool GetAvSpillFlow()
        {
            m_SpillFlow = m_acb.Metering.SpillFlow;
            if (m_SpillFlow < new Torvomex.Library.Flow(0, 0))
                m_SpillFlow = new Torvomex.Library.Flow(0, 0);
            m_AvSpillFlowStore.Insert(m_SpillFlow);
            m_AvSpillFlow.SetValueTo(m_AvSpillFlowStore.Value.GetValueAs(Torvomex.Library.Flow.Units.LperHr), 0, Torvomex.Library.Flow.Units.LperHr);
            return true;
        }

        private Torvomex.Library.Pressure AvPressure()
        {
            m_Pressure = m_acb.Rail.RailPress;
            m_AvPressureStore.Insert(m_Pressure);
            m_AvPressure.SetValueTo(m_AvPressureStore.Value.GetValueAs(Torvomex.Library.Pressure.Units.bar), Torvomex.Library.Pressure.Units.bar);
            return m_AvPressure;
        }

        private void GetElectical()
        {
            //	get injector impedances and inductance - currently all displayed, but may want to only display when within a range (e.g. > 0.1ohm and < 100ohms)

            if (m_acb.Injector.Enable)
            {   // must be enabled first then read....
                // The inductances are refreshed only while the injector drive is enabled.
                // Otherwise the last values read are kept.
                m_Inductance[0] = m_acb.Injector.inductance[0];
                // Injector B is read from index 2, which matches driver 3 being selected for the
                // second coil in SendTPlanSettings.
                m_Inductance[1] = m_acb.Injector.inductance[2];
            }

            //Using cable connected returned "filtered" values for baseline subtraction (both A&B)
            m_Resistance[0] = m_acb.Injector.resistance[0] - ElectricalCal.CableOffset(0);
            m_Resistance[1] = m_acb.Injector.resistance[2] - ElectricalCal.CableOffset(1);

            for (int i = 0; i < _MaxActuators; i++)
            {   //Each resistance needs to be set to zero if smaller than zero (offset and cable connected)
                if (m_Resistance[i].GetValueAs(Torvomex.Library.Resistance.Units.ohms) < 0.00)
                    m_Resistance[i].SetValueTo(0.0);
            }
        }

        /// <summary>
        /// Used to get a stable response time that is showing little amount of variation.
        /// </summary>
        private Torvomex.Library.Time FilterAvResponse()
        {
            m_Response = m_acb.Injector.Response[0];

            // A response below m_ResponseMin (100 us by default) is stored as zero, and that zero
            // still goes into the statistics. A reading of 60 us therefore adds a 0 us sample,
            // which raises the standard deviation.
            if (m_Response < m_ResponseMin)
                m_Response = new Torvomex.Library.Time(0, Torvomex.Library.Time.Units.MicroSeconds);

            m_RespStdDev.Insert(m_Response.GetValueAs(Torvomex.Library.Time.Units.MicroSeconds));

            // m_RespStdDev is built once, in InitDAQ, with the m_StdDevSamples value at that
            // moment (5 by default). A later StdDevSamples assignment only changes this count
            // check, not the size the StdDevAvg was built with.
            if (m_RespStdDev.Count >= m_StdDevSamples)
            {   //Sample num>
                // The filtered average is taken only when the spread of recent samples is below
                // m_ResponseSD (20 us by default). With 5 samples of 300, 302, 298, 301 and 299
                // us, the spread is about 1.6 us, so the roughly 300 us average is used. A wider
                // spread keeps the last average taken, or 0 after a reset.
                if (m_RespStdDev.Value < m_ResponseSD)
                {   //Std dev below requirement, so filter is allowing
                    m_AvResponse = new Torvomex.Library.Time(m_RespStdDev.RollingAvgValue, Torvomex.Library.Time.Units.MicroSeconds);
                }
            }
            return m_AvResponse;
        }

        /// <summary>
        /// Updates the DAQ with current values from the machine.
        /// Call this VERY regularly.
        /// </summary>
        public void UpdateDaqData()
        {
            if (m_acb != null)
            {
                // The flags and all readings are refreshed first, so every handler raised below
                // sees values from this one pass.
                m_HydraulicSystemOK = m_acb.Status.HydraulicSysReady;
                m_DoorClosed = m_acb.IO.GuardOpen;

                //	Quantity parameters
                this.GetAvQuantity();
                this.GetAvBkLeakFlow();
                this.GetAvSpillFlow();
                this.GetElectical();
                m_AvPressure = this.AvPressure();
                this.FilterAvResponse();

                //	Temperature parameters
                m_MeterTemp = m_acb.Metering.Temperature;
                m_BkLeakTemp = m_acb.Injector.BackLeakTemperature;
                m_TankTemp = m_acb.Tank.FuelTemp;

                //	Current values
                m_MotorCurrent = m_acb.Motor.Current;
                m_VCVCurrent = m_acb.VCV.current;

                if (OnDAQUpDated != null)
                    OnDAQUpDated();

                if (OnBkLeakUpDated != null)
                    OnBkLeakUpDated();

                // The quantity event is raised only on passes where the board flags a valid
                // injector result.
                if (OnQuantityUpDated != null)
                    if (m_acb.Status.InjectorResultValid)       //This function gets called rather fast v1.0.0.1
                        OnQuantityUpDated();

                // The general error event includes the calibration checks. The second event checks
                // status and inputs only.
                if (OnSystemError != null)
                    if (!SystemReady(true))
                        OnSystemError();

                if (OnSystemBLCalError != null)
                    if (!SystemReady(false))
                        OnSystemBLCalError();

            }
        }

        /// <summary>
        /// Returns the firmware text ID reported by the ACB.
        /// </summary>
        public string FirmwareRef
        {
            get { return m_acb.Board.FirmwareRef; }
        }

        /// <summary>
        /// Check that the firmware object is the only one compatible.
        /// </summary>
        public bool CompatibleFirmware()
        {
            // This needs an attached board whose ID matches FirmwareID exactly.
            return ((m_acb != null) && (FirmwareID == m_acb.Board.FirmwareRef));
        }

        /// <summary>
        /// True if INfORM has a valid firmware version.
        /// </summary>
        public bool ValidFirmwareVersion
        {
            // This also returns true when no board is attached or the board reports version -1.0.
            get { return ValidFirmwareVersionOK(MinFirmwareVersion); }
        }

        private bool ValidFirmwareVersionOK(double MinVersionNum)
        {
            // The check passes when no board is set, or when the board reports a version of -1.0,
            // as well as when the version reaches the minimum. For example, it passes with no
            // board even when the minimum asked for is 2.0.
            return ( m_acb == null ||
                    ( (m_acb.Board.FirmwareVersionNumber >= MinVersionNum) ||
                        (m_acb.Board.FirmwareVersionNumber == -1.0) ) );
        }

        /// <summary>
        /// Retuns the firmware version string number.
        /// </summary>
        public string FirmwareVersion
        {
            get
            {
                if (m_acb != null)
                    return m_acb.Board.FirmwareVersion;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Sets DAQ object to process ACB3_A259, does not initialise device. (ACB is owned by COMs.)
        /// </summary>
        public bool InitialiseACB3(Torvomex.ACB3A259.ACB3_A259 ACB)
        {
            // The board is stored before the null test, so passing null also clears any earlier
            // board. Every method guarded by m_acb != null then reports failure.
            m_acb = ACB;
            if (m_acb == null)
                return false;

            //	Initialise the DAQ device object with the first physical device that is found.
            m_acb.RaiseProtocalErrorEvent += new EventHandler<Torvomex.Library.ACB3.ProtocalErrorEventArgs>(HandleProtocalErrorEvent);
            initialiseStage = initStage.StartReset;
            m_InitialiseComplete = false;
            // After a 2 s settle there are at most 15 sequence steps, 100 ms apart. A clean run
            // needs 5 steps: reset, wait, status reset, board setup and done. So it takes at least
            // about 2000 + 5 x 100 + 500 ms. Repeated waits for the reset can use up the 15 steps,
            // and the method then returns false.
            System.Threading.Thread.Sleep(2000);

            //	Wait for initialisation complete to be signaled
            for (int n = 0; n < 15; n++)
            {
                System.Threading.Thread.Sleep(100);
                RunInitialiseSequence();

                if (m_InitialiseComplete)
                {
                        break;
                }
            }

            return m_InitialiseComplete;
        }

        /// <summary>
        /// Sends the basic default test plan settings
        /// </summary>
        public bool SendTPlanSettings(TestPlanA259.v2.ManufacturerData ManData)
        {
            if (m_acb == null || AppDat.TestPlan == null)
                return false;

            // A null ManData falls back to the test plan's default manufacturer data.
            if (ManData == null)
            {
                ManData = AppDat.TestPlan.ManDataDefault;
            }

            // The drive is switched off before the coil settings are written, as the existing
            // comment says. The method stops if the board still reports it enabled.
            m_acb.Injector.Enable = false;      //must disable drive to set next parameters...
            if (m_acb.Injector.Enable)
                return false;

            //	Set the voltage to use to feedback the Power Supply to the Correct Expected Rail Voltage
            m_acb.Injector.PowerSupplyDmnd = ManData.SupplyVoltage;
            if (m_acb.Injector.PowerSupplyDmnd != ManData.SupplyVoltage)
                return false;

            //	Set Injector Response threshold (0.01% to 99.99% )
            m_acb.Injector.ResponseThreshold = ManData.ResponseThreshold;

            //	Set the expected Currents and times for the Peak and Dip, used to confirm correct operation of the coil drivers prior to testing.
            if (!SetCoilPeakCurr(ManData.PeakCurrent)) return false;
            if (!SetCoilHoldCurr(ManData.HoldCurrent)) return false;
            if (!SetCoilPeakTime(ManData.MaxPullInWidth)) return false;

            if (!SetActuatorTriggerDelay(1, new Torvomex.Library.Time(0, Torvomex.Library.Time.Units.MicroSeconds))) return false;
            if (!SetActuatorTriggerDelay(2, new Torvomex.Library.Time(0, Torvomex.Library.Time.Units.MicroSeconds))) return false;

            m_acb.Injector.InjCycles = 0;
            if (m_acb.Injector.InjCycles != 0)
                return false;

            //	Set the tigger source - i.e. what the software will wait for before acquisition of data and/or driving of the injectors
            m_acb.Injector.TriggerSource = 1;   //Internal
            if (m_acb.Injector.TriggerSource != 1)
                return false;

            /*!	Select actuator(s) in ACB. */
            int drv1 = 1;
            // With twin coils, drivers 1 and 3 are selected. A single coil selects driver 1 and
            // driver 0, meaning none. SelectAcuators accepts only 0 to 2 for the first driver and
            // 0, 3 or 4 for the second.
            int drv2 = (AppDat.DualCoil) ? 3 : 0;	// actuator driver number
            if (!SelectAcuators(drv1, drv2))
                return false;

            return true;
        }

        /// <summary>
        /// Returns true if the VCV current is not exceeding the limit.
        /// </summary>
        /// <returns>true if the current value is in range.</returns>
        public bool VCVCurrentInRange()
        {
            // This reads COMs.ACB, not m_acb. It allows up to 0.1 above the demand: a demand of
            // 2.0 accepts readings up to 2.1.
            Torvomex.ACB3A259.ACB3_A259 acb = COMs.ACB;
            if ((acb != null) && (acb.VCV.current <= acb.VCV.Demand + new Torvomex.Library.Current(0.1)))
            {   //current reported is not above demand
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the feedback voltage of the power supply matches the is expected for each rail pressure
        /// </summary>
        /// <param name="VoltageDmnd">The current demmand of the supply voltage from ACB</param>
        /// <returns>True if the current voltage is approporiate</returns>
        public bool PowerSupplyATCorrectVoltage(Torvomex.Library.Voltage VoltageDmnd)
        {
            // This uses COMs.ACB, not the board given to InitialiseACB3.
            Torvomex.ACB3A259.ACB3_A259 acb = COMs.ACB;
            if (acb != null)
            {
                acb.Status.ReadStatus();
                // When the board demand differs, the new demand is sent and false is returned
                // without checking the feedback. Callers poll until the supply has settled at the
                // new demand.
                if (acb.Injector.PowerSupplyDmnd != VoltageDmnd)
                {   //	Ramp sup. voltage to dmnd and try again
                    acb.Injector.PowerSupplyDmnd = VoltageDmnd;
                    acb.Status.ReadStatus();
                    return false;
                }

                // The feedback must lie strictly between 0.9 and 1.1 times the rail voltage
                // expected for the demand. It must also have no voltage error flag set.
                return (acb.Injector.SupplyFeedBack < acb.Injector.PSExpectedRailVoltage(VoltageDmnd) * MinFirmwareVersion) &&
                    (acb.Injector.SupplyFeedBack > acb.Injector.PSExpectedRailVoltage(VoltageDmnd) * 0.9) &&
                    !acb.Status.InjVoltError;
            }
            return false;
        }

        /// <summary>
        /// Sends the step settings
        /// </summary>
        public bool SendTStepSettings(Torvomex.Library.Natural NumOfShotst, Torvomex.Library.EventRate SpeedDmnd,
                                      Torvomex.Library.Pressure PressureDmnd, Torvomex.Library.Time PulseWidth)
        {
            if (m_acb == null)
                return false;

            //	check validity w.r.t. test step, and min time to achieve this command AND return result
            if (!CheckAndSetMUNumOfShotst(NumOfShotst)) return false;

            //	Set the Speed of the injector
            if (!SetInjSpeed(AppDat.NumOfCoils, SpeedDmnd)) return false;

            // For twin coils, the caller's PulseWidth becomes the start delay of coil 2. Both
            // coils then get the default maximum pull-in width. With PulseWidth 800 us and a
            // pull-in of 300 us, coil 1 drives from 0 to 300 us and coil 2 from 800 to 1100 us.
            if (AppDat.DualCoil)
            {   //Twin drives - PW is the pull in only - along with set twin coil startup...
               Torvomex.Library.Time PW_HackStart = new Torvomex.Library.Time(0, Torvomex.Library.Time.Units.MicroSeconds);
               Torvomex.Library.Time PW_HackEnd = new Torvomex.Library.Time(0, Torvomex.Library.Time.Units.MicroSeconds);
               // A zero PulseWidth leaves both widths at zero and both delays at zero, so neither
               // coil is driven.
               if (PulseWidth != PW_HackStart)
               {
                   PW_HackEnd = AppDat.TestPlan.ManDataDefault.MaxPullInWidth;
               }

               if (!SetActuatorPulseWidth(1, PW_HackEnd)) return false;
               if (!SetActuatorPulseWidth(2, PW_HackEnd)) return false;
               if (!SetActuatorTriggerDelay(1, PW_HackStart)) return false;
               if (!SetActuatorTriggerDelay(2, PulseWidth)) return false;
               

            }
            else
            {   //Based upon the last pulse width command, set the values...
                if (!SetActuatorPulseWidth(1, PulseWidth)) return false;
            }

            // Injection is enabled only after the shot count, speed and timing have all been
            // written. The rail demand is set last, after a second 250 ms pause.
            System.Threading.Thread.Sleep(250);   //Delay for management...
            if (!EnableActuators()) return false;   //after everything is set!
            System.Threading.Thread.Sleep(250);   //Delay for management...

            //	Set new rail demand in accordance with the test plan - is checked for max VCV delivery current @
            if (!SetRailPressure(PressureDmnd)) return false;

            return true;
        }

        /// <summary>
        /// Enables the injection process, quantity feedback - center of firmware now
        /// </summary>
        /// <returns>true of success</returns>
        public bool EnableActuators()
        {
            if (m_acb == null)
                return false;

            m_acb.Injector.Enable = true;

            if (m_acb.Injector.Enable != true)
                return false;

            return true;
        }

        /// <summary>
        /// Selects how many injections to perform in the next series.
        /// </summary>
        public bool SetInjectionCycles(uint injCycles)
        {
            if (m_acb == null)
                return false;

            m_acb.Injector.InjCycles = injCycles;
            if (m_acb.Injector.InjCycles != injCycles)
                return false;

            return true;
        }

        /// <summary>
        /// Sets the software wait/goto start rail pressure for driving coils.
        /// </summary>
        public bool SetRailThreshold(Torvomex.Library.Pressure railThreshold)
        {
            if (m_acb == null)
                return false;

            m_acb.Rail.TripThreshold = railThreshold;
            if (m_acb.Rail.TripThreshold != railThreshold)
                return false;

            return true;
        }

        /// <summary>
        /// Configs ACB for allowing testing different injector types with fixed trigger source and test var number settings.
        /// </summary>
        /// <param name="injID">ID to pass to ACB</param>
        /// <returns>True on success.</returns>
        public bool SelectInjectorDefaults(uint injID)
        {
            if (m_acb == null)
                return false;

            if (!m_acb.Injector.DefaultSettings(injID))
                return false;

            return true;
        }

        /// <summary>
        /// Sets the trigger source for the number of injections unit.
        /// </summary>
        /// <param name="srcID">Select Source (CommandInt)</param>
        /// 0 - External
        /// 1 - Internal
        public bool SelectTriggerSource(uint srcID)
        {
            if (m_acb == null)
                return false;

            m_acb.Injector.TriggerSource = srcID;
            if (m_acb.Injector.TriggerSource != srcID)
                return false;

            return true;
        }

        /// <summary>
        /// Selects the action when VCV current limit is reached.
        /// </summary>
        /// <param name="mode">0 = no compensatory action, 1 = Remove drive to plunger.</param>
        /// <returns>True on success.</returns>
        public bool SelectRamControlMode(uint mode)
        {
            if (m_acb == null)
                return false;

            m_acb.Injector.RamControlMode = mode;
            if (m_acb.Injector.RamControlMode != mode)
                return false;

            return true;
        }

        /// <summary>
        /// Sets the PCV PWM on percentage when over current occurs.
        /// </summary>
        /// <param name="percent">Percentage of time on.</param>
        public bool SetPCVPWMPercent(double percent)
        {
            if (m_acb == null)
                return false;

            m_acb.PCV.OnPercent = percent;
            if (m_acb.PCV.OnPercent != percent)
                return false;

            return true;
        }

        public bool DisableInjector()
        {
            if (m_acb != null)
            {
                // The method returns true only when the board reads back as disabled.
                m_acb.Injector.Enable = false;
                if (m_acb.Injector.Enable == false)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sets all function blocks to their safe default for drive state - v1.0.0.1 reset blocks to defaults after test, just to qual, the user will know
        /// you cannot change PIVs or DUration until next test.
        /// </summary>
        /// <returns>True on success.</returns>
        
        public bool SetToDefault()
        {
            if (m_acb == null)
                return false;

            Torvomex.Library.Time tZero = new Torvomex.Library.Time(0, Torvomex.Library.Time.Units.MicroSeconds);

            //Set Rail pressure to 0 bar
            SetRailPressure(new Torvomex.Library.Pressure(0));
            System.Threading.Thread.Sleep(250);   //Delay for management...

            //Set injection speed to default (130Hz - manual is at 100Hz)
            SetInjSpeed(AppDat.NumOfCoils, new Torvomex.Library.EventRate(130));

            //Set pulse width to zero
            SetActuatorPulseWidth(1, tZero);
            SetActuatorPulseWidth(2, tZero);

            //Set trigger delay to zero
            SetActuatorTriggerDelay(1, tZero);
            SetActuatorTriggerDelay(2, tZero);

            //Disable injector drivers
            DisableInjector();

            return true;
        }

        /// <summary>
        /// Disables VCV PCV and metering unit drives - only hi speed watchdog timer disabled.
        /// </summary>
        public bool DisableDrive
        {
            set
            {   //v2.4.0.0 
                if (m_acb != null)
                    m_acb.IO.DriveDisabled = value;
            }
        }

        /// <summary>
        /// Pass control of VCV DAC, PCV PWM and MU Injection enable control back to firware config (also re-enables all drives above).
        /// </summary>
        public bool DriveUnderFirmwareControl
        {
            set
            {   // @1017w3i3 done here 10.17.w.3i now needs config process to be changed
                if (m_acb != null)
                    m_acb.IO.DriveUnderFirmwareControl = value;
            }
        }

        /// <summary>
        /// Performs a spill flow calibration on backleak. Causes a blip on the metering unit current! Assumes VCV Rail control!
        /// </summary>
        /// <param name="AvBkLeakFlow">Backleak flow value to calibrate to.</param>
        /// <returns>True on success (and store.)</returns>
        public bool CalibrateBkLeak(Torvomex.Library.Flow AvBkLeakFlow)
        {
            if (m_acb == null)
                return false;

            return m_acb.Metering.wrtBkackLeakFlowCal(AvBkLeakFlow);
        }

        #region Flash Calibration Writes.
        /// <summary>
        /// Writes the low calibration value for the tank analogue sensor
        /// </summary>
        /// <param name="Lower">Lower value to set.</param>
        /// <returns>True on success.</returns>
        public bool SetTankLower(double Lower)
        {
            return SetCalChannel(22, 0, Lower);     //(CommandInt)
        }

        /// <summary>
        /// Writes the high calibration value for the tank analogue sensor.
        /// </summary>
        /// <param name="Upper">Upper value to set.</param>
        /// <returns>True on success.</returns>
        public bool SetTankUpper(double Upper)
        {
            return SetCalChannel(22, 1, Upper);     //(CommandInt)
        }

        /// <summary>
        /// Writes the low calibration value for the backleak analogue sensor.
        /// </summary>
        /// <param name="Lower">Lower value to set.</param>
        /// <returns>True on success.</returns>
        public bool SetBkLeakLower(double Lower)
        {
            return SetCalChannel(24, 0, Lower); //(CommandInt)
        }

        /// <summary>
        /// Writes the high calibration value for the backleak analogue sensor.
        /// </summary>
        /// <param name="Upper">Upper value to set.</param>
        /// <returns>True on success.</returns>
        public bool SetBkLeakUpper(double Upper)
        {
            return SetCalChannel(24, 1, Upper);     //(CommandInt)
        }

        /// <summary>
        /// Writes the low calibration value for the rail pressure analogue sensor.
        /// </summary>
        /// <param name="Lower">Lower value to set.</param>
        /// <returns>True on success.</returns>
        public bool SetPressureLower(double Lower)
        {
            return SetCalChannel(4, 0, Lower);     //ACBchan_RailPress 4 (CommandInt)
        }

        /// <summary>
        /// Writes the high calibration value for the rail pressure analogue sensor.
        /// </summary>
        /// <param name="Upper">Upper value to set.</param>
        /// <returns>True on success.</returns>
        public bool SetPressureUpper(double Upper)
        {
            return SetCalChannel(4, 1, Upper);     //ACBchan_RailPress 4 (CommandInt)
        }

        /// <summary>
        /// Stores all current calibration into flash
        /// </summary>
        public bool CalibrationStore()
        {
            // This saves whatever points were written through SetCalChannel beforehand.
            return m_acb.IO.AnalogueCalSave();
        }
        #endregion

        /// <summary>
        /// Returns an error string with some text contained. For testing purposes only.
        /// </summary>
        /// <returns>Error string.</returns>
        public string GenerateErrorForTest()
        {
            return m_acb.Board.GenerateErrorForTest("Testing Error");
        }

        /// <summary>
        /// Retrieves the current rail pressure offsets from ACB3_A259 and populates Offset and Lin (gain) values.
        /// </summary>
        /// <returns>True on success.</returns>
        public bool RdPressureOffsetSlope()
        {
            if (m_acb == null)
                return false;

            return m_acb.Rail.rdOffsetAndSlope();
        }

        /// <summary>
        /// Retrieves the current tank level offsets from ACB3_A259 and populates Offset and Lin (gain) values.
        /// </summary>
        /// <returns>True on success.</returns>
        public bool RdTankOffsetSlope()
        {
            if (m_acb == null)
                return false;

            return m_acb.Tank.rdOffsetAndSlope();
        }

        /// <summary>
        /// Sets the maximum current for VCV drive. ACB3.5 only
        /// </summary>
        /// <param name="NewMaxVCVCurrent">Current to be used.</param>
        /// <returns>True on success.</returns>
        public bool SetMaxVCVCurrent(Torvomex.Library.Current NewMaxVCVCurrent)
        {
            m_acb.VCV.MaxControlCurrent = NewMaxVCVCurrent;
            if(m_acb.VCV.MaxControlCurrent != NewMaxVCVCurrent)
                return false;

            return true;
        }

        /// <summary>
        /// Used to inform the user about protocal error messages.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleProtocalErrorEvent(object sender, Torvomex.Library.ACB3.ProtocalErrorEventArgs e)
        {
            string wMessage = "Command = " + e.Cmnd.ToString() + "\n";

            // For an error type that has no case, the dialog shows only the command line.
            switch (e.ErrorType)
            {
                case Torvomex.Library.ACB3.ProtocalError.ErrorCheckSum:
                    wMessage += Torvomex.Library.Localise.Translate("@ErrorCheckSum");
                    break;
                case Torvomex.Library.ACB3.ProtocalError.ErrorCommandMissMatch:
                    wMessage += Torvomex.Library.Localise.Translate("@ErrorCommandMissMatch");
                    break;
                case Torvomex.Library.ACB3.ProtocalError.ErrorConvertToDouble:
                    wMessage += Torvomex.Library.Localise.Translate("@ErrorCannotConvertToDouble");
                    break;
                case Torvomex.Library.ACB3.ProtocalError.ErrorConvertToUint:
                    wMessage += Torvomex.Library.Localise.Translate("@ErrorCannotConvertToUint");
                    break;
                case Torvomex.Library.ACB3.ProtocalError.ErrorDriverReturned:
                    wMessage += Torvomex.Library.Localise.Translate("@ErrorMessageReturned");
                    // The pattern takes the text from the first ';' up to the next ','. For
                    // example, "E;Overrange,3" adds "Overrange". For "E;a;b,c", the leading ';' is
                    // trimmed and "a;b" is added.
                    Regex pattern = new Regex(";([^,])+,");
                    Match m = pattern.Match(e.Message);
                    if (m.Success)
                    {
                        string subStr = m.Captures[0].Value;
                        subStr = subStr.TrimStart(';');
                        subStr = subStr.TrimEnd(',');
                        wMessage += "\n" + subStr;
                    }
                    break;


            }

            Torvomex.Library.ThunderUI.ThAlertMessage mb = new Torvomex.Library.ThunderUI.ThAlertMessage(wMessage, Torvomex.Library.Localise.Translate("@ProtocalError"), null,
                Torvomex.Library.ThunderUI.ThAlertMessage.Mode.OK, Torvomex.Library.ThunderUI.ThAlertMessage.MessageIcon.Error);

            mb.BringToFront();
            // ShowDialog blocks the thread that raised the protocol error until the operator
            // presses OK.
            mb.ShowDialog();
        }

    }
}
