/*
 * Runs callbacks on fixed intervals from one shared 0.1 s System.Timers clock. TimedTask pairs an
 * action with an interval in seconds, and its ITask base holds the action and an enabled flag.
 * TimedTaskList keeps a countdown of ticks for each added task. On every tick it decrements the
 * countdown of each enabled task, and when that reaches zero it reloads the countdown from the
 * task's current Interval and calls the action on the timer's thread. Add, Remove and the tick
 * handler share the entry list under a lock on it.
 */
using System;

namespace Torvomex.Library
{
    public abstract class ITask
    {
        protected TaskAction m_Task;
        protected bool m_Enabled;



        public TaskAction Action
        { get { return m_Task; } }


        public bool Enabled
        { get { return m_Enabled; } set { m_Enabled = value; } }


    }

    public class TimedTaskList
    {

        #region Constructors

        public TimedTaskList()
        {
            _TaskSet = new System.Collections.Generic.List<TaskEntry>();

            // Field initializers run before this body, so _Period is already 0.1 and the clock
            // fires every 100 ms.
            _Clock = new System.Timers.Timer(_Period * 1000.0);
            _Clock.Elapsed += new System.Timers.ElapsedEventHandler(_Clock_Elapsed);
            _Clock.Enabled = true;

        }

        #endregion Constructors




        #region Public Methods

        public void Add(TimedTask task)
        {
            TaskEntry entry = new TaskEntry();
            // A 2.5 s interval loads 25 ticks, so the first call comes about 2.5 s after Add.
            entry._Remaining = (IntervalToPeriod(task.Interval));
            entry._Task = task;
            // Add always enables the task, whatever its constructor set.
            entry._Task.Enabled = true;
            lock (_TaskSet)
                _TaskSet.Add(entry);
        }


        public void Remove(TimedTask task)
        {
            lock (_TaskSet)
                foreach (TaskEntry entry in _TaskSet)
                {
                    if (entry._Task == task)
                    {
                        // Matches by reference only. The break is needed because iterating the
                        // list further after Remove would throw.
                        _TaskSet.Remove(entry);
                        break;
                    }
                }
        }

        public TimedTask GetTask(int index)
        {
            // Any index at or past Count returns null instead of throwing.
            if (index < _TaskSet.Count)
            {
                return _TaskSet[index]._Task;
            }
            else
            {
                return null;
            }
        }


        public void EnableAll()
        {
            foreach (TaskEntry entry in _TaskSet)
            {
                entry._Task.Enabled = true;
            }
        }

        public void DisableAll()
        {
            foreach (TaskEntry entry in _TaskSet)
            {
                // A disabled task's countdown is left untouched, so re-enabling it resumes from
                // the remaining ticks.
                entry._Task.Enabled = false;
            }
        }

        #endregion Public Methods





        #region Private Methods

        void _Clock_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread from System.Timers, not the thread that calls Add or
            // Remove, so it walks a copy of the list taken under the lock they take.
            TaskEntry[] tasks;
            lock (_TaskSet)
                tasks = _TaskSet.ToArray();
            for (int iTask = 0; iTask < tasks.Length; iTask++)
            {
                if (tasks[iTask]._Task.Enabled)
                {
                    TaskEntry entry = tasks[iTask];
                    // The countdown is decremented before the test, so a count of 1 fires on the
                    // next tick.
                    if (--entry._Remaining == 0)
                    {
                        // The countdown is reloaded before the action runs, so changing Interval
                        // takes effect only from the next cycle.
                        tasks[iTask]._Remaining = IntervalToPeriod(tasks[iTask]._Task.Interval);
                        tasks[iTask]._Task.Action();
                    }
                }
            }
        }



        /// <summary>
        /// Converts seconds to the nearest whole 0.1 s tick: 2.5 s gives 25 ticks, 0.3 s gives 3,
        /// 0.04 s gives 0. A result of 0 makes the decrement wrap to UInt32.MaxValue, so such a
        /// task effectively never fires.
        /// </summary>
        private UInt32 IntervalToPeriod(double interval)
        {
            return (UInt32)Math.Round(interval / _Period);
        }



        #endregion Private Methods



        #region Private Data

        private class TaskEntry
        {
            public TimedTask _Task;
            public UInt32 _Remaining;
        }


        System.Collections.Generic.List<TaskEntry> _TaskSet;
        System.Timers.Timer _Clock;
        double _Period = 0.1;
        #endregion Private Data
    }


    /// <summary>
    /// TimedTask requires:
    /// 1) reference to a function to trigger the event; and
    /// 2) interval in seconds.
    /// </summary>
    public class TimedTask : ITask
    {
        #region Constructors

        public TimedTask(TaskAction task, double Interval)
        {
            m_Task = task;
            m_Interval = Interval;
            // Stays disabled until it is passed to TimedTaskList.Add.
            m_Enabled = false;
        }



        #endregion Constructors


        #region Public Properties

        public double Interval
        { get { return m_Interval; } set { m_Interval = value; } }


        #endregion



        private double m_Interval;

    }
}
