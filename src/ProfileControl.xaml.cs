/*
 * Editor for one Profile taken from DataContext, used both as the single-profile view and as the
 * multi-profile detail pane. Delete raises DeleteButtonClicked with the current profile and then
 * collapses the control, leaving the owner to remove the profile from its lists. The two select
 * buttons open a modal certificate selector that fills the matching text box, and the text is then
 * copied into the profile.
 */
using PersonalSigner.SettingsEditor.Properties;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PersonalSigner.SettingsEditor
{
    /// <summary>
    /// Interaction logic for ProfileControl.xaml
    /// </summary>
    public partial class ProfileControl : UserControl
    {

        public ProfileControl()
        {
            InitializeComponent();
        }
        public ProfileControl(Profile profile) : this()
        {
            DataContext = profile;
        }
        public event EventHandler<Profile> ProfileButtonClicked;
        public event EventHandler<Profile> DeleteButtonClicked;

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is Profile profile)
            {
                DeleteButtonClicked?.Invoke(this, profile);
                Visibility = Visibility.Collapsed;
            }
        }

        private void SelectSignerCert(object sender, RoutedEventArgs e)
        {
            var selectCertificate = new CertificateSelector(SignerCertTextBox, CertificateSelectorMode.Signer);
            bool result= selectCertificate.ShowDialog() ?? false;
            if (!result)
            {
                if(DataContext is Profile profile)
                {
                    // Copied explicitly because the text box's Text binding updates its source
                    // only on lost focus, and the selector sets Text from outside.
                    profile.SignerCert = SignerCertTextBox.Text;
                }
            }
        }
        private void SelectTimestampCert(object sender, RoutedEventArgs e)
        {
            var selectCertificate = new CertificateSelector(TimestampCertTextBox, CertificateSelectorMode.Timestamp);
            bool result = selectCertificate.ShowDialog() ?? false;
            if (!result)
            {
                if (DataContext is Profile profile)
                {
                    profile.Timestamp.Cert = TimestampCertTextBox.Text;
                }
            }
        }
    }
}
