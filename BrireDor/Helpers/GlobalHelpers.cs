/*
 * Static helpers shared across the app: a JSON round-trip deep copy, a parser that turns a link
 * path into a serialized NotificationMessage, the fixed list of standard portfolio image names,
 * and a punctuation check. Two public static fields hold process-wide state that other code reads
 * and writes. DeepCopy and UrlData both go through Json.NET, so only what it serializes survives.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BrireDor.Models.Temp;
using BrireDor.Storage;
using Xamarin.Forms;

namespace BrireDor.Helpers
{
    public class GlobalHelpers
    {
        public static bool IsContactsInfoLoaded = false;

        /// <summary>
        /// Copies by serializing to JSON and back, so the copy shares no references with the source
        /// but keeps only members Json.NET serializes. If either step throws, the error is logged
        /// and objectCopy keeps its previous value.
        /// </summary>
        public static void DeepCopy<T>(T object2Copy, ref T objectCopy)
        {
            try
            {
                var serializedObject = JsonConvert.SerializeObject(object2Copy);
                objectCopy = JsonConvert.DeserializeObject<T>(serializedObject);
            }
            catch (Exception ex)
            {
                BrireDorErrorLogging.Write(ex);
            }
        }

        /// <summary>
        /// Markers are tested in a fixed order that matters: "/app/reviews/" also contains
        /// "/reviews/", so it must be checked first. The ID is the text after the marker up to the
        /// first "?" or the end, e.g. "/app/reviews/abc?lang=en" gives UniqueID "abc". A "?" before
        /// the marker makes the length negative and Substring throws.
        /// </summary>
        public static string UrlData(string data)
        {
            var notificationMessage = new NotificationMessage();
            if (data.Contains("/app/reviews/"))
            {
                notificationMessage.NotificationType = NotificationType.Questionnaire_Review_Received;
                var substring = "/app/reviews/";
                var startIndex = data.IndexOf(substring) + substring.Length;
                var endIndex = data.Contains("?") ? data.IndexOf("?") : data.Length;
                notificationMessage.UniqueID = data.Substring(startIndex, endIndex - startIndex);
            }
            else if (data.Contains("/ad-hoc-reviews/"))
            {
                var substring = "/ad-hoc-reviews/";
                var startIndex = data.IndexOf(substring) + substring.Length;
                var endIndex = data.Contains("?") ? data.IndexOf("?") : data.Length;
                // The same ad hoc marker means a received review when the path also holds
                // "/app/users/", otherwise a request.
                if (data.Contains("/app/users/"))
                {
                    notificationMessage.NotificationType = NotificationType.Adhoc_Review_Received;
                }
                else
                {
                    notificationMessage.NotificationType = NotificationType.Adhoc_Review_Requested;
                }
                notificationMessage.UniqueID = data.Substring(startIndex, endIndex - startIndex);
            }
            else if (data.Contains("/app/compliments/"))
            {
                notificationMessage.NotificationType = NotificationType.Compliment_Received;
                var substring = "/app/compliments/";
                var startIndex = data.IndexOf(substring) + substring.Length;
                var endIndex = data.Contains("?") ? data.IndexOf("?") : data.Length;
                notificationMessage.UniqueID = data.Substring(startIndex, endIndex - startIndex);
            }
            else if (data.Contains("/reviews/"))
            {
                notificationMessage.NotificationType = NotificationType.Questionnaire_Review_Requested;
                var substring = "/reviews/";
                var startIndex = data.IndexOf(substring) + substring.Length;
                var endIndex = data.Contains("?") ? data.IndexOf("?") : data.Length;
                notificationMessage.UniqueID = data.Substring(startIndex, endIndex - startIndex);
            }
            else
            {
               // No known marker yields an empty string instead of JSON.
               return string.Empty;
            }
            return JsonConvert.SerializeObject(notificationMessage);
        }

        /// <summary>
        /// Builds a new list of fifteen fixed file names on each call, so callers may change it
        /// without affecting others.
        /// </summary>
        public static List<string> GetStandardPortfolioImages()
        {
            return new List<string>
            {
                "portfolio_standard1.png",
                "portfolio_standard2.png",
                "portfolio_standard3.png",
                "portfolio_standard4.png",
                "portfolio_standard5.png",
                "portfolio_standard6.png",
                "portfolio_standard7.png",
                "portfolio_standard8.png",
                "portfolio_standard9.png",
                "portfolio_standard10.png",
                "portfolio_standard11.png",
                "portfolio_standard12.png",
                "portfolio_standard13.png",
                "portfolio_standard14.png",
                "portfolio_standard15.png"
            };
        }
        public static string AppLinkString;
        public static bool HasPunctuationCharacters(string text)
        {
            // IsNullOrWhiteSpace already covers empty input; null, empty or blank text returns
            // false without running the regex.
            if (string.IsNullOrWhiteSpace(text) || string.IsNullOrEmpty(text))
            {
                return false;
            }
            // Matches any Unicode punctuation or symbol character, so "it's" and "a+b" return true
            // while "hello world" returns false.
            Regex rx = new Regex(@"[\p{P}\p{S}]");
            return rx.IsMatch(text);
        }
    }
}
