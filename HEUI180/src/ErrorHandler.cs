/*
 * Reads interlock inputs and latched status bits from the ACB board and reduces them to pass/fail
 * answers. Each query method re-reads COMs.ACB into m_acb3 and returns false, or NoFault from
 * GetHighestFault, when no board is present; the bool checks also turn any exception into false.
 * StatusAndInputsOK and DisplayStatusAndInputsOK combine the smaller checks with the service timer
 * alarm and DAQ state. ResetLatchedStatus and Clear write back to the board to clear latched bits.
 */
using System;
using Torvomex.ACB3A259;
using Torvomex.Library;

namespace HEUI180
{
    public class ErrorHandler
    {

        /// <summary>
        /// Enum positions double as DigitalIn indexes, from TankLevel at 0 through LiftPumpOk at 8,
        /// and a true input means that interlock is satisfied. The declaration order is also the
        /// priority order used by GetHighestFault.
        /// </summary>
        public enum Interlock
        {
            TankLevel,              //Master switch for engine start
            FuelTemp,               //Fuel temperature high trip
            Guard,                  //Block panel removed?
            MotorStart,             //Motor start pressed
            StopButton,             //Machine stop button pressed
            MotorRunning,           //Motor running
            LiftPumpPSU,            //Lift pump PSU status signal
            CoolingRad,             //Water cooling radiator fan on
            LiftPumpOk,             //Lift pump OK
            NoFault                 //No errors detected
        }

        //Status bit masks
        public enum Mask
        {
            /// <summary>
            /// Each member is a single bit of the status word; for example InjTypeChanged is bit 0
            /// and ResetComplete bit 15. LiftPumpPressureFault sits at bit 17, so bit 16 has no
            /// name here.
            /// </summary>
            LiftPumpPressureFault = 131072,
            ResetComplete = 32768,
            DigitalOutFault = 16384,
            MeteringUnitFault = 8192,
            SPIFlashMemoryFault = 4096,
            SPMDrainFault = 2048,
            HydraulicSysReady = 1024,
            InjectorResultValid = 512,
            InjResistanceError = 256,
            CommsWatchdogTimeout = 128,
            SpareBit6 = 64,
            MotorOverCurrent = 32,
            PCVOverCurrent = 16,
            VCVOverCurrent = 8,
            RailPressFBError = 4,
            InjVoltError = 2,
            InjTypeChanged = 1
        }
        private Torvomex.ACB3A259.ACB3_A259 m_acb3 = null;
        private static volatile ErrorHandler instance;
        private DAQ m_Daq = DAQ.Instance();
        private static object syncRoot = new Object();
        /// <summary>
        /// Its Alarm flag makes both combined OK checks fail.
        /// </summary>
        private static ServiceTimer m_ServiceTimer = ServiceTimer.Instance();

        /// <summary>
        /// A failure reading COMs.ACB is swallowed here because every query method reads it again
        /// before use.
        /// </summary>
        private ErrorHandler()
        {
            try { m_acb3 = COMs.ACB; } catch (Exception) { }
        }

