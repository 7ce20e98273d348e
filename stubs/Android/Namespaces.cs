// Stand-in for Mono.Android namespaces the app only imports (Android.Media, Android.Nfc, Android.Telephony, Android.Views.Accessibility).
namespace Android.Media
{
    public partial class RingtoneManager : Java.Lang.Object
    {
    }
}

namespace Android.Nfc
{
    public partial class NfcAdapter : Java.Lang.Object
    {
    }
}

namespace Android.Telephony
{
    public partial class TelephonyManager : Java.Lang.Object
    {
    }
}

namespace Android.Views.Accessibility
{
    public partial class AccessibilityManager : Java.Lang.Object
    {
    }
}
