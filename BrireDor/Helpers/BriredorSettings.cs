/*
 * Keeps a linked user ID and an expiry time in the Application.Current.Properties dictionary
 * rather than in fields, so both live with the app's persisted properties. Reading a key that was
 * never set returns a default instead of throwing.
 */
using System;
using Xamarin.Forms;

namespace BrireDor.Helpers
{
    public static class BriredorSettings
    {
        public static string LinkedUserID
        {
            get
            {
                string result = string.Empty;
                if (Application.Current.Properties.ContainsKey("LinkedID"))
                {
                    result = (string)Application.Current.Properties["LinkedID"];
                }
                return result;
            }
            set
            {
                Application.Current.Properties["LinkedID"] = value;
            }
        }
        public static DateTime LinkedInExpiryDateTime
        {
            get
            {
                // With no stored value the getter returns the current time, so an unset expiry
                // reads as expiring now and differs on every read.
                DateTime result = DateTime.Now;
                if (Application.Current.Properties.ContainsKey("ExpiryDateTime"))
                {
                    result = (DateTime)Application.Current.Properties["ExpiryDateTime"];
                }
                return result;
            }
            set
            {
                Application.Current.Properties["ExpiryDateTime"] = value;
            }
        }
    }
}
