// Stands in for the maker's analytics library: no server, each event is printed with its properties.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalreLin.Analytics
{
    public interface IAnalytics
    {
        void LogEvent(string eventName, Dictionary<string, object> properties);
    }

    public class SerializableLogEvent
    {
    }

    public class ConsoleAnalytics : IAnalytics
    {
        public void LogEvent(string eventName, Dictionary<string, object> properties)
        {
            string text = properties == null ? "" : string.Join(", ", properties.Select(p => p.Key + ": " + p.Value));
            Debug.Log("[Analytics] " + eventName + " {" + text + "}");
        }
    }
}

namespace TalreLin.Analytics.AmplitudeWeb
{
    public class AmplitudeWebUnsentEventStorer
    {
    }
}
