/*
 * Holds the expected license key and the message used when unlicensed.
 */
namespace DorteNor.Mirror.License
{
    class Constants
    {
        internal const string LicenseKey = "LICENSE_KEY_PLACEHOLDER";
        internal const string MessageNoLicense = "ライセンスが登録されていません。";
    }
}
