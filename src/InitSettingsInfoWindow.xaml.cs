/*
 * Fills labels with saved user settings (two DXF data paths, drawing size, horizontal and vertical
 * frame counts, upper and lower row counts) when the window loads, and sets a checkbox from the
 * show-init-settings-message setting. The constructor flag decides whether that checkbox is shown.
 * OK copies the checkbox state back into the settings and closes the window.
 */
using System.Windows;
using System.Windows.Controls;

using StCls = JALRALOR.StaticClass;

namespace JALRALOR
{
    /// <summary>
    /// InitSettingsInfoWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class InitSettingsInfoWindow : Window
    {
        /// <summary>
        /// Set only by the constructor and read only in the Loaded handler.
        /// </summary>
        bool bTrigger;

        public InitSettingsInfoWindow(bool bFrom)
        {
            InitializeComponent();
            bTrigger = bFrom;
        }

        private void InitSettingsInfo_Loaded(object sender, RoutedEventArgs e)
        {
            lb1stPath.Content = Properties.Settings.Default.USER_DXFDATA_1ST_PATH;
            lb2ndPath.Content = Properties.Settings.Default.USER_DXFDATA_2ND_PATH;
            // The stored drawing size goes through Utility.ConvDrawingSize before display; every
            // other label shows its setting value as stored.
            lbDrawing.Content = StCls.Utility.ConvDrawingSize(Properties.Settings.Default.USER_DRAWING_SIZE);
            lbHFrameCount.Content = Properties.Settings.Default.USER_FRAME_COUNT_X;
            lbVFrameCount.Content = Properties.Settings.Default.USER_FRAME_COUNT_Y;
            lbUpperRowCount.Content = Properties.Settings.Default.USER_UPPER_ROW_COUNT;
            lbLowerRowCount.Content = Properties.Settings.Default.USER_LOWER_ROW_COUNT;

            cbIsDontShow.IsChecked = Properties.Settings.Default.USER_JALRALOR_SHOW_INIT_SETTINGS_MESSAGE;

            // When bFrom is true, the checkbox and its description are hidden, but OK still writes
            // back the value loaded above, so the setting is kept unchanged.
            if (bTrigger == true)
            {
                cbIsDontShow.Visibility = System.Windows.Visibility.Hidden;
                lbDescription.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                cbIsDontShow.Visibility = System.Windows.Visibility.Visible;
                lbDescription.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Updates only the in-memory settings object, since nothing here calls Save; closing
            // the window any other way leaves the setting as it was.
            Properties.Settings.Default.USER_JALRALOR_SHOW_INIT_SETTINGS_MESSAGE = (bool)cbIsDontShow.IsChecked;
            this.Close();
        }

        /// <summary>
        /// These handlers are empty, so the checkbox value only takes effect when OK is clicked.
        /// </summary>
        private void cbIsDontShow_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void cbIsDontShow_Unchecked(object sender, RoutedEventArgs e)
        {
        }
    }
}
