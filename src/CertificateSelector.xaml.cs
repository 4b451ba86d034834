/*
 * Lists the current user's personal certificates that are valid now, optionally limited to signing
 * keys, and writes the chosen one's locator string into the caller's text box. The constructor
 * sets the mode before loading, so the filter sees it. Column header clicks re-sort the list
 * through its default collection view, and a repeated click on the same column reverses the
 * direction. Choosing by double-click or by the button closes the window.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace PersonalSigner.SettingsEditor
{
    /// <summary>
    /// Interaction logic for CertificateSelector.xaml
    /// </summary>
    public partial class CertificateSelector : Window
    {
        /// <summary>
        /// Text box owned by the caller; it receives the selected certificate's locator string
        /// before the window closes.
        /// </summary>
        private TextBox CertificateTextBox { get; }
        private CertificateSelectorMode Mode { get; }
        /// <summary>
        /// Backing list for the ListView; it is filled once, from the constructor, and not reloaded
        /// while the window is open.
        /// </summary>
        public ObservableCollection<Certificate> Certificates { get; } = new ObservableCollection<Certificate>();
        /// <summary>
        /// The last sorted header and direction are kept so that a second click on the same header
        /// reverses the order.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked = null;
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;

        public CertificateSelector(TextBox textBox, CertificateSelectorMode mode)
        {
            InitializeComponent();
            // Mode must be set before LoadCertificates, which reads it to decide whether the key
            // usage filter applies.
            Mode = mode;
            LoadCertificates();
            CertificatesListView.ItemsSource = Certificates;
            CertificateTextBox = textBox;

            
        }

        private void LoadCertificates()
        {
            using (X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                // OpenExistingOnly does not create a missing store; opening it then raises an
                // exception, which leaves the constructor.
                store.Open(OpenFlags.OpenExistingOnly);
                foreach (var cert in store.Certificates)
                {
                    // Timestamp mode keeps every currently valid certificate, and Signer mode also
                    // requires a signing key usage. Both names are simple names: the subject's for
                    // IssuedTo and the issuer's for IssuedBy.
                    if (IsCertificateValidNow(cert) && (Mode != CertificateSelectorMode.Signer || HasValidKeyUsage(cert)))
                    {
                        Certificates.Add(new Certificate
                        {
                            IssuedTo = cert.GetNameInfo(X509NameType.SimpleName, false),
                            IssuedBy = cert.GetNameInfo(X509NameType.SimpleName, true),
                            SerialNumber = cert.SerialNumber,
                            ValidTo = cert.NotAfter
                        });
                    }
                }
            }
        }

        private bool IsCertificateValidNow(X509Certificate2 cert)
        {
            // Both bounds are inclusive and compared in local time, since NotBefore and NotAfter
            // are returned as local times.
            DateTime now = DateTime.Now;
            return cert.NotBefore <= now && cert.NotAfter >= now;
        }

        private bool HasValidKeyUsage(X509Certificate2 cert)
        {
            // Only the first key usage extension decides. For example, KeyEncipherment alone gives
            // false, while DigitalSignature with KeyEncipherment gives true. A certificate without
            // this extension is rejected.
            foreach (var ext in cert.Extensions)
            {
                if (ext is X509KeyUsageExtension keyUsageExtension)
                {
                    return keyUsageExtension.KeyUsages.HasFlag(X509KeyUsageFlags.DigitalSignature) || keyUsageExtension.KeyUsages.HasFlag(X509KeyUsageFlags.NonRepudiation);
                }
            }
            return false;
        }

        private void GridViewColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            // The click bubbles up from the header or from an element inside its template, so the
            // header is taken either directly or through TemplatedParent.
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked == null)
            {
                // Ha az eredmény (OriginalSource) nem a GridViewColumnHeader, akkor ellenőrzi, hogy nem egy szülőelem-e a GridViewColumnHeader.
                var element = e.OriginalSource as FrameworkElement;
                if (element != null)
                {
                    headerClicked = element.TemplatedParent as GridViewColumnHeader;
                }
            }

            // Headers without a Tag, such as the filler area to the right of the last column, are
            // ignored. The Tag must equal a Certificate property name, because Sort uses it as the
            // sort key.
            if (headerClicked?.Tag == null) return;

            string sortBy = headerClicked.Tag.ToString();
            ListSortDirection direction;

            // Example: clicking IssuedTo gives Ascending and clicking it again gives Descending;
            // clicking IssuedBy next starts over at Ascending.
            if (headerClicked != _lastHeaderClicked)
            {
                direction = ListSortDirection.Ascending;
            }
            else
            {
                direction = _lastDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            }

            Sort(sortBy, direction);

            _lastHeaderClicked = headerClicked;
            _lastDirection = direction;
        }

        private void Sort(string sortBy, ListSortDirection direction)
        {
            ICollectionView dataView = CollectionViewSource.GetDefaultView(CertificatesListView.ItemsSource);
            // Clearing first keeps a single sort key, so the latest header click fully replaces
            // the previous order.
            dataView.SortDescriptions.Clear();
            dataView.SortDescriptions.Add(new SortDescription(sortBy, direction));
            dataView.Refresh();
        }
        private void SelectCertificate(object sender, RoutedEventArgs e)
        {
            // Shared by the button and by double-click; with nothing selected the window stays
            // open. The text box gets Certificate.ToString, for example
            // StoreName=My;IssuerName=<issuer>;SerialNumber=<serial>.
            if (CertificatesListView.SelectedItem is Certificate selectedCertificate)
            {
                CertificateTextBox.Text = selectedCertificate.ToString();
                Close();
            }
        }


	}
}
