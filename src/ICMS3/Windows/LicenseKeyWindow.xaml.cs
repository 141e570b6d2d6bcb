/*
 * Shows the stored licence key when the window opens; saving trims the input, rejects an empty or
 * whitespace-only key with a message, and otherwise stores it through LicenseManager, confirms and
 * closes.
 */
using System.Windows;

namespace ICMS3.Windows
{
    public partial class LicenseKeyWindow : Window
    {
        public LicenseKeyWindow()
        {
            InitializeComponent();

            LicenseKeyInput.Text = LicenseManager.LoadLicense();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            string key = LicenseKeyInput.Text.Trim();
            if (key.Length == 0)
            {
                MessageBox.Show("Please enter your license key.");
                return;
            }

            LicenseManager.SaveLicense(key);
            MessageBox.Show("License key saved.");
            Close();
        }
    }
}
