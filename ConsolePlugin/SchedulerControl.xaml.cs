/*
 * Lets the user pick a schedule kind by radio button and fills in its date, time, weekday and
 * week-of-month controls, showing only the controls that kind uses. Each checked handler sets that
 * visibility and raises the bubbling SchedulerUpdated event, as do the date, time and combo box
 * changes, so a parent can reread the values. The properties translate between the controls and
 * stored forms: trigger-type strings and single-bit day and week numbers, where the combo box
 * index is the bit position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace ConsolePlugin
{
    /// <summary>
    /// Interaction logic for SchedulerControl.xaml
    /// </summary>
    public partial class SchedulerControl : UserControl
    {
        /// <summary>
        /// Registered once per type; Bubble routing lets any ancestor element listen for
        /// SchedulerUpdated without holding a reference to this control.
        /// </summary>
        public static readonly RoutedEvent SchedulerUpdatedEvent = EventManager.RegisterRoutedEvent("SchedulerUpdated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SchedulerControl));

        /// <summary>
        /// Descriptor for the time spinner's Time property, kept so the same handler can be removed
        /// on unload and finalization; if the lookup yields null, time changes raise no event.
        /// </summary>
        private DependencyPropertyDescriptor timeDescr = null;

        public event RoutedEventHandler SchedulerUpdated
        {
            add { AddHandler(SchedulerUpdatedEvent, value); }
            remove { RemoveHandler(SchedulerUpdatedEvent, value); }
        }

        /// <summary>
        /// Every change path funnels through here, so listeners get one event type whatever control
        /// changed.
        /// </summary>
        private void RaiseSchedulerUpdatedEvent()
        {
            RoutedEventArgs eventArgs = new RoutedEventArgs(SchedulerUpdatedEvent);
            RaiseEvent(eventArgs);
        }

        public SchedulerControl()
        {
            this.InitializeComponent();

            //	Defaults
            NeverRadioBtn.IsChecked = true;
            // Index 0 corresponds to the value 1 in both WeekOfMonth and DayOfWeek, so these
            // defaults read back as 1.
            OrdinalBox.SelectedIndex = 0;
            DayBox.SelectedIndex = 0;

            //	Detect time changes by attaching to the Dependency Property changed event.
            timeDescr = DependencyPropertyDescriptor.FromProperty(hpUIFramework.TimeSpinner.TimeProperty, typeof(hpUIFramework.TimeSpinner));
            if (timeDescr != null)
            {
                timeDescr.AddValueChanged(TimePicker, TimePicker_SelectionChanged);
                // The descriptor holds the handler strongly, so it is detached while the control is
                // unloaded, which lets a removed control be collected, and attached again on load.
                Unloaded += delegate { timeDescr.RemoveValueChanged(TimePicker, TimePicker_SelectionChanged); };
                Loaded += delegate
                {
                    // Removing first keeps exactly one subscription, since the constructor has
                    // already attached the handler before the first Loaded.
                    timeDescr.RemoveValueChanged(TimePicker, TimePicker_SelectionChanged);
                    timeDescr.AddValueChanged(TimePicker, TimePicker_SelectionChanged);
                };
            }
        }

        /// <summary>
        /// Detaches the handler at finalization too; Unloaded has already detached it by then.
        /// </summary>
        ~SchedulerControl()
        {
            if (timeDescr != null)
            {
                timeDescr.RemoveValueChanged(TimePicker, TimePicker_SelectionChanged);
            }
        }

        public DateTime Date
        {
            get 
            {
                // An empty picker reads as yesterday rather than null, the same value the date
                // handler writes back when the selection is cleared.
                return SchedDatePicker.SelectedDate ?? DateTime.Today.AddDays(-1);

            }
            set
            {
                SchedDatePicker.SelectedDate = value;
            }
        }

        public DateTime Time
        {
            get
            {
                return TimePicker.Time;
            }
            set
            {
                TimePicker.Time = value;
            }
        }

        public int DayOfWeek
        {
            get
            {
                // The selected index is a bit position: index 3 gives 2^3 = 8, and indexes 0 to 6
                // give 1 through 64.
                return Convert.ToInt32(Math.Pow(2,DayBox.SelectedIndex));
            }
            set
            {
                // Inverse of the getter: only exact powers of two from 1 to 64 select an entry;
                // any other value, including combined bits such as 3, falls back to index 0.
                switch(value)
                {
                    case 1:
                        DayBox.SelectedIndex = 0;
                        break;
                    case 2:
                        DayBox.SelectedIndex = 1;
                        break;
                    case 4:
                        DayBox.SelectedIndex = 2;
                        break;
                    case 8:
                        DayBox.SelectedIndex = 3;
                        break;
                    case 16:
                        DayBox.SelectedIndex = 4;
                        break;
                    case 32:
                        DayBox.SelectedIndex = 5;
                        break;
                    case 64:
                        DayBox.SelectedIndex = 6;
                        break;
                    default:
                        DayBox.SelectedIndex = 0;
                        break;
                }
            }
        }
        public int WeekOfMonth
        {
            get
            {
                // Same bit-position mapping as DayOfWeek: index 2 gives 4.
                return Convert.ToInt32(Math.Pow(2, OrdinalBox.SelectedIndex));
            }
            set
            {
                // Covers 1 to 16 only and has no default branch, so any other value leaves the
                // current selection unchanged.
                switch(value)
                {
                    case 1:
                        OrdinalBox.SelectedIndex = 0;
                        break;
                    case 2:
                        OrdinalBox.SelectedIndex = 1;
                        break;
                    case 4:
                        OrdinalBox.SelectedIndex = 2;
                        break;
                    case 8:
                        OrdinalBox.SelectedIndex = 3;
                        break;
                    case 16:
                        OrdinalBox.SelectedIndex = 4;
                        break;
                }
            }
        }
        /// <summary>
        /// Returns one of the TriggerType_ constants. Never is the fallback when no
        /// button is checked.
        /// </summary>
        public string ScheduleType
        {
            get
            {
                // Checks in a fixed order and returns the constant for the first checked button.
                if (NeverRadioBtn.IsChecked.Value)
                {
                    return SettingsConstants.TriggerType_Never;
                }
                if (OnceRadioBtn.IsChecked.Value)
                {
                    return SettingsConstants.TriggerType_Once;
                }
                if (DailyRadioBtn.IsChecked.Value)
                {
                    return SettingsConstants.TriggerType_Daily;
                }
                if (WeeklyRadioBtn.IsChecked.Value)
                {
                    return SettingsConstants.TriggerType_Weekly;
                }
                if (MonthlyRadioBtn.IsChecked.Value)
                {
                    return SettingsConstants.TriggerType_Monthly;
                }
                // Reached only if no button reports true.
                return SettingsConstants.TriggerType_Never;
            }
            set
            {
                // Strings other than the five constants match no case and leave the buttons as
                // they are.
                switch (value)
                {
                    case SettingsConstants.TriggerType_Never:
                        NeverRadioBtn.IsChecked = true;
                        break;
                    case SettingsConstants.TriggerType_Once:
                        OnceRadioBtn.IsChecked = true;
                        break;
                    case SettingsConstants.TriggerType_Daily:
                        DailyRadioBtn.IsChecked = true;
                        break;
                    case SettingsConstants.TriggerType_Weekly:
                        WeeklyRadioBtn.IsChecked = true;
                        break;
                    case SettingsConstants.TriggerType_Monthly:
                        MonthlyRadioBtn.IsChecked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Never hides every detail control, including the time.
        /// </summary>
        private void Never_Checked(object sender, RoutedEventArgs e)
        {
            SchedDatePicker.Visibility = Visibility.Collapsed;
            OrdinalBox.Visibility = Visibility.Collapsed;
            DayBox.Visibility = Visibility.Collapsed;
            AtLabel.Visibility = Visibility.Collapsed;
            TimePicker.Visibility = Visibility.Collapsed;

            RaiseSchedulerUpdatedEvent();
        }

        /// <summary>
        /// Once is the only kind that shows the date picker.
        /// </summary>
        private void Once_Checked(object sender, RoutedEventArgs e)
        {
            SchedDatePicker.Visibility = Visibility.Visible;
            OrdinalBox.Visibility = Visibility.Collapsed;
            DayBox.Visibility = Visibility.Collapsed;
            AtLabel.Visibility = Visibility.Visible;
            TimePicker.Visibility = Visibility.Visible;

            // The event is held back until a date is chosen, so selecting Once on an empty picker
            // notifies no listener.
            if(SchedDatePicker.SelectedDate != null)
            RaiseSchedulerUpdatedEvent();
        }

        /// <summary>
        /// Daily needs only a time, so the At label stays collapsed and the time picker is shown
        /// alone.
        /// </summary>
        private void Daily_Checked(object sender, RoutedEventArgs e)
        {
            SchedDatePicker.Visibility = Visibility.Collapsed;
            OrdinalBox.Visibility = Visibility.Collapsed;
            DayBox.Visibility = Visibility.Collapsed;
            AtLabel.Visibility = Visibility.Collapsed;
            TimePicker.Visibility = Visibility.Visible;

            RaiseSchedulerUpdatedEvent();
        }

        /// <summary>
        /// Weekly adds the weekday box; Monthly below adds the ordinal box as well.
        /// </summary>
        private void Weekly_Checked(object sender, RoutedEventArgs e)
        {
            SchedDatePicker.Visibility = Visibility.Collapsed;
            OrdinalBox.Visibility = Visibility.Collapsed;
            DayBox.Visibility = Visibility.Visible;
            AtLabel.Visibility = Visibility.Visible;
            TimePicker.Visibility = Visibility.Visible;

            RaiseSchedulerUpdatedEvent();
        }

        private void Monthly_Checked(object sender, RoutedEventArgs e)
        {
            SchedDatePicker.Visibility = Visibility.Collapsed;
            OrdinalBox.Visibility = Visibility.Visible;
            DayBox.Visibility = Visibility.Visible;
            AtLabel.Visibility = Visibility.Visible;
            TimePicker.Visibility = Visibility.Visible;

            RaiseSchedulerUpdatedEvent();
        }

        #region Event Handlers
        /// <summary>
        /// A cleared selection is replaced with yesterday before notifying, so listeners reading
        /// Date after the event get the same value the getter's fallback gives.
        /// </summary>
        private void SchedDatePicker_SelectedDateChanged(object sender, RoutedEventArgs e)
        {
            if (SchedDatePicker.SelectedDate == null)
            {
                SchedDatePicker.SelectedDate = DateTime.Today.AddDays(-1);
            }
            RaiseSchedulerUpdatedEvent();
        }
        private void DayBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            RaiseSchedulerUpdatedEvent();
        }
        /// <summary>
        /// Takes EventArgs rather than RoutedEventArgs because it is attached through the property
        /// descriptor's AddValueChanged, not a routed event.
        /// </summary>
        private void TimePicker_SelectionChanged(object sender, EventArgs e)
        {
            RaiseSchedulerUpdatedEvent();
        }
        private void OrdinalBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            RaiseSchedulerUpdatedEvent();
        }
        #endregion
    }
}
