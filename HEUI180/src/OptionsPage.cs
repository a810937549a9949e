using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using Torvomex.Library;
using Torvomex.Library.ThunderUI;
using Torvomex.Library.ThunderUI.IconSets;

namespace HEUI180
{
    /// <summary>
    /// Title       : OptionsPage.cs
    /// 
    /// Description : Edits the machine settings loaded at start-up: Machineinfo, MachineLimits and
    ///               PressureControlData. Save stores each through its StoreData and sends the
    ///               control parameters to the board. Each value is shown as the text its file
    ///               holds (e.g. "15 @Mins"); a pair of limits has a row for each bound.
    /// </summary>
    public partial class OptionsPage : TouchPage
    {
        private const int Btn_Previous = 1;
        private const int Btn_Save = 7;

        /// <summary>
        /// The settings classes whose public static properties are listed, in this order.
        /// </summary>
        private static readonly Type[] m_SettingsClasses = { typeof(Machineinfo), typeof(MachineLimits), typeof(PressureControlData) };

        private DAQ m_Daq = DAQ.Instance();
        private bool m_DisplayEdited;

        #region Constructor

        public OptionsPage()
        {
            InitializeComponent();

            PageName = "Options";
            PageLabel = Localise.Translate("@Options");
            this.Enabled = false;
            this.EnabledChanged += new EventHandler(Page_EnabledChanged);
        }

        #endregion Constructor

        #region Overrides

        private void Page_EnabledChanged(object sender, EventArgs e)
        {
            if (Enabled)
            {
                IconFnKeys.UndefineAll();
                IconFnKeys.DefineKey(Btn_Previous, BackIcon.CmdSet, IconFnKeys.State.Enabled, PrevScreenAction);
                IconFnKeys.DefineKey(Btn_Save, SaveIcon.CmdSet, IconFnKeys.State.Disabled, SaveAction);

                // The grid is reloaded on each visit, so it shows what is in force now.
                ShowSettings();
                m_DisplayEdited = false;
                SetPageState();
            }
        }

        public override void RefreshData()
        {
            SetPageState();
        }

        #endregion Overrides

        #region Button Actions

        private void PrevScreenAction()
        {
            if (GetActivePage() != PreviousPage)
            {
                BackToPreviousPage();
            }
        }

        /// <summary>
        /// Reads every row back, and only when all of them parse sets the settings, stores the three
        /// files and, with the board connected, sends it the control parameters.
        /// </summary>
        private void SaveAction()
        {
            List<KeyValuePair<PropertyInfo, object>> settings = new List<KeyValuePair<PropertyInfo, object>>();
            try
            {
                for (int row = 0; row < dspSettings.Rows.Count; row++)
                {
                    PropertyInfo item = (PropertyInfo)dspSettings.Rows[row].Tag;
                    object value = item.GetValue(null, null);
                    if (IsBounds(item))
                    {
                        // The upper bound's row is followed by the lower bound's.
                        object upper = ParseRow(row, Bound(item, value, "Upper"));
                        object lower = ParseRow(++row, Bound(item, value, "Lower"));
                        value = Activator.CreateInstance(item.PropertyType, upper, lower);
                    }
                    else
                    {
                        value = ParseRow(row, value);
                    }
                    settings.Add(new KeyValuePair<PropertyInfo, object>(item, value));
                }
            }
            catch (Exception ex)
            {
                ThAlertMessage Message = new ThAlertMessage((ex.InnerException ?? ex).Message, Localise.Translate("@InvalidValue"));
                Message.BringToFront();
                Message.ShowDialog();
                return;
            }

            foreach (KeyValuePair<PropertyInfo, object> setting in settings)
            {
                setting.Key.SetValue(null, setting.Value, null);
            }
            Machineinfo.StoreData();
            MachineLimits.StoreData();
            PressureControlData.StoreData();
            if (COMs.Connected)
            {
                m_Daq.SetAllControlParameters();
            }

            m_DisplayEdited = false;
            SetPageState();
        }

        #endregion Button Actions

        #region Non-Interactive methods

        private void SetPageState()
        {
            IconFnKeys.SetKeyState(Btn_Save, m_DisplayEdited ? IconFnKeys.State.Enabled : IconFnKeys.State.Disabled);
        }

        private void ShowSettings()
        {
            dspSettings.Rows.Clear();
            foreach (Type settings in m_SettingsClasses)
            {
                foreach (PropertyInfo item in settings.GetProperties(BindingFlags.Public | BindingFlags.Static))
                {
                    object value = item.GetValue(null, null);
                    if (IsBounds(item))
                    {
                        // Limits that failed to load are null. They are not listed and keep their state.
                        if (value != null)
                        {
                            AddRow(settings.Name + "." + item.Name + " Max", item, Bound(item, value, "Upper"));
                            AddRow(settings.Name + "." + item.Name + " Min", item, Bound(item, value, "Lower"));
                        }
                    }
                    else
                    {
                        AddRow(settings.Name + "." + item.Name, item, value);
                    }
                }
            }
        }

        private void AddRow(string caption, PropertyInfo item, object value)
        {
            Type type = IsBounds(item) ? item.PropertyType.GetGenericArguments()[0] : item.PropertyType;
            MethodInfo toText = Array.Find(typeof(SIGeneric).GetMethods(), m => m.Name == "ToStringTagId" && m.GetParameters().Length == 1);
            int row = dspSettings.Rows.Add(caption, toText.MakeGenericMethod(type).Invoke(null, new object[] { value }));
            dspSettings.Rows[row].Tag = item;
        }

        /// <summary>
        /// The value of the row, parsed as its file is; the current value is the parser's default.
        /// </summary>
        private object ParseRow(int row, object current)
        {
            PropertyInfo item = (PropertyInfo)dspSettings.Rows[row].Tag;
            Type type = IsBounds(item) ? item.PropertyType.GetGenericArguments()[0] : item.PropertyType;
            string text = Convert.ToString(dspSettings.Rows[row].Cells[1].Value);
            return typeof(SIGeneric).GetMethod("ParseType").MakeGenericMethod(type).Invoke(null, new object[] { text, current });
        }

        private static bool IsBounds(PropertyInfo item)
        {
            return item.PropertyType.IsGenericType && item.PropertyType.GetGenericTypeDefinition() == typeof(SIBounds<>);
        }

        private static object Bound(PropertyInfo item, object bounds, string which)
        {
            return item.PropertyType.GetProperty(which).GetValue(bounds, null);
        }

        #endregion Non-Interactive methods

        #region Interactive events

        private void dspSettings_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            m_DisplayEdited = true;
            SetPageState();
        }

        #endregion Interactive events
    }
}
