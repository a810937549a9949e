/*
 * Runs a pressure search test as a state machine. NOPStep owns a shared NOPDataSet and the current
 * NOPstate, and passes each event to that state: start, stop, one-second tick, DAQ update,
 * delivery update and system error. The state returns the state to use next. A run waits for rail
 * pressure to settle, averages a set number of delivery readings, then analyses each point to
 * lower the pressure demand until delivery falls to 0.2 mm3/st or below or a limit ends the run.
 * NOPEndState calls back into NOPStep to unhook events, set the step status and notify the
 * session, and MDPstate with MDPidleState begin a second machine of the same shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using H = Torvomex.Library;
using HTX = Torvomex.Library.TestControl;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Waits out DelayTime after a new demand, then checks the averaged rail pressure against
    /// demand plus or minus PressureTolerance before measuring; the window and counters are fixed
    /// once, when the state is created.
    /// </summary>
    public class NOPWaitStabState : NOPstate                                   
    {
        /// <summary>
        /// The zero bounds are only a default; ConstructState replaces them before any event can
        /// arrive.
        /// </summary>
        private H.SIBounds<H.Pressure> m_PressureLimits = new H.SIBounds<H.Pressure>(new H.Pressure(0.0), new H.Pressure(0.0));
        private NOPStep.ResultPoint m_ResultPoint = new NOPStep.ResultPoint();

        public NOPWaitStabState(NOPStep.NOPDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "WaitStabilisation";
            m_data = dataSet;
            ConstructState();
        }

        public override NOPstate StartSeq()
        {
            return this;
        }

        public override NOPstate StopSeq()
        {
            // A user stop ends the run with UserStop; NOPEndState then reports on the next event
            // it receives.
            m_data.Error = BaseStep.ErrorType.UserStop;
            return new NOPEndState(m_data);
        }

        public override NOPstate NewDAQData()
        {
            // The averaged rail pressure is multiplied by the intensifier ratio as a plain scalar,
            // so with a ratio of 2 an average of 400 bar is recorded as 800 bar.
            m_ResultPoint.RailPressure = m_data.daq.AvRailPressure * m_data.ManDataSet.IntensifierRatio.GetValueAs(H.Fraction.Units.scalar);
            return this;
        }

        public override NOPstate NewDeliveryData()
        {
            m_ResultPoint.Quantity = m_data.daq.Quantity;
            m_ResultPoint.MaxQuantity = m_data.daq.Quantity;
            m_ResultPoint.MinQuantity = m_data.daq.Quantity; ;

            return this;
        }

        public override NOPstate TimeStep()
        {
            // Each call, one a second, removes 1 s from the remaining delay. The stability check
            // runs only once the remaining delay reaches zero or goes below it.
            m_data.DelayTimeRemaining -= new H.Time(1.0, H.Time.Units.Seconds);
            
            // With a DelayTime of 3 s the third tick brings the remainder to 0, which is not above
            // zero, so the check runs on that tick.
            if (m_data.DelayTimeRemaining > new H.Time(0.0, H.Time.Units.Milliseconds))
                return this;

            // The window is checked against the raw averaged rail pressure, not the scaled value;
            // a demand that has fallen to zero or below also ends the run with PressureTol.
            if (!m_PressureLimits.InRange(m_data.daq.AvRailPressure) || m_data.PressureDmnd <= new H.Pressure(0.0)
                )
            {
                m_data.Error = BaseStep.ErrorType.PressureTol;
                return new NOPEndState(m_data);
            }

            // Each pass creates a new acquire state, whose constructor resets the sample count for
            // this pressure.
            return new NOPAquireState(m_data);
        }

        /// <summary>
        /// A system error in any running state ends with Interlock, which ReportProgress turns into
        /// a halt of the whole test.
        /// </summary>
        public override NOPstate SystemError()
        {
            m_data.Error = BaseStep.ErrorType.Interlock;
            return new NOPEndState(m_data);
        }


        private void  ConstructState()
        {
            // Window is demand plus or minus tolerance, with the upper value passed first; with
            // 800 bar demand and the default 5 bar tolerance it spans 795 to 805 bar.
            m_PressureLimits = new H.SIBounds<H.Pressure>(
                                m_data.PressureDmnd + m_data.PressureTolerance,
                                m_data.PressureDmnd - m_data.PressureTolerance);

            // Resetting here means every new demand restarts both the settling delay and the
            // sample count.
            m_data.SampleCountRemaining = m_data.SampleCount;
            m_data.DelayTimeRemaining = m_data.DelayTime;
        }
    }

    /// <summary>
    /// Collects SampleCount delivery updates at the settled pressure into the last ResultSet entry,
    /// tracking the spread of raw quantities while the stored quantity is the rolling average; DAQ
    /// and tick events leave it unchanged.
    /// </summary>
    public class NOPAquireState : NOPstate
    {
        private NOPStep.ResultPoint m_ResultPoint;
        /// <summary>
        /// The first delivery update reseeds min and max, so the spread covers only updates
        /// received while in this state.
        /// </summary>
        private bool m_FirstDelValue = true;

        public NOPAquireState(NOPStep.NOPDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "MeasurePressure";
            m_data = dataSet;
            ConstructMeasurePressureState();
        }

        public override NOPstate StartSeq()
        {
            return this;
        }

        public override NOPstate StopSeq()
        {
            m_data.Error = BaseStep.ErrorType.UserStop;
            return new NOPEndState(m_data);
        }
        public override NOPstate NewDAQData()
        {
            return this;
        }

        public override NOPstate NewDeliveryData()
        {
            // Rail pressure is taken on each delivery update, so the stored value matches the last
            // sample of the point.
            m_ResultPoint.RailPressure = m_data.daq.AvRailPressure * m_data.ManDataSet.IntensifierRatio.GetValueAs(H.Fraction.Units.scalar);
            
            if (m_FirstDelValue)
            {
                m_ResultPoint.MaxQuantity = m_data.daq.Quantity;
                m_ResultPoint.MinQuantity = m_data.daq.Quantity; 
            }
            m_FirstDelValue = false;
            
            // Min and max follow the raw Quantity, while the point's Quantity below holds
            // AvQuantity.
            if (m_ResultPoint.MaxQuantity < m_data.daq.Quantity)
            {
                m_ResultPoint.MaxQuantity = m_data.daq.Quantity;
            }

            if (m_ResultPoint.MinQuantity > m_data.daq.Quantity)
            {
                m_ResultPoint.MinQuantity = m_data.daq.Quantity;

            }
 
            m_ResultPoint.Quantity = m_data.daq.AvQuantity;
    
            // The decision is made on the update that brings the count to zero: with a SampleCount
            // of 10, on the tenth update.
            m_data.SampleCountRemaining -= new H.Natural(1.0);
            if (m_data.SampleCountRemaining > new H.Natural(0.0))
                return this;

            // Example: a max of 10.4 and a min of 9.8 give a spread of 0.6 mm3/st, above the
            // default 0.5, so the run ends with DelVariance; a spread equal to the limit goes on.
            if (m_ResultPoint.MaxQuantity - m_ResultPoint.MinQuantity > m_data.QuantityVariance)
            {
                m_data.Error = BaseStep.ErrorType.DelVariance;
                return new NOPEndState(m_data);
            }

            return new NOPCalNewPressureState(m_data);
         }

        public override NOPstate SystemError()
        {
            m_data.Error = BaseStep.ErrorType.Interlock;
            return new NOPEndState(m_data);
        }
        public override NOPstate TimeStep()
        {
            return this;
        }

        private void ConstructMeasurePressureState()
        {
            m_data.SampleCountRemaining = m_data.SampleCount;

            // Needs a non-empty ResultSet; ResultPoint is a class, so writes through m_ResultPoint
            // land in the list entry itself.
            m_ResultPoint = m_data.ResultSet[m_data.ResultSet.Count - 1];
         
            // Resetting the delivery rolling average keeps AvQuantity from mixing in readings
            // taken at the previous pressure.
            m_data.daq.ResetDeliveryRollingAv();
            m_ResultPoint.MaxQuantity = m_data.daq.Quantity;
            m_ResultPoint.MinQuantity = m_data.daq.Quantity; 
       }

    }

    /// <summary>
    /// Chooses the next state in its constructor and keeps it in myExit. The next DAQ, delivery or
    /// tick event moves there, while stop and system error still take priority. When NOPEndState is
    /// chosen, it has already set IsFinished, but it reports only on the event after the one that
    /// reaches it.
    /// </summary>
    public class NOPCalNewPressureState : NOPstate
    {
        private NOPStep.ResultPoint m_ResultPoint;
        private NOPstate myExit;

        public NOPCalNewPressureState(NOPStep.NOPDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "AnalyseValues";
            m_data = dataSet;
            ConstructAnalyseValuesState();
        }

        public override NOPstate StartSeq()
        {
            return this;
        }

        public override NOPstate StopSeq()
        {
            m_data.Error = BaseStep.ErrorType.UserStop;
            return new NOPEndState(m_data);
        }
        public override NOPstate NewDAQData()
        {
            return myExit;
        }

        public override NOPstate NewDeliveryData()
        {
            return myExit;
        }
        public override NOPstate TimeStep()
        {
            return myExit;
        }
        public override NOPstate SystemError()
        {
            m_data.Error = BaseStep.ErrorType.Interlock;
            return new NOPEndState(m_data);
        }
        private void ConstructAnalyseValuesState()
        {
            m_ResultPoint = m_data.ResultSet[m_data.ResultSet.Count - 1];
            // Counted before any branch, so the first point and the point that ends the search are
            // both included.
            m_data.NumOfPointsMeasured++;

            // The first point serves only as the reference for later slopes; the demand drops by
            // the full maximum decrement (70 bar by default) and a second point is measured.
            if (m_data.ResultSet.Count == 1)
            {
                m_data.PressureDmnd -= m_data.PressureMaxDecrement;  //max reduce because first test makes no sense
                myExit = new NOPSetPressureState(m_data);
                return;
            }
            // A delivery of 0.2 mm3/st or below ends the search, passing only with enough points.
            // With the default minimum of 5, a fifth point that reaches the threshold passes,
            // while a fourth fails with MinTestPoints.
            if (m_ResultPoint.Quantity <= new H.Delivery(0.2, +0.0, H.Delivery.Units.mm3perst))
            {
               if (m_data.ResultSet.Count >= m_data.MinNumberOfPoints.GetValueAs(H.Natural.Units.count))
               {
                    m_data.daq.SetToDefault();
                    myExit = new NOPEndState(m_data);
                    return;
               }

                m_data.Error = BaseStep.ErrorType.MinTestPoints;
                myExit = new NOPEndState(m_data);
                return;
            }

            
            // Stored before the minimum check, so an end with MinPressureDmnd leaves the too-low
            // demand in the data set.
            m_data.PressureDmnd = CalNewPressureDmnd();

            if (m_data.PressureDmnd < m_data.MinPressureDmnd)
            {
                m_data.Error = BaseStep.ErrorType.MinPressureDmnd;
                myExit = new NOPEndState(m_data);
                return;
            }

            myExit = new NOPSetPressureState(m_data);
        }
        

        /// <summary>
        /// Returns the next, lower demand. If delivery did not drop between the last two points, it
        /// steps by the minimum decrement. Otherwise it takes the slope from the first point to the
        /// last and divides it by the intensifier ratio to undo the scaling applied when rail
        /// pressures were recorded. It multiplies that by the last delivery reduced by
        /// DelTargetAdjustment and clamps the product to the decrement range.
        /// </summary>
        private H.Pressure CalNewPressureDmnd()
        {
            
            //two resultPoints form a slope
            // we search for a point on this slope where the delivery is in the appropriate region

            if (m_data.ResultSet[m_data.ResultSet.Count - 1].Quantity >= m_data.ResultSet[m_data.ResultSet.Count - 2].Quantity)
            {
                // Equal deliveries take this path too, so a flat reading still lowers the demand
                // by MinDecrement.
                return (m_data.PressureDmnd - m_data.PressureMinDecrement);
            }

            //reduction has to be within one section
            //elements of gradient
            double aPressure2 =  m_data.ResultSet[m_data.ResultSet.Count - 1].RailPressure.GetValueAs(H.Pressure.Units.bar);   //actual rail Pressure
            double aPressure1 = m_data.ResultSet[0].RailPressure.GetValueAs(H.Pressure.Units.bar);                              //first rail Pressure

            double aEdelivery2 = m_data.ResultSet[m_data.ResultSet.Count - 1].Quantity.GetValueAs(H.Delivery.Units.mm3perst);        //actual delivery
            double aEdelivery1 = m_data.ResultSet[0].Quantity.GetValueAs(H.Delivery.Units.mm3perst);                                 //first delivery

            // Example: a first point at 1000 bar and 20 mm3/st and a last point at 800 bar and 10
            // give (800-1000)/(10-20) = 20 bar per mm3/st; an intensifier ratio of 2 makes it 10.
            double aGradient = (aPressure2 - aPressure1)/(aEdelivery2 - aEdelivery1); // pressure per delivery Units
            aGradient /= m_data.ManDataSet.IntensifierRatio.GetValueAs(H.Fraction.Units.scalar);

            // Continuing the example with a target fraction of 0.5, the limit is 10 - 10*0.5 = 5,
            // so the change below is 5*10 = 50 bar.
            double aEdeliveryLim = aEdelivery2 - aEdelivery2 * (m_data.DelTargetAdjustment.GetValueAs(H.Fraction.Units.scalar));


            H.Pressure aPressureChange =  new H.Pressure(aEdeliveryLim * aGradient,H.Pressure.Units.bar);

            ((H.TxtFile)m_data.LogStepData).Write(string.Format("{0} {1} {2} {3} {4} {5} {6}", aPressure2, aPressure1, aEdelivery2, aEdelivery1, aGradient, aEdeliveryLim, aPressureChange.ToString()));
            
            // A change above MaxDecrement (70 bar by default) is cut down to it; the 50 bar of the
            // example stays as it is.
            if (aPressureChange > m_data.PressureMaxDecrement)   // maxdecrement is the max allowed increment between the tests
                aPressureChange = m_data.PressureMaxDecrement;
            
            // A change below MinDecrement, including a negative one from a rising slope, is raised
            // to it, so each step lowers the demand by at least MinDecrement.
            if (aPressureChange < m_data.PressureMinDecrement)
                aPressureChange = m_data.PressureMinDecrement;
            
            ((H.TxtFile)m_data.LogStepData).Write(string.Format("{0}", (m_data.PressureDmnd - aPressureChange).ToString()));
            return m_data.PressureDmnd - aPressureChange;
        }
    }

    /// <summary>
    /// Terminal state: creating it resets the DAQ to defaults and marks the data set finished. The
    /// next DAQ, delivery, tick or system-error event calls ReportInfo and moves to idle, while
    /// start and stop leave it unchanged.
    /// </summary>
    public class NOPEndState : NOPstate
    {

        private NOPstate myExit;
        public NOPEndState(NOPStep.NOPDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "End";
            ConstructConclusionState();
            // Must be set before ReportInfo runs, since ReportProgress tears down and reports a
            // result only when IsFinished is true.
            m_data.IsFinished = true;
            myExit = new NOPidleState(m_data);
                      
        }

        public override NOPstate StartSeq()
        {
            return this;
        }

        public override NOPstate StopSeq()
        {
            return this;
        }
        public override NOPstate NewDAQData()
        {
            if (m_data.ReportInfo != null)
                m_data.ReportInfo();
            return myExit;
        }
        
        public override NOPstate NewDeliveryData()
        {
            if (m_data.ReportInfo != null)
                m_data.ReportInfo();
            return myExit;
        }
        public override NOPstate SystemError()
        {
            if (m_data.ReportInfo != null)
                m_data.ReportInfo();
            return myExit;
        }
        
        
        public override NOPstate TimeStep()
        {
            if (m_data.ReportInfo != null)
                m_data.ReportInfo();
            return myExit;
        }

        private void ConstructConclusionState()
        {
            m_data.daq.SetToDefault();
        }
  
    }

    /// <summary>
    /// Test step holding the NOP settings, limits and results. It owns the working data set and
    /// current state, and routes DAQ and timer events into the state machine between Prepare_NOP
    /// and Teardown_NOP.
    /// </summary>
    public class NOPStep : BaseStep
    {
        /// <summary>
        /// Node names appended to block addresses to reach the settings and the indexed result
        /// points in the XML file.
        /// </summary>
        private const string N_Pressure = "Pressure";
        private const string N_Quantity = "Quantity";
        private const string N_DataPoint = "DataPoint";
        private const string N_StepError = "StepError";
        private const string N_Settings = "Settings";
        private const string N_MaxDecrement = "MaxDecrement";
        private const string N_MinDecrement = "MinDecrement";
        private const string N_MinPressureDmnd = "MinPressureDmnd";
        private const string N_PressureTol = "PressureTol";
        private const string N_MinTestPoints = "MinTestPoints";
        private const string N_DelVariance = "DelVariance";
        private const string N_DelIntervalTarget = "DelIntervalTarget";
        

        public NOPStep():base()
        {
            Construct_NOPTest();
        }

        private List<ResultPoint> m_ResultSet;

        public override string StepTypeID
        {
            get { return "NOP"; }
        }

        public uint NumOfPointsMeasured
        {
            get { return _workingDataSet.NumOfPointsMeasured; }
        }
        public List<ResultPoint> ResultSet
        {
            get { return m_ResultSet; }
        }


        /// <summary>
        /// Defaults are used until Load replaces them; Prepare_NOP copies them into the data set at
        /// the start of each run.
        /// </summary>
        private H.Pressure m_MaxDecrement = new H.Pressure(70.0, H.Pressure.Units.bar);       
        private H.Pressure m_MinDecrement = new H.Pressure(5.0, H.Pressure.Units.bar);       
        private H.Pressure m_MinPressureDmnd = new H.Pressure(50, H.Pressure.Units.bar);     
        private H.Pressure m_PressureTol = new H.Pressure(5.0, H.Pressure.Units.bar);
        private H.Natural m_MinPoints = new H.Natural(5.0);
        private H.Delivery m_DelVariance = new H.Delivery(0.5, +0.0, H.Delivery.Units.mm3perst);
        private H.Fraction m_DelIntervalTarget = new H.Fraction(50.0, H.Fraction.Units.percentage);
        /// <summary>
        /// Neither read by Load nor written by Store, so it keeps its value of 50 in every run.
        /// </summary>
        private H.Natural m_NumOfShotst = new H.Natural(50.0, H.Natural.Units.count);

        /// <summary>
        /// The setter keeps the working and base demand equal; during a run the states change only
        /// the working value, and Teardown_NOP copies the base value back.
        /// </summary>
        public override H.Pressure PressureDemand
        {
            get
            {
                return _workingDataSet.PressureDmnd;
            }
            set
            {
                _workingDataSet.PressureDmnd = value;
                base.PressureDemand = value;
            }
        }

        private HTX.StepLimit<H.Pressure> m_NOPPressureLimit = new HTX.StepLimit<H.Pressure>("Pressure");
        public HTX.StepLimit<H.Pressure> NOPPressureLimit
        {
            get
            {
                return m_NOPPressureLimit;
            }
            set
            {
                m_NOPPressureLimit = value;
            }
        }

        private HTX.StepLimit<H.Delivery> m_NOPQuantityLimit = new HTX.StepLimit<H.Delivery>("Quantity");
        public HTX.StepLimit<H.Delivery> NOPQuantityLimit
        {
            get
            {
                return m_NOPQuantityLimit;
            }
            set
            {
                m_NOPQuantityLimit = value;
            }
        }



        private HTX.StepResult<H.Pressure> m_NOPPressureMeasured = new HTX.StepResult<H.Pressure>("Pressure");
        public H.Pressure NOPPressureMeasured
        {
            get { return m_NOPPressureMeasured.Value; }
        }
        public H.TestResultState NOPPressureMeasuredStatus
        {
            get
            { return m_NOPPressureMeasured.Status; }
            set
            { m_NOPPressureMeasured.Status = value; }
        }

        private HTX.StepResult<H.Delivery> m_NOPQuantityMeasured = new HTX.StepResult<H.Delivery>("Quantity");
        public H.Delivery NOPQuantityMeasured
        {
            get { return m_NOPQuantityMeasured.Value; }
        }
        public H.TestResultState NOPQuantityMeasuredStatus
        {
            get
            { return m_NOPQuantityMeasured.Status; }
            set
            { m_NOPQuantityMeasured.Status = value; }
        }


        //Load the data from xml file
        public override bool Load(H.XmlDatFile xfile, string segAddr)
        {
            // Settings are read whatever the base load returns; the pressure limit loads only if
            // the base succeeded, and the quantity limit only if the pressure limit did too. The
            // method returns true in every case.
            bool bOk = base.Load(xfile, segAddr);

            string bAddr = H.BlockAddr.Combine(segAddr, N_Settings);

            m_MaxDecrement = xfile.GetValue<H.Pressure>(bAddr + N_MaxDecrement);                          
            m_MinDecrement = xfile.GetValue<H.Pressure>(bAddr + N_MinDecrement);
            m_MinPressureDmnd = xfile.GetValue<H.Pressure>(bAddr+ N_MinPressureDmnd );
            m_PressureTol = xfile.GetValue<H.Pressure>(bAddr+ N_PressureTol);
            m_MinPoints = xfile.GetValue<H.Natural>(bAddr + N_MinTestPoints);
            m_DelVariance = xfile.GetValue<H.Delivery>(bAddr + N_DelVariance);
            m_DelIntervalTarget = xfile.GetValue<H.Fraction>(bAddr + N_DelIntervalTarget);

        
            if (bOk && m_NOPPressureLimit.Load(xfile, segAddr))
                m_NOPQuantityLimit.Load(xfile, segAddr);

            // Rebuilding gives ResultSet a new empty list, resets the state to idle and takes the
            // demand from the freshly loaded base value.
            Construct_NOPTest();

            return true;
        }

        //Save the data to the xml file
        public override bool Store(H.XmlDatFile xfile, string segAddr)
        {
            // Same order as Load: the quantity limit is stored only if both the base and the
            // pressure limit stored successfully.
            bool bOk = base.Store(xfile, segAddr);

            string bAddr = H.BlockAddr.Combine(segAddr, N_Settings);


            xfile.SetValue(bAddr + N_MaxDecrement, m_MaxDecrement.ToStringTagId(0));
            xfile.SetValue(bAddr + N_MinDecrement, m_MinDecrement.ToStringTagId(0));
            xfile.SetValue(bAddr + N_MinPressureDmnd, m_MinPressureDmnd.ToStringTagId(0));
            xfile.SetValue(bAddr + N_PressureTol, m_PressureTol.ToStringTagId(0));
            xfile.SetValue(bAddr + N_MinTestPoints, m_MinPoints.ToStringTagId(0));
            // DelVariance is written with 2 as the ToStringTagId argument, the other settings with
            // 0.
            xfile.SetValue(bAddr + N_DelVariance, m_DelVariance.ToStringTagId(2));
            xfile.SetValue(bAddr + N_DelIntervalTarget, m_DelIntervalTarget.ToStringTagId(0));
            
            if (bOk && m_NOPPressureLimit.Store(xfile, segAddr))
                m_NOPQuantityLimit.Store(xfile, segAddr);
            return true;
        }

        //Read the result file
        public override bool LoadResults(H.XmlDatFile xfile, string segAddr)
        {
            bool bOk = base.LoadResults(xfile, segAddr);

            string indexedaddr;
            string baddr = H.BlockAddr.Combine(segAddr, "Results");

            // The points in the file replace those held.
            m_ResultSet.Clear();
            // Points are numbered from 1 in the file, hence the i + 1 index below.
            int points = xfile.NumberOfNodesByPath(baddr + N_DataPoint);
            for (int i = 0; i < points; i++)
            {
                indexedaddr = H.BlockAddr.Indexed(baddr,
                                                  N_DataPoint,
                                                  i + 1);
                ResultPoint aResultPoint = new ResultPoint();
                // These zero values are overwritten by the file values read just after.
                aResultPoint.RailPressure = new H.Pressure(0);
                aResultPoint.Quantity = new H.Delivery(0);
                aResultPoint.RailPressure = xfile.GetValue<H.Pressure>(
                    indexedaddr + N_Pressure);
                aResultPoint.Quantity = xfile.GetValue<H.Delivery>(
                    indexedaddr + N_Quantity);

                m_ResultSet.Add(aResultPoint);
                                               
            }

            // Each load runs only while bOk still holds, so a failed base read skips both measured
            // values.
            bOk = bOk && m_NOPPressureMeasured.Load(xfile, segAddr);
            bOk = bOk && m_NOPQuantityMeasured.Load(xfile, segAddr);

            return true;
        }

        //Write the result file
        public override bool StoreResults(H.XmlDatFile xfile, string segAddr)
        {
            bool bOk = base.StoreResults(xfile, segAddr);

            string indexedaddr;
            string baddr = H.BlockAddr.Combine(segAddr, "Results");
            H.Pressure aDispPressure;

            for (int i = 0; i < m_ResultSet.Count; i++)
            {
                indexedaddr = H.BlockAddr.Indexed(baddr, N_DataPoint, i + 1);

                // Pressure is written in bar and delivery in mm3/st, converted with the same
                // arguments used for the measured values further down.
                xfile.SetValue(indexedaddr + N_Pressure,
                               new H.Pressure(m_ResultSet[i].RailPressure.GetValueAs(H.Pressure.Units.bar,0)).ToStringTagId());
                xfile.SetValue(indexedaddr + N_Quantity,
                               new H.Delivery(m_ResultSet[i].Quantity.GetValueAs(H.Delivery.Units.mm3perst,2)).ToStringTagId());
             }


            // The in-memory measured values are replaced by their converted and rounded forms, so
            // NOPPressureMeasured and NOPQuantityMeasured read differently after a save.
            aDispPressure  = new H.Pressure(m_NOPPressureMeasured.Value.GetValueAs(H.Pressure.Units.bar,0));
            m_NOPPressureMeasured.Value = aDispPressure;
            bOk = bOk && m_NOPPressureMeasured.Store(xfile, segAddr);

            m_NOPQuantityMeasured.Value = m_NOPQuantityMeasured.Value.RoundedTo(2);
            bOk = bOk && m_NOPQuantityMeasured.Store(xfile, segAddr);

            return true;
        }

        public bool IsActive
        {
            get { return m_IsActive; }
        }

        private bool m_IsActive;
        /// <summary>
        /// The session must be set before events arrive, because ReportProgress calls it.
        /// Prepare_NOP already starts the sequence, so the StartSeq here goes to whichever state
        /// that returned.
        /// </summary>
        public override bool Execute(HTX.aTestSession tsn)
        {
            session = tsn;
            base.Execute(tsn);
            Prepare_NOP();
            _NOPState = _NOPState.StartSeq();
            m_IsActive = true;
            return true;
        }
        /// <summary>
        /// In the running states shown, this moves to NOPEndState with UserStop; teardown and
        /// reporting wait for the next event.
        /// </summary>
        public override bool Stop()
        {
            _NOPState = _NOPState.StopSeq();
            return true;
        }
        public override string DelayRemaining
        {
            get { return _workingDataSet.DelayTimeRemaining.ToString(); }
        }

        public override string CurrentDAQCount
        {
            get { return _workingDataSet.SampleCountRemaining.ToString(); }
        }

        public string StateName
        {
            get { return _NOPState.Name; }
        }

        public bool Completed
        {
            get { return _workingDataSet.IsFinished; }
        }

        public H.Time NOPDelayRemaining
        {
            get { return _workingDataSet.DelayTimeRemaining; }
        }
        public H.Natural NOPSampleCountRemaining
        {
            get { return _workingDataSet.SampleCountRemaining; }
        }
        public BaseStep.ErrorType Error
        {
            get { return _workingDataSet.Error; }
        }
        /// <summary>
        /// One measured point: rail pressure scaled by the intensifier ratio, the averaged
        /// quantity, and the min and max raw quantity seen while sampling.
        /// </summary>
        public class ResultPoint
        {
            public H.Pressure RailPressuredmnd = new H.Pressure(0);
            public H.Pressure RailPressure = new H.Pressure(0);
            public H.Delivery Quantity = new H.Delivery(0);
            public H.Delivery MaxQuantity = new H.Delivery(0);
            public H.Delivery MinQuantity = new H.Delivery(0);
        }

        /// <summary>
        /// Callback signature used by NOPEndState to hand control back to the step.
        /// </summary>
        public delegate void StateReportFn();

        /// <summary>
        /// Shared by reference between NOPStep and every state. The states read the settings and
        /// write demand, counters, error and IsFinished, so each new state continues from what the
        /// previous one left.
        /// </summary>
        public class NOPDataSet
        {
            public StateReportFn ReportInfo;
            public Boolean IsFinished;
            public H.TestResultState OverallResult;
            public DAQ daq;
            /// <summary>
            /// The same list object as m_ResultSet, so results written by the states are visible
            /// through NOPStep.ResultSet.
            /// </summary>
            public List<ResultPoint> ResultSet;
            public ManufacturerData ManDataSet;
 
            public H.Pressure PressureDmnd;
            public H.Pressure PressureMaxDecrement;
            public H.Pressure PressureMinDecrement;
            public H.Pressure MinPressureDmnd;

            public H.EventRate SpeedDmnd;
            public H.Time PulseWidthDmnd;
            public H.Time DelayTime;
            public H.Time DelayTimeRemaining;
            public H.Natural MinNumberOfPoints;
            public H.Delivery QuantityVariance;
            public H.Pressure PressureTolerance;
            public UInt32 NumOfPointsMeasured;
            public H.Fraction DelTargetAdjustment;
            public H.Natural NumOfShotst;
            public H.Natural SampleCount;
            public H.Natural SampleCountRemaining;

            public H.TimeStampLog LogStepData;
            public ErrorType Error;
            

        }

        private NOPDataSet _workingDataSet;
        /// <summary>
        /// Current state; every event method replaces it with the state the handler returns.
        /// </summary>
        private NOPstate _NOPState;

        /// <summary>
        /// Builds a new data set and result list and resets to idle, leaving only the pressure
        /// demand editable; event hooks are added later, in Prepare_NOP.
        /// </summary>
        private void Construct_NOPTest()
        {
            _workingDataSet = new NOPDataSet();
            m_ResultSet = new List<ResultPoint>();

            _workingDataSet.ResultSet = m_ResultSet;
            _workingDataSet.ReportInfo = new StateReportFn(ReportProgress);
            _workingDataSet.PressureDmnd = base.PressureDemand;
            _workingDataSet.daq = DAQ.Instance();

            _NOPState = new NOPidleState(_workingDataSet);

            m_DAQDmndAllowEdit = false;
            m_DelayDmndAllowEdit = false;
            m_PressureDmndAllowEdit = true;
            m_PulseWidthDmndAllowEdit = false;
            m_SpeedDmndAllowEdit = false;
        }
        private void Prepare_NOP()
        {
            m_ResultSet.Clear();

            // The log is created once per run and closed and cleared in Teardown_NOP, so the next
            // run opens it again.
            if (_workingDataSet.LogStepData == null)
            {
                _workingDataSet.LogStepData = new H.TimeStampLog(System.IO.Path.Combine(ProgEnviron.LogFilesPath, "NOP.log"));
            }
            // m_ResultSet is cleared in place above, and reassigning it here keeps the data set on
            // the same list after Load has replaced it.
            _workingDataSet.ResultSet = m_ResultSet; 
            _workingDataSet.ManDataSet = ManDataSet;
            _workingDataSet.IsFinished = false;
            _workingDataSet.SpeedDmnd = SpeedDemand;
            _workingDataSet.PulseWidthDmnd = PulseWidthDemand;
            _workingDataSet.PressureDmnd = base.PressureDemand;
            _workingDataSet.SampleCount = DAQCount;
            _workingDataSet.DelayTime = DurationDemand;
            _workingDataSet.PressureMaxDecrement = m_MaxDecrement;
            _workingDataSet.PressureMinDecrement = m_MinDecrement;
            _workingDataSet.MinPressureDmnd = m_MinPressureDmnd;
            _workingDataSet.QuantityVariance = m_DelVariance;
            _workingDataSet.PressureTolerance = m_PressureTol;
            _workingDataSet.MinNumberOfPoints = m_MinPoints;
            _workingDataSet.DelTargetAdjustment = m_DelIntervalTarget;
            _workingDataSet.NumOfShotst = m_NumOfShotst;

            // The point counter and error are reset for each run, so values from a previous run
            // never carry over.
            _workingDataSet.NumOfPointsMeasured = 0;
            _workingDataSet.Error = BaseStep.ErrorType.NoError;


            // Each of these four hooks is removed in Teardown_NOP; a second Prepare_NOP without a
            // teardown in between would register the handlers again and each event would advance
            // the state twice.
            H.AppControl.AtOneSecond(TimeStep);
            daq.OnDAQUpDated += NewDAQData;
            daq.OnQuantityUpDated+= NewDeliveryData;
            daq.OnSystemError += SystemError;
            
            // The run always starts from a new idle state, whatever state the previous run ended
            // in.
            _NOPState = new NOPidleState(_workingDataSet);
            _NOPState = _NOPState.StartSeq();            
        }

        public void StartSeq()
        {
            _NOPState = _NOPState.StartSeq();
        }

        public void StopSeq()
        {
            _NOPState = _NOPState.StopSeq();
        }

        public void NewDAQData()
        {
           _NOPState = _NOPState.NewDAQData();
        }

        public void NewDeliveryData()
        {
            _NOPState = _NOPState.NewDeliveryData();
        }

        public void TimeStep()
        {
            _NOPState = _NOPState.TimeStep();
        }
        public void SystemError()
        {
            _NOPState = _NOPState.SystemError();
        }

        /// <summary>
        /// Closes and clears the log, restores the base demand changed by the search, and unhooks
        /// the events added in Prepare_NOP.
        /// </summary>
        private void Teardown_NOP()
        {
            ((H.TxtFile)_workingDataSet.LogStepData).Close();
            _workingDataSet.LogStepData = null;
            _workingDataSet.PressureDmnd = base.PressureDemand;

            daq.OnDAQUpDated -= NewDAQData;
            daq.OnQuantityUpDated -= NewDeliveryData;
            H.AppControl.NotOneSecond(TimeStep);
            daq.OnSystemError -= SystemError;
        }

        /// <summary>
        /// Called through ReportInfo from NOPEndState, so in the shown flow IsFinished is already
        /// true when it runs.
        /// </summary>
        private void ReportProgress()
        {
            // Error code and text are refreshed on every report, including reports made while the
            // step is still running, before the session is told of an error. The text is the enum
            // name prefixed with "@".
            this.m_ErrorType = _workingDataSet.Error;
            this.m_ErrorCode.Value = (UInt16)Convert.ToUInt16(_workingDataSet.Error);
            this.m_ErrorTxt.Value = "@" + Enum.GetName(typeof(ErrorType), 
                                                       Convert.ToInt16(_workingDataSet.Error));

            if (_workingDataSet.IsFinished)
            {
                Teardown_NOP();
                m_IsActive = false;
                // A step that ends in error fails; otherwise its results are judged against their limits.
                StepStatus = (_workingDataSet.Error == ErrorType.NoError) ? H.TestResultState.Passed : H.TestResultState.Failed;
                
                if (_workingDataSet.Error != ErrorType.NoError)
                {
                    
                    bool handled = false;

                    // Interlock reports the error and halts the whole test; any other error
                    // reports it and completes only this step.
                    if (_workingDataSet.Error == ErrorType.Interlock) 
                    {
   
                        session.onStepError(ref handled, ErrorTxt);
                        session.onTestHalt();
                    }
                    else
                    {
                        session.onStepError(ref handled, ErrorTxt);
                        session.onStepComplete();
                    }
                }
                else
                {
                    // On the success path the last point is the one whose delivery fell to 0.2
                    // mm3/st or below, so the second-last point is the last one above that
                    // threshold and becomes the measured result.
                    if (ResultSet.Count >=2)
                    {
                        m_NOPQuantityMeasured.Value = _workingDataSet.ResultSet[ResultSet.Count - 2].Quantity;
                        m_NOPPressureMeasured.Value = _workingDataSet.ResultSet[ResultSet.Count - 2].RailPressure;
                        Judge(m_NOPPressureMeasured, m_NOPPressureLimit);
                        Judge(m_NOPQuantityMeasured, m_NOPQuantityLimit);
                    }

                    session.onStepComplete();
                }

            }
            else
            {
                // Progress is always reported as 100 percent.
                float d = (100.0f);
                session.onReportProgress(d, d.ToString());
            }
        }




    }

/// <summary>
/// Base of the MDP state machine: each event method returns the state to use next, and all states
/// share one MDPStep.MDPDataSet. The name reads Invalid until a derived constructor sets it.
/// </summary>
public abstract class MDPstate
{
    protected string m_StateName;
    protected MDPStep.MDPDataSet m_data;

    public abstract MDPstate StartSeq();
    public abstract MDPstate StopSeq();
    public abstract MDPstate NewDAQData();
    public abstract MDPstate NewDeliveryData();
    public abstract MDPstate TimeStep();
    public abstract MDPstate SystemError();  


    public string Name
    {
        get { return m_StateName; }
    }

    public MDPstate(MDPStep.MDPDataSet dataSet)
    {
        m_StateName = "Invalid";
        m_data = dataSet;
    }
}

/// <summary>
/// Waiting state of the MDP machine; only StartSeq leaves it, and every other event keeps it.
/// </summary>
public class MDPidleState : MDPstate
{
    public MDPidleState(MDPStep.MDPDataSet dataSet)
        : base(dataSet)
    {
        m_StateName = "Idle";
        m_data = dataSet;
        ConstructIdleState();
    }

    /// <summary>
    /// Sends the manufacturer settings and shot count to the DAQ, resets its rolling average and
    /// clears the error before moving to the set-pressure state.
    /// </summary>
    public override MDPstate StartSeq()
    {
        m_data.daq.SendTPlanSettings(m_data.ManDataSet);
        m_data.daq.SetMUNumOfShotst(m_data.NumOfShotst);
        m_data.daq.ResetDAQRollingAv();
        m_data.Error = BaseStep.ErrorType.NoError;
        return new MDPSetPressureState(m_data);
    }
    public override MDPstate StopSeq()
    {
        return this;
    }
    public override MDPstate NewDAQData()
    {
        return this;
    }

    public override MDPstate NewDeliveryData()
    {
        return this;
    }
    public override MDPstate TimeStep()
    {
        return this;
    }

    public override MDPstate SystemError()
    {
        return this;
    }

    /// <summary>
    /// Resets the remaining counters to their full values, so status reads show a complete delay
    /// and sample count before a run starts.
    /// </summary>
    private void ConstructIdleState()
    {
        m_data.SampleCountRemaining = m_data.SampleCount;
        m_data.DelayTimeRemaining = m_data.DelayTime;
    }

}
}
