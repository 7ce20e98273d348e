// Part of the plug-in stand-ins: the device stand-in's data folder of that name (as the Android stand-in's Context keeps it).
using System;
using System.IO;

namespace Plugins
{
    static class DeviceFolder
    {
        internal static string Of(string name)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "android-device", name);
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
