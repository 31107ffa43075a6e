// Stand-in for the UI framework's TimeSpinner: a text box that shows Time as hours and minutes
// and takes a new time typed into it when it loses focus or Enter is pressed.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace hpUIFramework
{
    public class TimeSpinner : TextBox
    {
        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register("Time", typeof(DateTime),
            typeof(TimeSpinner), new FrameworkPropertyMetadata(DateTime.Today, (d, e) => ((TimeSpinner)d).ShowTime()));

        public TimeSpinner()
        {
            MinWidth = 50;
            ShowTime();
        }

        public DateTime Time
        {
            get { return (DateTime)GetValue(TimeProperty); }
            set { SetValue(TimeProperty, value); }
        }

        private void ShowTime()
        {
            Text = Time.ToString("HH:mm");
        }

        private void TakeTime()
        {
            DateTime typed;
            if (DateTime.TryParse(Text, out typed))
                Time = Time.Date + typed.TimeOfDay;
            ShowTime();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            TakeTime();
            base.OnLostKeyboardFocus(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                TakeTime();
            base.OnKeyDown(e);
        }
    }
}
