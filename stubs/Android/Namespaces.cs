// Stand-in for Mono.Android namespaces the app only imports (Android.Media, Android.Nfc, Android.Telephony, Android.Views.Accessibility),
// and the keyboard's Android.Views.InputMethods: the device stand-in has no soft keyboard, so there is none to hide.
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

namespace Android.Views.InputMethods
{
    /// <summary>
    /// Only None here; Mono.Android also defines ImplicitOnly and NotAlways.
    /// </summary>
    public enum HideSoftInputFlags
    {
        None = 0,
    }

    public partial class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => false;
    }
}
