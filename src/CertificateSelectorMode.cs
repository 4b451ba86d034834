/*
 * Chooses which certificates the selector lists: signing-capable ones, or any currently valid
 * certificate.
 */
namespace PersonalSigner.SettingsEditor
{
    public enum CertificateSelectorMode
    {
        Signer = 0,
        Timestamp = 1
    }
}
