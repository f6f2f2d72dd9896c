/*
 * Runs a dialog that unlocks a single device, "MiniCam_MK1", with a 12-hex-character code tied to
 * this machine. It shows an 8-character hardware key taken from the C:\ volume serial number,
 * through the import and hash helper of ActivateCam. The Activate button recomputes the expected
 * code from that key and compares it with the entry. A match stores the entered code in
 * FreichaltKey for the caller to read after the dialog closes.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Globalization;

namespace Tellevio.Vision6
{
    /// <summary>
    /// Interaktionslogik für ActivateMK1.xaml
    /// </summary>
    public partial class ActivateMK1 : Window
    {
        /// <summary>
        /// Stays empty unless a code was accepted; then it holds the code exactly as typed.
        /// </summary>
        public string FreichaltKey;

        public ActivateMK1()
        {
            InitializeComponent();

            TB_Hardwarecode.Text = getHardwareKey().ToUpper();
            FreichaltKey = "";
        }

        #region Functions
        /// <summary>
        /// Derives the hardware key without any date, so it stays the same across days.
        /// </summary>
        private string getHardwareKey()
        {
            uint serial_number;
            uint max_component_length;
            uint system_flags;
            System.Text.StringBuilder volume_name_buffer = new System.Text.StringBuilder(256);
            System.Text.StringBuilder file_system_name_buffer = new System.Text.StringBuilder(256);

            ActivateCam.GetVolumeInformation("C:\\", volume_name_buffer, (uint)volume_name_buffer.Capacity - 1, out serial_number,
                out max_component_length, out system_flags, file_system_name_buffer, (uint)file_system_name_buffer.Capacity - 1);
            
            // ueberfluessige Bits abschneiden, MD5 Codieren und die ersten 8 Zeichen des Keys nehmen
            serial_number >>= 3;
            // The shift drops the three lowest bits, so serials differing only there give the same
            // key; the decimal string is then hashed.
            string temp = ActivateCam.getMd5Hash(serial_number.ToString());
            temp = temp.ToUpper();
            // The first 8 of the 32 hex characters become the key.
            return temp.Substring(0, 8);
        }

        /// <summary>
        /// Expected code: the first 12 characters, in upper case, of MD5("MiniCam_MK1" +
        /// MD5(hardware key)), where the inner hash is in lowercase hex.
        /// </summary>
        private bool CheckCode(string Code)
        {
            Code=Code.ToUpper();
            string CodeCPU = "MiniCam_MK1";
            CodeCPU += ActivateCam.getMd5Hash(getHardwareKey());

            CodeCPU = ActivateCam.getMd5Hash(CodeCPU);
            CodeCPU = CodeCPU.Substring(0, 12);
            CodeCPU = CodeCPU.ToUpper();

            if (Code.CompareTo(CodeCPU) == 0)
                return true;
            else
                return false;
        }
        #endregion Functions

        private void TB_Freischaltcode_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int result;
            e.Handled = !Int32.TryParse(e.Text, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out result);

            base.OnPreviewTextInput(e);
        }

        private void TB_Freischaltcode_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The code has no dashes here, so exactly 12 characters enable the button.
            if (TB_Freischaltcode.Text.Length == 12)
            {
                BT_Activate.IsEnabled = true;
            }
            else
            {
                BT_Activate.IsEnabled = false;
            }
        }

        private void BT_Activate_Click(object sender, RoutedEventArgs e)
        {
            // The label stays visible until the text length changes away from 12 and disables the
            // button.
            L_Aktivated.Visibility = Visibility.Visible;
            if (CheckCode(TB_Freischaltcode.Text))
            {
                FreichaltKey = TB_Freischaltcode.Text;
                L_Aktivated.Content = "Aktivierung erfolgreich!";
                L_Aktivated.Background = new SolidColorBrush(Color.FromRgb(0, 255, 0));
            }
            else
            {
                L_Aktivated.Content = "Aktivierung fehlgeschlagen!";
                L_Aktivated.Background = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            }
        }

        private void BT_Activate_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (BT_Activate.IsEnabled == false)
            {
                L_Aktivated.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                L_Aktivated.Visibility = Visibility.Hidden;
            }
        }

        private void BT_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
