// Stands in for a logging utility with named channels that can be switched on and off.
using System.Collections.Generic;

namespace AA.Utils
{
    public static class Logger
    {
        public static readonly Dictionary<string, bool> Channels = new Dictionary<string, bool>();

        public static void ActiveChannel(string channel, bool active)
        {
            Channels[channel] = active;
        }
    }
}
