/*
 * Static Write entry point for exceptions; caller file path, member name and line number are
 * filled in automatically at each call site.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace BrireDor.Helpers
{
    class BrireDorErrorLogging
    {
        public static void Write(Exception ex, [CallerFilePath] string filePath = "", [CallerMemberName] string methodName = "", [CallerLineNumber] int lineNumber = 0,
        string customMessage = "")
        {
        }
    }
}
