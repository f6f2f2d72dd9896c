/*
 * Shows a splash window that closes itself once its progress bar has filled in timed steps, and
 * adds two WPF binding converters. The constructor sets the bar's range and a 100 ms timer
 * interval. Window_Loaded starts the timer, and each tick moves the bar forward until it reaches
 * waittime.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace Tellevio.Vision6
{
    /// <summary>
    /// Interaction logic for splash.xaml
    /// </summary>
    public partial class splash : Window
    {
        private DispatcherTimer Waittimer = new DispatcherTimer();
        /// <summary>
        /// Wait time in milliseconds, also used as the bar's Maximum. With 100 ms ticks, 10000
        /// takes 100 ticks, about ten seconds.
        /// </summary>
        private int waittime = 10000;

        public splash()
        {
            InitializeComponent();

            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            this.Waittimer.Tick += Waittimer_Tick;
            this.Waittimer.Interval = new TimeSpan(0, 0, 0, 0, 100);

            this.progressbar.Maximum = waittime;
            this.progressbar.Minimum = 0;
            this.progressbar.SmallChange = 100;
        }

        private void Waittimer_Tick(object sender, EventArgs e)
        {
            this.progressbar.Value = this.progressbar.Value + 100;
            // Using >= means the window still closes if the value goes past the limit. The timer
            // is stopped first so that no later tick runs against the closed window.
            if (this.progressbar.Value >= waittime)
            {
                this.Waittimer.Stop();
                this.Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Waittimer.Start();
        }
    }

    public class RectConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both values are unboxed as double, so an entry that is not a double throws. The
            // result is a rectangle at the origin.
            double width = (double)values[0];
            double height = (double)values[1];
            return new Rect(0, 0, width, height);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class NotConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Negates in both directions. A null or non-bool value throws at the cast.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
