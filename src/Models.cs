/*
 * Data shapes shown in the editor and serialized by Json.NET into the settings file, where
 * property names become JSON keys. Configuration holds the global flags and either one profile or
 * a list of them. Each Profile carries a signer certificate locator, revocation-check and LTA
 * flags, and a nested Timestamp block. Change notifications on the bool and Name properties let
 * bound controls, such as the profile button labels, follow edits.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PersonalSigner.SettingsEditor
{
    /// <summary>
    /// A row in the certificate list; the sort headers' Tags must match these property names.
    /// </summary>
    public class Certificate
    {
        public string IssuedBy { get; set; }
        public string IssuedTo { get; set; }
        public DateTime ValidTo { get; set; }
        public string SerialNumber { get; set; }

        public override string ToString()
        {
            // The locator string written into the profile. The store name is fixed to My, the
            // store the selector reads, and the issuer is given by its simple name, not its full
            // distinguished name.
            return $"StoreName=My;IssuerName={IssuedBy};SerialNumber={SerialNumber}";
        }
    }
    public class Configuration : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private bool _useSession;
        private bool _detailedLog;
        private bool _enableSingleInstanceMode;
        /// <summary>
        /// AutoClientUpdate defaults to true, so a newly created settings file turns updates on.
        /// </summary>
        private bool _autoClientUpdate = true;

        /// <summary>
        /// Decides which of SingleProfile and Profiles the editor loads and saves; the other one
        /// stays null in the files it writes.
        /// </summary>
        public bool UseMultiProfile { get; set; }
        public Profile SingleProfile { get; set; }
        public List<Profile> Profiles { get; set; }
        /// <summary>
        /// A plain int parsed from the window's text box; it is 0 in a default file.
        /// </summary>
        public int SessionValidityInMinutes { get; set; }
        public bool UseSession
        {
            get => _useSession;
            set
            {
                // Each setter raises PropertyChanged only when the value actually changes, and the
                // same pattern repeats below.
                if (_useSession != value)
                {
                    _useSession = value;
                    OnPropertyChanged(nameof(UseSession));
                }
            }
        }

        public bool DetailedLog
        {
            get => _detailedLog;
            set
            {
                if (_detailedLog != value)
                {
                    _detailedLog = value;
                    OnPropertyChanged(nameof(DetailedLog));
                }
            }
        }
        public bool EnableSingleInstanceMode
        {
            get => _enableSingleInstanceMode;
            set
            {
                if (_enableSingleInstanceMode != value)
                {
                    _enableSingleInstanceMode = value;
                    OnPropertyChanged(nameof(EnableSingleInstanceMode));
                }
            }
        }
        public bool AutoClientUpdate
        {
            get => _autoClientUpdate;
            set
            {
                if (_autoClientUpdate != value)
                {
                    _autoClientUpdate = value;
                    OnPropertyChanged(nameof(AutoClientUpdate));
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class Profile : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _name;
        /// <summary>
        /// OCSP and LTA default to on and CRL to off. These defaults apply to new profiles and to
        /// JSON that lacks these keys.
        /// </summary>
        private bool _checkOcsp = true;
        private bool _checkCrl;
        private bool _useLTA = true;

        public string Name
        {
            get => _name;
            set
            {
                // Name notifies on change because each profile button binds its label to it.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        public bool CheckOcsp
        {
            get => _checkOcsp;
            set
            {
                if (_checkOcsp != value)
                {
                    _checkOcsp = value;
                    OnPropertyChanged(nameof(CheckOcsp));
                }
            }
        }

        public bool CheckCrl
        {
            get => _checkCrl;
            set
            {
                if (_checkCrl != value)
                {
                    _checkCrl = value;
                    OnPropertyChanged(nameof(CheckCrl));
                }
            }
        }

        public bool UseLTA
        {
            get => _useLTA;
            set
            {
                if (_useLTA != value)
                {
                    _useLTA = value;
                    OnPropertyChanged(nameof(UseLTA));
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A locator string set by the certificate selector, or typed by hand into the bound text
        /// box.
        /// </summary>
        public string SignerCert { get; set; }
        /// <summary>
        /// Starts non-null so the editor's Timestamp bindings and the timestamp certificate
        /// selection have an object to write into.
        /// </summary>
        public Timestamp Timestamp { get; set; } = new Timestamp();
        public string Proxy { get; set; }
        public string TsaClientId { get; set; }
    }
    /// <summary>
    /// Stored under each profile's Timestamp key; all its values are plain strings taken straight
    /// from text boxes.
    /// </summary>
    public class Timestamp
    {
        public string ServerUri { get; set; }
        public string Cert { get; set; }
        public string Loginname { get; set; }
        public string Password { get; set; }
    }
}
