// Stand-in for Plugin.Connectivity: connected unless the device stand-in sets it offline.
using System;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static partial class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new ConnectivityImplementation();

        // Stand-in: the device stand-in switches the network on or off.
        public static void SetConnected(bool connected) => ((ConnectivityImplementation)Current).SetConnected(connected);
    }

    partial class ConnectivityImplementation : IConnectivity
    {
        /// <summary>
        /// IsConnected starts true and changes only through SetConnected, which raises both events
        /// only on a real change; the library instead follows the device's actual network.
        /// </summary>
        public bool IsConnected { get; private set; } = true;

        public event ConnectivityChangedEventHandler ConnectivityChanged;
        public event ConnectivityTypeChangedEventHandler ConnectivityTypeChanged;

        internal void SetConnected(bool connected)
        {
            if (IsConnected == connected)
                return;
            IsConnected = connected;
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = connected });
            ConnectivityTypeChanged?.Invoke(this, new ConnectivityTypeChangedEventArgs { IsConnected = connected });
        }
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);
    public delegate void ConnectivityTypeChangedEventHandler(object sender, ConnectivityTypeChangedEventArgs e);

    public partial class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public partial class ConnectivityTypeChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public partial interface IConnectivity
    {
        bool IsConnected { get; }
        event ConnectivityChangedEventHandler ConnectivityChanged;
        event ConnectivityTypeChangedEventHandler ConnectivityTypeChanged;
    }
}
