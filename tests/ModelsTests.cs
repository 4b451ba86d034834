/*
 * xUnit tests that pin down how the settings model behaves: the defaults a new Configuration keeps
 * through a Json.NET round trip, the defaults a profile gets when its keys are missing, the key
 * names written for a multi-profile configuration, change notification on a profile's name, and
 * the locator string built from a certificate. Each test builds its own objects, so no state is
 * shared and the tests can run in any order.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Xunit;

namespace PersonalSigner.SettingsEditor.Tests
{
    /// <summary>
    /// The settings file as MainWindow writes and reads it: Json.NET over the Models.cs shapes.
    /// </summary>
    public class SettingsFileTests
    {
        [Fact]
        public void NewSettingsFileHoldsTheDefaults()
        {
            // Serializing a fresh Configuration and reading it back shows that the defaults
            // survive the same path the settings file takes.
            var json = JsonConvert.SerializeObject(new Configuration(), Formatting.Indented);
            var config = JsonConvert.DeserializeObject<Configuration>(json);

            Assert.True(config.AutoClientUpdate);
            Assert.False(config.UseMultiProfile);
            Assert.False(config.UseSession);
            Assert.False(config.DetailedLog);
            Assert.False(config.EnableSingleInstanceMode);
            Assert.Equal(0, config.SessionValidityInMinutes);
            Assert.Null(config.SingleProfile);
            Assert.Null(config.Profiles);
        }

        [Fact]
        public void ProfileWithoutFlagOrTimestampKeysGetsDefaults()
        {
            // The SingleProfile object carries only SignerCert, so every value asserted below
            // comes from the Profile defaults rather than from the JSON.
            var json = "{\"UseMultiProfile\":false,\"SingleProfile\":{\"SignerCert\":\"x\"}}";
            var profile = JsonConvert.DeserializeObject<Configuration>(json).SingleProfile;

            Assert.True(profile.CheckOcsp);
            Assert.False(profile.CheckCrl);
            Assert.True(profile.UseLTA);
            Assert.NotNull(profile.Timestamp);
        }

        [Fact]
        public void MultiProfileConfigurationRoundTripsUnderPropertyKeys()
        {
            var config = new Configuration
            {
                UseMultiProfile = true,
                SessionValidityInMinutes = 30,
                UseSession = true,
                Profiles = new List<Profile>
                {
                    new Profile
                    {
                        Name = "Első", SignerCert = "StoreName=My;IssuerName=CA;SerialNumber=01",
                        CheckOcsp = false, CheckCrl = true, UseLTA = false, Proxy = "proxy:8080", TsaClientId = "tsa",
                        Timestamp = new Timestamp { ServerUri = "http://tsa.example", Cert = "c", Loginname = "user", Password = "pw" }
                    },
                    new Profile { Name = "Második" }
                }
            };

            var json = JsonConvert.SerializeObject(config, Formatting.Indented);
            var back = JsonConvert.DeserializeObject<Configuration>(json);

            // Comparing the re-serialized text with the first output covers every property,
            // including those not asserted one by one below.
            Assert.Equal(json, JsonConvert.SerializeObject(back, Formatting.Indented));
            Assert.Equal(new[] { "Első", "Második" }, back.Profiles.ConvertAll(p => p.Name));
            // Parsing the raw text checks the key names actually written, so renaming a property
            // fails here even if the round trip still matches.
            var keys = JObject.Parse(json);
            var first = keys["Profiles"][0];
            Assert.Equal("StoreName=My;IssuerName=CA;SerialNumber=01", (string)first["SignerCert"]);
            Assert.True((bool)first["CheckCrl"]);
            Assert.Equal("tsa", (string)first["TsaClientId"]);
            Assert.Equal("pw", (string)first["Timestamp"]["Password"]);
            Assert.Equal(30, (int)keys["SessionValidityInMinutes"]);
        }
    }

    public class ProfileAndCertificateTests
    {
        [Fact]
        public void NameNotifiesOnlyWhenItChanges()
        {
            var profile = new Profile { Name = "Új Profil 1" };
            var raised = new List<string>();
            profile.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            // Assigning the value the profile already holds must raise nothing, and a different
            // value must raise exactly one event, named "Name".
            profile.Name = "Új Profil 1";
            Assert.Empty(raised);
            profile.Name = "Aláírás";
            Assert.Equal(new[] { "Name" }, raised);
        }

        [Fact]
        public void CertificateGivesItsLocatorString()
        {
            var certificate = new Certificate { IssuedBy = "Test CA", IssuedTo = "Teszt Elek", SerialNumber = "0A1B" };

            // IssuedTo is left out of the string: "Test CA" and "0A1B" fill IssuerName and
            // SerialNumber after the fixed StoreName=My.
            Assert.Equal("StoreName=My;IssuerName=Test CA;SerialNumber=0A1B", certificate.ToString());
        }
    }
}
