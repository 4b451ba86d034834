/*
 * Loads the JSON settings file when the window loads, creating it with defaults if it is absent.
 * It then shows either one profile editor or a list of profile buttons, and on save it writes a
 * newly built configuration back. In multi-profile mode the static profiles list is the shared
 * source: each button carries its Profile in Tag, the right-hand editor is bound to the clicked
 * profile, and delete events from that editor remove both the button and the list entry. Only the
 * mode selected at save time is stored.
 */
using Newtonsoft.Json;
using PersonalSigner.SettingsEditor.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Shapes;

namespace PersonalSigner.SettingsEditor
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The path is relative, so it resolves against the process's current directory.
        /// </summary>
        private const string AppSettingsPath = ".\\Config\\appsettings.json";
        /// <summary>
        /// Holds the configuration read at load; saving builds a new object instead of updating
        /// this one.
        /// </summary>
        public Configuration Configuration { get; private set; }

        /// <summary>
        /// Shared by the button list, the editor and Save. In multi mode it is replaced by the
        /// loaded list, so edits go straight into the objects that are serialized.
        /// </summary>
        public static List<Profile> profiles = new List<Profile>();
        /// <summary>
        /// Counts only the profiles added in this session, starting at zero whatever was loaded, so
        /// a new default name can repeat an existing one.
        /// </summary>
        private int profileCount = 0;

        public MainWindow()
        {
            InitializeComponent();
            MultiProfile.ProfileButtonClicked += ProfileControl_ProfileButtonClicked;
            MultiProfile.DeleteButtonClicked += ProfileControl_DeleteButtonClicked;
            // Gives the single editor a new profile so its bindings have a target even when none
            // is loaded.
            SingleProfile.DataContext = new Profile();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // A missing file is first written with defaults: AutoClientUpdate true, the other
            // flags false, a validity of 0 minutes and no profiles.
            if (!File.Exists(AppSettingsPath))
            {
                CreateSettingsConfig(AppSettingsPath);
            }

            string json = File.ReadAllText(AppSettingsPath);
            Configuration = JsonConvert.DeserializeObject<Configuration>(json);

            if (Configuration.UseMultiProfile)
            {
                // A file without a Profiles array yields an empty list rather than null, so
                // profiles can still be added.
                profiles = Configuration.Profiles ?? new List<Profile>();
                RepopulateButtons();
                MultipleRadioButton.IsChecked = true;
            }
            else
            {
                SingleProfile.DataContext = Configuration.SingleProfile ?? new Profile(); ;
            }

            IsSingleInstance.IsChecked = Configuration.EnableSingleInstanceMode;
            AutoLogin.IsChecked = Configuration.UseSession;
            AutoLoginValidity.Text = Configuration.SessionValidityInMinutes.ToString();
            DetailedLog.IsChecked = Configuration.DetailedLog;
            AutoUpdate.IsChecked = Configuration.AutoClientUpdate;
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            try
            {
                Save();
                MessageBox.Show("Sikeres mentés", "Info", MessageBoxButton.OK, MessageBoxImage.None);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Hiba", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Builds a new configuration from the controls. A non-numeric validity throws before
        /// anything is written, so the file stays unchanged and the click handler shows the
        /// message.
        /// </summary>
        private void Save()
        {
            // IsChecked is nullable; an indeterminate state counts as unchecked.
            bool isMultiProfile = MultipleRadioButton.IsChecked ?? false;
            var config = new Configuration
            {
                UseMultiProfile = isMultiProfile,
                EnableSingleInstanceMode = IsSingleInstance.IsChecked ?? false,
                AutoClientUpdate = AutoUpdate.IsChecked ?? false,
                UseSession = AutoLogin.IsChecked ?? false,
                DetailedLog = DetailedLog.IsChecked ?? false
            };

            if (isMultiProfile)
            {
                config.Profiles = profiles;
            }
            else
            {
                // The single editor's DataContext holds a Profile here, set in the constructor or
                // on load.
                config.SingleProfile = SingleProfile.DataContext as Profile;
            }
            // Example: "30" saves 30, while "30 perc" or an empty box fails to parse and aborts
            // the save.
            if (int.TryParse(AutoLoginValidity.Text, out var minutes))
            {
                config.SessionValidityInMinutes = minutes;
            }
            else
            {
                throw new Exception("Az Érvényességi időtartam mező értéke csak számjegy lehet!");
            }

            string json = JsonConvert.SerializeObject(config, Formatting.Indented);
            File.WriteAllText(AppSettingsPath, json);
        }

        public void CreateSettingsConfig(string path)
        {
            // The Config folder is created first, because WriteAllText does not create missing
            // directories.
            string directoryPath = System.IO.Path.GetDirectoryName(path);
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            string json = JsonConvert.SerializeObject(new Configuration(), Formatting.Indented);
            File.WriteAllText(path, json);
        }

        public void RepopulateButtons()
        {
            // Appends without clearing ButtonContainer, so it expects an empty container and is
            // called once, from OnLoaded.
            foreach (var profile in profiles)
            {
                var button = CreateProfileButton(profile);
                ButtonContainer.Children.Add(button);
            }
        }

        private void AddProfileButton_Click(object sender, RoutedEventArgs e)
        {
            // Example: the first click this session gives the name Új Profil 1 and the next gives
            // Új Profil 2. The profile joins the shared list at once, so it is saved even if it is
            // never opened.
            var profile = new Profile { Name = $"Új Profil {++profileCount}" };
            profiles.Add(profile);
            var button = CreateProfileButton(profile);
            ButtonContainer.Children.Add(button);
        }

        private Button CreateProfileButton(Profile profile)
        {
            // Tag holds the profile itself; the click, rename and delete handlers find buttons by
            // comparing this reference.
            var button = new Button
            {
                Content = profile.Name,
                Margin = new Thickness(5),
                Tag = profile
            };
            button.Click += ProfileButton_Click;
            // The binding replaces the initial Content and keeps the label in step with Name,
            // which the editor's name box updates on each keystroke.
            button.SetBinding(Button.ContentProperty, new Binding("Name") { Source = profile });
            return button;
        }

        private void ProfileButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                if (button.Tag is Profile profile)
                {
                    MultiProfile.DataContext = profile;
                    // The name, heading and delete controls start collapsed in ProfileControl and
                    // are shown only here, for the multi-profile editor. That editor also starts
                    // hidden until a profile is picked.
                    MultiProfile.DeleteButton.Visibility = Visibility.Visible;
                    MultiProfile.ProfileNameTextBlock.Visibility = Visibility.Visible;
                    MultiProfile.ProfileNameTextBox.Visibility = Visibility.Visible;
                    MultiProfile.ProfilSzerkeszteseTextBlock.Visibility = Visibility.Visible;
                    MultiProfile.Visibility = Visibility.Visible;
                }
            }
        }

        private void ProfileControl_ProfileButtonClicked(object sender, Profile profile)
        {
            foreach (var child in ButtonContainer.Children)
            {
                // Matches by reference, so two profiles with equal names are still told apart.
                if (child is Button button && button.Tag == profile)
                {
                    button.Content = profile.Name;
                    break;
                }
            }
        }

        private void ProfileControl_DeleteButtonClicked(object sender, Profile profile)
        {
            // Find the button associated with the profile to be deleted
            Button buttonToDelete = null;
            foreach (var child in ButtonContainer.Children)
            {
                if (child is Button button && button.Tag == profile)
                {
                    buttonToDelete = button;
                    break;
                }
            }

            // If no button carries the profile, the list is left untouched as well, which keeps
            // buttons and list in step.
            if (buttonToDelete != null)
            {
                ButtonContainer.Children.Remove(buttonToDelete);
                profiles.Remove(profile);
            }
        }
    }
}
