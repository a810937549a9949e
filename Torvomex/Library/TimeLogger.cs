/*
 * Adds up running time per name in seconds and saves it to an encrypted XML store. TimeLoggerSet
 * keeps a locked list of entries and one timer that ticks every second. Each tick adds a second to
 * every enabled item, and every StoreInterval ticks it writes that item's total under its name and
 * commits the store. Add starts an item's total from the value saved under the same name. Remove
 * and StopAll write the final totals before they drop entries.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Torvomex.Library.Crypto;

namespace Torvomex.Library
{
    public class TimeLogItem
    {
        private string  m_Name;
        private bool    m_enabled;
        /// <summary>
        /// Elapsed seconds. Total turns a value such as 3725 into 1 h 2 min 5 s.
        /// </summary>
        private int     m_Total;

        public TimeLogItem(string ItemName)
        {
            m_Name = ItemName;
            m_enabled = false;
            m_Total = 0;
        }

        public string Name
        {
            get { return m_Name; }
        }

        public TimeSpan Total
        {
            get { return new TimeSpan(0, 0, m_Total); }
        }

        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>
        /// Write-only and internal. TimeLoggerSet.Add uses it to set the starting count from
        /// storage.
        /// </summary>
        internal int InitialTotal
        {
            set { m_Total = value; }
        }

        internal virtual void Increment()
        {
            if (m_enabled)
                m_Total++;
        }
    }
    public class TimeLoggerSet
    {
        /// <summary>
        /// NextStore counts ticks down to the next write, and StoreInterval is the value it goes
        /// back to afterwards.
        /// </summary>
        private class LoggerEntry
        {
            public TimeLogItem Item;
            public int NextStore;
            public int StoreInterval;
        }

        private string      m_Storage;
        private XmlCfgCrypt m_TSF;
        private Timer       m_timer;
        private List<LoggerEntry> m_itemSet;

        public TimeLoggerSet(string filename)
        {
            m_Storage   = filename;
            m_TSF       = new XmlCfgCrypt(m_Storage, CategoryID.TIMESTORE);
            // With AutoSave off, the code calls Commit itself after it writes.
            m_TSF.AutoSave = false;

            m_itemSet   = new List<LoggerEntry>();
            m_timer     = new Timer(1.0 * 1000);
            m_timer.Enabled = false;
            m_timer.Elapsed += new ElapsedEventHandler(m_timer_Elapsed);
        }

        public void Add(TimeLogItem item, int storeAt)
        {
            lock (m_itemSet)
            {
                LoggerEntry newEntry = null;
                bool found = false;

                foreach (LoggerEntry entry in m_itemSet)
                {
                    // Names match without regard to case. A match reuses the existing entry, gives
                    // it the new item and resets its store schedule.
                    if (entry.Item.Name.ToLower() == item.Name.ToLower())
                    {
                        newEntry = entry;
                        found = true;
                    }
                }
                if (!found)
                    newEntry = new LoggerEntry();

                // Loads the saved seconds, or 0 if none are saved, and replaces any count the item
                // already had.
                item.InitialTotal = this.ReadTotal(item.Name);

                newEntry.Item = item;
                newEntry.NextStore = storeAt;
                newEntry.StoreInterval = storeAt;
                if (!found)
                    m_itemSet.Add(newEntry);
                m_timer.Enabled = true;
            }
        }

        public void Remove(TimeLogItem item)
        {
            lock (m_itemSet)
            {
                foreach (LoggerEntry entry in m_itemSet)
                {
                    if (entry.Item.Name.ToLower() == item.Name.ToLower())
                    {
                        // Writes the final total before removal. The break ends the loop right
                        // after the list changes, since foreach cannot continue over a list that
                        // was changed.
                        WriteTotal(entry.Item.Name, Convert.ToInt32(entry.Item.Total.TotalSeconds));
                        m_itemSet.Remove(entry);
                        break;
                    }
                }

                // The timer only stops once no entries are left.
                if (m_itemSet.Count <= 0)
                    m_timer.Enabled = false;
            }
        }

        public void StopAll()
        {
            lock (m_itemSet)
            {
                // Loops over a copy, so entries can be removed from the list inside the loop.
                foreach (LoggerEntry entry in m_itemSet.ToArray())
                {
                    entry.Item.Enabled = false;
                    WriteTotal(entry.Item.Name, Convert.ToInt32(entry.Item.Total.TotalSeconds));
                    m_TSF.Commit();
                    m_itemSet.Remove(entry);
                }
                m_TSF.Commit();
            }
        }

        #region

        private void m_timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread pool thread. The lock keeps it from overlapping Add, Remove and
            // StopAll.
            lock (m_itemSet)
            {
                bool writeSave = false;

                foreach (LoggerEntry entry in m_itemSet)
                {
                    if (entry.Item.Enabled)
                    {
                        entry.Item.Increment();
                        // Example with storeAt 3: NextStore goes 2, 1, 0, so every third enabled
                        // tick writes the total and resets NextStore to 3. With storeAt 0 or less,
                        // every tick writes.
                        if (entry.NextStore > 0)
                            entry.NextStore--;

                        if (entry.NextStore <= 0)
                        {
                            entry.NextStore = entry.StoreInterval;
                            WriteTotal(entry.Item.Name, Convert.ToInt32(entry.Item.Total.TotalSeconds));
                            writeSave = true;
                        }
                    }
                }

                // One Commit per tick covers every entry written during that tick.
                if (writeSave)
                {
                    m_TSF.Commit();
                }
            }
        }

        private int ReadTotal(string Id)
        {
            return m_TSF.GetValue<int>(Id, 0);
        }

        private void WriteTotal(string Id, int value)
        {
            m_TSF.SetValue(Id, value.ToString());
        }
    }
    #endregion
}