        public static ErrorHandler Instance()
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                        instance = new ErrorHandler();
                }
            }

            return instance;
        }
        /// <summary>
        /// Checks inputs in enum order and returns the first one reading false, so only the
        /// highest-priority open interlock is reported. For example, with TankLevel and FuelTemp
        /// true but Guard false, Guard is returned even if later inputs are also false. With no
        /// board, or with all nine inputs true, the result is NoFault.
        /// </summary>
        public ErrorHandler.Interlock GetHighestFault()
        {
            ErrorHandler.Interlock E_HighestEr = ErrorHandler.Interlock.NoFault;

            m_acb3 = COMs.ACB;
            if (m_acb3 != null)
            {
                if (!m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.TankLevel])
                {
                    E_HighestEr = ErrorHandler.Interlock.TankLevel;
                }
                else if (!m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.FuelTemp])
                {
                    E_HighestEr = ErrorHandler.Interlock.FuelTemp;
                }
                else if (!m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.Guard])
                {
                    E_HighestEr = ErrorHandler.Interlock.Guard;
                }
                else if (!m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.MotorStart])
                {
                    E_HighestEr = ErrorHandler.Interlock.MotorStart;
                }
                else if (!m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.StopButton])
                {
                    E_HighestEr = ErrorHandler.Interlock.StopButton;
                }
                else if (!m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.MotorRunning])
                {
                    E_HighestEr = ErrorHandler.Interlock.MotorRunning;
                }
                else if (!m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.LiftPumpPSU])
                {
                    E_HighestEr = ErrorHandler.Interlock.LiftPumpPSU;
                }
                else if (!m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.CoolingRad])
                {
                    E_HighestEr = ErrorHandler.Interlock.CoolingRad;
                }
                else if (!m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.LiftPumpOk])
                {
                    E_HighestEr = ErrorHandler.Interlock.LiftPumpOk;
                }
            }
            return (E_HighestEr); //Return enum instance
        }
        /// <summary>
        /// Only the supply-side interlocks are required here; Guard, MotorStart, StopButton and
        /// MotorRunning are left to other checks. Input 9 must read false and the comms watchdog
        /// flag must be clear for the result to be true.
        /// </summary>
        public bool DigitalInputs()
        {
            m_acb3 = COMs.ACB;
            bool AllOK = false;
            try
            {
                if (m_acb3 != null)
                {
                    AllOK = m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.TankLevel] &&
                            m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.FuelTemp] &&
                            m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.LiftPumpPSU] &&
                            m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.CoolingRad] &&
                            m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.LiftPumpOk] &&
                            !m_acb3.IO.DigitalIn[9] &&
                            !m_acb3.Status.CommsWatchdogTimeout;
                }
            }
            catch { AllOK = false; }

            return AllOK;
        }
        public bool MotorRunning()
        {
            m_acb3 = COMs.ACB;
            bool AllOk = false;

            try
            {
                if (m_acb3 != null)
                {
                    AllOk = m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.MotorStart] &&
                    m_acb3.IO.DigitalIn[(byte)ErrorHandler.Interlock.MotorRunning];
                }
            }
            catch { AllOk = false; }
            return AllOk;
        }
        /// <summary>
        /// Combines the cable identity check against the default test plan with the board's latched
        /// fault flags. A set ResetComplete flag also makes the result false, so it must be
        /// cleared, as ResetLatchedStatus does, before this can pass. InjTypeChanged, InjVoltError,
        /// SPMDrainFault and DigitalOutFault are not consulted.
        /// </summary>
        public bool StatusBits()
        {
            bool AllOK = false;
            m_acb3 = COMs.ACB;
            try
            {
                if (m_acb3 != null)
                {
                    AllOK = m_Daq.CableIdOk(AppDat.TestPlan.ManDataDefault) &&
                        !m_acb3.Status.RailPressFBError &&
                        !m_acb3.Status.PCVOverCurrent &&
                        !m_acb3.Status.VCVOverCurrent &&
                        !m_acb3.Status.MotorOverCurrent &&
                        !m_acb3.Status.CommsWatchdogTimeout &&
                        !m_acb3.Status.InjResistanceError &&
                        !m_acb3.Status.ResetComplete &&
                        !m_acb3.Status.SPIFlashMemoryFault &&
                        !m_acb3.Status.MeteringUnitFault &&
                        !m_acb3.Status.LiftPumpLowPressureFault;
                }
            }
            catch { AllOK = false; }

            return AllOK;

        }
        /// <summary>
        /// Builds a mask of every latched flag currently set, then clears them in one write. For
        /// example, with InjTypeChanged and RailPressFBError set, WriteMask is 1|4 = 5 and Clear
        /// receives 0xFFFFFFFA. Returns true only when there was something to clear; if nothing was
        /// set, no write is made.
        /// </summary>
        public bool ResetLatchedStatus()
        {
            bool AllOk = false;
            m_acb3 = COMs.ACB;
            uint WriteMask = 0; //No bits to clear yet
            try
            {
                if (m_acb3 != null)
                {
                    if (m_acb3.Status.InjTypeChanged)
                    {
                        WriteMask |= (uint)Mask.InjTypeChanged;
                    }
                    if (m_acb3.Status.InjVoltError)
                    {
                        WriteMask |= (uint)Mask.InjVoltError;
                    }
                    if (m_acb3.Status.RailPressFBError)
                    {
                        WriteMask |= (uint)Mask.RailPressFBError;
                    }
                    if (m_acb3.Status.VCVOverCurrent)
                    {
                        WriteMask |= (uint)Mask.VCVOverCurrent;
                    }
                    if (m_acb3.Status.PCVOverCurrent)
                    {
                        WriteMask |= (uint)Mask.PCVOverCurrent;
                    }
                    if (m_acb3.Status.MotorOverCurrent)
                    {
                        WriteMask |= (uint)Mask.MotorOverCurrent;
                    }
                    if (m_acb3.Status.CommsWatchdogTimeout)
                    {
                        WriteMask |= (uint)Mask.CommsWatchdogTimeout;
                    }
                    if (m_acb3.Status.InjResistanceError)
                    {
                        WriteMask |= (uint)Mask.InjResistanceError;
                    }
                    if (m_acb3.Status.SPMDrainFault)
                    {
                        WriteMask |= (uint)Mask.SPMDrainFault;
                    }
                    if (m_acb3.Status.SPIFlashMemoryFault)
                    {
                        WriteMask |= (uint) Mask.SPIFlashMemoryFault;
                    }
                    if (m_acb3.Status.MeteringUnitFault)
                    {
                        WriteMask |= (uint)Mask.MeteringUnitFault;
                    }
                    if (m_acb3.Status.LiftPumpLowPressureFault)
                    {
                        WriteMask |= (uint)Mask.LiftPumpPressureFault;
                    }
                    if (m_acb3.Status.DigitalOutFault)
                    {
                        WriteMask |= (uint)Mask.DigitalOutFault;
                    }
                    if (m_acb3.Status.ResetComplete)
                    {
                        WriteMask |= (uint)Mask.ResetComplete;
                    }
                    if (WriteMask != 0)
                    {
                        m_acb3.Status.Clear(~WriteMask);   //Use atomic operation with 1's complement mask
                        AllOk = true; //True if we had errors to clear (written successfully) 
                    }
                }
            }
            catch { 
                // If reading or clearing throws, the result reports whether any flags had been
                // collected before the exception.
                AllOk = (WriteMask != 0);  //Don't return true if no faults need patching up
            }
            return AllOk;
        }
        /// <summary>
        /// The order matters: DigitalInputs and StatusBits each refresh m_acb3 and return false
        /// when it is null, so short-circuiting stops before m_acb3.Status and IO are dereferenced.
        /// Beyond the display check, this also requires the hydraulic-ready flag, a running motor
        /// and the Guard input.
        /// </summary>
        public bool StatusAndInputsOK()
        {
            bool AllOK = false;
            try
            {
                AllOK = DigitalInputs() && StatusBits() && m_acb3.Status.HydraulicSysReady && MotorRunning()
                        && m_acb3.IO.DigitalIn[(int)ErrorHandler.Interlock.Guard] && !m_ServiceTimer.Alarm;
            }
            catch { return false; }

            return AllOK;
        }
        /// <summary>
        /// A lighter check than StatusAndInputsOK, used for display: it leaves out hydraulic
        /// readiness, motor state and Guard, and instead requires the DAQ calibration values to be
        /// valid.
        /// </summary>
        public bool DisplayStatusAndInputsOK()
        {
            bool AllOK = false;
            try
            {
                AllOK = DigitalInputs() && StatusBits() && !m_ServiceTimer.Alarm && m_Daq.CalValuesOK;

            }
            catch { return false; }

            return AllOK;
        }
        /// <summary>
        /// Delegates to the board's ClearAll and passes its result through; with no board it
        /// returns false.
        /// </summary>
        public bool Clear()
        {
            bool AreAllStatusesCleared = false;                                                //Init return code
            m_acb3 = COMs.ACB;    //Local instance
            if (m_acb3 != null)
            {
                AreAllStatusesCleared = m_acb3.Status.ClearAll(); //Clear all status (using FW API method) 
            }
            return AreAllStatusesCleared;                                                        //Return with effort
        }
    }
}
