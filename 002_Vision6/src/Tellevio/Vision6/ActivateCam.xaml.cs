/*
 * Runs a dialog that unlocks a camera type for a Grabber by checking a typed activation key
 * against a key derived on this machine. The constructor builds an 8-character hardware code from
 * the C:\ volume serial number and the current date, and fills the combo box with every eCamType
 * value. Picking a type enables the key box, and TextChanged formats the input as XXXX-XXXX-XXXX.
 * The Activate button then recomputes the expected key from the hardware code, the type name and
 * today's date. On a match it writes the cam ID through the Grabber and sets Result, which the
 * caller reads through getResult.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Tellevio.Vision6
{
    /// <summary>
    /// Interaktionslogik für ActivateCam.xaml
    /// </summary>
    public partial class ActivateCam : Window
    {
        /// <summary>
        /// Supplied by the caller and used only to store the cam ID after a matching key.
        /// </summary>
        private Tellevio.Vision6Grabber.Grabber myControl;

        public enum e_Result { None, Cam_aktivated, Close };
        /// <summary>
        /// Starts as Close and changes to Cam_aktivated only after a successful activation, so
        /// closing without a match reports Close.
        /// </summary>
        private e_Result Result;

        /// <summary>
        /// P/Invoke into kernel32, used here and by ActivateMK1 to read the volume serial number of
        /// C:\.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetVolumeInformation(
        string Volume,
        StringBuilder VolumeName,
        UInt32 VolumeNameSize,
        out UInt32 SerialNumber,
        out UInt32 SerialNumberLength,
        out UInt32 flags,
        StringBuilder fs,
        UInt32 fs_size);

        /// <summary>
        /// Hashes the input's bytes in the system default code page and returns 32 lowercase hex
        /// characters; every key in both dialogs is built from this exact format.
        /// </summary>
        public static string getMd5Hash(string input)
        {

            // Create a new instance of the MD5CryptoServiceProvider object.
            MD5 md5Hasher = new MD5CryptoServiceProvider();
            md5Hasher.Initialize();
            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }
            return (sBuilder.ToString());
        }
        public ActivateCam(Tellevio.Vision6Grabber.Grabber p_Control)
        {
            InitializeComponent();
            Result = e_Result.Close;
            myControl = p_Control;

            CB_CamType.Items.Clear();
            // Items are the boxed enum values, so SelectedItem later gives both the name string
            // and the value to cast back.
            CB_CamType.ItemsSource = Enum.GetValues(typeof(Vision6Grabber.eCamType));

            TB_Hardwarecode.Text = (CreateHardewareCode());

            L_Aktivated.Visibility = Visibility.Hidden;
        }

        public e_Result getResult()
        {
            return Result;
        }

        /// <summary>
        /// Builds the displayed hardware code: serial and date interleaved, hashed, mirrored,
        /// hashed again, then every fourth hex character, giving "XXXX-XXXX".
        /// </summary>
        private string CreateHardewareCode()
        {
            string ret = "";
            uint serNum;
            uint serNumLength = 255;
            uint flags;

            StringBuilder label = new StringBuilder(256);
            StringBuilder info = new StringBuilder(256);

            GetVolumeInformation(
                 @"C:\",
                 label,
                 (UInt32)label.Capacity - 1,
                 out serNum,
                 out serNumLength,
                 out flags,
                 info,
                 (UInt32)info.Capacity - 1);

            serNumLength = serNum >> 1;
            // Pads to 13 digits; a uint has at most 10 digits, so the first three characters are
            // always '0'.
            string SerNum = serNum.ToString("0000000000000");
            // The current date is mixed in, so the hardware code shown changes from day to day.
            string PhysicalAddressInfo = DateTime.Now.ToString("dd MMM yyyy");

            string temp = "";
            int i = 0;
            for (i = 0; i < 11; i++)
            {
                // Interleaves the first 11 characters of each string into 22 characters.
                temp += SerNum[i].ToString() + PhysicalAddressInfo[i].ToString();
            }
            temp = getMd5Hash(temp);
            string temp2 = "";
            for (i = 0; i < temp.Length / 2; i++)
            {
                // Pairs each character of the first half with its mirror from the end, e.g.
                // "abc…xyz" starts "az", "by", giving 32 characters again.
                temp2 += temp[i].ToString() + temp[temp.Length - (1 + i)];
            }
            temp2 = getMd5Hash(temp2);
            // Indexes 0, 4, … 28 of the 32-character hash give 8 characters.
            for (i = 0; i < temp2.Length; i+=4)
            {
                ret += temp2[i].ToString();
            } 
            ret = ret.ToUpper();
            ret=ret.Insert(4,"-");

            return ret;
        }

        private void CB_CamType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CB_CamType.SelectedIndex != -1)
            {
                TB_Freischaltcode.IsEnabled = true;
            }
            else
            {
                TB_Freischaltcode.IsEnabled = false;
                BT_Activate.IsEnabled = false;
            }
        }
        private void TB_Freischaltcode_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int result;
            // Marks any non-hex character as handled so it never reaches the box; dashes therefore
            // only come from TextChanged.
            e.Handled = !Int32.TryParse(e.Text, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out result);

            base.OnPreviewTextInput(e);
        }

        private void TB_Freischaltcode_TextChanged(object sender, TextChangedEventArgs e)
        {
            TB_Freischaltcode.Text = TB_Freischaltcode.Text.ToUpper();
            // At 4 or 9 characters the dashes are rebuilt: "ABCD" becomes "ABCD-", and "ABCD-EFGH"
            // becomes "ABCD-EFGH-"; the nested TextChanged then sees length 5 or 10 and leaves the
            // text alone.
            if (TB_Freischaltcode.Text.Length == 4 || TB_Freischaltcode.Text.Length == 9)
            {
                if (TB_Freischaltcode.Text.Length < 14)
                {
                    string text = TB_Freischaltcode.Text.Replace("-", "");
                    if (text.Length >= 4) { text = text.Insert(4, "-"); }
                    if (text.Length >= 9) { text = text.Insert(9, "-"); }
                    TB_Freischaltcode.Text = text;
                }
            }
            // Assigning Text moves the caret, so it is put back at the end for continued typing.
            TB_Freischaltcode.SelectionStart = TB_Freischaltcode.Text.Length;
            // 14 characters are 12 hex digits plus two dashes.
            if (TB_Freischaltcode.Text.Length == 14)
            {
                BT_Activate.IsEnabled = true;
            }
            else
            {
                BT_Activate.IsEnabled = false;
            }
        }

        private void BT_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BT_Activate_Click(object sender, RoutedEventArgs e)
        {
            // Dash removal leaves 8 characters for the hardware code and 12 for the key.
            string hardwarecode = TB_Hardwarecode.Text.Replace("-", "");
            string freischaltkey = TB_Freischaltcode.Text.Replace("-", ""); ;
            string camtype = CB_CamType.SelectedItem.ToString();
            string sDate = DateTime.Now.ToString("ddMMyyyy");
            string co_key="";
            int  i;

            for(i=0;i<camtype.Length;i++)
            {   
                // At most 8 characters of the type name are used, which keeps the hardware code
                // index within its 8 characters.
                if (i < 8)
                    co_key += hardwarecode[i].ToString() + camtype[i].ToString();
            }
            
            for (i = 0; i < sDate.Length; i ++)
            {
                // Reads the hardware code backwards. Both operands are chars, so they are added as
                // integers and the decimal sum is appended, e.g. '1' (49) plus '0' (48) gives
                // "97".
                co_key += hardwarecode[(hardwarecode.Length - (1 + i))] + sDate[i];
            }
            co_key = getMd5Hash(co_key);
            string key="";
            // Takes the first six characters of the hash, each paired with its mirror from the
            // end, giving a 12-character key.
            for (i = 0; i < 6; i++)
            {
                key += co_key[i].ToString() + co_key[co_key.Length-(1+i)].ToString();
            }
            key = key.ToUpper();

            if (String.Compare(key, freischaltkey) == 0)
            {
                // Only a matching key writes the cam ID, casting the selected boxed enum back to
                // eCamType.
                myControl.WriteCamID((Vision6Grabber.eCamType)CB_CamType.SelectedItem);
                L_Aktivated.Content = "Aktivierung erfolgreich!";
                L_Aktivated.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 255, 0));
                Result = e_Result.Cam_aktivated;
            }
            else
            {
                L_Aktivated.Content = "Aktivierung fehlgeschlagen!";
                L_Aktivated.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
            }
             
            L_Aktivated.Visibility = Visibility.Visible;
        }

        private void BT_Activate_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Disabling the button, which happens whenever the key is no longer 14 characters or
            // no type is selected, clears the previous success or failure message.
            if (BT_Activate.IsEnabled == false)
            {
                L_Aktivated.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
                L_Aktivated.Visibility = Visibility.Hidden;
            }
        }
    }
}
