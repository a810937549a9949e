/*
 * Creates a list of repeating timed tasks: comms upkeep at interval 1, and image feedback and DAQ
 * data updates at interval 0.5. Callers can then turn the whole list off and on together.
 */
using Torvomex.Library;


namespace HEUI180
{
    public class HouseKeeping
    {
        readonly TimedTaskList TL;
        readonly DAQ m_Daq = DAQ.Instance();


        //Constructor
        public HouseKeeping()
        {
            try
            {
                TL = new TimedTaskList();
                TL.Add(new TimedTask(new TaskAction(COMs.MaintainComms), 1));
                TL.Add(new TimedTask(new TaskAction(COMs.ACBImageFeedback), 0.5));
                TL.Add(new TimedTask(new TaskAction(m_Daq.UpdateDaqData), 0.5));
            }
            catch (System.Exception)
            {
                //  Most like no devices found
            }
        }


        public void DisableTasks()
        {
            TL.DisableAll();
        }


        public void EnableTasks()
        {
            TL.EnableAll();
        }
    }
}
